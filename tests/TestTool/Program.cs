// Test data: a VisiTools tool. Each run leaves a line in TestTool.log beside the tool and says so.
using System;
using System.IO;

internal static class Program
{
	private static void Main(string[] args)
	{
		File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestTool.log"), "ran" + Environment.NewLine);
		Console.WriteLine("TestTool ran");
	}
}
