/*
 * Walks three guides, the first battle, the world map and the power-up screen, by building their
 * objects by hand and tapping through them. The checks cover the step counters kept in
 * PlayerPrefs, Time.timeScale, and which controls respond. BattleNavi, MapNavi and PowerupNavi
 * create the guide controllers with the labels and sprites they drive. StageSelect and
 * StatusDialog are hooked to Engine.LevelLoaded, so their objects appear when a tap loads that
 * level. Some tests start mid-guide by writing a step number first.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.Launcher;

namespace Game.Tests
{
	/// <summary>The guides: first battle, world map, power-up screen. Each keeps its step in PlayerPrefs.</summary>
	public class TutorialTests
	{
		/// <summary>
		/// Reads a guide's step counter, giving 0 when the key is unset.
		/// </summary>
		static int Step(string key) { return PlayerPrefs.GetInt(key, 0); }

		// ---- first battle ----

		static TutorialNaviCtrl BattleNavi()
		{
			// The guide carries a BoxCollider, which the battle test expects to be switched off
			// while play runs.
			var navi = Touchable<TutorialNaviCtrl>("TutorialNavi");
			var t = navi.transform;
			navi.m_NaviLabel = Add<UILabel>("NaviLabel", t);
			navi.m_NaviInfoSprite = Add<UISprite>("NaviInfo", t);
			navi.m_CharaBtnArrowSprite = Add<UISprite>("CharaBtnArrow", t);
			navi.m_ManaArroeSprite = Add<UISprite>("ManaArrow", t);
			navi.m_FingerNavi = Add<UISprite>("FingerNavi", t).gameObject;
			navi.m_PowerupBtnArrowSprite = Add<UISprite>("PowerupBtnArrow", t).gameObject;
			navi.m_NaviDispSprite = Add<UISprite>("NaviDisp", t).gameObject;
			return navi;
		}

		[Fact]
		public void FirstBattleGuidePausesOnEachExplanationAndGoesAfterTheCannonShot()
		{
			NewGame();
			var navi = BattleNavi();
			var cannon = Touchable<UIButton>("UICannonBtn").gameObject.AddComponent<CannonController>();
			cannon.m_CannonBallPrefab = Engine.CreatePrefab("CannonBall");
			cannon.m_CannonBallPrefab.AddComponent<Rigidbody2D>();
			cannon.m_FirePoint = cannon.transform;
			Engine.Step();

			// The guide opens with time stopped. Two taps reach the mana page, and a third resumes
			// the battle at step 3.
			Assert.StartsWith("ルールは簡単！", navi.m_NaviLabel.text);
			Assert.Equal(0f, Time.timeScale);
			Tap(navi);
			Tap(navi);
			Assert.StartsWith("この数字が「マナ」", navi.m_NaviLabel.text);
			Tap(navi);
			// step 3: the battle runs, and the tap goes to the monster button, not to the guide
			Assert.Equal(3, Step("FirstStageTutorial_No"));
			Assert.Equal(1f, Time.timeScale);
			Assert.False(navi.GetComponent<BoxCollider>().enabled);

			// the battle's power-up button moves step 7 to 8 (BattleManager.ClickPowerUpBtn)
			PlayerPrefs.SetInt("FirstStageTutorial_No", 8);
			// One frame after step 8 is written, time stops again for that explanation.
			Engine.Step();
			Assert.Equal(0f, Time.timeScale);
			Tap(navi);
			// After the tap the panel hides. Thirty seconds of play then bring step 10, which
			// pauses again to explain the cannon.
			Assert.False(navi.m_NaviDispSprite.activeSelf);
			Engine.RunFor(30f);
			Assert.Equal(10, Step("FirstStageTutorial_No"));
			Assert.StartsWith("爆弾の発射準備", navi.m_NaviLabel.text);
			Assert.Equal(0f, Time.timeScale);
			Tap(navi);
			Assert.Equal(1f, Time.timeScale);
			cannon.SendMessage("OnPress", true);	// the shot: a pull from the cannon, then letting go
			Gesture.Dragging(new DragInfo { delta = new Vector2(-160, -120) });
			cannon.SendMessage("OnPress", false);
			// Just over five seconds after the shot the praise page appears, and its tap ends the
			// guide.
			Engine.RunFor(5.1f);
			Assert.StartsWith("オッケー♪", navi.m_NaviLabel.text);
			Tap(navi);

			// Step 14 ends the battle guide: the navi is gone, and a StageTutorialNaviCheckDisp
			// added later hides itself on its first frame.
			Assert.Equal(14, Step("FirstStageTutorial_No"));
			Assert.Null(GameObject.Find("TutorialNavi"));
			var check = Add<StageTutorialNaviCheckDisp>("StageNaviCheck");
			Engine.Step();
			Assert.False(check.gameObject.activeSelf);
		}

		// ---- world map ----

		static WorldMapNaviCtrl MapNavi(string name, WorldMapNaviCtrl.Mode mode, Transform parent = null)
		{
			var navi = Touchable<WorldMapNaviCtrl>(name, parent);
			navi.m_Mode = mode;
			navi.m_NaviLabel = Add<UILabel>("NaviLabel", navi.transform);
			navi.m_NaviDispSprite = Add<UISprite>("NaviDisp", navi.transform).gameObject;
			navi.m_JoinCharaSprite = Add<UISprite>("JoinChara", navi.transform);
			return navi;
		}

		/// <summary>The world map as its level loads: a button, the tutorial chapter's mark and the guide.</summary>
		static UIButton WorldMap(out MapMarkCtrl mark, out WorldMapNaviCtrl navi)
		{
			// The hook runs on each level load: SceneStageSelect gets its panel built, and every
			// level is passed on to Launcher.GiftsDialog.
			Engine.LevelLoaded = level => { if (level == "SceneStageSelect") StageSelect(); Launcher.GiftsDialog(level); };
			Application.LoadLevel("worldmap");
			var button = Button("PowerupButton", "UIButton");
			// The map mark for the tutorial chapter; tapping it is how the tests ask for the stage
			// select.
			mark = Add<SpriteRenderer>("MapMark").gameObject.AddComponent<MapMarkCtrl>();
			mark.gameObject.tag = "UIButton";
			mark.m_ChapterName = "Chapter001_Tutorial";
			mark.m_effect = new GameObject("Effect");
			mark.m_InfoNewSprite = new GameObject("InfoNew");
			navi = MapNavi("WorldMapNaviButton", WorldMapNaviCtrl.Mode.WorldMapNavi);
			// One second of play lets the map and its guide start.
			Engine.RunFor(1f);
			return button;
		}

		static void StageSelect()
		{
			// Builds the stage select that the map mark loads. It holds its guide, the
			// action-point dialog, a hidden battle dialog, one stage item aimed at a battle scene,
			// and a close button that removes the whole panel. Tests reach these by name through
			// Find.
			var panel = new GameObject("StageSelectPanel").transform;
			MapNavi("StageSelectNavi", WorldMapNaviCtrl.Mode.StageSelectNabi, panel);
			var dialog = Add<CommonYesNoDialog>("ActionPointMaxDialog", panel);
			dialog.m_YesBtn = new GameObject("Yes");
			dialog.m_NoBtn = new GameObject("No");
			dialog.m_OkBtn = new GameObject("Ok");
			dialog.m_TitleLabel = Add<UILabel>("Title", dialog.transform);
			dialog.m_InfoLabel = Add<UILabel>("Info", dialog.transform);
			new GameObject("ActionPointCamera").transform.parent = dialog.transform;
			var battle = Add<isBattleDialog>("isBattleDialog", panel);
			battle.m_HeaderNameLabel = Add<UILabel>("Header", battle.transform);
			battle.m_InfoLabel = Add<UILabel>("Info", battle.transform);
			battle.m_ActionPointLabel = Add<UILabel>("ActionPoint", battle.transform);
			battle.gameObject.SetActive(false);
			var item = Touchable<StageInfoItem>("StageInfoItem", panel);
			item.m_TitleLabel = Add<UILabel>("Title", item.transform);
			item.m_DescriptionLabel = Add<UILabel>("Description", item.transform);
			item.m_SutaminaLabel = Add<UILabel>("Sutamina", item.transform);
			item.m_MedalSprite = Add<UISprite>("Medal", item.transform);
			item.m_StatusNewLabel = new GameObject("New");
			item.m_StatusClearLabel = new GameObject("Clear");
			item.isBattleDialogOrg = battle;
			item.m_TargetSceneName = "BattleGrassland001_01_01";
			Touchable<CloseStageSelectPopup>("CloseStageSelect", panel).CloseObject = panel.gameObject;
		}

		/// <summary>
		/// Looks up a guide by object name; if no such object is active, the GetComponent call
		/// throws.
		/// </summary>
		static WorldMapNaviCtrl Find(string name) { return GameObject.Find(name).GetComponent<WorldMapNaviCtrl>(); }

		[Fact]
		public void WorldMapGuideLocksTheMapUntilItsFirstTapThenTheStageTapMovesItOn()
		{
			NewGame().isDailyTicketGet = true;	// the day's first login
			var button = WorldMap(out var mark, out var navi);

			Assert.StartsWith("モンスターブレイクへようこそ！", navi.m_NaviLabel.text);
			Assert.Null(GameObject.Find("CommonGiftsDialog"));	// the ticket waits for the guide's end
			// Until the first tap the map is locked: the power-up button is off and tapping the
			// mark loads nothing, so Levels still holds only the world map.
			Assert.False(button.isEnabled);
			mark.SendMessage("OnMouseDown");
			Assert.Equal(new[] { "worldmap" }, Engine.Levels);

			// The first tap sets step 1, hides the panel and unlocks the map, so the mark now
			// loads the stage select.
			Tap(navi);
			Assert.Equal(1, Step("WorldMapNavi_No"));
			Assert.False(navi.m_NaviDispSprite.activeSelf);
			Assert.True(button.isEnabled);
			mark.SendMessage("OnMouseDown");
			Engine.Step();
			Assert.Equal(new[] { "worldmap", "SceneStageSelect" }, Engine.Levels);
			Assert.StartsWith("ステージを選択するわよ。", Find("StageSelectNavi").m_NaviLabel.text);

			// Tapping the stage moves the guide to step 2.
			Tap(GameObject.Find("StageInfoItem").transform);
			Assert.Equal(2, Step("WorldMapNavi_No"));
			Assert.StartsWith("準備はいい？", Find("StageSelectNavi").m_NaviLabel.text);
		}

		[Fact]
		public void WorldMapGuideEndsAtTheGimmickStageAndLeavesTheMapUsable()
		{
			NewGame();
			PlayerPrefs.SetInt("WorldMapNavi_No", 8);	// as the power-up screen's close leaves it
			var button = WorldMap(out var mark, out var navi);

			// Step 8 opens on the gimmick-stage page, with the map locked again until the tap.
			Assert.StartsWith("次はいよいよギミックステージね", navi.m_NaviLabel.text);
			Assert.False(button.isEnabled);
			Tap(navi);
			Assert.True(button.isEnabled);
			mark.SendMessage("OnMouseDown");
			Engine.Step();
			var select = Find("StageSelectNavi");
			Assert.StartsWith("次はギミックステージよ！", select.m_NaviLabel.text);
			Tap(GameObject.Find("StageInfoItem").transform);
			Assert.Equal("頑張ってね♪", select.m_NaviLabel.text);
			// The last tap sets the tutorial flag and removes both guides. After the stage select
			// is closed, the mark works without a guide and loads the stage select a second time.
			Tap(select);

			Assert.Equal("true", PlayerPrefs.GetString("isTutorial_Complate"));
			Assert.Null(GameObject.Find("WorldMapNaviButton"));
			Assert.Null(GameObject.Find("StageSelectNavi"));
			Tap(GameObject.Find("CloseStageSelect").transform);
			Assert.True(button.isEnabled);
			mark.SendMessage("OnMouseDown");
			Assert.Equal(2, Engine.Levels.Count(l => l == "SceneStageSelect"));
		}

		// ---- power-up screen ----

		static PowerupNaviCtrl PowerupNavi(string name, PowerupNaviCtrl.Mode mode, Transform parent)
		{
			var navi = Touchable<PowerupNaviCtrl>(name, parent);
			var t = navi.transform;
			navi.m_Mode = mode;
			navi.m_NaviLabel = Add<UILabel>("NaviLabel", t);
			navi.m_ArrowSprite1 = Add<UISprite>("Arrow1", t);
			navi.m_ArrowSprite2 = Add<UISprite>("Arrow2", t);
			navi.m_ArrowSprite3 = Add<UISprite>("Arrow3", t);
			navi.m_ArrowSprite4 = Add<UISprite>("Arrow4", t);
			navi.m_NaviDispSprite = Add<UISprite>("NaviDisp", t).gameObject;
			navi.m_ArrowNaviSprite = Add<UISprite>("ArrowNavi", t).gameObject;
			return navi;
		}

		static UIButton Tab(string name, Transform parent)
		{
			var tab = Touchable<UIButton>(name, parent);
			tab.gameObject.AddComponent<UIToggle>().group = 1;
			return tab;
		}

		/// <summary>The status dialog that a monster of the list opens.</summary>
		static void StatusDialog()
		{
			// Every public UILabel field of SceneCharaStatus is filled by reflection with a label
			// named after the field, so label fields need not be listed one by one.
			var root = new GameObject("SceneCharaStatus");
			var status = root.AddComponent<SceneCharaStatus>();
			foreach (var f in typeof(SceneCharaStatus).GetFields().Where(f => f.FieldType == typeof(UILabel)))
				f.SetValue(status, Add<UILabel>(f.Name, root.transform));
			status.m_RaritySprite = Add<UISprite>("Rarity", root.transform);
			status.m_LevelupEffect = Add<ParticleSystem>("LevelupEffect", root.transform);
			status.m_ClassChengeEffect = new GameObject("ClassChengeEffect");
			new GameObject("CharaStatusObject").transform.parent = root.transform;
			Touchable<UIButton>("LevelupButton", root.transform).onClick.Add(new EventDelegate(status, "LevelupButton_onClick"));
			Touchable<CloseCharaDialog>("CloseCharaDialog", root.transform).CloseObject = root;
			PowerupNavi("CharaStatusNavi", PowerupNaviCtrl.Mode.CharaDialogNabi, root.transform);
		}

		[Fact]
		public void PowerupGuideLeadsThroughAMonsterAndAFacilityThenLetsTheScreenClose()
		{
			NewGame();
			// 100 experience is on hand; the facility upgrade below is checked not to spend any of
			// it.
			GlobalDataManager.gSaveGameData.TotalExpNow = 100;
			PlayerPrefs.SetInt("WorldMapNavi_No", 7);	// the world map guide sent the player here
			Engine.LevelLoaded = level => { if (level == "SceneCharaStatus") StatusDialog(); };
			var root = Add<PowerupNaviBase>("UIRootPowerUp");
			root.m_PowerupNaviButton = new GameObject("PowerupNaviButton");
			var navi = PowerupNavi("PowerupNavi", PowerupNaviCtrl.Mode.PowerupNavi, root.transform);
			var facilityTab = Tab("Tab1", root.transform);
			// Changing the facility tab notifies the guide through PoerupTabOnchage.
			facilityTab.GetComponent<UIToggle>().onChange.Add(new EventDelegate(navi, "PoerupTabOnchage"));
			navi.m_Tab1_Setubi = facilityTab;
			navi.m_Tab2_Monster = Tab("Tab2", root.transform);
			var monster = Touchable<pwListItemChara>("pwListItemChara", root.transform);
			monster.m_KeyCharaName = "zonbi";
			Add<UILabel>("LevelLabel", monster.transform);
			var facility = new GameObject("ManaCharge").transform;
			facility.parent = root.transform;
			Add<UILabel>("LevelLabel", facility);
			Add<UILabel>("PowerUpLabel", facility);
			var manaCharge = Touchable<PowerupManaCharge>("ManaChargeButton", facility);
			Add<UILabel>("ManaLabel", manaCharge.transform);
			Add<UISprite>("FlashSprite", manaCharge.transform).gameObject.AddComponent<TweenAlpha>();
			var close = Touchable<ScenePowerUpColse>("CloseButton", root.transform);
			close.m_UIRootPowerUp = root.gameObject;
			Engine.Step();

			Assert.StartsWith("この画面はモンスターや", navi.m_NaviLabel.text);
			Engine.RunFor(0.2f);
			Assert.True(MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg);	// the map behind holds while the guide opens
			// While the guide's first page shows, the monster tap loads nothing. After the guide's
			// tap, the same tap opens SceneCharaStatus through the hook.
			Tap(monster);
			Assert.Empty(Engine.Levels);
			Tap(navi);
			Tap(monster);
			Assert.Equal(new[] { "SceneCharaStatus" }, Engine.Levels);
			var dialog = GameObject.Find("CharaStatusNavi").GetComponent<PowerupNaviCtrl>();
			Assert.StartsWith("この画面はモンスターの", dialog.m_NaviLabel.text);
			Tap(dialog);
			Tap(dialog);
			// After two pages of the dialog guide, the level-up raises zonbi to level 2.
			Tap(GameObject.Find("LevelupButton").transform);
			Assert.Equal(2, GlobalDataManager.dictSaveCharaStatus["zonbi"].Level);
			Assert.StartsWith("はい！パワーアップ", dialog.m_NaviLabel.text);
			// The close is refused until the dialog guide's last page is tapped. The second close
			// then removes the dialog, and the main guide moves on to the facility tab.
			Tap(GameObject.Find("CloseCharaDialog").transform);
			Assert.NotNull(GameObject.Find("SceneCharaStatus"));
			Tap(dialog);
			Tap(GameObject.Find("CloseCharaDialog").transform);
			Assert.Null(GameObject.Find("SceneCharaStatus"));

			Assert.StartsWith("次は「設備」タブ", navi.m_NaviLabel.text);
			Tap(facilityTab);
			int exp = GlobalDataManager.gSaveGameData.TotalExpNow;
			// The mana-charge upgrade raises its level to 2 without spending experience while the
			// guide runs.
			Tap(manaCharge);
			Assert.Equal(2, GlobalDataManager.gSaveGameData.pwManaChargeSpeedLv);
			Assert.Equal(exp, GlobalDataManager.gSaveGameData.TotalExpNow);
			Tap(navi);
			Assert.StartsWith("これでパワーアップは覚えたわね", navi.m_NaviLabel.text);
			// Again the close does nothing until the guide's final tap hides it. Then the screen
			// closes and leaves WorldMapNavi_No at 8, the value the gimmick-stage test starts
			// from.
			Tap(close);
			Assert.NotNull(GameObject.Find("UIRootPowerUp"));
			Tap(navi);
			Assert.False(navi.gameObject.activeSelf);
			Tap(close);

			Assert.Null(GameObject.Find("UIRootPowerUp"));
			Assert.Equal(8, Step("WorldMapNavi_No"));
		}
	}
}
