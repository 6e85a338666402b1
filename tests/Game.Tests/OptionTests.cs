/*
 * Exercises the option screens on a reset engine. A popup scene locks the buttons tagged
 * "UIButton" and pauses the game until its close button runs. The web view page is chosen by
 * GlobalDataManager.g_WebviewMode, with a message instead of an address when offline. The scene's
 * ad banner is shown by a popup and hidden by its close, and the title's back key quits. Each test
 * builds its scene objects by hand with the Launcher helpers and steps a frame so Start runs
 * before the first tap.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.Launcher;

namespace Game.Tests
{
	/// <summary>Popups and their locks, web pages, ad banners, quitting.</summary>
	public class OptionTests
	{
		[Fact]
		public void APopupLocksTheTaggedButtonsAndItsCloseUnlocksThem()
		{
			var gdm = NewGame();
			// The popup's objects are built only when the game asks for SceneOptionLoginBonus, as
			// a real level load would add them.
			Engine.LevelLoaded = level => {
				if (level != "SceneOptionLoginBonus") return;
				var popup = new GameObject("LoginBonusPopup");
				Touchable<ClosePopup>("ClosePopup", popup.transform).CloseObject = popup;
			};
			var menu = Button("MenuButton", "UIButton");
			var bonus = Touchable<test>("LoginBonusButton");
			// This frame runs Start on the menu button and the test component before the tap.
			Engine.Step();

			Tap(bonus);
			Engine.Step();
			// Engine.Levels lists every level the game asked to load since the reset, so exactly
			// one load happened.
			Assert.Equal(new[] { "SceneOptionLoginBonus" }, Engine.Levels);
			Assert.False(menu.isEnabled);
			Assert.True(gdm.g_isPauseFlg);

			Tap(GameObject.Find("ClosePopup").transform);
			Assert.Null(GameObject.Find("LoginBonusPopup"));
			Assert.True(menu.isEnabled);
			Assert.False(gdm.g_isPauseFlg);
			// Closing must clear the added-dialog flag as well as the pause flag.
			Assert.False(gdm.g_isScenAddDialogDispFlg);
		}

		/// <summary>
		/// The web view popup with its controller and close button; the frame after building lets
		/// the controller's Start set the view's address or, offline, show the message.
		/// </summary>
		static WebViewObject WebPage()
		{
			var page = new GameObject("WebViewPopup");
			var view = page.AddComponent<WebViewObject>();
			page.AddComponent<WebViewController>();
			Touchable<WebviewPopupClose>("WebviewClose", page.transform).CloseObject = page;
			Engine.Step();
			return view;
		}

		[Fact]
		public void TheInfoPageOpensItsAddressInTheWebViewAndOfflineShowsTheMessage()
		{
			var gdm = NewGame();
			var option = Button("InfoButton", "OptionBtn");
			// the option menu locks its buttons and picks the page before it opens the web view
			MonoSingleton<SceneManager>.Instance.OptionButtonPauseCtrl(true);
			gdm.g_WebviewMode = GlobalDataManager.WebviewMode.info;

			var view = WebPage();
			Assert.Equal("http://game-site.example/info/", view.url);
			Assert.True(view.visible);
			// The option button stays locked while the page is open and is unlocked only by the
			// page's close.
			Assert.False(option.isEnabled);
			Tap(GameObject.Find("WebviewClose").transform);
			Assert.Null(GameObject.Find("WebViewPopup"));
			Assert.True(option.isEnabled);

			// Reachability is a static setting, so the finally puts the network back even when an
			// assertion fails, leaving later tests online.
			Application.internetReachability = NetworkReachability.NotReachable;
			try {
				view = WebPage();
				Assert.Null(view.url);
				Assert.Equal("ネットワークにアクセスできません。", Object.FindObjectOfType<AndroidMessage>().title);
			} finally {
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			}
		}

		/// <summary>
		/// The popup's banner names SceneCharaDialog, the scene whose ad entry the banner test
		/// looks up; the close button gets both the popup and the banner so that one tap removes
		/// the popup and hides the ad.
		/// </summary>
		static GameObject BannerPopup()
		{
			var popup = new GameObject("GachaResultPopup");
			var banner = Add<iMobileBanner>("iMobileBanner");
			banner.CurrentSceneName = "SceneCharaDialog";
			banner.transform.parent = popup.transform;
			var close = Touchable<BannerSceneClose>("BannerClose", popup.transform);
			close.m_closeObject = popup;
			close.m_iMobileBannerObject = banner;
			Engine.Step();
			return popup;
		}

		[Fact]
		public void TheScenesBannerIsRegisteredOnceShownAndHiddenWithItsPopup()
		{
			NewGame();
			var ad = iMobleManager.GetInstance().SPAds.Find(a => a.SceneName == "SceneCharaDialog");
			// The count the popups should leave behind: the entries so far, plus one only if this
			// scene's ad has no view yet. Opening the popup twice must therefore register a single
			// view.
			int views = IMobileSdkAdsUnityPlugin.visibility.Count + (ad.AdViewId.HasValue ? 0 : 1);

			BannerPopup();
			int id = ad.AdViewId.Value;
			Assert.True(IMobileSdkAdsUnityPlugin.visibility[id]);
			Tap(GameObject.Find("BannerClose").transform);
			Assert.Null(GameObject.Find("GachaResultPopup"));
			Assert.False(IMobileSdkAdsUnityPlugin.visibility[id]);

			// A second popup reuses the same view id and shows it again instead of adding another
			// entry.
			BannerPopup();
			Assert.True(IMobileSdkAdsUnityPlugin.visibility[id]);
			Assert.Equal(views, IMobileSdkAdsUnityPlugin.visibility.Count);
		}

		[Fact]
		public void TheBackKeyOnTheTitleQuits()
		{
			Engine.Reset();
			Add<TitleFinish>("TitleFinish");
			Engine.Step();
			Assert.False(Application.hasQuit);

			// Escape is the Android back key as Unity reports it.
			Input.PressKey(KeyCode.Escape);
			Engine.Step();
			Assert.True(Application.hasQuit);
		}
	}
}
