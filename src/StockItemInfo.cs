/*
 * Shows, in this object's UILabel, the stock count of the one item chosen by m_ItemName. It
 * re-reads the save data every frame, so the number follows purchases and use without any other
 * call.
 */
using UnityEngine;

public class StockItemInfo : MonoBehaviour {
	
	//在庫を表示するアイテムを決める列挙
	public enum ItemName{
		SpeedUp = 0,
		TreasureHunter,
		ManaMax,
		AutoBattle,
		Bomb,
		Exp,
		TonBomb,
	}
	
	[SerializeField]
	public ItemName m_ItemName;
	
	public StockItemInfo(){
		
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		// Stays 0 for any value without a case, so the label then shows 0.
		int stock = 0;
		
		// Each enum value reads its own stock field, so a new item needs both a new enum value and
		// a case here.
		switch(m_ItemName){
		case ItemName.Bomb:
			stock = GlobalDataManager.gSaveGameData.useItemBombStock;
			break;
		case ItemName.AutoBattle:
			stock = GlobalDataManager.gSaveGameData.useItemAutoBattleStock;
			break;
		case ItemName.Exp:
			stock = GlobalDataManager.gSaveGameData.useItemExpStock;
			break;
		case ItemName.ManaMax:
			stock = GlobalDataManager.gSaveGameData.useItemManaMaxStock;
			break;
		case ItemName.SpeedUp:
			stock = GlobalDataManager.gSaveGameData.useItemSpeedUpStock;
			break;
		case ItemName.TreasureHunter:
			stock = GlobalDataManager.gSaveGameData.useItemTreasureHunterStock;
			break;
		case ItemName.TonBomb:
			stock = GlobalDataManager.gSaveGameData.useItemTonBombStock;
			break;
		}
		
		//指定したアイテムの在庫をを表示
		this.GetComponent<UILabel>().text = stock.ToString();
	}
}
