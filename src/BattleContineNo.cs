/*
 * On click, shows one of six random tips in the info label, hides the yes button, shows the OK
 * button and deactivates this button's own GameObject.
 */
using UnityEngine;

public class BattleContineNo : MonoBehaviour {

	public GameObject 	m_YesButton;
	public GameObject 	m_OkButton;
	public UILabel 		m_InfoLabel;
	
	void OnClick() {
		DispTips();
		m_YesButton.SetActive( false );
		m_OkButton.SetActive( true );

		// Deactivation comes last, after the label and buttons are updated; this button can't be
		// clicked again until it is reactivated.
		base.gameObject.SetActive(false);
	}
	
	private void DispTips() {
		string infoMsg = string.Empty;

		// Random.Range with int arguments excludes the upper bound, so tipsNum runs from 1 to 6
		// and every value matches a case.
		int tipsNum = Random.Range(1,7);

		switch(tipsNum) {
			case 1:
				infoMsg = "【Ｔｉｐｓ】" + System.Environment.NewLine+"設備をパワーアップして再挑戦！"+ System.Environment.NewLine + System.Environment.NewLine+"[パワーアップ] - [設備]で" + System.Environment.NewLine+"『マナ』や『爆弾』を強化してみよう！"+ System.Environment.NewLine+"戦闘を有利に進める事ができるぞ";
				break;
		
			case 2:
				infoMsg = "【Ｔｉｐｓ】" + System.Environment.NewLine+"モンスターをパワーアップして再挑戦！"+ System.Environment.NewLine + System.Environment.NewLine+"[パワーアップ]-[キャラクター]で" + System.Environment.NewLine+"モンスターを強化してみよう！" + System.Environment.NewLine+"体力や攻撃力がアップします";
				break;
			
			case 3:
				infoMsg = "【Ｔｉｐｓ】" + System.Environment.NewLine+"爆弾のパワーアップ"+ System.Environment.NewLine + System.Environment.NewLine+"『爆弾破壊力』を強化すると破壊力は"+ System.Environment.NewLine+"もちろん爆発範囲も広がるぞ！" + System.Environment.NewLine+"敵を一掃して逆転しよう！";
				break;
			
			case 4:
				infoMsg = "【Ｔｉｐｓ】"+ System.Environment.NewLine+"マナのパワーアップ"+ System.Environment.NewLine + System.Environment.NewLine+"『マナ』を強化するとモンスターを"+ System.Environment.NewLine+"たくさん出撃させたり、" + System.Environment.NewLine+"強いモンスターを召喚することができるぞ！";
				break;
			
			case 5:
				infoMsg = "【Ｔｉｐｓ】"+ System.Environment.NewLine+"お宝でパワーアップ"+ System.Environment.NewLine + System.Environment.NewLine+"各ステージの『お宝』を集めると"+ System.Environment.NewLine+"各能力が大幅にパワーアップするぞ！"+ System.Environment.NewLine+"ゴールドメダルを集めて１００％を目指そう！";
				break;

			case 6:
				infoMsg = "【Ｔｉｐｓ】"+ System.Environment.NewLine+"ゲームデータ"+ System.Environment.NewLine + System.Environment.NewLine+"アプリを一度削除すると"+ System.Environment.NewLine+"データが消去されて元に戻す事ができません。"+ System.Environment.NewLine + "アプリを削除しないように注意してください！";
				break;
		}

		m_InfoLabel.text = infoMsg;
	}
			

}
