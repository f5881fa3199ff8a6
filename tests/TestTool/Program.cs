// Test data: a VisiTools tool. Each run leaves a file of its own, TestTool.<process id>.ran, beside
// the tool, and says so.
using System;
using System.Diagnostics;
using System.IO;

internal static class Program
{
	private static void Main(string[] args)
	{
		File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestTool." + Process.GetCurrentProcess().Id + ".ran"), string.Join(" ", args));
		Console.WriteLine("TestTool ran");
	}
}
