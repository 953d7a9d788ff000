// The start: `dotnet run --project example [SAVE_FOLDER]` reads commands, one a line, until its input ends or
// the game quits, and prints what the screen shows after each.
using System;
using UnityEngine;

var game = new Game(args.Length > 0 ? args[0] : "save");
Console.Write(game.Show());
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null) {
	if (line.Trim() == "") continue;
	Console.WriteLine("> " + line);
	game.Do(line);
	Console.Write(game.Show());
}
