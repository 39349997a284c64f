// The start: registers the two scenes, loads main_menu and reads commands from standard input, one
// a line. After each it prints the screen's lines, one line of the world and what was logged.
using System;
using System.Globalization;
using UnityEngine;

Scenes.Register();
Host.Load("main_menu");
Host.Frame();
show();

string line;
while (!Host.quit && (line = Console.ReadLine()) != null)
{
	var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	try
	{
		if (w.Length == 0) continue;
		if (w[0] == "quit") break;
		if (w[0] == "click") { Host.Click(number(w[1]), number(w[2])); Host.Frame(); }
		else if (w[0] == "key" && w[1] == "escape") { Host.Key(KeyCode.Escape); Host.Frame(); }
		else if (w[0] == "wait") Host.Run(number(w[1]));
		else if (w[0] == "hit")
		{
			if (!Scenes.Hit(int.Parse(w[1]), w.Length > 2 ? int.Parse(w[2]) : 50)) Console.WriteLine("no live soldier " + w[1]);
			Host.Frame();
		}
		else if (w[0] == "fire")
		{
			if (!Scenes.Fire(w[1], int.Parse(w[2]))) Console.WriteLine("no live " + w[1] + " " + w[2]);
			Host.Frame();
		}
		else throw new FormatException();
	}
	catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
	{
		Console.WriteLine("commands: click X Y | key escape | wait SECONDS | hit N [DAMAGE] | fire soldier|heli|humvee N | quit");
		continue;
	}
	show();
}

static float number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

static void show()
{
	foreach (var s in Host.screen) Console.WriteLine(s);
	Console.WriteLine(Scenes.World());
	foreach (var l in Host.log) Console.WriteLine("log: " + l);
	Host.log.Clear();
	Console.WriteLine();
}
