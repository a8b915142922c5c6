using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game for a test through the example's host. Every test runs on a fresh load of the
/// engine stand-in, the game and the example, so that all their static state starts at its first value.
/// </summary>
public static class World
{
	/// <summary>
	/// Called first in a test: runs the same test in a fresh load of the game and returns true, or,
	/// inside that load, returns false so that the test goes on.
	/// </summary>
	public static bool Fresh(object test, [CallerMemberName] string method = null)
	{
		if (AssemblyLoadContext.GetLoadContext(typeof(World).Assembly) != AssemblyLoadContext.Default) return false;
		GameLoad load = new GameLoad();
		try
		{
			object copy = Activator.CreateInstance(load.LoadFromAssemblyPath(typeof(World).Assembly.Location).GetType(test.GetType().FullName));
			copy.GetType().GetMethod(method).Invoke(copy, null);
		}
		catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		finally { load.Unload(); }
		return true;
	}

	class GameLoad : AssemblyLoadContext
	{
		public GameLoad() : base(true) { }
		protected override Assembly Load(AssemblyName name)
		{
			bool own = name.Name == "UnityEngine" || name.Name == "Assembly-CSharp" || name.Name == "Example" || name.Name == "Tests";
			return own ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
		}
	}

	public static void Start(int width = 1280, int height = 720, string answer = null)
	{
		Engine.Output = line => { };
		Host.Start(Path.Combine(Path.GetTempPath(), "pridalin-tests", Guid.NewGuid().ToString("N")), width, height, answer);
	}

	/// <summary>The loading screen, then the home screen with its start alert closed.</summary>
	public static void Home()
	{
		Start();
		Run("wait 3", "tap PRIDALINStartAlert_No_Btn", "wait 1.5");
	}

	public static bool Active(string path)
	{
		return Host.Find(path).activeInHierarchy;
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
