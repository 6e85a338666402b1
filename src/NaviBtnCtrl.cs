/*
 * Shows the button only in SubQuestInfo mode and only until it is clicked once. The click is
 * stored as "true" under the SubQuestInfo preference key, which keeps the button hidden on later
 * runs.
 */
using UnityEngine;

public class NaviBtnCtrl : MonoBehaviour
{
    public enum Mode
    {
        FirstNavi,      //初回時に出現するサブクエボタン.
        SubQuestInfo,   //サブクエ顔親方ナビボタン.
    }

    public Mode m_Mode = Mode.FirstNavi;

    // Use this for initialization
    void Start()
    {
        // Hidden by default, so FirstNavi mode never shows the button from here.
        this.gameObject.SetActive(false);
        switch (m_Mode)
        {
            case Mode.FirstNavi:
                break;
            case Mode.SubQuestInfo:
                // The default "false" keeps the button showing until OnClick stores "true".
                if (bool.Parse(PlayerPrefs.GetString("SubQuestInfo", "false")) == false)
                {
                    this.gameObject.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// ボタンを押した時の処理.
    /// </summary>
    private void OnClick()
    {
        this.gameObject.SetActive(false);
        PlayerPrefs.SetString("SubQuestInfo", "true");
    }
}
