using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh for a test, through the example's host: the engine stand-in forgets its
/// world, the game's static state goes back to its first values, and the example builds its scenes.
/// </summary>
public static class World
{
	static int runs;

	public static void Start(int width = 1280, int height = 720, string answer = null)
	{
		Engine.Reset();
		Engine.Output = line => { };
		foreach (Type type in typeof(IntroScript).Assembly.GetTypes())
		{
			if (type.IsGenericTypeDefinition) continue;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
			type.TypeInitializer?.Invoke(null, null);
		}
		Host.Start(Path.Combine(Path.GetTempPath(), "pridalin-tests", Environment.ProcessId + "-" + ++runs), width, height, answer);
	}

	public static void Run(params string[] commands)
	{
		foreach (string command in commands) Host.Execute(command);
	}

	public static bool Printed(string text)
	{
		return Engine.Log.Exists(line => line != null && line.Contains(text));
	}

	/// <summary>The lines printed since the given count of lines.</summary>
	public static string Since(int count)
	{
		return string.Join("\n", Engine.Log.GetRange(count, Engine.Log.Count - count));
	}
}
