using System;
using System.IO;

/// <summary>
/// The start: dotnet run --project example [-- FILE] reads one command a line from FILE or standard
/// input and runs it against the game (see Host).
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
		Host.Start(Path.Combine(AppContext.BaseDirectory, "data"));
		string line;
		while ((line = input.ReadLine()) != null)
		{
			Host.Execute(line);
		}
	}
}
