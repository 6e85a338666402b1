using UnityEngine;

public class LevelupButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// NGUI click; relayed to LevelupButton_onClick on this GameObject's components.
	/// </summary>
	void OnClick(){
        this.SendMessage("LevelupButton_onClick");
	}
}
