/*
 * Shows or hides this object once, at Start, depending on whether the battle's selected use-item
 * list holds a count above zero for the item chosen in the inspector; an item with a zero count
 * leaves the object inactive.
 */
using UnityEngine;

/// <summary>
/// アイテム表示クラス
/// </summary>
public class ItemDisp : MonoBehaviour {
	[SerializeField]
	public ItemName m_ItemName;
	
	public enum ItemName
	{
		SpeedUp           = 0,
		TreasureHunter    = 1,
		ManaMax           = 2,
		AutoBattle        = 3,
		Bomb              = 4,
		Exp               = 5,
		TonBall           = 6,
	}
	private void Start () {
		if(isItemDisp()){
		    gameObject.SetActive(true);
		}else{
	    	gameObject.SetActive(false);   
		}
	}
	
	/// <summary>
	/// このアイテムを表示するかの判定処理
	/// </summary>
	/// <returns></returns>
	private bool isItemDisp(){
		bool retFlg = false;
		
		// うまくいってもいかせなかったデータ一時受け取り
		GlobalDataManager.BattleUseItemSelectedList data = MonoSingleton<GlobalDataManager>.Instance.g_UseItemList;
		
		// Each case reads the matching count field, and TonBall is checked against the TonBomb
		// field. A value with no case keeps retFlg false, so the object is hidden.
		switch(m_ItemName){
		case ItemName.Bomb :
			if(data.Bomb > 0)retFlg = true;
			break;
		case ItemName.AutoBattle :
			if(data.AutoBattle > 0)retFlg = true;
			break;
		case ItemName.Exp :
			if(data.Exp > 0)retFlg = true;
			break;
		case ItemName.ManaMax :
			if(data.ManaMax > 0)retFlg = true;
			break;
		case ItemName.SpeedUp :
			if(data.SpeedUp > 0)retFlg = true;
			break;
		case ItemName.TreasureHunter :
			if(data.TreasureHunter > 0)retFlg = true;
			break;
		case ItemName.TonBall :
			if(data.TonBomb > 0)retFlg = true;
			break;
		}
		
	    return retFlg;
	}
}
