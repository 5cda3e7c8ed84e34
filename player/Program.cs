// The start: loads Title and runs the commands typed on standard input (or read from a file).
using System;
using System.IO;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			Host.Start();
			string line;
			while (!UnityEngine.Engine.QuitRequested && (line = input.ReadLine()) != null)
			{
				if (line.Trim() == "" || line.TrimStart().StartsWith("#")) continue;
				Console.WriteLine("> " + line);
				try { Host.Execute(line); }
				catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidOperationException)
				{
					Console.WriteLine("! " + e.Message);
				}
			}
			Host.Quit();
			return 0;
		}
	}
}
