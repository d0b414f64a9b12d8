/*
 * Starts the host on the menu, sets the platform when the first argument exactly names a
 * RuntimePlatform, prints the first report, then prints a reply to each input line until input
 * ends. An exception thrown by a command becomes an error line, and the loop goes on.
 */
using System;
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		Host.Begin();
		if (args.Length > 0) {
			if (Enum.IsDefined(typeof(RuntimePlatform), args[0])) Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[0]);
			else Console.WriteLine("error: no platform " + args[0]);
		}
		Console.WriteLine(Host.Show());
		string line;
		while ((line = Console.ReadLine()) != null) {
			try {
				Console.WriteLine(Host.Run(line));
			} catch (Exception e) {
				Console.WriteLine("error: " + e.Message);
			}
		}
	}
}
