/*
 * Builds the title scene's data object on a reset engine and checks the new game data that its
 * first frame produces: full action points, some jewels, the first stage, chapter and characters,
 * the first supporter's item sprite, and no save marked complete. The second test drives charaAdd
 * through SendMessage. It then checks that GlobalDataManager.newCharaAdd refuses a character
 * already owned and refuses an unknown name without creating an entry for it.
 */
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
			// One frame runs the component's Awake, which must happen before
			// MonoSingleton<GlobalDataManager>.Instance is read on the next line.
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
			// The key reads as "no" on a new game, whether it is unset or was written with that
			// value.
			Assert.Equal("no", PlayerPrefs.GetString("SaveGameDataComplated", "no"));
		}

		[Fact]
		public void CharaAddAddsAKnownCharacterOnceAndRefusesAnUnknownOne()
		{
			var gdm = StartTitle();
			var go = new GameObject("charaAdd");
			var add = go.AddComponent<charaAdd>();
			add.AddCharaName = "SupporterSR";

			// addChara reads AddCharaName, so the name must be set before the message is sent.
			go.SendMessage("addChara");

			Assert.True(GlobalDataManager.dictSaveCharaStatus["SupporterSR"].isGetFlg);
			// After addChara the character counts as owned, so adding it again returns false.
			Assert.False(gdm.newCharaAdd("SupporterSR"));
			Assert.False(gdm.newCharaAdd("NoSuchMonster"));
			Assert.False(GlobalDataManager.dictSaveCharaStatus.ContainsKey("NoSuchMonster"));
		}
	}
}
