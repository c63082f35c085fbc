// The console host: starts at the title and plays the commands read from standard input or from
// the file given as the first argument, one a line (see README).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Host.Start();
		string line;
		while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
		{
			string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			try
			{
				if (!Run(w)) return;
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine("bad command: " + line.Trim());
			}
		}
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Runs one command; false on quit.
	/// </summary>
	static bool Run(string[] w)
	{
		switch (w[0])
		{
			case "frames": Host.Frames(int.Parse(w[1])); break;
			case "key":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
				if (w[2] == "press") Host.Press(key);
				else Host.Key(key, w[2] == "down");
				break;
			case "tap": Host.Tap(Number(w[1]), Number(w[2])); break;
			case "joy": Host.Joystick(Number(w[1]), Number(w[2])); break;
			case "click": if (!Host.Click(w[1])) Console.WriteLine("no active object " + w[1]); break;
			case "slider": if (!Host.SetSlider(w[1], Number(w[2]))) Console.WriteLine("no active slider " + w[1]); break;
			case "show": Console.WriteLine(Host.ScreenText()); break;
			case "buttons": Console.WriteLine(Host.Buttons()); break;
			case "quit": return false;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
		return true;
	}
}
