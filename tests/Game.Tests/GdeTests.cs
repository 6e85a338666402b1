using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GdeTests
	{
		static T Load<T>(string key) where T : IGDEData, new()
		{
			GDEDataManager.Init("gde_data");
			T data;
			GDEDataManager.DataDictionary.TryGetCustom(key, out data);
			return data;
		}

		[Fact]
		public void CharaStatusInitLoadFillsTheCharacterMasterFromTheTable()
		{
			Engine.Reset();
			new GameObject("GlobalDataManager").AddComponent<CharaStatusInitLoad>();

			List<string> keys;
			GDEDataManager.GetAllDataKeysBySchema("CharaStatus", out keys);
			Assert.Equal(keys.Count, GlobalDataManager.dictCharaStatus.Count);
			var table = Load<GDECharaStatusData>("SupporterSR");
			var master = GlobalDataManager.dictCharaStatus["SupporterSR"];
			Assert.Equal(table.HitPoint, master.HitPoint);
			Assert.Equal(table.CharaType, master.CharaType);
		}

		[Fact]
		public void StageEntryGivesItsNextStagesAndTheChapterThatOpens()
		{
			Engine.Reset();

			var first = Load<GDEStageDataData>("BattleGrassland001_01_01");
			Assert.Equal(new List<string> { "BattleGrassland001_01_02" }, first.NextStageName);
			Assert.Equal("Chapter001_Tutorial", first.ChapterName);

			var last = Load<GDEStageDataData>("BattleGrassland001_01_02");
			Assert.True(last.isChaperLastStage);
			var next = Load<GDEStageDataData>(last.NextStageName[0]);
			Assert.True(next.ChapterAddFlg);
			Assert.Equal("Chapter002_Grassland", next.NextOpenChapterName);
		}

		[Fact]
		public void ChangedValueSurvivesANewLoadAndResetDropsIt()
		{
			Engine.Reset();
			var zonbi = Load<GDECharaStatusData>("zonbi");
			int tableHp = zonbi.HitPoint;
			zonbi.HitPoint = tableHp + 50;
			var stage = Load<GDEStageDataData>("BattleGrassland001_01_01");
			stage.NextStageName = new List<string> { "BattleGrassland001_02_01" };

			Assert.Equal(tableHp + 50, Load<GDECharaStatusData>("zonbi").HitPoint);
			Assert.Equal(new List<string> { "BattleGrassland001_02_01" }, Load<GDEStageDataData>("BattleGrassland001_01_01").NextStageName);

			Load<GDECharaStatusData>("zonbi").ResetAll();
			Load<GDEStageDataData>("BattleGrassland001_01_01").ResetAll();

			Assert.Equal(tableHp, Load<GDECharaStatusData>("zonbi").HitPoint);
			Assert.Equal(new List<string> { "BattleGrassland001_01_02" }, Load<GDEStageDataData>("BattleGrassland001_01_01").NextStageName);
		}
	}
}
