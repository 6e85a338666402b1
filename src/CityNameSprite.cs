using UnityEngine;

/// <summary>
/// CityMap用 街の名前表示コンポーネント
/// </summary>
public class CityNameSprite : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
        // DispHide is called by its name as a string, so renaming the method stops the hide.
        Invoke("DispHide", 5);
	}
	
	void DispHide ()
	{
        gameObject.SetActive(false);
	}
}
