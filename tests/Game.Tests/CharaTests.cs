/*
 * Drives the game's character features through the simulated host: each test calls StartGame,
 * builds the objects a screen needs under fixed names, then clicks or steps the engine and asserts
 * on the saved character status, the save data and label texts. Screens the game loads later are
 * built by entries that a test puts into s_Scenes, and every ProgressInformation call the server
 * receives is recorded in s_Progress. Both collections are static and shared by all tests, so
 * StartGame clears them and must run before anything else in a test. Gacha tests fix the random
 * seed, so each draw is repeatable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BackendlessAPI;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.Launcher;

namespace Game.Tests
{
	/// <summary>Characters: the list, the status popup and its level-up, the team line, power-ups and the gacha.</summary>
	public class CharaTests
	{
		/// <summary>
		/// Maps a level name to the action that builds that level's objects. The level callback
		/// given to Launch runs the matching entry whenever the game loads a level; a level with no
		/// entry loads nothing.
		/// </summary>
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		/// <summary>
		/// Holds one copy of each ProgressInformation event's arguments, in the order received, so
		/// tests can assert how many were sent and what they held.
		/// </summary>
		static readonly List<IDictionary> s_Progress = new List<IDictionary>();

		static GlobalDataManager Gdm { get { return MonoSingleton<GlobalDataManager>.Instance; } }
		static GlobalDataManager.SaveGameData Save { get { return GlobalDataManager.gSaveGameData; } }
		/// <summary>
		/// Looks up the saved status by character name, so it is only used for characters already
		/// in dictSaveCharaStatus.
		/// </summary>
		static GlobalDataManager.saveCharaStatus Saved(string name) { return GlobalDataManager.dictSaveCharaStatus[name]; }

		/// <summary>Starts the game as the host does, up to the title with the first start's login done; scenes asked for later are built from s_Scenes, and the progress the server receives is kept.</summary>
		static void StartGame()
		{
			// Clearing before Launch keeps a previous test's scene builders and progress records
			// out of this test.
			s_Scenes.Clear();
			s_Progress.Clear();
			// The first callback registers the server handler, which records the arguments and
			// answers with a result of "ok". The second is called with each level name the game
			// loads.
			Launcher.Launch(() => Backendless.Events.Handle("ProgressInformation", args => { s_Progress.Add(new Hashtable(args)); return new Hashtable { { "result", "ok" } }; }),
				level => { if (s_Scenes.ContainsKey(level)) s_Scenes[level](); });
			Click("StartButton", 2f);
			PlayerPrefs.SetInt("PoweupNavi_No", 11);	// the power-up guide is done
		}

		// ---- scenes ----

		/// <summary>The character list: a grid in a scroll view, and its row prefab.</summary>
		static void CharaListScene()
		{
			// Registers ListItem0 as the row prefab. The grid's rows are later found by 1-based
			// names, as the click on "ListItem2" for the second row shows.
			var item = Engine.CreatePrefab("ListItem0");
			item.AddComponent<BoxCollider>();
			item.AddComponent<UIButton>();
			item.AddComponent<ListItem>();
			// The row's children carry the names the test looks up; TeamLabel and NewLabel are
			// plain objects that are only checked for activeSelf.
			Add<UISprite>("CharaSprite", item);
			Create("TeamLabel", item);
			Add<UILabel>("LevelLabel", item);
			Add<UILabel>("ManaLabel", item);
			Create("NewLabel", item);
			var view = Add<UIScrollView>("CharaScrollView");
			Add<UIGrid>("CharaGrid", view.gameObject).gameObject.AddComponent<CharaGrid>();
		}

		/// <summary>The power-up screen: its root, a monster of the list, the exp label and the close button.</summary>
		static void PowerUpScene(string chara)
		{
			// Everything else hangs under this root, which gives the paths
			// "UIRootPowerUp/TotalExpLabel" and "UIRootPowerUp/pwListItem_<name>/LevelLabel".
			var root = Add<PowerupNaviBase>("UIRootPowerUp").gameObject;
			var item = Create("pwListItem_" + chara, root);
			item.AddComponent<BoxCollider>();
			Add<UILabel>("LevelLabel", item);
			// The row is named with a pwListItem_ prefix and keyed by the character name, so
			// clicking "pwListItem_zonbi" opens zonbi's status.
			item.AddComponent<pwListItemChara>().m_KeyCharaName = chara;
			Add<UILabel>("TotalExpLabel", root).gameObject.AddComponent<ExpDisp>();
			var close = Create("PowerUpCloseButton", root);
			close.AddComponent<BoxCollider>();
			// The close button is given the root it closes; the guide test shows that it only
			// closes once the guide's progress allows it.
			close.AddComponent<ScenePowerUpColse>().m_UIRootPowerUp = root;
		}

		/// <summary>One power-up button: its row's level and caption, its cost label and flash.</summary>
		static T PowerupButton<T>(string name, GameObject parent) where T : MonoBehaviour
		{
			// The row named name+"Row" holds the level and caption, and the clickable button
			// nested in it holds its cost label, which gives paths such as
			// "UIRootPowerUp/CharaProductRow/CharaProduct/ManaLabel".
			var row = Create(name + "Row", parent);
			Add<UILabel>("LevelLabel", row);
			Add<UILabel>("PowerUpLabel", row);
			var button = Create(name, row);
			button.AddComponent<BoxCollider>();
			Add<UILabel>("ManaLabel", button);
			Add<UISprite>("FlashSprite", button).gameObject.AddComponent<TweenAlpha>();
			return button.AddComponent<T>();
		}

		/// <summary>The status popup: the monster's stats, the level-up button and the close button.</summary>
		static void CharaStatusScene()
		{
			// Created at the top level rather than under the power-up root, so it can be destroyed
			// on its own; the test checks that "UIRootCharaStatus" is gone after CloseButton.
			var root = Create("UIRootCharaStatus");
			Create("CharaStatusObject", root);
			var button = Create("LevelupButton", root);
			button.AddComponent<BoxCollider>();
			button.AddComponent<LevelupButton>();
			// SceneCharaStatus sits on the level-up button's own object, next to LevelupButton,
			// and every label it fills is a direct child of the root.
			var s = button.AddComponent<SceneCharaStatus>();
			s.m_CharaInfomationLabel = Add<UILabel>("InfoLabel", root);
			s.m_TitleNameLabel = Add<UILabel>("NameLabel", root);
			s.m_LevelLabel = Add<UILabel>("LevelLabel", root);
			s.m_ExpLabel = Add<UILabel>("NextExpLabel", root);
			s.m_AbilityLabel = Add<UILabel>("AbilityLabel", root);
			s.m_AttackTypeLabel = Add<UILabel>("AttackTypeLabel", root);
			s.m_TotalExpLabel = Add<UILabel>("TotalExpLabel", root);
			s.m_JewelryLabel = Add<UILabel>("JewelryLabel", root);
			s.m_ClassChengeEffect = Create("ClassChangeEffect", root);
			s.m_LevelupEffect = Add<ParticleSystem>("LevelupEffect", root);
			s.m_HPLabel = Add<UILabel>("HPLabel", root);
			s.m_AttackPointLabel = Add<UILabel>("AttackLabel", root);
			s.m_weightLabel = Add<UILabel>("WeightLabel", root);
			s.m_AttributeLabel = Add<UILabel>("AttributeLabel", root);
			s.m_RaritySprite = Add<UISprite>("RaritySprite", root);
			var close = Create("CloseButton", root);
			close.AddComponent<BoxCollider>();
			close.AddComponent<CloseCharaDialog>().CloseObject = root;
		}

		/// <summary>The team formation: the slots of the line, the panel of placed monsters, the list of owned monsters, and the placed monster's prefab.</summary>
		static void FormationScene()
		{
			// Placed monsters are instances of Item0 that appear under CharaBtnPanel named "1",
			// "2", …, in the order they are placed.
			var item = Engine.CreatePrefab("Item0");
			item.AddComponent<BoxCollider>();
			item.AddComponent<DragDropItemFormation>();
			Add<UISprite>("Icon", item);
			var root = Create("UI Root Formation");
			Create("Draggable", root);
			Create("HeaderTeam", root);
			Add<UISprite>("HeaderList", root);
			// Six slots, ItemBase1 to ItemBase6, each with a collider so a test can click it.
			for (int i = 1; i <= 6; i++) Add<ItemBase>("ItemBase" + i, root).gameObject.AddComponent<BoxCollider>();
			Add<UIPanel>("CharaBtnPanel", root).gameObject.AddComponent<CharaBtnPanelCtrl>();
			// Builds one list entry, List_<name>, per owned character at the moment of the call,
			// so characters must be added before this runs.
			foreach (string chara in GlobalDataManager.dictSaveCharaStatus.Keys)
				Add<PowerupListItem>("List_" + chara, root).m_KeyCharaName = chara;
		}

		/// <summary>The battle's summon button with this number, and the battle objects that it looks up.</summary>
		static CharaBtnCtrl SummonButton(int number)
		{
			// The battle objects are created once, disabled, by the first summon button. Later
			// buttons find them and reuse them.
			if (GameObject.Find("BattleManager") == null)
			{
				Add<BattleManager>("BattleManager").enabled = false;
				Add<SpawnerSupporter>("SupporterObject").enabled = false;
			}
			var root = Create("CharaBtn" + number);
			var b = root.AddComponent<CharaBtnCtrl>();
			b.m_CharaBtnNo = number;
			b.m_pregressBar = Add<UIProgressBar>("Progress", root);
			b.m_charaBtn = Add<UISprite>("Button", root).gameObject.AddComponent<UIButton>();
			b.m_ProductCostLabel = Add<UILabel>("CostLabel", root);
			b.m_ManaLabel = Add<UILabel>("ManaLabel", root);
			b.m_ManaSprite = Add<UISprite>("ManaSprite", root);
			b.m_BackGround = Add<UISprite>("BackGround", root);
			b.m_FlameSprite = Add<UISprite>("Flame", root);
			b.m_ShadowSprite = Add<UISprite>("Shadow", root);
			return b;
		}

		/// <summary>The menu's ticket counts, its gacha button for each ticket, and the ad banners that the gacha's result popup shows again.</summary>
		static void MenuObjects()
		{
			Add<UILabel>("NomalTicketLabel").gameObject.AddComponent<NomalTcketDisp>();
			Add<UILabel>("PlatinumTicketLabel").gameObject.AddComponent<PlatinumTicketDisp>();
			Add<GachaBtn>("NomalGachaBtn");
			// The normal button keeps the default gacha type; only the platinum one is set to
			// RarityGacha.
			Add<GachaBtn>("PlatinumGachaBtn").m_GachaType = GlobalDataManager.enGachaType.RarityGacha;
			// The ad manager is reached through GetInstance, and this check stops a "menu" ad
			// entry from being added again each time this runs.
			if (!iMobleManager.GetInstance().SPAds.Exists(ad => ad.SceneName == "menu"))
				iMobleManager.GetInstance().SPAds.Add(new AdInfo { SceneName = "menu" });
			Add<iMobileBanner>("iMobileBanner").CurrentSceneName = "menu";
			Add<NendUnityPlugin.AD.NendAdBanner>("NendAdBanner1");
		}

		/// <summary>The gacha scene: its animations, the result's sprite and labels, and the screen that is touched to see the result.</summary>
		static SceneGachaCtrl GachaScene()
		{
			var root = Create("UIRootGacha");
			var g = Add<SceneGachaCtrl>("GachaCtrl", root);
			g.m_BackGround = Create("BackGround", root);
			// The gacha control's animation fields are each filled with a sprite that Anime gives
			// a fresh SsAnimation.
			g.m_GachaSprite = Anime("GachaAnime", root).gameObject;
			g.m_gacha_gold_gacha_gold_ssa = Anime("GoldAnime", root).gameObject;
			g.m_gacha_gold_gacha_silver_ssa = Anime("SilverAnime", root).gameObject;
			g.m_FlashSprite = Anime("FlashAnime", root);
			g.m_CharaBaseObject = Create("CharaBase", root);
			g.m_GateSprite = Create("Gate", root);
			g.m_MassageLabel = Create("MassageLabel", root);
			g.m_MassagePanel = Create("MassagePanel", root);
			g.m_RearitySprite = Add<UISprite>("RaritySprite", root);
			g.m_NameLabel = Add<UILabel>("NameLabel", root);
			g.m_CounterLabel = Add<UILabel>("CounterLabel", root);
			g.m_CounterLabel2 = Add<UILabel>("CounterLabel2", root);
			// Wires the full-screen GachaScreen object to the control's OnTouchGachaScreen, which
			// Draw clicks to reveal the result.
			Button("GachaScreen", root, g, "OnTouchGachaScreen");
			return g;
		}

		/// <summary>
		/// Adds an SsSprite under the parent and gives it a new, empty SsAnimation, so the control
		/// finds an animation object on each sprite.
		/// </summary>
		static SsSprite Anime(string name, GameObject parent)
		{
			var s = Add<SsSprite>(name, parent);
			s.Animation = new SsAnimation();
			return s;
		}

		/// <summary>The gacha's result popup: the drawn monster's labels, the claim/level-up and exp buttons, and its yes/no dialog.</summary>
		static void CharaDialogScene()
		{
			var root = Create("UIRootCharaDialog");
			Create("CharaStatusObject", root);
			var d = Add<SceneCharaDialog>("CharaDialog", root);
			d.m_UIRootCharaDialog = root;
			d.m_RaritySprite = Add<UISprite>("RaritySprite", root);
			d.m_CharaInfomationLabel = Add<UILabel>("InfoLabel", root);
			d.m_TitleNameLabel = Add<UILabel>("NameLabel", root);
			d.m_LevelLabel = Add<UILabel>("LevelLabel", root);
			d.m_ExpLabel = Add<UILabel>("NextExpLabel", root);
			d.m_TypeLabel = Add<UILabel>("TypeLabel", root);
			d.m_PropertyLabel = Add<UILabel>("PropertyLabel", root);
			d.m_CharaTypeLabel = Add<UILabel>("CharaTypeLabel", root);
			d.m_TotalExpLabel = Add<UILabel>("TotalExpLabel", root);
			d.m_JewelryLabel = Add<UILabel>("JewelryLabel", root);
			d.m_GachaNewSprite = Create("NewSprite", root);
			// The button's caption is a child found later by the bare name "LevelupBtnLabel"; the
			// claim test expects the caption for claiming a monster.
			d.m_LevelupButton = Button("LevelupButton", root, d, "GachaLevelupButton_onClick");
			d.m_LevelupBtnLabel = Add<UILabel>("LevelupBtnLabel", d.m_LevelupButton);
			d.m_ExpButton = Button("ExpButton", root, d, "onClick_CharaToExpExchangeBtn");
			d.m_ClassChengeEffect = Create("ClassChangeEffect", root);
			d.m_LevelupEffect = Add<ParticleSystem>("LevelupEffect", root);
			// The yes/no dialog's three buttons each call their own handler on the dialog. The exp
			// exchange is finished by clicking DialogOk.
			var dialog = Add<CommonYesNoDialog>("CharaYesNoDialog", root);
			dialog.m_TitleLabel = Add<UILabel>("DialogTitle", dialog.gameObject);
			dialog.m_InfoLabel = Add<UILabel>("DialogInfo", dialog.gameObject);
			dialog.m_YesBtn = Button("DialogYes", dialog.gameObject, dialog, "YesBtn_OnClick");
			dialog.m_NoBtn = Button("DialogNo", dialog.gameObject, dialog, "NoBtn_OnClick");
			dialog.m_OkBtn = Button("DialogOk", dialog.gameObject, dialog, "OkBtn_OnClick");
			d.m_CommonYesNoDialog = dialog.gameObject;
		}

		/// <summary>Opens the gacha with the menu's button (the random sequence fixed by the seed), waits out the animations and touches the screen for the result popup.</summary>
		static string Draw(string button, int seed)
		{
			SceneGachaCtrl gacha = null;
			// The builder captures gacha, so the control created when SceneGacha loads is the one
			// whose result is returned.
			s_Scenes["SceneGacha"] = () => gacha = GachaScene();
			// Fixes Unity's random sequence: seed 1 draws SupporterR from the normal gacha, and
			// seed 0 draws powMonsterProduct twice in a row.
			UnityEngine.Random.seed = seed;
			Click(button, 3f);
			Click("GachaScreen", 1f);
			// The result is read from the control; when no ticket is held, the first gacha test
			// expects it to be empty.
			return gacha.m_currentCharaName;
		}

		// ---- the list and the status ----

		[Fact]
		public void TheListShowsExactlyTheOwnedMonsters()
		{
			StartGame();
			// After the start, zonbi is owned, on the team and level 1 with a mana of 100, so
			// adding SupporterR gives two rows in that order. Clearing zonbi's NewDispFlg hides
			// its NewLabel.
			Gdm.newCharaAdd("SupporterSR");
			Saved("zonbi").NewDispFlg = false;
			CharaListScene();
			// One step lets CharaGrid fill the grid before its children are read.
			Engine.Step();

			var rows = GameObject.Find("CharaGrid").GetComponent<UIGrid>().GetChildList();
			Assert.Equal(2, rows.Count);
			Assert.Equal("zonbi", rows[0].GetComponent<ListItem>().m_KeyCharaName);
			Assert.Equal("Item_zonbi_1", rows[0].Find("CharaSprite").GetComponent<UISprite>().spriteName);
			Assert.Equal("Lv.1", rows[0].Find("LevelLabel").GetComponent<UILabel>().text);
			Assert.Equal("100", rows[0].Find("ManaLabel").GetComponent<UILabel>().text);
			Assert.True(rows[0].Find("TeamLabel").gameObject.activeSelf);
			Assert.False(rows[0].Find("NewLabel").gameObject.activeSelf);
			Assert.Equal("SupporterSR", rows[1].GetComponent<ListItem>().m_KeyCharaName);
			Assert.False(rows[1].Find("TeamLabel").gameObject.activeSelf);
			Assert.True(rows[1].Find("NewLabel").gameObject.activeSelf);

			// The second row is named ListItem2. Opening it loads SceneCharaStatus, stores the row
			// as the selected item and clears SupporterR's new flag.
			Click("ListItem2");

			Assert.Equal("SceneCharaStatus", Engine.Levels[Engine.Levels.Count - 1]);
			Assert.Equal("SupporterSR", Gdm.g_SelectedStatusItem.GetComponent<ListItem>().m_KeyCharaName);
			Assert.False(Saved("SupporterSR").NewDispFlg);
		}

		[Fact]
		public void ALevelUpSpendsTheExpRaisesLevelAndStatsAndSendsTheProgressAndWithoutEnoughExpIsRefused()
		{
			StartGame();
			s_Scenes["SceneCharaStatus"] = CharaStatusScene;
			PowerUpScene("zonbi");
			Save.TotalExpNow = 9;	// the next level costs 10
			Engine.Step();
			// Opens the status popup through the SceneCharaStatus builder. At level 1, zonbi shows
			// 100 HP, 10 attack and a next cost of 10.
			Click("pwListItem_zonbi");
			Assert.Equal("Lv.1", Text("UIRootCharaStatus/LevelLabel"));
			Assert.Equal("100", Text("UIRootCharaStatus/HPLabel"));
			Assert.Equal("10", Text("UIRootCharaStatus/AttackLabel"));
			Assert.Equal("10", Text("UIRootCharaStatus/NextExpLabel"));

			// With 9 exp against a cost of 10, the level-up changes nothing and sends no progress.
			Click("LevelupButton");
			Assert.Equal(1, Saved("zonbi").Level);
			Assert.Equal(9, Save.TotalExpNow);
			Assert.Empty(s_Progress);

			// With 30 exp the level-up costs 10, so 30 - 10 = 20 exp remain. Level 2 shows HP 100
			// → 110 and attack 10 → 11, and both TotalExpLabels show 20.
			Save.TotalExpNow = 30;
			Click("LevelupButton");

			Assert.Equal(2, Saved("zonbi").Level);
			Assert.Equal(110, Saved("zonbi").nowHP);
			Assert.Equal(11, Saved("zonbi").nowAttackPoint);
			Assert.Equal(20, Save.TotalExpNow);
			Assert.Equal("Lv.2", Text("UIRootCharaStatus/LevelLabel"));
			Assert.Equal("110", Text("UIRootCharaStatus/HPLabel"));
			Assert.Equal("11", Text("UIRootCharaStatus/AttackLabel"));
			Assert.Equal("20", Text("UIRootCharaStatus/TotalExpLabel"));
			Assert.Equal("20", Text("UIRootPowerUp/TotalExpLabel"));
			// Exactly one progress record is sent, with the level as the string "2".
			var progress = Assert.Single(s_Progress);
			Assert.Equal("CharactorList", progress["ProgressMode"]);
			Assert.Equal("zonbi", progress["CharaName"]);
			Assert.Equal("2", progress["Level"]);

			// Closing destroys the status root and refreshes the power-up row to Lv.2.
			Click("CloseButton");
			Assert.Null(GameObject.Find("UIRootCharaStatus"));
			Assert.Equal("Lv.2", Text("UIRootPowerUp/pwListItem_zonbi/LevelLabel"));

			Saved("zonbi").Level = Save.pwLevelMax;	// at the maximum, with the exp for the next level
			Save.TotalExpNow = 100000;
			Click("pwListItem_zonbi");
			// At pwLevelMax the level shows as "Lv.Max", and a level-up spends nothing and sends
			// no further progress.
			Assert.Equal("Lv.Max", Text("UIRootCharaStatus/LevelLabel"));
			Click("LevelupButton");
			Assert.Equal(Save.pwLevelMax, Saved("zonbi").Level);
			Assert.Equal(100000, Save.TotalExpNow);
			Assert.Single(s_Progress);
		}

		[Fact]
		public void TheStatusShowsTheTreasureBonusAsTheBattleCountsIt()
		{
			StartGame();
			s_Scenes["SceneCharaStatus"] = CharaStatusScene;
			PowerUpScene("zonbi");
			// With both treasure bonuses at 50, zonbi's base 100 HP and 10 attack are shown as 175
			// and 17.
			Save.treCharaHP = 50;
			Save.treCharaAttack = 50;
			Engine.Step();
			Click("pwListItem_zonbi");

			Assert.Equal("175", Text("UIRootCharaStatus/HPLabel"));
			Assert.Equal("17", Text("UIRootCharaStatus/AttackLabel"));
		}

		// ---- the team line ----

		[Fact]
		public void AMonsterPutOnAFreeSlotOfTheTeamLineIsASummonButtonOfTheNextBattle()
		{
			StartGame();
			Gdm.newCharaAdd("SupporterR");
			s_Scenes["SceneFormation"] = FormationScene;
			// The team button is wired to showFormationWindow. Opening the window pauses time and
			// disables the button, and slot 1 already holds zonbi's placed item "1".
			var team = Add<TeamBtn>("TeamBtn");
			team.ui = Button("TeamButton", team.gameObject, team, "showFormationWindow").GetComponent<UIButton>();
			Engine.Step();
			Click("TeamBtn/TeamButton");
			Assert.Equal(0f, Time.timeScale);
			Assert.False(team.ui.enabled);
			Assert.Same(GameObject.Find("UI Root Formation/CharaBtnPanel/1"), GameObject.Find("ItemBase1").GetComponent<ItemBase>().saveItem);

			// Clicking free slot 3 and sending OnSelectedItem from SupporterR's list entry places
			// it. Half a second lets the placement finish.
			Click("ItemBase3");
			GameObject.Find("List_SupporterR").SendMessage("OnSelectedItem", GameObject.Find("List_SupporterR"));
			Engine.RunFor(0.5f);

			Assert.True(Saved("SupporterR").isTeamJoin);
			// The new placed item is named "2" although it sits in slot 3, because placed items
			// are numbered in order of placement.
			var placed = GameObject.Find("UI Root Formation/CharaBtnPanel/2");
			Assert.Equal("Item_SupporterR_1", placed.GetComponentInChildren<UISprite>().spriteName);
			Assert.Same(placed, GameObject.Find("ItemBase3").GetComponent<ItemBase>().saveItem);

			// The formation is destroyed before the battle buttons are built and stepped.
			UnityEngine.Object.Destroy(GameObject.Find("UI Root Formation"));
			var first = SummonButton(0);
			var second = SummonButton(1);
			var third = SummonButton(2);
			Engine.Step();
			// The summon buttons follow the line's order rather than slot numbers: button 0 shows
			// zonbi, button 1 shows SupporterR (from slot 3) with a cost of 100, and button 2 has
			// no monster, so its cost label is disabled.
			Assert.Equal("Item_zonbi_1", first.m_charaBtn.normalSprite);
			Assert.Equal("Item_SupporterR_1", second.m_charaBtn.normalSprite);
			Assert.Equal("100", second.m_ProductCostLabel.text);
			Assert.True(second.m_ProductCostLabel.enabled);
			Assert.False(third.m_ProductCostLabel.enabled);
		}

		[Fact]
		public void AMonsterOnTheLineIsReplacedByTheOneChosenForItsSlotAndOneAlreadyOnTheLineIsRefused()
		{
			StartGame();
			Gdm.newCharaAdd("SupporterR");
			FormationScene();
			Engine.Step();

			// Clicking the placed item in slot 1 and then choosing SupporterR replaces zonbi,
			// which leaves the team, and g_CharaLine["1"] then names SupporterR.
			Click("UI Root Formation/CharaBtnPanel/1");
			GameObject.Find("List_SupporterR").SendMessage("OnSelectedItem", GameObject.Find("List_SupporterR"));
			Engine.RunFor(0.5f);

			Assert.False(Saved("zonbi").isTeamJoin);
			Assert.True(Saved("SupporterR").isTeamJoin);
			Assert.Equal("SupporterR", Gdm.g_CharaLine["1"]);
			Assert.Equal("Item_SupporterR_1", GameObject.Find("UI Root Formation/CharaBtnPanel/1").GetComponentInChildren<UISprite>().spriteName);

			// SupporterR is already on the line, so choosing it for slot 2 is refused: the slot
			// stays empty and no placed item "2" is created.
			Click("ItemBase2");
			GameObject.Find("List_SupporterR").SendMessage("OnSelectedItem", GameObject.Find("List_SupporterR"));
			Engine.RunFor(0.5f);
			Assert.Equal(string.Empty, Gdm.g_CharaLine["2"]);
			Assert.Null(GameObject.Find("UI Root Formation/CharaBtnPanel/2"));
		}

		// ---- power-ups ----

		[Fact]
		public void APowerUpSpendsItsCostAndStopsAtItsMaximum()
		{
			StartGame();
			PowerUpScene("zonbi");
			var root = GameObject.Find("UIRootPowerUp");
			PowerupButton<PowerupCharaProduct>("CharaProduct", root);
			// ManaMax starts one level below its maximum of 30, so one purchase reaches it.
			Save.pwManaMaxLv = 29;
			PowerupButton<PowerupManaMax>("ManaMax", root);
			Save.TotalExpNow = 45000;
			Engine.Step();
			// CharaProduct costs 1000 at level 1; after buying, 45000 - 1000 = 44000 exp remain
			// and the next level costs 2000.
			Assert.Equal("1000", Text("UIRootPowerUp/CharaProductRow/CharaProduct/ManaLabel"));

			Click("CharaProduct");
			Assert.Equal(2, Save.pwCharaProductSpeedLv);
			Assert.Equal(44000, Save.TotalExpNow);
			Assert.Equal("Lv.2", Text("UIRootPowerUp/CharaProductRow/LevelLabel"));
			Assert.Equal("2000", Text("UIRootPowerUp/CharaProductRow/CharaProduct/ManaLabel"));
			Assert.Equal("44000", Text("UIRootPowerUp/TotalExpLabel"));

			// ManaMax at level 29 costs 44000 - 500 = 43500. Reaching level 30 shows "Lv.Max" and
			// removes the button.
			Click("ManaMax");
			Assert.Equal(30, Save.pwManaMaxLv);
			Assert.Equal(500, Save.TotalExpNow);
			Assert.Equal("Lv.Max", Text("UIRootPowerUp/ManaMaxRow/LevelLabel"));
			Assert.Null(GameObject.Find("ManaMax"));

			// With 500 exp against a cost of 2000, CharaProduct is refused and nothing changes.
			Click("CharaProduct");
			Assert.Equal(2, Save.pwCharaProductSpeedLv);
			Assert.Equal(500, Save.TotalExpNow);
		}

		[Fact]
		public void TheGuidedManaChargePowerUpIsFreeAndTheScreenClosesOnlyAfterTheGuide()
		{
			StartGame();
			PowerUpScene("zonbi");
			PowerupButton<PowerupManaCharge>("ManaCharge", GameObject.Find("UIRootPowerUp"));
			// Overrides the value set by StartGame, so the power-up guide is at its mana-charge
			// step.
			PlayerPrefs.SetInt("PoweupNavi_No", (int)PowerupNaviManager.POWERNAVI_NUM.POWSPEUPGUIDE);
			Engine.Step();

			// The guided purchase raises ManaCharge from 1 to 2 while exp stays at 0. A second
			// click does not raise it again.
			Click("ManaCharge");
			Assert.Equal(2, Save.pwManaChargeSpeedLv);
			Assert.Equal(0, Save.TotalExpNow);
			Click("ManaCharge");
			Assert.Equal(2, Save.pwManaChargeSpeedLv);

			// While the guide is running, the close button leaves the screen open.
			Click("PowerUpCloseButton");
			Assert.NotNull(GameObject.Find("UIRootPowerUp"));
			// Once the guide's progress is past POWERUP10, closing destroys the root. The pause
			// flag is set first so the test can see that the close clears it.
			PlayerPrefs.SetInt("PoweupNavi_No", (int)PowerupNaviManager.POWERNAVI_NUM.POWERUP10 + 1);
			Gdm.g_isPauseFlg = true;
			Click("PowerUpCloseButton");
			Assert.Null(GameObject.Find("UIRootPowerUp"));
			Assert.False(Gdm.g_isPauseFlg);
		}

		// ---- the gacha ----

		[Fact]
		public void APlatinumTicketFromAGiftIsSpentByThePlatinumDrawThatClaimsItsMonsterAndWithNoTicketNothingIsDrawn()
		{
			StartGame();
			s_Scenes["SceneCharaDialog"] = CharaDialogScene;
			MenuObjects();

			// With no platinum ticket, the draw yields nothing: the error dialog shows, the pause
			// flag stays false and the result popup is never loaded.
			Assert.Equal(string.Empty, Draw("PlatinumGachaBtn", 1));
			Assert.Equal("0", Text("PlatinumTicketLabel"));
			Assert.Equal("エラー", DialogManager.Instance.title);
			Assert.False(Gdm.g_isPauseFlg);
			Assert.DoesNotContain("SceneCharaDialog", Engine.Levels);

			// Saves a one-ticket platinum gift on the server and builds the gift box; receiving
			// all gifts brings the ticket count to 1.
			ServerTests.SaveGift("PlatinumTicket", "PlatinumTicket", 1, "プラチナチケット×1");
			ServerTests.BuildGiftBox();
			Click("AllGiftsReciveButton");
			Assert.Equal("1", Text("PlatinumTicketLabel"));

			string drawn = Draw("PlatinumGachaBtn", 1);

			// The draw spends the ticket. The drawn monster is not owned yet, so the popup shows
			// its class-1 name and the claim caption.
			Assert.Equal("0", Text("PlatinumTicketLabel"));
			Assert.False(GlobalDataManager.dictSaveCharaStatus.ContainsKey(drawn));
			Assert.Equal(GlobalDataManager.dictCharaStatus[drawn].CharaNameClass1, Text("UIRootCharaDialog/NameLabel"));
			Assert.Equal("キャラクター取得", Text("LevelupBtnLabel"));

			// Claiming adds the monster at level 1, closes both the popup and the gacha, and
			// clears the pause flag.
			Click("LevelupButton", 3f);

			Assert.True(Saved(drawn).isGetFlg);
			Assert.Equal(1, Saved(drawn).Level);
			Assert.Null(GameObject.Find("UIRootCharaDialog"));
			Assert.Null(GameObject.Find("UIRootGacha"));
			Assert.False(Gdm.g_isPauseFlg);
		}

		[Fact]
		public void DrawingAMonsterAlreadyOwnedLevelsItUp()
		{
			StartGame();
			s_Scenes["SceneCharaDialog"] = CharaDialogScene;
			MenuObjects();
			Gdm.newCharaAdd("SupporterR");
			// One normal ticket for the seed-1 draw, which yields the already-owned SupporterR at
			// level 1.
			Save.Now_GachaTicketNomal = 1;

			string drawn = Draw("NomalGachaBtn", 1);
			Assert.Equal("SupporterR", drawn);
			Assert.Equal("0", Text("NomalTicketLabel"));
			Assert.Equal("Lv.1", Text("UIRootCharaDialog/LevelLabel"));

			// Here the dialog's level-up takes SupporterR to level 2 with 220 HP and 22 attack,
			// and one progress record with the level "2" is sent.
			Click("LevelupButton", 3f);

			Assert.Equal(2, Saved("SupporterR").Level);
			Assert.Equal(220, Saved("SupporterR").nowHP);
			Assert.Equal(22, Saved("SupporterR").nowAttackPoint);
			Assert.Equal("2", Assert.Single(s_Progress)["Level"]);
		}

		[Fact]
		public void ADrawnPowerUpItemRaisesItsPowerUpOnceOrTurnsInto5000Exp()
		{
			StartGame();
			s_Scenes["SceneCharaDialog"] = CharaDialogScene;
			MenuObjects();
			// Two tickets, one for each seed-0 draw of the same power-up item.
			Save.Now_GachaTicketNomal = 2;

			string item = Draw("NomalGachaBtn", 0);
			Assert.Equal("powMonsterProduct", item);
			Assert.Equal(1, Save.pwCharaProductSpeedLv);
			// Taking the item raises CharaProduct from level 1 to 2 and spends no exp.
			Click("LevelupButton", 3f);
			Assert.Equal(2, Save.pwCharaProductSpeedLv);
			Assert.Equal(0, Save.TotalExpNow);

			Assert.Equal(item, Draw("NomalGachaBtn", 0));
			// The second copy is exchanged through the exp button and its OK dialog instead: the
			// power-up level stays at 2, exp becomes 5000 and the popup closes.
			Click("ExpButton");
			Click("DialogOk", 3f);
			Assert.Equal(2, Save.pwCharaProductSpeedLv);
			Assert.Equal(5000, Save.TotalExpNow);
			Assert.Null(GameObject.Find("UIRootCharaDialog"));
		}
	}
}
