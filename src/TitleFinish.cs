using UnityEngine;

public class TitleFinish : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        DialogManager.Instance.SetLabel("Yes", "No", "Close");
    }

    // Update is called once per frame
    void Update()
    {
        // GetKey is true every frame the back key is held, so Quit may be called repeatedly.
        if ((Application.platform == RuntimePlatform.Android) && Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
