/*
 * Pays 20 jewels to continue the battle. When the balance is short, the dialog switches to a shop
 * prompt, and the next click loads the shop scene additively. m_JewelyShopModeFlg decides which of
 * the two the next click does.
 */
using UnityEngine;

public class BattleContinue : MonoBehaviour {
	public GameObject m_CloseScene;
	private GameObject m_UIRootEnd;
	public UILabel 		m_InfoLabel;

	private BattleManager m_BattleManager;
	private bool m_JewelyShopModeFlg;
	private string m_InfoTextInit;
	// Use this for initialization
	void Start () {
		m_UIRootEnd = GameObject.Find( "UIRootEnd" );
		m_BattleManager = GameObject.Find( "BattleManager" ).GetComponent< BattleManager >();
		// The label's starting text is saved so dispInitMsg can restore it after the shop prompt.
		m_InfoTextInit = m_InfoLabel.text;
	}
	
	void OnClick() {
		if(!m_JewelyShopModeFlg) {
			if( GlobalDataManager.gSaveGameData.JewelyNow >= 20) {
				MonoSingleton<GlobalDataManager>.Instance.decJeweLry( 20 );
				// sendBaseInfo runs right after the deduction, before the battle resumes and both
				// dialog objects are destroyed.
				MonoSingleton<ServerManager>.Instance.sendBaseInfo();

				m_BattleManager.setBattleContinue();
				Destroy( m_UIRootEnd );
				Destroy( m_CloseScene ); 
			}else {
				m_JewelyShopModeFlg = true;
				m_InfoLabel.text = "ジュエリーが不足しています。" + System.Environment.NewLine + "ジュエリーショップへ移動しますか？";
			}

		}else {
			Application.LoadLevelAdditive( "SceneShopBillingBattleEnd" );
			m_JewelyShopModeFlg = false;
			// The default text is restored at once: the dialog keeps timeScale at 0, so a delayed
			// Invoke would never fire.
			dispInitMsg();
		}
	}
	
	private void dispInitMsg(){
		m_InfoLabel.text = m_InfoTextInit;
	}
}
