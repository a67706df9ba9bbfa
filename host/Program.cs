// The start: plays the engine's part for the game's scripts. It builds the first scene, MainMenu,
// then reads the player's commands from standard input, one a line, and runs frames between them
// (see Session for the commands). It ends on `quit`, at the end of the input, or when the game
// calls Application.Quit.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
	static class Program
	{
		static int Main()
		{
			TextWriter stdout = Console.Out;
			Session session = new Session();
			stdout.Write(session.Output());
			string line;
			while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			{
				if (line.Trim() == "quit")
					break;
				stdout.Write(session.Command(line));
			}
			return 0;
		}
	}
}
