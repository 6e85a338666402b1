using System;
using BackendlessAPI;
using Host;
using UnityEngine;

namespace Game.Tests
{
	static class Launcher
	{
		/// <summary>Launches the game as the host does, up to the title with the server's login done: `server` puts the server's
		/// rows and event handlers in place first, and `scenes` puts a level's objects in place when the game asks for it.</summary>
		public static void Launch(Action server = null, Action<string> scenes = null)
		{
			Engine.Reset();
			Backendless.Reset();
			TitleScene.SeedServer();
			server?.Invoke();
			Engine.LevelLoaded = level => { if (level == "title1") TitleScene.Build(); else scenes?.Invoke(level); };
			new GameObject("SceneMain").AddComponent<SceneMain>();
			Engine.RunFor(2f);
		}

		/// <summary>The daily ticket's dialog scene, which the world map adds after a login that brought the day's ticket: its ticket sprites and its button.</summary>
		public static void GiftsDialog(string level)
		{
			if (level != "SceneCommonGiftsDialog") return;
			var dialog = new GameObject("CommonGiftsDialog").AddComponent<CommonGiftsDialog>();
			GameObject Part(string name, params Type[] types) { var go = new GameObject(name, types); go.transform.parent = dialog.transform; return go; }
			dialog.m_NomalticketSprite = Part("NomalTicket");
			dialog.m_PlatinumTicketSprite = Part("PlatinumTicket");
			dialog.m_OkBtn = Part("DailyTicketGetBtn", typeof(DailyTicketGetBtn));
		}
	}
}
