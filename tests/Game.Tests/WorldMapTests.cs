/*
 * Tests for the world map, run in a simulated engine. Launch resets the engine and the Backendless
 * client, seeds the server and runs the title scene until login. WorldMap then builds the map's
 * objects by hand. When the game loads a stage select level, a hook builds that popup's scene.
 * Each test changes save data between Launch and WorldMap, then taps marks or clicks buttons and
 * advances time with Engine.RunFor, Run or Step. It asserts on labels, visibility, the save data
 * and the levels the engine was asked to load.
 */
using System;
using BackendlessAPI;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.Launcher;

namespace Game.Tests
{
	/// <summary>The world map, the stage select and event stage popups that it adds, and the action point refill.</summary>
	public class WorldMapTests
	{
		/// <summary>
		/// These shortcuts are read again on each use, so they follow the instance and save data
		/// left by the latest Launch.
		/// </summary>
		static GlobalDataManager Gdm { get { return MonoSingleton<GlobalDataManager>.Instance; } }
		static GlobalDataManager.SaveGameData Save { get { return GlobalDataManager.gSaveGameData; } }

		/// <summary>The title's managers with the server's login done; the popups' scenes are put in place when the game adds them.</summary>
		static void Launch()
		{
			// Engine and server are reset first so nothing from an earlier test is left in the
			// scene, the prefs or the server tables.
			Engine.Reset();
			Backendless.Reset();
			TitleScene.SeedServer();
			TitleScene.Build();
			// The popups are loaded as levels by name, so their objects are built here when the
			// game asks for them. GiftsDialog is given every level name.
			Engine.LevelLoaded = level => {
				if (level == "SceneStageSelect") StageSelectScene<StageSelectCtrl>();
				if (level == "SceneEventStageSelect") StageSelectScene<EventStageSelect>();
				Launcher.GiftsDialog(level);
			};
			// One second of engine time lets the title scene's login with the seeded server finish
			// before any test touches the save data.
			Engine.RunFor(1f);
			PlayerPrefs.SetString("isTutorial_Complate", "true");
			PlayerPrefs.SetInt("WorldMapNavi_No", 10);
		}

		// ---- scene building ----

		const string Map = "UI Root/WorldPanel/", Panel = "StageSelectPopup/StageSelectPanel/", Row = Panel + "ScrollView/Grid/99_StageInfoItem",
			Battle = Panel + "isBattleDialog(Clone)/", Refill = "StageSelectPopup/ActionPointMaxDialog/ActionPointCamera/";

		/// <summary>The world map: its panel, the city dialog, the chapter marks, and the action point button with its dialog.</summary>
		static void WorldMap()
		{
			// The map hangs under "UI Root/WorldPanel" so that the Map prefix used by Tap and Text
			// finds its children.
			var panel = Create("WorldPanel", Create("UI Root"));
			var city = Add<CommonCityDialog>("CommonCityDialog", panel);
			city.m_TitleLabel = Add<UILabel>("Title", city.gameObject);
			city.m_InfoLabel = Add<UILabel>("Info", city.gameObject);
			Button("EnterBtn", city.gameObject, city, "CityEnterBtnClick");
			Button("NoBtn", city.gameObject, city, "NoBtnOnClick");

			// One join dialog prefab is shared by every mark. The tests later find its clone under
			// the world panel.
			var join = Engine.CreatePrefab("MonsterJoinDialog");
			var joinDialog = join.AddComponent<MonsterJoinDialog>();
			joinDialog.m_CharaSprite = Add<UISprite>("Chara", join);
			Button("CloseBtn", join, joinDialog, "MonsterJoinDialogClose");
			foreach (var chapter in new[] { "Chapter001_Tutorial", "Chapter002_Grassland", "City001" }) {
				var go = Create(chapter, panel, typeof(SpriteRenderer), typeof(BoxCollider2D));
				go.tag = "UIButton";
				var mark = go.AddComponent<MapMarkCtrl>();
				mark.m_ChapterName = chapter;
				// Only City001 opens the city dialog; the two chapter marks open their stage
				// select.
				mark.m_OpenMode = chapter == "City001" ? MapMarkCtrl.OpenMode.city : MapMarkCtrl.OpenMode.Battle;
				mark.m_InfoNewSprite = Create("InfoNew", go);
				mark.m_effect = Create("Effect", go);
				mark.m_MonsterJoinDialog = join;
			}

			// The action point button owns its own yes/no dialog, named ActionPointDialog, which
			// the points-button test reads through the Map path.
			var apButton = Create("ActionPointButton", panel, typeof(BoxCollider)).AddComponent<ActionPointCommonDialogOpen>();
			apButton.m_CommonYesNoDialog = YesNoDialog("ActionPointDialog", panel).gameObject;
			var eventButton = Create("EventStageButton", panel, typeof(BoxCollider)).AddComponent<EventStageCtrl>();
			eventButton.m_InfoNewSprite = Create("InfoNew", eventButton.gameObject);
			// Two steps let the map's components act on the save data the test set up before
			// calling WorldMap.
			Engine.Run(2);
		}

		/// <summary>
		/// All three buttons are built; which of them the dialog shows depends on its state (for
		/// example OkBtn for "full", YesBtn for a refill offer).
		/// </summary>
		static CommonYesNoDialog YesNoDialog(string name, GameObject parent)
		{
			var dialog = Add<CommonYesNoDialog>(name, parent);
			dialog.m_TitleLabel = Add<UILabel>("Title", dialog.gameObject);
			dialog.m_InfoLabel = Add<UILabel>("Info", dialog.gameObject);
			dialog.m_YesBtn = Button("YesBtn", dialog.gameObject, dialog, "YesBtn_OnClick");
			dialog.m_NoBtn = Button("NoBtn", dialog.gameObject, dialog, "NoBtn_OnClick");
			dialog.m_OkBtn = Button("OkBtn", dialog.gameObject, dialog, "OkBtn_OnClick");
			return dialog;
		}

		/// <summary>A stage select popup (StageSelectCtrl or EventStageSelect): header, a scrolled grid of rows made from a row prefab,
		/// the battle dialog prefab that a row opens, the refill dialog shown through its camera, a close button and the training navi.</summary>
		static void StageSelectScene<T>() where T : MonoBehaviour
		{
			// The popup sits at the scene root rather than under UI Root. Closing it must remove
			// it entirely, because a test asserts GameObject.Find returns null.
			var popup = Create("StageSelectPopup");
			var panel = Create("StageSelectPanel", popup);
			var grid = Add<UIGrid>("Grid", Create("ScrollView", panel, typeof(UIScrollView)));

			// The battle dialog is a prefab. The tests find its clone under the stage select
			// panel, at the Battle path.
			var battle = Engine.CreatePrefab("isBattleDialog");
			var battleDialog = battle.AddComponent<isBattleDialog>();
			battleDialog.m_HeaderNameLabel = Add<UILabel>("Header", battle);
			battleDialog.m_InfoLabel = Add<UILabel>("Info", battle);
			battleDialog.m_ActionPointLabel = Add<UILabel>("ActionPoint", battle);
			Button("YesBtn", battle, battleDialog, "YesBtn_OnClick");
			Button("NoBtn", battle, battleDialog, "NoBtn_OnClick");

			// The row prefab's clones are read in the grid at the Row path; Rows returns them in
			// the grid's order.
			var row = Engine.CreatePrefab("StageInfoItem");
			row.AddComponent<BoxCollider>();
			row.tag = "PopupButton1";
			// Both row types get the same title, description, status and cost parts. Only normal
			// stage rows get a medal sprite, and only event rows get a deadline label.
			if (typeof(T) == typeof(StageSelectCtrl)) {
				var item = row.AddComponent<StageInfoItem>();
				item.m_TitleLabel = Add<UILabel>("Title", row);
				item.m_DescriptionLabel = Add<UILabel>("Description", row);
				item.m_StatusNewLabel = Create("New", row);
				item.m_StatusClearLabel = Create("Clear", row);
				item.m_SutaminaLabel = Add<UILabel>("Sutamina", row);
				item.m_MedalSprite = Add<UISprite>("Medal", row);
				item.isBattleDialogOrg = battleDialog;
			} else {
				var item = row.AddComponent<EventStageItem>();
				item.m_TitleLabel = Add<UILabel>("Title", row);
				item.m_DescriptionLabel = Add<UILabel>("Description", row);
				item.m_StatusNewLabel = Create("New", row);
				item.m_StatusClearLabel = Create("Clear", row);
				item.m_SutaminaLabel = Add<UILabel>("Sutamina", row);
				item.m_DeadlineLabel = Add<UILabel>("Deadline", row);
				item.isBattleDialogOrg = battleDialog;
			}

			// The refill dialog's labels and buttons are moved under an inactive camera object, so
			// they show only while that camera is on. The Refill path goes through it.
			var refill = YesNoDialog("ActionPointMaxDialog", popup);
			var camera = Create("ActionPointCamera", refill.gameObject);
			foreach (var part in new Component[] { refill.m_TitleLabel, refill.m_InfoLabel, refill.m_YesBtn.transform, refill.m_NoBtn.transform, refill.m_OkBtn.transform })
				part.transform.parent = camera.transform;
			camera.SetActive(false);

			var select = Add<T>("StageSelect", panel);
			var header = Add<UILabel>("Header", panel);
			var clear = Create("ClearLabel", panel);
			var crown = Create("ClownSprite", panel);
			// The two select components name their row prefab field differently, so each is filled
			// through its own type.
			if (select is StageSelectCtrl s) {
				s.m_HeaderLabel = header; s.m_ItemGrid = grid.gameObject; s.m_StageInfoItemPrefabs_org = row; s.m_ClearLabel = clear; s.m_ClownSprite = crown;
			} else if (select is EventStageSelect e) {
				e.m_HeaderLabel = header; e.m_ItemGrid = grid.gameObject; e.m_EventStageItemBtnPrefabs_org = row; e.m_ClearLabel = clear; e.m_ClownSprite = crown;
			}
			// Closing destroys or hides the whole popup given as CloseObject, not just the panel.
			Create("CloseBtn", panel, typeof(BoxCollider)).AddComponent<CloseStageSelectPopup>().CloseObject = popup;
			Add<TutorialDisp>("TrainingNavi", panel).m_DispMode = TutorialDisp.DispMode.TutorialPlayNow;
		}

		/// <summary>
		/// Children come in the grid's own list order, so the ordering assertions check how the
		/// game sorts its rows.
		/// </summary>
		static GameObject[] Rows() { return Array.ConvertAll(GameObject.Find(Panel + "ScrollView/Grid").GetComponent<UIGrid>().GetChildList().ToArray(), t => t.gameObject); }
		static string Label(GameObject go, string child) { return go.transform.Find(child).GetComponent<UILabel>().text; }
		/// <summary>
		/// A path counts as shown only if it exists and it and all its parents are active.
		/// </summary>
		static bool Shown(string path) { var go = GameObject.Find(path); return go != null && go.activeInHierarchy; }

		static void Tap(string chapter)
		{
			// OnMouseDown is sent straight to the mark, with no collider hit test. The short run
			// then lets the mark react and any level load start.
			GameObject.Find(Map + chapter).SendMessage("OnMouseDown");
			Engine.RunFor(0.1f);
		}

		// ---- world map ----

		[Fact]
		public void ChapterMarkOpensItsStageSelectAndCityMarkEntersTheCity()
		{
			Launch();
			// City001 must be in the opened list for its mark to offer the city. Its new flag is
			// off, so it carries no new-chapter effect.
			Gdm.dictSaveChapterOpendList.Add("City001", new GlobalDataManager.ChapterOpendList { ChapterName = "City001", isChapterNewFlg = false });
			WorldMap();

			Tap("Chapter001_Tutorial");
			Assert.Contains("SceneStageSelect", Engine.Levels);
			Assert.Equal("Tutorial", Text(Panel + "Header"));

			Click(Panel + "CloseBtn");
			Assert.Null(GameObject.Find("StageSelectPopup"));
			Tap("City001");
			Assert.Equal("【City】に移動しますか？", Text(Map + "CommonCityDialog/Info"));
			// The dialog is given half a second before Enter is clicked. Enter then saves City001
			// as the current chapter and loads TransInfo.
			Engine.RunFor(0.5f);
			Click(Map + "CommonCityDialog/EnterBtn", 1f);
			Assert.Equal("TransInfo", Application.loadedLevelName);
			Assert.Equal("City001", Save.CurrentChapterName);
		}

		[Fact]
		public void NewChapterFadesInOnce()
		{
			Launch();
			// An opened chapter with an open order of 1 and its default flags is treated as newly
			// opened. Its mark starts fully transparent.
			Gdm.dictSaveChapterOpendList.Add("Chapter002_Grassland", new GlobalDataManager.ChapterOpendList { ChapterName = "Chapter002_Grassland", ChapterOpenOrder = 1 });
			WorldMap();
			var mark = GameObject.Find(Map + "Chapter002_Grassland");
			Assert.Equal(0f, mark.GetComponent<SpriteRenderer>().color.a);

			// Within five seconds the mark fades to full alpha and shows its InfoNew sprite.
			Engine.RunFor(5f);
			Assert.Equal(1f, mark.GetComponent<SpriteRenderer>().color.a);
			Assert.True(Shown(Map + "Chapter002_Grassland/InfoNew"));

			// Reloading clears the scene while GlobalDataManager keeps the save. The rebuilt mark
			// is fully visible at once and its InfoNew is hidden, so the fade happens once.
			Application.LoadLevel("worldmap");
			WorldMap();
			Assert.Equal(1f, GameObject.Find(Map + "Chapter002_Grassland").GetComponent<SpriteRenderer>().color.a);
			Assert.False(Shown(Map + "Chapter002_Grassland/InfoNew"));
		}

		[Fact]
		public void MonsterJoiningOnTheMapIsAddedOnce()
		{
			Launch();
			// With BattleGrassland001_01_01 as the current stage and cleared once, loading the map
			// shows SupporterR joining and marks it as joined.
			Save.CurrentStageName = "BattleGrassland001_01_01";
			Gdm.dictSaveMapStageData["BattleGrassland001_01_01"].CurrentStageClearTimes = 1;
			WorldMap();

			Assert.Equal("SupporterR", GameObject.Find(Map + "MonsterJoinDialog(Clone)/Chara").GetComponent<UISprite>().spriteName);
			Assert.True(GlobalDataManager.dictSaveCharaStatus["SupporterR"].isTeamJoin);
			Click(Map + "MonsterJoinDialog(Clone)/CloseBtn");
			Assert.Null(GameObject.Find(Map + "MonsterJoinDialog(Clone)"));

			// After a reload no join dialog appears, and SupporterR sits in g_CharaLine exactly
			// once.
			Application.LoadLevel("worldmap");
			WorldMap();
			Assert.Null(GameObject.Find(Map + "MonsterJoinDialog(Clone)"));
			Assert.Single(Gdm.g_CharaLine.Values, "SupporterR".Equals);
		}

		[Fact]
		public void CameraFliesToTheCurrentChapterThenScrollsAndZooms()
		{
			Launch();
			WorldMap();
			// Worked numbers: the map spans x from -20 to 20. After 2.5 s the camera has flown
			// from the origin to the mark at (5, 3), keeping z at -10, and zoomed to an
			// orthographic size of 2.
			GameObject.Find(Map + "Chapter001_Tutorial").transform.position = new Vector3(5f, 3f, 0f);
			var map = Create("BaseUI", null, typeof(SpriteRenderer), typeof(ObjectUtil));
			map.GetComponent<SpriteRenderer>().bounds = new Bounds(Vector3.zero, new Vector3(40f, 30f, 0f));
			var cam = Create("Main Camera", null, typeof(Camera));
			cam.tag = "MainCamera";
			cam.GetComponent<Camera>().orthographicSize = 11f;
			cam.transform.position = new Vector3(0f, 0f, -10f);
			cam.AddComponent<WorldMapCameraCtrl>();

			Engine.RunFor(2.5f);
			Assert.Equal(new Vector3(5f, 3f, -10f), cam.transform.position);
			Assert.Equal(2f, cam.GetComponent<Camera>().orthographicSize);

			Gesture.DraggingStart(new DragInfo { isMouse = true, pos = new Vector2(400f, 300f) });
			// A drag to the left by 100 pixels moves the camera to the right of the mark.
			Gesture.Dragging(new DragInfo { isMouse = true, pos = new Vector2(300f, 300f), delta = new Vector2(-100f, 0f) });
			Assert.True(cam.transform.position.x > 5f);
			// a swipe stops at the map's right end; dragged back, the next swipe scrolls there again
			var swipe = new SwipeInfo { speed = 20000f, direction = new Vector2(-1f, 0f), startPoint = new Vector2(800f, 300f), endPoint = new Vector2(200f, 300f) };
			Gesture.Swipe(swipe);
			Engine.RunFor(3f);
			// The right limit is the map edge minus the half width: 20 - 2 × 16/9 ≈ 16.44 with a
			// 16:9 view.
			Assert.Equal(20f - 2f * 16f / 9f, cam.transform.position.x, 2);
			// A large drag to the right must pull the camera back under 16, so the second swipe
			// has room to scroll to the limit again.
			Gesture.Dragging(new DragInfo { isMouse = true, pos = new Vector2(400f, 300f), delta = new Vector2(2000f, 0f) });
			Assert.True(cam.transform.position.x < 16f);
			Gesture.Swipe(swipe);
			Engine.RunFor(3f);
			Assert.Equal(20f - 2f * 16f / 9f, cam.transform.position.x, 2);
			// A positive pinch magnitude over five frames widens the view past size 3.
			for (int i = 0; i < 5; i++) { Gesture.Pinch(new PinchInfo { magnitude = 20f }); Engine.Step(); }
			Assert.True(cam.GetComponent<Camera>().orthographicSize > 3f);
		}

		[Fact]
		public void MapSignsShowTheirNamesOrHideAndTheSubQuestNaviShowsUntilPressed()
		{
			Launch();
			// CityTutorial is set, so CityGuide, which checks that key, shows. CityGuideReverse
			// checks CityTutorialNotPlayed, which is unset, so it stays hidden.
			PlayerPrefs.SetInt("CityTutorial", 1);
			WorldMap();
			// The label is created at the root, yet the test reads it under the world panel.
			var label = Create("MapLabel", null, typeof(UILabel)).AddComponent<MapLabelCtrl>();
			label.setParam("Grassland");
			Create("SubQuestNavi", GameObject.Find("UI Root/WorldPanel"), typeof(BoxCollider)).AddComponent<NaviBtnCtrl>().m_Mode = NaviBtnCtrl.Mode.SubQuestInfo;
			Add<CityNameSprite>("CityName");
			Add<CityPlayerPrefsCheck>("CityGuide").m_KeyName = "CityTutorial";
			Add<CityPlayerPrefsCheck>("CityGuideReverse").m_KeyName = "CityTutorialNotPlayed";
			Engine.Step();

			Assert.Equal("Grassland", Text(Map + "MapLabel"));
			Assert.True(Shown("CityGuide"));
			Assert.False(Shown("CityGuideReverse"));
			// After the navi is pressed and 5.5 s pass, both the navi and the city name are
			// hidden.
			Click(Map + "SubQuestNavi", 5.5f);
			Assert.False(Shown(Map + "SubQuestNavi"));
			Assert.False(Shown("CityName"));
			// A fresh navi in the reloaded map hides on its first step, so the pressed state
			// outlasts the scene.
			Application.LoadLevel("worldmap");
			Create("SubQuestNavi", null, typeof(BoxCollider)).AddComponent<NaviBtnCtrl>().m_Mode = NaviBtnCtrl.Mode.SubQuestInfo;
			Engine.Step();
			Assert.False(Shown("SubQuestNavi"));
		}

		// ---- stage select ----

		[Fact]
		public void StageSelectListsTheChapterOpenedStagesWithTheirMarks()
		{
			Launch();
			Gdm.dictSaveMapStageData["BattleGrassland001_01_01"].CurrentStageClearTimes = 1;
			Gdm.dictSaveMapStageData["BattleGrassland001_01_01"].getTreasureType = 2;
			// Stage 01_02 belongs to the tapped chapter. Stage 02_01 is added too but is not
			// expected among the rows.
			Gdm.dictSaveMapStageData.Add("BattleGrassland001_01_02", new GlobalDataManager.MapStageData { StageName = "BattleGrassland001_01_02" });
			Gdm.dictSaveMapStageData.Add("BattleGrassland001_02_01", new GlobalDataManager.MapStageData { StageName = "BattleGrassland001_02_01" });
			WorldMap();
			Tap("Chapter001_Tutorial");
			Engine.Step();

			var rows = Rows();
			// Rows come newest first. Row 0 is uncleared: new, costing 5, no medal. Row 1 was
			// cleared once with a treasure type of 2, which is expected to show SilverMedal.
			Assert.Equal(new[] { "Stage 1-2", "Stage 1-1" }, Array.ConvertAll(rows, r => Label(r, "Title")));
			Assert.Equal("-5", Label(rows[0], "Sutamina"));
			Assert.True(rows[0].transform.Find("New").gameObject.activeSelf);
			Assert.False(rows[0].transform.Find("Medal").gameObject.activeSelf);
			Assert.True(rows[1].transform.Find("Clear").gameObject.activeSelf);
			Assert.Equal("SilverMedal", rows[1].transform.Find("Medal").GetComponent<UISprite>().spriteName);
			Assert.True(Shown(Panel + "ClownSprite"));
			Assert.True(Shown(Panel + "TrainingNavi"));
		}

		[Fact]
		public void StartingAStageSpendsItsPointsAndLoadsItsScene()
		{
			Launch();
			// A new player is taken from the title through the name panel to the world map, then
			// the day's gifts dialog is dealt with.
			Click("StartButton");
			Click("PlayerNamePanel/PlayerNameOkButton", 1.1f);
			Assert.Equal("worldmap", Application.loadedLevelName);
			PlayerPrefs.SetInt("EveryDayLoginBonusCount", 31);
			Click("CommonGiftsDialog/DailyTicketGetBtn");	// the day's ticket, taken first
			WorldMap();
			Tap("Chapter001_Tutorial");
			// Points are read after the popup opens, so only the start itself can change them.
			int points = Save.ActionPointNow;

			// still within the map's 1 s fade-in
			Click(Row);
			// The battle dialog shows the stage's cost of 5 as "-5".
			Assert.Equal("-5", Text(Battle + "ActionPoint"));
			Click(Battle + "YesBtn", 2.5f);

			Assert.Equal(points - 5, Save.ActionPointNow);
			Assert.Equal("BattleGrassland001_01_01", Save.CurrentStageName);
			Assert.Equal("Chapter001_Tutorial", Save.CurrentChapterName);
			Assert.Equal("BattleGrassland001_01_01", Application.loadedLevelName);
			// The battle scene must be requested exactly once, even though Yes was clicked during
			// the map's fade.
			Assert.Single(Engine.Levels, "BattleGrassland001_01_01".Equals);
		}

		// ---- action points ----

		[Fact]
		public void TooFewPointsOfferARefillThatSpends20JewelsAndFillsThePoints()
		{
			Launch();
			// Two points are less than the stage's cost of 5, so Yes offers the refill instead of
			// starting.
			Save.ActionPointNow = 2;
			int jewels = Save.JewelyNow;
			WorldMap();
			Tap("Chapter001_Tutorial");
			Click(Row);
			Click(Battle + "YesBtn");

			Assert.StartsWith("ジュエリー２０個で", Text(Refill + "Info"));
			Click(Refill + "YesBtn");
			// The refill fills the points to their maximum and takes 20 jewels.
			Assert.Equal(Save.ActionPointMax, Save.ActionPointNow);
			Assert.Equal(jewels - 20, Save.JewelyNow);
			Assert.Equal("行動力全回復完了", Text(Refill + "Title"));
			// OK hides the refill dialog. The stage is not started afterwards, so the player must
			// start it again.
			Click(Refill + "OkBtn");
			Assert.False(Shown(Refill + "OkBtn"));
			Assert.DoesNotContain("BattleGrassland001_01_01", Engine.Levels);
		}

		[Fact]
		public void PointsButtonTellsWhenFullAndOffersTheShopWhenJewelsAreShortThenRefillsOnceBought()
		{
			Launch();
			WorldMap();
			const string Dialog = Map + "ActionPointDialog";
			Click(Map + "ActionPointButton");
			// At full points the button only reports it, with an OK button.
			Assert.Equal("行動力は満タンです。", Text(Dialog + "/Info"));
			Click(Dialog + "/OkBtn");
			Assert.False(Shown(Dialog));

			// Worked case: 3 points with 10 jewels is short of the 20 a refill costs. The dialog's
			// title turns to the shortage, and its Yes opens the shop scene.
			Save.ActionPointNow = 3;
			Save.JewelyNow = 10;
			Click(Map + "ActionPointButton");
			Click(Dialog + "/YesBtn");
			Assert.Equal("ジュエリー不足", Text(Dialog + "/Title"));
			Click(Dialog + "/YesBtn");
			Assert.Contains("SceneShopBillingBattleEnd", Engine.Levels);
			Assert.False(Shown(Dialog));

			// After the shop offer the map still opens a chapter's stage select.
			Tap("Chapter001_Tutorial");
			Assert.Contains("SceneStageSelect", Engine.Levels);
			Click(Panel + "CloseBtn");

			// With 30 jewels the refill goes through: the points are at their maximum and 30 - 20
			// leaves 10 jewels.
			Save.JewelyNow = 30;
			Click(Map + "ActionPointButton");
			Click(Dialog + "/YesBtn");
			Assert.Equal(Save.ActionPointMax, Save.ActionPointNow);
			Assert.Equal(10, Save.JewelyNow);
		}

		// ---- event stages ----

		static void ServerEvent(string title, string scene, DateTime start, DateTime end)
		{
			// Saves an active event with a fixed date range and a cost of 5 into the server's
			// event table, which the event stage button reads.
			Backendless.Persistence.Of<BackendlessConsts.EventStageList>().Save(new BackendlessConsts.EventStageList {
				EventType = "DesignatedDate", EventChapterName = "EventStage", EventStageSceneName = scene, DispTitle = title, DispDescription = title,
				ActionPointCost = 5, StageClearExp = 100, EventStartDateTime = start, EventEndDateTime = end, isEventActive = true });
		}

		[Fact]
		public void EventStageOfTheServerAndTheLocalTableIsListedWithinItsDatesAndStarts()
		{
			Launch();
			var start = new DateTime(2030, 5, 1, 10, 0, 0);
			// The server clock sits 30 s after the start. The first event is running; the second
			// ended a day before.
			Backendless.Clock = () => start.AddSeconds(30);
			ServerEvent("May event", "BattleEvent001_01_01", start, start.AddDays(30));
			ServerEvent("April event", "BattleEvent001_01_01", start.AddDays(-30), start.AddDays(-1));
			// This event is within its dates, but its stage scene is not in the local table, so it
			// is not listed.
			ServerEvent("Unknown event", "BattleEvent999_01_01", start, start.AddDays(30));
			WorldMap();
			int points = Save.ActionPointNow;

			Click(Map + "EventStageButton");
			var rows = Rows();
			Assert.Equal(new[] { "May event" }, Array.ConvertAll(rows, r => Label(r, "Title")));

			Click(Row);
			// The event costs 5 points. Its own scene is loaded 1.2 s after Yes.
			Click(Battle + "YesBtn", 1.2f);
			Assert.Equal(points - 5, Save.ActionPointNow);
			Assert.Equal("BattleEvent001_01_01", Application.loadedLevelName);
		}

		[Fact]
		public void EventStageShopOfferGivesWayToTheRefillOnceJewelsAreBought()
		{
			Launch();
			var start = new DateTime(2030, 5, 1);
			Backendless.Clock = () => start.AddDays(1);
			ServerEvent("May event", "BattleEvent001_01_01", start, start.AddDays(30));
			// One point cannot pay the cost of 5, and 10 jewels cannot pay the 20 for a refill.
			Save.ActionPointNow = 1;
			Save.JewelyNow = 10;
			WorldMap();
			Click(Map + "EventStageButton");
			// Each run clicks the row, Yes, and Yes again on the refill offer that appears.
			Action startShort = () => {
				Click(Row);
				Click(Battle + "YesBtn");
				Click(Refill + "YesBtn");
			};
			startShort();
			// The first run leaves the shop offer in the refill dialog, so its Yes goes to the
			// shop scene.
			Click(Refill + "YesBtn");
			Assert.Contains("SceneShopBillingBattleEnd", Engine.Levels);

			Save.JewelyNow = 30;
			// Now 30 jewels cover the refill: the points are filled and 10 jewels remain.
			startShort();
			Assert.Equal(Save.ActionPointMax, Save.ActionPointNow);
			Assert.Equal(10, Save.JewelyNow);
		}
	}
}
