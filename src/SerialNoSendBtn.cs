/*
 * Redeems a serial code. On click it sends the entered code to the server manager and reads the
 * "result" and "DispTitle" entries of the reply. On success it shows the confirmation with the
 * gift title and disables the button; on failure it picks an error message based on DispTitle.
 */
using UnityEngine;
using System.Collections.Generic;

public class SerialNoSendBtn : MonoBehaviour {

	public GameObject m_Panel;
	public GameObject m_InputObjects;
	public GameObject m_ConfirmationObjects;
	public UnityEngine.UI.InputField m_InputField;
	public UILabel m_ErrText;
	public UILabel m_ConfirmationText;

	private bool isSerialSendComplate=false;

	// Use this for initialization
	void Start () {
		m_InputObjects.SetActive(true);
		m_InputField.text = string.Empty;
		m_ErrText.gameObject.SetActive(false);
		m_ConfirmationObjects.SetActive(false);
		m_ConfirmationText.text = "プレゼント";
	}

	void OnClick(){

		// After a successful redemption, further clicks do nothing.
		if (isSerialSendComplate)
			return;

		if (m_InputField.text.Length == 0) {
			m_ErrText.text = "シリアルコードを入力してください。";
			m_ErrText.gameObject.SetActive(true);
			return;
		}

		string SerialNo = m_InputField.text;
		Dictionary<string,string> retObj =  new Dictionary<string, string>();

		retObj = MonoSingleton<ServerManager>.Instance.getSerialNoPresent(SerialNo);

		// The reply must hold both keys, or the indexer throws KeyNotFoundException; "result" is
		// parsed with Convert.ToBoolean.
		if(System.Convert.ToBoolean(retObj["result"]))
		{
			m_ConfirmationObjects.SetActive(true);
			m_ErrText.gameObject.SetActive(false);
			m_InputField.gameObject.SetActive(false);
			m_ConfirmationText.text = retObj["DispTitle"] + "を受け取りました！";
			isSerialSendComplate = true;
			gameObject.GetComponent<UIButton>().isEnabled = false;
			
			//プレゼント箱の数を確認
			GlobalDataManager.gSaveGameData.UnacquiredGiftsCount =1;
			
		}else{
			//残念。。間違っていたな。。
			string retObj_result = retObj["DispTitle"];
			switch (retObj_result) {
			
			// Only this DispTitle gives the already-used message; any other value gets the generic
			// invalid-code message.
			case "AcquiredSerialNumber":
				m_ErrText.text = "既にご利用済みのシリアルコードです。";
				break;
				
			default:
				m_ErrText.text = "シリアルコードが正しくありません。ご確認の上、再度お試しください。";
				break;
				
				
			}
			
			m_ErrText.gameObject.SetActive(true);

			
		}

	}


}
