// The start: the Unity player's part. Builds the scene, then runs frames on the commands read from standard input.
using System;
using System.IO;
using UnityEngine;

bool ce = false, survey = false, cheats = false;
// DoNotVerify returns the path even when the folder does not exist; Scene.DataFolder creates it.
string data = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify);
for (int i = 0; i < args.Length; i++)
{
	switch (args[i])
	{
		case "--ce": ce = true; break;
		case "--survey": survey = true; break;
		case "--cheats": cheats = true; break;
		// Takes the next argument as the folder; the ++i keeps the loop from reading it as an
		// option.
		case "--data": data = args[++i]; break;
		case "--streaming": Player.StreamingAssetsPath = Path.GetFullPath(args[++i]); break;
		default:
			Console.Error.WriteLine("usage: host [--ce] [--survey] [--cheats] [--data DIR] [--streaming DIR] < commands");
			// An unknown argument prints the usage and exits with code 2 before any scene is
			// built.
			return 2;
	}
}
Scene.DataFolder(data);
Scene.Build(ce, survey, cheatMode: cheats);

string line;
// The quit request is checked only between commands, so a command in progress finishes first.
while (!Player.QuitRequested && (line = Console.ReadLine()) != null)
{
	line = line.Trim();
	if (line.Length == 0 || line.StartsWith("#")) continue;
	Console.WriteLine("> " + line);
	// Split keeps at most five words, the fifth holding the rest of the line: "drag a/b 10 -5"
	// gives w = [drag, a/b, 10, -5] and rest "a/b 10 -5".
	try { Command(line.Split(' ', 5, StringSplitOptions.RemoveEmptyEntries), line.Substring(line.IndexOf(' ') + 1).Trim()); }
	catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
	{
		Console.WriteLine("(can't read the command: " + e.Message + ")");
	}
}
Player.Quit();	// the player stops (end of input, or the game's Application.Quit): OnApplicationQuit (the game's UserSettings then ends the process)
return 0;

static void Command(string[] w, string rest)
{
	// With no space, IndexOf gives -1 and rest would be the whole line, the command name itself.
	if (w.Length == 1) rest = "";
	switch (w[0])
	{
		case "wait": Player.Run(float.Parse(rest)); break;
		case "key": Player.PressKey(Enum.Parse<KeyCode>(rest, true)); break;
		case "click": if (Target(rest) is GameObject c) Player.Click(c); break;
		case "drag": if (Target(w[1]) is GameObject d) Player.Drag(d, float.Parse(w[2]), float.Parse(w[3]), w.Length > 4 ? float.Parse(w[4]) : 0); break;
		case "gui": Player.PressGui(rest); break;
		// The text is rest after the number: "gui-text 2 hello world" sets field 2 to "hello
		// world".
		case "gui-text": Player.SetGuiText(int.Parse(w[1]), rest.Substring(w[1].Length).Trim()); break;
		case "gui-slider": Player.SetGuiSlider(int.Parse(w[1]), float.Parse(w[2])); break;
		// An empty path or "/" passes null to Describe.
		case "show": Console.Write(Player.Describe(rest == "" || rest == "/" ? null : rest)); break;
		case "editor": EditorController.instance.gameObject.active = true; break;	// the level editor: its object activated, as the developers did in the scene
		case "quit": Player.Quit(); break;
		default: Console.WriteLine("(commands: wait S, key NAME, click PATH, drag PATH DX DY [HOLD], gui LABEL, gui-text N TEXT, gui-slider N VALUE, show [PATH], quit)"); break;
	}
}

static GameObject Target(string path)
{
	var go = Player.Find(path);
	// A miss prints a note, and the caller's pattern test then skips the command.
	if (!go) Console.WriteLine("(nothing active at " + path + ")");
	return go;
}
