/*
 * At start, sets up the referenced dialog as an OK-only connection-error popup at the origin, with
 * its title and three-line message taken from BackendlessConsts, and leaves it inactive so that it
 * appears only when activated.
 */
using UnityEngine;

public class CommonServerDialog : MonoBehaviour {

	private string m_setTitleText;
	private string m_setInfoText;

	public GameObject m_CommonServerDialog;
	// Use this for initialization
	void Start () {
		this.init ();
	}

	private void init(){
		//接続エラーのポップアップ
		m_CommonServerDialog.GetComponent<CommonYesNoDialog> ().setDialogType (CommonYesNoDialog.DIALOGTYPE.ok_only);
		m_CommonServerDialog.transform.position = new Vector3 (0f, 0f, 0f);
		m_CommonServerDialog.SetActive (false);
		m_CommonServerDialog.GetComponent<CommonYesNoDialog> ().setTitle (BackendlessConsts.DISPTITLE_ERR_CONNECTION);
		// The three parts are joined with the platform newline, in the order 01, 02, 03.
		m_CommonServerDialog.GetComponent<CommonYesNoDialog> ().setInfo (
			BackendlessConsts.DISPINFO_ERR_CONNECTION_01+System.Environment.NewLine
			+BackendlessConsts.DISPINFO_ERR_CONNECTION_02+System.Environment.NewLine
			+BackendlessConsts.DISPINFO_ERR_CONNECTION_03
			);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
