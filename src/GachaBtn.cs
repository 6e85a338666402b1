/*
 * Stores its gacha type as an int in GlobalDataManager.GachaSelectFlg, then opens the gacha scene
 * as the second popup.
 */
using UnityEngine;

/// <summary>
/// ガチャボタン。チケットの種類を持ち、タップでその種類のガチャを開く
/// </summary>
public class GachaBtn : MonoBehaviour {
	public GlobalDataManager.enGachaType m_GachaType = GlobalDataManager.enGachaType.NomalGacha;

	// タップ　引くガチャの種類を渡してからガチャ画面を開く（SceneGachaCtrl.Startが読む）
	void OnClick(){
		MonoSingleton<GlobalDataManager>.Instance.GachaSelectFlg = (int)m_GachaType;
		MonoSingleton<SceneManager>.Instance.ShowPopupSceneSecond("SceneGacha");
	}
}
