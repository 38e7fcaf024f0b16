// The start: plays the Unity player's part for the game. It registers the build's scenes, loads the
// first and runs frames, taking typed commands from standard input (see README.md).
using System;

static class Program
{
	static int Main(string[] args)
	{
		Boot.Start();
		string line;
		while (!Boot.QuitRequested && (line = Console.ReadLine()) != null)
			Boot.Command(line, Console.Out);
		return 0;
	}
}
