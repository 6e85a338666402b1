using System;
using BackendlessAPI;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The title scene's objects, the ones that its started scripts look up by name; no other scene content.
	/// </summary>
	public static class TitleScene
	{
		public static void Build()
		{
			Create("GlobalDataManager", typeof(CharaStatusInitLoad));
			Create("SoundManager", typeof(SoundManager));
			Create("FadeManager", typeof(FadeManager));
			var dialog = Create("CommonServerDialog", typeof(CommonYesNoDialog)).GetComponent<CommonYesNoDialog>();
			dialog.m_TitleLabel = Create("Title", typeof(UILabel)).GetComponent<UILabel>();
			dialog.m_InfoLabel = Create("Info", typeof(UILabel)).GetComponent<UILabel>();
			dialog.m_YesBtn = Button("YesBtn", dialog, "YesBtn_OnClick");
			dialog.m_NoBtn = Button("NoBtn", dialog, "NoBtn_OnClick");
			dialog.m_OkBtn = Button("OkBtn", dialog, "OkBtn_OnClick");
			foreach (var t in new[] { dialog.m_TitleLabel.transform, dialog.m_InfoLabel.transform, dialog.m_YesBtn.transform, dialog.m_NoBtn.transform, dialog.m_OkBtn.transform })
				t.parent = dialog.transform;
			var scene = Create("SceneManager", typeof(SceneManager)).GetComponent<SceneManager>();
			Create("ServerManager", typeof(ServerManager), typeof(DontDestroyOnLoad));
			Button("StartButton", scene, "GameStart");
			var panel = Create("PlayerNamePanel");
			Create("PlayerNameInput", typeof(UIInput)).transform.parent = panel.transform;
			Button("PlayerNameOkButton", scene, "ExitCityMap").transform.parent = panel.transform;
		}

		/// <summary>The game's server as it stands before the first start: its operational status, with no maintenance and the app's version; and the version of the app installed on this device.</summary>
		public static void SeedServer()
		{
			AndroidJavaObject.Values["versionName"] = Application.version;
			var status = Backendless.Persistence.Of<BackendlessConsts.GlobalOperationalStatus>();
			try { status.FindFirst(); return; }
			catch (BackendlessAPI.Exception.BackendlessException) { }
			status.Save(new BackendlessConsts.GlobalOperationalStatus { CurrentVersion = Application.version, GameOperationalStatus = true,
				MaintenanceDateStart = new DateTime(2000, 1, 1), MaintenanceDateEnd = new DateTime(2000, 1, 1), isAssetBundleDirMain = true });
		}

		static GameObject Create(string name, params Type[] components)
		{
			var go = new GameObject(name);
			foreach (var t in components) go.AddComponent(t);
			return go;
		}

		static GameObject Button(string name, MonoBehaviour target, string method)
		{
			var go = Create(name, typeof(BoxCollider), typeof(UIButton));
			go.tag = "UIButton";
			go.GetComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
			return go;
		}
	}
}
