using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GlobalDataManagerTests
	{
		// The title scene's data object carries CharaStatusInitLoad; its Awake starts the game data.
		static GlobalDataManager StartTitle()
		{
			Engine.Reset();
			new GameObject("GlobalDataManager").AddComponent<CharaStatusInitLoad>();
			Engine.Step();
			return MonoSingleton<GlobalDataManager>.Instance;
		}

		[Fact]
		public void NewGameGetsStartingValuesAndCharacters()
		{
			var gdm = StartTitle();

			var save = GlobalDataManager.gSaveGameData;
			Assert.True(save.ActionPointMax > 0);
			Assert.Equal(save.ActionPointMax, save.ActionPointNow);
			Assert.True(save.JewelyNow > 0);
			Assert.Equal("BattleGrassland001_01_01", save.CurrentStageName);
			Assert.True(gdm.dictSaveMapStageData.ContainsKey("BattleGrassland001_01_01"));
			Assert.True(gdm.dictSaveChapterOpendList.ContainsKey("Chapter001_Tutorial"));
			Assert.True(GlobalDataManager.dictCharaStatus.ContainsKey("EnemyBoss"));
			Assert.True(GlobalDataManager.dictSaveCharaStatus["zonbi"].isTeamJoin);
			Assert.Equal("Item_zonbi_1", gdm.getSupporterCharaInfo()[0].ItemSpriteName);
			Assert.Equal("no", PlayerPrefs.GetString("SaveGameDataComplated", "no"));
		}

		[Fact]
		public void SavedGameSurvivesANewStart()
		{
			string dir = Path.Combine(Path.GetTempPath(), "gdm-test-" + System.Guid.NewGuid());
			Application.persistentDataPath = dir;
			try {
				var gdm = StartTitle();
				gdm.newCharaAdd("SupporterR");
				gdm.dictSaveMapStageData["BattleGrassland001_01_01"].CurrentStageClearTimes = 2;
				GlobalDataManager.gSaveGameData.TotalExpNow = 1234;
				gdm.AllDataSave();

				gdm = StartTitle();

				Assert.Equal("yes", PlayerPrefs.GetString("SaveGameDataComplated", "no"));
				Assert.Equal(1234, GlobalDataManager.gSaveGameData.TotalExpNow);
				Assert.True(GlobalDataManager.dictSaveCharaStatus.ContainsKey("SupporterR"));
				Assert.Equal(2, gdm.dictSaveMapStageData["BattleGrassland001_01_01"].CurrentStageClearTimes);
				Assert.Equal("zonbi", gdm.g_CharaLine["1"]);
			} finally {
				Application.persistentDataPath = "";
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void SpendingJewelsTakesPresentsFirstThenPurchases()
		{
			StartTitle();
			var save = GlobalDataManager.gSaveGameData;
			save.JewelyNow = 30; save.JewelyPresent = 20; save.JewelyPurchase = 10;

			MonoSingleton<GlobalDataManager>.Instance.decJeweLry(25);

			Assert.Equal(5, save.JewelyNow);
			Assert.Equal(0, save.JewelyPresent);
			Assert.Equal(5, save.JewelyPurchase);
		}

		[Fact]
		public void CharaAddAddsAKnownCharacterOnceAndRefusesAnUnknownOne()
		{
			var gdm = StartTitle();
			var go = new GameObject("charaAdd");
			var add = go.AddComponent<charaAdd>();
			add.AddCharaName = "SupporterSR";

			go.SendMessage("addChara");

			Assert.True(GlobalDataManager.dictSaveCharaStatus["SupporterSR"].isGetFlg);
			Assert.False(gdm.newCharaAdd("SupporterSR"));
			Assert.False(gdm.newCharaAdd("NoSuchMonster"));
			Assert.False(GlobalDataManager.dictSaveCharaStatus.ContainsKey("NoSuchMonster"));
		}

		[Fact]
		public void ItemsTakenIntoBattleAreChargedOnce()
		{
			var gdm = StartTitle();
			GlobalDataManager.gSaveGameData.useItemBombStock = 3;
			GlobalDataManager.gSaveGameData.useItemExpStock = 1;
			gdm.g_UseItemList.Bomb = 1;
			gdm.g_UseItemList.Exp = 1;

			// As SceneManager leaves a battle: reset the battle data, then charge the items.
			gdm.BattleDataRest();
			gdm.useItemPayment();
			gdm.BattleDataRest();
			gdm.useItemPayment();

			Assert.Equal(2, GlobalDataManager.gSaveGameData.useItemBombStock);
			Assert.Equal(0, GlobalDataManager.gSaveGameData.useItemExpStock);
		}
	}
}
