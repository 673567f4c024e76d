using System;

/// <summary>
/// The start: builds the scene and reads the host's commands from standard input, one a line,
/// until the input ends or the game quits.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scene.Build();
		Host host = new Host(Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!host.Run(line)) break;
	}
}
