/*
 * Drives the battle-item shop through its UI and checks save data and label text. OpenShop resets
 * the engine, runs the data manager for a frame, loads the shop level additively, then assembles
 * the "UI RootBilling" hierarchy by hand and steps once more. Each test then sets jewels in
 * GlobalDataManager.gSaveGameData and clicks objects by path.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.Launcher;

namespace Game.Tests
{
	/// <summary>The battle-item shop ("SceneShopBillingBattleEnd"): items and the carry limit bought with jewels.</summary>
	public class ShopTests
	{
		/// <summary>The title's data manager, then the shop scene as it is loaded over the map: its dialog, tabs, jewel label, one entry with its stock label and description, the close button.</summary>
		static GameObject OpenShop(useItemBtn.ItemName item, int pack, int cost)
		{
			// The data manager runs a frame of its own before the shop level is loaded over it.
			Engine.Reset();
			Create("GlobalDataManager", null, typeof(CharaStatusInitLoad));
			Engine.Step();
			Application.LoadLevelAdditive("SceneShopBillingBattleEnd");

			// Find must miss the dialog until an exchange is clicked, and again once it closes.
			// The tests click by these object names, so they have to stay as they are.
			var root = Create("UI RootBilling", null, typeof(CommonHold));
			var dialog = Create("CommonYesNoDialog", root, typeof(CommonYesNoDialog)).GetComponent<CommonYesNoDialog>();
			dialog.m_TitleLabel = Label("Title", dialog.gameObject);
			dialog.m_InfoLabel = Label("Info", dialog.gameObject);
			dialog.m_YesBtn = Button("YesBtn", dialog.gameObject, dialog, "YesBtn_OnClick");
			dialog.m_NoBtn = Button("NoBtn", dialog.gameObject, dialog, "NoBtn_OnClick");
			dialog.m_OkBtn = Button("OkBtn", dialog.gameObject, dialog, "OkBtn_OnClick");
			root.GetComponent<CommonHold>().m_CommonObjects = new[] { dialog.gameObject };
			// Both tabs share UIToggle group 1, so selecting one deselects the other; the shortage
			// test checks this when the jewel tab gets selected.
			Create("ItemTab", root, typeof(UIToggle)).GetComponent<UIToggle>().group = 1;
			Create("JewelryTab", root, typeof(UIToggle)).GetComponent<UIToggle>().group = 1;
			GameObject.Find("ItemTab").GetComponent<UIToggle>().value = true;
			Create("Jewely", root, typeof(UILabel), typeof(JewelyDisp));

			var entry = Create(item.ToString(), root, typeof(useItemBtn)).GetComponent<useItemBtn>();
			entry.m_ItemName = item;
			// pack is the count one purchase adds and cost is its jewel price. The carry-limit
			// test passes 0 for both yet sees a price of 80, so that entry sets its own price.
			entry.m_StockCharge = pack;
			entry.m_JewelyCost = cost;
			entry.m_JewelyNumberLabel = Label("Cost", entry.gameObject);
			entry.m_JewelyNumberLabel.text = cost.ToString();
			entry.m_ItemSetLabel = Label("Set", entry.gameObject);
			entry.m_ItemNameLabel = Label("Name", entry.gameObject);
			entry.m_DescriptionLabel = Label("Description", entry.gameObject);
			Button("ExchengeButton", entry.gameObject, entry, "ExchengeButtonOnClick");
			// The carry limit has no stock counter; for the other kinds the cast keeps the enum's
			// numeric value.
			if (item != useItemBtn.ItemName.MaxHolding)
				Create("Stock", entry.gameObject, typeof(UILabel), typeof(StockItemInfo)).GetComponent<StockItemInfo>().m_ItemName = (StockItemInfo.ItemName)item;

			// Starts inactive; the entry's InfoButton opens it and its CloseButton hides it again
			// through closePanel.
			var description = Create("DescriptionPanel", root, typeof(ObjectCloser));
			description.GetComponent<ObjectCloser>().m_CloseObject = description;
			description.GetComponent<ObjectCloser>().m_ShopPanel = root.AddComponent<UIPanel>();
			Button("CloseButton", description, description.GetComponent<ObjectCloser>(), "closePanel");
			description.SetActive(false);
			Create("InfoButton", entry.gameObject, typeof(BoxCollider), typeof(infoButton)).GetComponent<infoButton>().m_DescriptionBtn = description;
			Create("CloseButton", root, typeof(BoxCollider), typeof(ShopBillingBattleEndClose)).GetComponent<ShopBillingBattleEndClose>().m_colseObj = root;
			Engine.Step();
			return root;
		}

		[Fact]
		public void BuyingAnItemAfterYesAddsItsPackSpendsThePriceAndTheShopCloses()
		{
			// SpeedUp comes in packs of 3 for 30 jewels. The 100 jewels split into 20 present and
			// 80 bought. The price takes all 20 presents first, then 10 bought ones, leaving 0 and
			// 70.
			OpenShop(useItemBtn.ItemName.SpeedUp, 3, 30);
			GlobalDataManager.gSaveGameData.JewelyNow = 100;
			GlobalDataManager.gSaveGameData.JewelyPresent = 20;
			GlobalDataManager.gSaveGameData.JewelyPurchase = 80;
			Engine.Step();
			Assert.Equal("3個セット", Text("UI RootBilling/SpeedUp/Set"));
			Assert.Null(GameObject.Find("UI RootBilling/CommonYesNoDialog"));
			Click("UI RootBilling/SpeedUp/InfoButton");
			Click("UI RootBilling/DescriptionPanel/CloseButton");
			Assert.Null(GameObject.Find("UI RootBilling/DescriptionPanel"));

			// The exchange only asks first: the stock stays 0 until Yes is clicked.
			Click("UI RootBilling/SpeedUp/ExchengeButton");
			Assert.Equal("購入確認", Text("UI RootBilling/CommonYesNoDialog/Title"));
			Assert.Equal(0, GlobalDataManager.gSaveGameData.useItemSpeedUpStock);
			Click("UI RootBilling/CommonYesNoDialog/YesBtn");
			Engine.Step();

			Assert.Equal(3, GlobalDataManager.gSaveGameData.useItemSpeedUpStock);
			Assert.Equal(70, GlobalDataManager.gSaveGameData.JewelyNow);
			Assert.Equal(0, GlobalDataManager.gSaveGameData.JewelyPresent);	// presents are spent first
			Assert.Equal(70, GlobalDataManager.gSaveGameData.JewelyPurchase);
			Assert.Equal("3", Text("UI RootBilling/SpeedUp/Stock"));
			Assert.Equal("70", Text("UI RootBilling/Jewely"));
			Assert.Null(GameObject.Find("UI RootBilling/CommonYesNoDialog"));

			Click("UI RootBilling/CloseButton");
			Assert.Null(GameObject.Find("UI RootBilling"));
		}

		[Fact]
		public void TooFewJewelsShowTheShortageNoticeThenTheJewelTabAndChangeNothing()
		{
			// Bomb costs 50 with only 40 held, so the exchange opens the shortage notice, which
			// has Ok and no Yes.
			OpenShop(useItemBtn.ItemName.Bomb, 5, 50);
			GlobalDataManager.gSaveGameData.JewelyNow = 40;

			Click("UI RootBilling/Bomb/ExchengeButton");
			Assert.Equal("ジュエリー不足", Text("UI RootBilling/CommonYesNoDialog/Title"));
			Assert.Null(GameObject.Find("UI RootBilling/CommonYesNoDialog/YesBtn"));
			// Ok selects the jewel tab and closes the notice; no stock is added and no jewels are
			// spent.
			Click("UI RootBilling/CommonYesNoDialog/OkBtn");
			Engine.Step();

			Assert.True(GameObject.Find("JewelryTab").GetComponent<UIToggle>().value);
			Assert.False(GameObject.Find("ItemTab").GetComponent<UIToggle>().value);
			Assert.Null(GameObject.Find("UI RootBilling/CommonYesNoDialog"));
			Assert.Equal(0, GlobalDataManager.gSaveGameData.useItemBombStock);
			Assert.Equal(40, GlobalDataManager.gSaveGameData.JewelyNow);
		}

		[Fact]
		public void RaisingTheCarryLimitSpendsItsPriceAndShowsTheNextOne()
		{
			// For the carry limit the 0 pack and 0 cost go unused: at a limit of 1 the entry shows
			// 80 and "+1(現在:1個)".
			OpenShop(useItemBtn.ItemName.MaxHolding, 0, 0);
			GlobalDataManager.gSaveGameData.JewelyNow = 100;
			Assert.Equal("80", Text("UI RootBilling/MaxHolding/Cost"));
			Assert.Equal("+1(現在:1個)", Text("UI RootBilling/MaxHolding/Set"));

			// After one purchase the limit is 2, 100 - 80 leaves 20 jewels, and the next price
			// reads 160.
			Click("UI RootBilling/MaxHolding/ExchengeButton");
			Click("UI RootBilling/CommonYesNoDialog/YesBtn");
			Engine.Step();

			Assert.Equal(2, GlobalDataManager.gSaveGameData.BattleItemMaxHolding);
			Assert.Equal(20, GlobalDataManager.gSaveGameData.JewelyNow);
			Assert.Equal("160", Text("UI RootBilling/MaxHolding/Cost"));
			Assert.Equal("+1(現在:2個)", Text("UI RootBilling/MaxHolding/Set"));
		}
	}
}
