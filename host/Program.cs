using System;
using System.IO;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The start: plays the engine's part as Unity does when the game is launched. It loads the first scene,
	/// puts the title scene's objects in place when the game asks for "title1", runs frames, presses the
	/// title's start button (and the name panel's button where the title shows it), and prints what the game
	/// logs and every level that it asks for.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			float seconds = 10f;
			string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-host");
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--seconds") seconds = float.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture);
				else if (args[i] == "--data") data = args[i + 1];
			}
			Application.persistentDataPath = data;
			TitleScene.SeedServer();
			Engine.LevelLoaded = level => { if (level == "title1") TitleScene.Build(); };
			new GameObject("SceneMain").AddComponent<SceneMain>();

			Engine.RunFor(2f);
			Press("StartButton");
			Engine.RunFor(1f);
			Press("PlayerNamePanel/PlayerNameOkButton");
			for (float t = 3f; t < seconds && Application.loadedLevelName != "worldmap"; t += 1f) Engine.RunFor(1f);
			Application.Quit();
			Console.WriteLine("level: " + Application.loadedLevelName);
			return Application.loadedLevelName == "worldmap" ? 0 : 1;
		}

		static void Press(string name)
		{
			var go = GameObject.Find(name);
			if (go == null) return;
			Console.WriteLine("[host] press " + name);
			go.SendMessage("OnClick");
		}
	}
}
