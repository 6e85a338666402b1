/*
 * Sets a yes/no popup's info label from a mode key. "NoJewely" and "ActionPointFull" give two-line
 * messages, and any other key clears the label to empty.
 */
using UnityEngine;
using System;

public class DialogYesNo : MonoBehaviour {

	[SerializeField]
	private UILabel InfoText;
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	public void PopupYesNoDispMode(string mode){
		string text = string.Empty;

		switch (mode) {
		case "NoJewely":
			text = "ジュエリーが不足しています。" + Environment.NewLine + "ジュエリーショップへ移動しますか？";
			break;
		case "ActionPointFull":
			text = "行動力をジュエリー30個で" + Environment.NewLine + "満タンにしますか？";
			break;
		}

		this.InfoText.text = text;
	}

}
