// The start: a console program that does the host's part. It builds the scenes, loads the first,
// and takes the player's commands from standard input until its end or "quit".
// Settings: --server HOST:PORT (the server stand-in; 127.0.0.1:8765 when none is given),
// --version N (the build's version, 1 when none is given), --data DIR (where PlayerPrefs are kept).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static void Main(string[] args)
	{
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--server":
					string[] address = args[i + 1].Split(':');
					Scenes.ServerUrl = address[0];
					if (address.Length > 1) Scenes.ServerPort = int.Parse(address[1]);
					break;
				case "--version":
					Scenes.Version = int.Parse(args[i + 1]);
					break;
				case "--data":
					Application.persistentDataPath = args[i + 1];
					break;
			}
		}
		Console.WriteLine(Host.Commands);
		Scenes.Register();
		SceneManager.LoadScene("[SplashScene]");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected) Console.WriteLine("> " + line);
			if (!Host.Run(line)) break;
		}
	}
}
