using System;

public static class Program {
	public static void Main() {
		Host.Begin();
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
