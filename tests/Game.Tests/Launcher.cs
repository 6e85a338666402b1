using System;
using BackendlessAPI;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The game's start as the host does it, and the scene objects and taps that every test builds and sends.</summary>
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

		/// <summary>A new game with the title's data and scene managers only, no login.</summary>
		public static GlobalDataManager NewGame()
		{
			Engine.Reset();
			Backendless.Reset();
			new GameObject("GlobalDataManager").AddComponent<CharaStatusInitLoad>();
			new GameObject("SceneManager").AddComponent<SceneManager>();
			Engine.Step();
			return MonoSingleton<GlobalDataManager>.Instance;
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

		// ---- the scenes' objects, as the scripts look them up, and the player's taps ----

		/// <summary>A scene object under its parent, if one is given, with its components.</summary>
		public static GameObject Create(string name, GameObject parent = null, params Type[] components)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			foreach (var t in components) go.AddComponent(t);
			return go;
		}

		public static T Add<T>(string name, GameObject parent = null) where T : Component { return Create(name, parent).AddComponent<T>(); }
		public static T Add<T>(string name, Transform parent) where T : Component { return Add<T>(name, parent.gameObject); }
		public static UILabel Label(string name, GameObject parent = null) { return Add<UILabel>(name, parent); }

		/// <summary>An object that takes touches: its collider, then the component.</summary>
		public static T Touchable<T>(string name, Transform parent = null) where T : Component
		{
			return Create(name, parent == null ? null : parent.gameObject, typeof(BoxCollider)).AddComponent<T>();
		}

		/// <summary>An NGUI button whose click runs the method on the target, as the Inspector sets it.</summary>
		public static GameObject Button(string name, GameObject parent, MonoBehaviour target, string method)
		{
			var go = Create(name, parent, typeof(BoxCollider), typeof(UIButton));
			go.GetComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
			return go;
		}

		/// <summary>A button with the tag by which the popups find the buttons to lock.</summary>
		public static UIButton Button(string name, string tag)
		{
			var b = Touchable<UIButton>(name);
			b.gameObject.tag = tag;
			return b;
		}

		/// <summary>A tap as NGUI gives it: only to an object whose collider is on; one frame runs.</summary>
		public static void Tap(Component c)
		{
			Assert.True(c.GetComponent<Collider>().enabled, c.name + " takes no touch");
			c.gameObject.SendMessage("OnClick");
			Engine.Step();
		}

		/// <summary>A tap on the object at that path, then the frames of the given seconds.</summary>
		public static void Click(string path, float seconds = 0.1f)
		{
			GameObject.Find(path).SendMessage("OnClick");
			Engine.RunFor(seconds);
		}

		public static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

		/// <summary>An Inspector field that the script keeps private.</summary>
		public static void SetField(object target, string field, object value)
		{
			for (var t = target.GetType(); t != null; t = t.BaseType)
			{
				var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
				if (f != null) { f.SetValue(target, value); return; }
			}
			throw new ArgumentException(field);
		}
	}
}
