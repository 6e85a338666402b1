/*
 * Plays the end of a battle through the real title, login and stage load. The scenes for the
 * battle, the win or loss result, the endless result, the treasure, the continue dialog and the
 * pause box are built by hand when the game loads the level of that name. StartBattle spends 5
 * action points and loads the stage; EndBattle sets the battle's finish flags and adds a result
 * scene, so a test starts a battle before it ends one. Each ProgressInformation call the game
 * sends to the server is recorded in m_Progress for the assertions. Tests that set
 * Application.persistentDataPath save into a temporary folder that Dispose removes, which lets a
 * test reload the game and read back what it saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BackendlessAPI;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Launcher;

namespace Game.Tests
{
	/// <summary>After the battle: the result screens, the treasure, the continue dialog and the pause box.</summary>
	public class ResultTests : IDisposable
	{
		/// <summary>
		/// A new folder name for each test instance; xUnit builds one instance per test, so saves
		/// from different tests do not meet.
		/// </summary>
		readonly string m_Data = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		/// <summary>
		/// Filled by the server's ProgressInformation handler with one entry per call, in the order
		/// the calls were sent.
		/// </summary>
		readonly List<Dictionary<string, string>> m_Progress = new List<Dictionary<string, string>>();
		/// <summary>
		/// A property and not a field, so it follows the new instance after the game is reset and
		/// started again.
		/// </summary>
		static GlobalDataManager Gdm { get { return MonoSingleton<GlobalDataManager>.Instance; } }
		static GlobalDataManager.SaveGameData Save { get { return GlobalDataManager.gSaveGameData; } }

		public void Dispose()
		{
			// The path is static, so it is cleared before the folder is deleted and is not left
			// pointing at a removed folder.
			Application.persistentDataPath = "";
			if (Directory.Exists(m_Data)) Directory.Delete(m_Data, true);
		}

		/// <summary>The game started and logged in, the stage chosen on the world map as the stage select does, and its battle scene loaded.</summary>
		void StartBattle(string stage)
		{
			// The handler copies each call's arguments before storing them and always answers OK.
			// The scene callback builds the objects for whichever level the game loads; each level
			// name matches one of these builders at most.
			Launcher.Launch(() => Backendless.Events.Handle("ProgressInformation", args => { m_Progress.Add(new Dictionary<string, string>((Dictionary<string, string>)args)); return new Hashtable { { "result", "OK" } }; }), level => {
				if (level == stage) BattleScene();
				if (level == "SceneBattleEnd") ResultScene();
				if (level == "SceneBattleResult") EndlessResultScene();
				if (level == "SceneGetTreasure") TreasureScene();
				if (level == "SceneContineDialog") ContinueDialog();
				if (level == "SceneBattlePause") PauseBox();
			});
			// Start, then confirm the player name, each followed by 2 s of frames so that the
			// login and scene changes finish.
			Click("StartButton", 2f);
			Click("PlayerNamePanel/PlayerNameOkButton", 2f);

			// Spends the stage's cost by hand as the stage select would, so ActionPointNow stands
			// at ActionPointMax − 5, the figure the pause tests compare against.
			Save.ActionPointNow -= 5;
			Gdm.g_BattleData.TargetStageActionPoint = 5;
			Save.CurrentStageName = stage;
			// The 3 s of frames let the level load and BattleScene build its objects before the
			// test ends the battle.
			MonoSingleton<SceneManager>.Instance.AssetBundleSceneDownload(stage, Save.CurrentChapterName);
			Engine.RunFor(3f);
		}

		/// <summary>What a finished battle leaves: its flags, and the castle's call for the result screen.</summary>
		static void EndBattle(bool win, string scene = "SceneBattleEnd")
		{
			// The flags are set before the result scene is added, so they are in place on that
			// scene's first frame.
			Gdm.g_BattleData.isBattleComplateFlg = true;
			Gdm.g_BattleData.isBattleWinFlg = win;
			MonoSingleton<SceneManager>.Instance.ShowPopupSceneAdd(scene);
			Engine.Step();
		}

		/// <summary>The world map's first chapter mark.</summary>
		static MapMarkCtrl ChapterMark()
		{
			// The 5 s of frames let the mark and any guide already on the map run before the test
			// taps the mark or reads the guide.
			var mark = Create("MarkChapter001", null, typeof(SpriteRenderer)).AddComponent<MapMarkCtrl>();
			mark.m_ChapterName = "Chapter001_Tutorial";
			mark.m_InfoNewSprite = Create("InfoNew", mark.gameObject);
			mark.m_effect = Create("Effect", mark.gameObject);
			Engine.RunFor(5f);
			return mark;
		}

		/// <summary>On the world map, a tap on the first chapter's mark opens its stage select.</summary>
		static void TapChapterMark()
		{
			// OnMouseDown is the message Unity sends for a click on an object with a collider. The
			// last level asked for must be the stage select.
			ChapterMark().SendMessage("OnMouseDown");
			Assert.Equal("SceneStageSelect", Engine.Levels[Engine.Levels.Count - 1]);
		}

		// ---- scenes: the objects the scripts look up by name and their Inspector fields ----

		static GameObject ServerDialog(GameObject parent)
		{
			// The shared server dialog; the result screens get it as m_CommonServerDialog, and the
			// treasure test reads its Title label.
			var dialog = Add<CommonYesNoDialog>("CommonServerDialog", parent);
			dialog.m_TitleLabel = Label("Title", dialog.gameObject);
			dialog.m_InfoLabel = Label("Info", dialog.gameObject);
			dialog.m_YesBtn = Create("YesBtn", dialog.gameObject);
			dialog.m_NoBtn = Create("NoBtn", dialog.gameObject);
			dialog.m_OkBtn = Create("OkBtn", dialog.gameObject);
			return dialog.gameObject;
		}

		static void BattleScene()
		{
			// The names matter: LoseBattle finds CastleSuppoter and PauseAfter finds BattleManager
			// by name.
			var bm = Add<BattleManager>("BattleManager");
			bm.m_ManaLabelNow = Label("ManaLabel", bm.gameObject);
			bm.m_CharaApperCountLbl = Label("CharaCountLabel", bm.gameObject);
			bm.m_LevelLabel = Label("LevelLabel", bm.gameObject);
			bm.m_ProductCostLabe = Label("CostLabel", bm.gameObject);
			bm.m_PowerUpBtn = Create("PowerUpBtn", bm.gameObject, typeof(BoxCollider)).AddComponent<UIButton>();
			bm.m_MaskSprite = Add<UISprite>("Mask", bm.gameObject);
			bm.m_ManaEffect = Create("ManaEffect", bm.gameObject);
			bm.m_Background = Create("Background", bm.gameObject, typeof(TweenScale));
			Create("CastleEnemy");
			Create("UICannonBtn", null, typeof(BoxCollider), typeof(UIButton), typeof(CannonController));
			var castle = Create("CastleSuppoter", null, typeof(SpriteRenderer)).AddComponent<CastleSupporterCtrl>();
			castle.m_parentObject = castle.m_CameraPosObject = castle.gameObject;
			castle.m_CastleLife = Add<CastleLife>("CastleLife", castle.gameObject);
			// CastleLife keeps its sliders and text private, so reflection sets them. The continue
			// test reads LifeSlider back as 1 after the castle is restored.
			SetField(castle.m_CastleLife, "lifeSlider", Add<Slider>("LifeSlider", castle.gameObject));
			SetField(castle.m_CastleLife, "lifeSliderDelayed", Add<Slider>("LifeSliderDelayed", castle.gameObject));
			SetField(castle.m_CastleLife, "counterText", Add<Text>("LifeText", castle.gameObject));
		}

		static void ResultScene()
		{
			var root = Create("UIRootEnd");
			// Everything hangs under UIRootEnd, the path prefix the tests use for the result's
			// labels, grid and buttons.
			var disp = Add<BattleResultDisp>("Result", root);
			disp.m_WinSprite = Create("WinSprite", root);
			disp.m_LoseSprite = Create("LoseSprite", root);
			disp.m_GetItemGrid = Add<UIGrid>("ItemGrid", root);
			disp.m_EXPlabel = Label("EXPLabel", root);
			disp.m_CommonServerDialog = ServerDialog(root);
			disp.m_ItemInvocationSprite = Create("ItemInvocationSprite", root);
			// The event test reads this label for the granted present's message.
			Label("ItemInvocationDisp", disp.m_ItemInvocationSprite);
			var finish = Create("FinishButton", root, typeof(BoxCollider)).AddComponent<BattleFinish>();
			// The finish button closes the whole root, so leaving the result removes UIRootEnd.
			finish.m_CloseObject = root;
			finish.m_TouchLabel = Create("TouchLabel", root);
		}

		static void EndlessResultScene()
		{
			var root = Create("UIRootEnd");
			var disp = Add<BattleResultDispEndless>("Result", root);
			disp.m_ResultSprite = Create("ResultSprite", root);
			disp.m_GetItemGrid = Add<UIGrid>("ItemGrid", root);
			disp.m_EXPlabel = Label("EXPLabel", root);
			disp.m_CommonServerDialog = ServerDialog(root);
			disp.m_ItemInvocationSprite = Create("ItemInvocationSprite", root);
			var finish = Create("FinishButton", root, typeof(BoxCollider)).AddComponent<BattleFinishEndless>();
			finish.m_CloseObject = root;
			finish.m_TouchLabel = Create("TouchLabel", root);
		}

		static void TreasureScene()
		{
			// The treasure screen closes its own root, and the treasure test reads TreasureInfo
			// and the TreasureInvocationDisp label under the invocation sprite.
			var root = Create("TreasureRoot");
			var treasure = Add<SceneGetTreasure>("GetTreasure", root);
			treasure.m_GoldTreasureSprite = Create("Gold", root);
			treasure.m_SilverTreasureSprite = Create("Silver", root);
			treasure.m_CopperTreasureSprite = Create("Copper", root);
			treasure.m_InfoLabel = Label("TreasureInfo", root);
			treasure.m_CloseObject = root;
			treasure.m_HeaderSprite = Create("Header", root);
			treasure.m_TreasureInvocationSprite = Create("TreasureInvocationSprite", root);
			Label("TreasureInvocationDisp", treasure.m_TreasureInvocationSprite);
		}

		static void ItemIconPrefab()
		{
			// Registered as a prefab named GetItemStageResult so that the result screen can place
			// an icon under ItemGrid for a won item. The first-win test reads that icon's sprite
			// name.
			var icon = Engine.CreatePrefab("GetItemStageResult");
			icon.AddComponent<GetItemStageResult>();
			Add<UISprite>("GetItemSprite", icon);
			Add<TweenAlpha>("FlashSprite", icon);
			Create("TresureBoxSprite", icon);
		}

		/// <summary>
		/// The dialog's starting text; the shortage test checks that it comes back after the shop
		/// scene is opened.
		/// </summary>
		const string ContinueText = "ジュエリーを20個使ってコンティニューしますか？";

		static void ContinueDialog()
		{
			var root = Create("ContineDialog");
			var info = Label("ContinueInfo", root);
			info.text = ContinueText;
			var yes = Create("ContinueYes", root, typeof(BoxCollider)).AddComponent<BattleContinue>();
			yes.m_CloseScene = root;
			yes.m_InfoLabel = info;
			var ok = Create("ContinueOk", root, typeof(BoxCollider)).AddComponent<BattleContineEnd>();
			ok.m_CloseObject = root;
			// The OK button starts hidden. BattleContineNo is given both it and the Yes button so
			// that No can swap them, as the tip test checks.
			ok.gameObject.SetActive(false);
			var no = Create("ContinueNo", root, typeof(BoxCollider)).AddComponent<BattleContineNo>();
			no.m_YesButton = yes.gameObject;
			no.m_OkButton = ok.gameObject;
			no.m_InfoLabel = info;
		}

		static void PauseBox()
		{
			var root = Create("BattlePauseBox");
			var finish = Add<BattlePauseFinish>("PauseFinish", root);
			finish.m_PauseInfoLabel = Label("PauseInfo", root);
			finish.m_CloseObject = root;
			// Each Button wires NGUI's onClick to the named method on BattlePauseFinish, as the
			// Inspector would.
			finish.m_Btnworldmap = Button("BattleEndBtn", root, finish, "BattleEndBtn_OnClick");
			finish.m_YesBtn = Button("PauseYesBtn", root, finish, "YesBtn_OnClick");
			finish.m_NoBtn = Button("PauseNoBtn", root, finish, "NoBtn_OnClick");
			// The cancel button closes the whole pause box.
			Create("PauseCancelBtn", root, typeof(BoxCollider)).AddComponent<BattlePauseCancel>().CloseObject = root;
		}

		// ---- jobs ----

		[Fact]
		public void FirstWinOfTheFirstStageOpensTheNextStageAndKeepsTheExperienceAndItems()
		{
			// Saves go to this test's folder, so the reload at the end reads what this battle
			// wrote.
			Application.persistentDataPath = m_Data;
			StartBattle("BattleGrassland001_01_01");
			// An item and its uid picked up during the battle; after the win both must still be
			// there when the save is reloaded.
			Gdm.g_BattleData.getItems.Add("ItemShell");
			Gdm.g_BattleData.getItemsUid.Add("uid-shell");
			// The icon prefab must exist before the result screen opens.
			ItemIconPrefab();
			EndBattle(true);

			Assert.True(GameObject.Find("UIRootEnd/WinSprite").activeSelf);
			Assert.Equal("100", Text("UIRootEnd/EXPLabel"));
			// m_Progress[0] is the first ProgressInformation call sent; its values arrive as
			// strings.
			Assert.Equal("1", m_Progress[0]["ClearTimes"]);
			Engine.RunFor(2f);
			Assert.Equal("ItemShell", GameObject.Find("UIRootEnd/ItemGrid").GetComponentInChildren<UISprite>().spriteName);
			// The experience reached the server's private info row as well as the local save.
			Assert.Equal(100, Backendless.Persistence.Of<BackendlessConsts.UserPrivateInfo>().FindFirst().TotalExpNow);
			Click("UIRootEnd/FinishButton", 2f);
			Assert.Equal("worldmap", Application.loadedLevelName);
			Assert.Equal(1f, Time.timeScale);
			int points = Save.ActionPointNow;
			// 180 s of frames bring back 3 action points, one a minute.
			Engine.RunFor(180f);
			Assert.Equal(points + 3, Save.ActionPointNow);
			// the world map's guide: the next stage's monster joins, then the guide goes on to the power-up
			var guide = Create("WorldMapNaviButton", null, typeof(BoxCollider)).AddComponent<WorldMapNaviCtrl>();
			guide.m_NaviLabel = Label("NaviLabel", guide.gameObject);
			guide.m_NaviDispSprite = Create("NaviDisp", guide.gameObject);
			guide.m_JoinCharaSprite = Add<UISprite>("JoinChara", guide.gameObject);
			// The guide reads the map once the chapter mark's frames have run, so its label is
			// checked only after ChapterMark.
			ChapterMark();
			Assert.StartsWith("新しいモンスターが", guide.m_NaviLabel.text);
			Assert.Equal("SupporterR", guide.m_JoinCharaSprite.spriteName);
			Click("WorldMapNaviButton", 0.1f);
			Assert.StartsWith("ステージクリアおめでとう♪", guide.m_NaviLabel.text);
			Application.Quit();

			// A reset engine and a new data object must load the cleared stage, the opened next
			// stage, the experience and the item back from the folder.
			Engine.Reset();
			Add<CharaStatusInitLoad>("GlobalDataManager");
			Engine.Step();
			Assert.Equal(1, Gdm.dictSaveMapStageData["BattleGrassland001_01_01"].CurrentStageClearTimes);
			Assert.True(Gdm.dictSaveMapStageData.ContainsKey("BattleGrassland001_01_02"));
			Assert.Equal(100, Save.TotalExpNow);
			Assert.Equal(1, Gdm.dictSaveOwnedItems["ItemShell"].RetentionNumber);
			Assert.Contains("uid-shell", Gdm.dictSaveMapStageData["BattleGrassland001_01_01"].PlacementItemUID);
		}

		[Fact]
		public void LossCountsTheFailureAndOffersTheContinue()
		{
			StartBattle("BattleGrassland001_01_01");
			EndBattle(false);

			Assert.True(GameObject.Find("UIRootEnd/LoseSprite").activeSelf);
			// The failure is counted locally and sent to the server in the first
			// ProgressInformation call.
			Assert.Equal(1, Gdm.dictSaveMapStageData["BattleGrassland001_01_01"].CurrentStageFaildTimes);
			Assert.Equal("1", m_Progress[0]["FaildTimes"]);
			Assert.Null(GameObject.Find("ContineDialog"));
			// The continue dialog comes only after a delay: it is absent at once and present after
			// 2.1 s, with time stopped while it shows.
			Engine.RunFor(2.1f);
			Assert.NotNull(GameObject.Find("ContineDialog"));
			Assert.Equal(0f, Time.timeScale);
		}

		/// <summary>The battle lost: the castle fallen, the result shown, and the continue dialog offered 2 s later.</summary>
		static void LoseBattle()
		{
			var castle = GameObject.Find("CastleSuppoter").GetComponent<CastleSupporterCtrl>();
			castle.m_CastleHP_Now = 0;
			// The life bar is emptied as well, so the continue test can see it filled back to 1.
			castle.m_CastleLife.SetCastleLife(0, castle.m_CastleHP_Max);
			EndBattle(false);
			Engine.RunFor(2.1f);
		}

		[Fact]
		public void ContinueWithTwentyJewelsSpendsThemAndRestoresTheCastle()
		{
			StartBattle("BattleGrassland001_01_01");
			LoseBattle();
			int jewels = Save.JewelyNow;

			// The 2 s of frames cover the jewel save on the server.
			Click("ContineDialog/ContinueYes", 2f);

			Assert.Equal(jewels - 20, Save.JewelyNow);
			Assert.Equal(jewels - 20, Backendless.Persistence.Of<BackendlessConsts.UserPrivateInfo>().FindFirst().JewelyNow);
			Assert.Null(GameObject.Find("ContineDialog"));
			Assert.Null(GameObject.Find("UIRootEnd"));
			Assert.Equal(1f, GameObject.Find("CastleSuppoter/LifeSlider").GetComponent<Slider>().value);
			Assert.False(Gdm.g_BattleData.isBattleComplateFlg);
			// Play resumes at 1.5, the battle's speed, and not at the world map's 1.
			Assert.Equal(1.5f, Time.timeScale);
		}

		[Fact]
		public void ContinueWithTooFewJewelsAsksForTheShop()
		{
			StartBattle("BattleGrassland001_01_01");
			LoseBattle();
			// 10 is below the 20 that the continue costs.
			Save.JewelyNow = 10;

			Click("ContineDialog/ContinueYes", 2f);
			Assert.StartsWith("ジュエリーが不足しています。", Text("ContineDialog/ContinueInfo"));
			// A second Yes, with the shortage message up, opens the shop scene; nothing is spent
			// and the dialog's text is reset.
			Click("ContineDialog/ContinueYes", 2f);

			Assert.Equal("SceneShopBillingBattleEnd", Engine.Levels[Engine.Levels.Count - 1]);
			Assert.Equal(10, Save.JewelyNow);
			Assert.Equal(ContinueText, Text("ContineDialog/ContinueInfo"));
			Assert.NotNull(GameObject.Find("UIRootEnd"));
		}

		[Fact]
		public void NoShowsATipAndOkReturnsToTheWorldMap()
		{
			StartBattle("BattleGrassland001_01_01");
			LoseBattle();

			Click("ContineDialog/ContinueNo", 2f);
			Assert.StartsWith("【Ｔｉｐｓ】", Text("ContineDialog/ContinueInfo"));
			Assert.Null(GameObject.Find("ContineDialog/ContinueYes"));
			// The 3 s of frames let the world map load after OK.
			Click("ContineDialog/ContinueOk", 3f);

			Assert.Equal("worldmap", Application.loadedLevelName);
			// Giving up after a loss does not count as a clear.
			Assert.Equal(0, Gdm.dictSaveMapStageData["BattleGrassland001_01_01"].CurrentStageClearTimes);
		}

		/// <summary>The app comes back from the background during the battle: Unity sends OnApplicationPause, the pause box opens.</summary>
		static void PauseAfter(float seconds)
		{
			Engine.RunFor(seconds);
			// OnApplicationPause(true) is the message Unity sends to scripts when the app is
			// paused; the BattleManager found by name opens the pause box.
			GameObject.Find("BattleManager").SendMessage("OnApplicationPause", true);
			Engine.Step();
		}

		[Fact]
		public void AbortFromThePauseWithinAMinuteRefundsTheActionPointsAndReturnsToTheWorldMap()
		{
			StartBattle("BattleGrassland001_01_01");
			// Two speed-up items are in stock and one is in use in this battle; after the abort
			// the stock stands at one.
			Save.useItemSpeedUpStock = 2;
			Gdm.g_UseItemList.SpeedUp = 1;
			// 10 s is well inside the minute within which an abort returns the action points.
			PauseAfter(10f);
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(Save.ActionPointMax - 5, Save.ActionPointNow);

			Click("BattlePauseBox/BattleEndBtn", 2f);
			Assert.Contains("行動力が戻ります", Text("BattlePauseBox/PauseInfo"));
			Click("BattlePauseBox/PauseYesBtn", 3f);

			// The 5 points that StartBattle spent come back in full.
			Assert.Equal(Save.ActionPointMax, Save.ActionPointNow);
			Assert.Equal(1, Save.useItemSpeedUpStock);
			Assert.Equal("worldmap", Application.loadedLevelName);
			// After the abort the world map still opens the stage select.
			TapChapterMark();
		}

		[Fact]
		public void AbortAfterAMinuteKeepsTheActionPointsSpent()
		{
			StartBattle("BattleGrassland001_01_01");
			// 61 s is just past the minute, so the abort message leaves out the refund.
			PauseAfter(61f);

			Click("BattlePauseBox/BattleEndBtn", 2f);
			Assert.DoesNotContain("行動力が戻ります", Text("BattlePauseBox/PauseInfo"));
			// Read just before Yes, so the comparison covers only what Yes itself does.
			int points = Save.ActionPointNow;
			Click("BattlePauseBox/PauseYesBtn", 3f);

			Assert.Equal(points, Save.ActionPointNow);
			Assert.Equal("worldmap", Application.loadedLevelName);
		}

		[Fact]
		public void NoThenCancelResumesTheBattleAtItsSpeed()
		{
			StartBattle("BattleGrassland001_01_01");
			PauseAfter(5f);
			string first = Text("BattlePauseBox/PauseInfo");

			Click("BattlePauseBox/BattleEndBtn", 2f);
			Click("BattlePauseBox/PauseNoBtn", 2f);
			// No puts back the pause box's first message.
			Assert.Equal(first, Text("BattlePauseBox/PauseInfo"));
			Click("BattlePauseBox/PauseCancelBtn", 2f);

			Assert.Null(GameObject.Find("BattlePauseBox"));
			Assert.False(Gdm.g_isPauseFlg);
			Assert.Equal(1.5f, Time.timeScale);
			int points = Save.ActionPointNow;
			Engine.RunFor(120f);
			Assert.Equal(points + 2, Save.ActionPointNow);	// one a minute, not faster at the battle's speed
		}

		[Fact]
		public void EndlessResultTurnsTheScoreIntoExperience()
		{
			StartBattle("BattleEndless001_01_01");
			// The test adds the endless stage's map entry itself before the result is shown.
			Gdm.dictSaveMapStageData.Add("BattleEndless001_01_01", new GlobalDataManager.MapStageData { StageName = "BattleEndless001_01_01" });
			int exp = Save.TotalExpNow;
			// 250.7 shows as 250 and adds 250 to the experience: the fraction is dropped, not
			// rounded up.
			Gdm.g_ScoreEndless = 250.7f;
			EndBattle(false, "SceneBattleResult");

			Assert.Equal("250", Text("UIRootEnd/EXPLabel"));
			Assert.Equal(exp + 250, Save.TotalExpNow);
			Assert.Equal("1", m_Progress[0]["ClearTimes"]);
			Engine.RunFor(2f);
			Click("UIRootEnd/FinishButton", 3f);
			Assert.Equal("worldmap", Application.loadedLevelName);
		}

		[Fact]
		public void TreasureScreenRecordsTheMedalAndTheTreasureRate()
		{
			StartBattle("BattleGrassland001_01_01");
			// Treasure type 3 is given to the next stage's entry before the win, and
			// TreasureHunter is marked as used in this battle.
			Gdm.dictSaveMapStageData.Add("BattleGrassland001_01_02", new GlobalDataManager.MapStageData { StageName = "BattleGrassland001_01_02", getTreasureType = 3 });
			Gdm.g_UseItemList.TreasureHunter = 1;
			// Offline while the result is sent, so the server dialog opens with the connection
			// error checked below.
			Application.internetReachability = NetworkReachability.NotReachable;
			EndBattle(true);
			Engine.RunFor(4f);
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

			Assert.Equal("金メダルＧＥＴ!!", Text("TreasureRoot/TreasureInfo"));
			Assert.Equal(3, Gdm.dictSaveMapStageData["BattleGrassland001_01_01"].getTreasureType);
			Assert.Equal(100, Save.treManaChargeSpeed);
			Assert.Equal("お宝「Treasure 1」発動！！", Text("TreasureRoot/TreasureInvocationSprite/TreasureInvocationDisp"));
			// sent offline: the connection error's OK sends the medal again
			Assert.Equal("接続エラー", Text("UIRootEnd/CommonServerDialog/Title"));
			// The dialog's OK resends the result, and the last recorded call carries treasure type
			// 3 as a string.
			GameObject.Find("UIRootEnd/CommonServerDialog").SendMessage("OkBtn_OnClick");
			Engine.RunFor(2f);
			Assert.Equal("3", m_Progress[m_Progress.Count - 1]["TresureType"]);
		}

		[Fact]
		public void ExperienceFallsWithRepeatClearsAndRisesWithPowerUpsAndTheExpItem()
		{
			StartBattle("BattleGrassland001_01_01");
			// Ten earlier clears lower the experience, while power-up level 3 and the experience
			// item raise it.
			Gdm.dictSaveMapStageData["BattleGrassland001_01_01"].CurrentStageClearTimes = 10;
			Save.pwStageClearExpLv = 3;
			Gdm.g_UseItemList.Exp = 1;
			// With 100 / 12 taken as 8, the formula below gives 110 − 72 = 38, which doubled is
			// the 76 expected.
			EndBattle(true);

			// 100 × (1 + (3 - 1) / 20) − 100 / 12 × (10 − 1), doubled
			Assert.Equal("76", Text("UIRootEnd/EXPLabel"));
		}

		[Fact]
		public void EventStageWinGrantsItsPresent()
		{
			StartBattle("BattleEvent001_01_01");
			var evt = new BackendlessConsts.EventStageList { EventStageSceneName = "BattleEvent001_01_01", StageClearExp = 300,
				StageClearPresentName = "DropChara_SupporterSR", StageClearPresentQuantity = 1, StageClearPresentRate = 100, isEventActive = true };
			// The event is added to ServerManager's list and its stage entry gets StageType 1
			// before the win, so the result uses the event's 300 experience and its present.
			MonoSingleton<ServerManager>.Instance.m_EventStageList.Add(evt);
			Gdm.dictSaveMapStageData.Add(evt.EventStageSceneName, new GlobalDataManager.MapStageData { StageName = evt.EventStageSceneName, StageType = 1 });
			EndBattle(true);

			Assert.Equal("300", Text("UIRootEnd/EXPLabel"));
			// The present named DropChara_SupporterSR adds SupporterSR to the owned characters.
			Assert.True(GlobalDataManager.dictSaveCharaStatus.ContainsKey("SupporterSR"));
			Assert.Equal("モンスター「Supporter SR 1」ＧＥＴ！", Text("UIRootEnd/ItemInvocationSprite/ItemInvocationDisp"));
		}
	}
}
