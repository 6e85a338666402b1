using BackendlessAPI;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.Launcher;

namespace Game.Tests
{
	/// <summary>The items taken into a battle (g_UseItemList): shown, in effect, and charged from the stock.</summary>
	public class BattleItemTests
	{
		/// <summary>Only what BattleManager needs to start and run its speed; the HUD's item icons; the win result's close.</summary>
		static void BuildBattle()
		{
			var bm = Add<BattleManager>("BattleManager");
			bm.m_ManaLabelNow = Label("ManaLabel");
			bm.m_CharaApperCountLbl = Label("CharaApperCount");
			bm.m_LevelLabel = Label("Level");
			bm.m_ProductCostLabe = Label("ProductCost");
			bm.m_PowerUpBtn = Touchable<UIButton>("PowerUpBtn");
			bm.m_MaskSprite = Add<UISprite>("Mask");
			bm.m_ManaEffect = Create("ManaEffect");
			bm.m_Background = Create("Background", null, typeof(TweenScale));
			Add<CastleSupporterCtrl>("CastleSuppoter").enabled = false;
			Create("UICannonBtn", null, typeof(BoxCollider), typeof(UIButton), typeof(CannonController));
			foreach (var item in new[] { ItemDisp.ItemName.SpeedUp, ItemDisp.ItemName.ManaMax })
				Add<ItemDisp>("Item" + item).m_ItemName = item;
		}

		/// <summary>The title's managers, a SpeedUp taken from a stock of 2 (ManaMax: 1 in stock, not taken), the battle started.</summary>
		static GlobalDataManager StartBattle()
		{
			Engine.Reset();
			Backendless.Reset();
			TitleScene.SeedServer();
			TitleScene.Build();
			Engine.Step();
			var gdm = MonoSingleton<GlobalDataManager>.Instance;
			GlobalDataManager.gSaveGameData.useItemSpeedUpStock = 2;
			GlobalDataManager.gSaveGameData.useItemManaMaxStock = 1;
			gdm.g_UseItemList.SpeedUp = 1;	// as the item selection before a battle would

			Application.LoadLevel("BattleGrassland001_01_01");
			BuildBattle();
			Engine.Run(10);
			return gdm;
		}

		[Fact]
		public void AnItemTakenIntoABattleTakesEffectAndIsChargedWhenTheBattleEnds()
		{
			var gdm = StartBattle();

			Assert.Equal(3f, Time.timeScale);
			Assert.NotNull(GameObject.Find("ItemSpeedUp"));
			Assert.Null(GameObject.Find("ItemManaMax"));

			// the enemy castle falls: the battle is won and its result shown
			gdm.g_BattleData.isBattleComplateFlg = true;
			gdm.g_BattleData.isBattleWinFlg = true;
			var result = Create("SceneBattleEnd");
			var finish = Touchable<BattleFinish>("BattleFinish");
			finish.m_CloseObject = result;
			finish.m_TouchLabel = Create("TouchLabel");
			Engine.RunFor(2f);
			finish.SendMessage("OnClick");
			Engine.RunFor(3f);

			Assert.Equal(1, GlobalDataManager.gSaveGameData.useItemSpeedUpStock);
			Assert.Equal(1, GlobalDataManager.gSaveGameData.useItemManaMaxStock);
			Assert.Equal(0, gdm.g_UseItemList.SpeedUp);
			Assert.Equal("worldmap", Application.loadedLevelName);
		}
	}
}
