using UnityEngine;

/// <summary>
/// Shows the assigned description object on click; this script only activates it.
/// </summary>
public class infoButton : MonoBehaviour {

	public GameObject m_DescriptionBtn;

	void OnClick(){
		m_DescriptionBtn.SetActive(true);
	}
}
