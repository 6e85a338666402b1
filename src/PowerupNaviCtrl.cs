/*
 * Runs a power-up tutorial where the PoweupNavi_No preference holds the current step, and each
 * step picks a message, arrow sprites and whether the advance arrow shows. Start hides everything,
 * places the panel by mode and draws the first message. Update re-reads the step every frame, so
 * values written elsewhere, such as by PoerupTabOnchage, take effect. It also re-draws steps 5, 7,
 * 8 and 9 and sets the monster or equipment tab. OnClick moves to the next step and saves it
 * before drawing again. Once isTutorial_Complate is stored as true, the object disables itself.
 */
using UnityEngine;

public class PowerupNaviCtrl : MonoBehaviour
{
    public PowerupNaviBase m_UIRootPowerUp;

    public enum Mode
    {
        PowerupNavi,        //モンスターパワーアップ系ナビ.
        CharaDialogNabi,    //モンスターステータスダイアログナビ.
    }

    public Mode m_Mode = Mode.PowerupNavi;
    public UILabel m_NaviLabel;
    public UISprite m_ArrowSprite1;
    public UISprite m_ArrowSprite2;
    public UISprite m_ArrowSprite3;
    public UISprite m_ArrowSprite4;
    public GameObject m_NaviDispSprite;
    public GameObject m_ArrowNaviSprite;
    public UIButton m_Tab1_Setubi;
    public UIButton m_Tab2_Monster;

    /// <summary>
    /// Cached step number: OnClick increments it and saves it, and Update overwrites it from the
    /// preference every frame.
    /// </summary>
    private int PoweupNavi_No;
    /// <summary>
    /// True when the current message waits for a tap to advance; it lets OnClick step forward and
    /// turns on m_ArrowNaviSprite.
    /// </summary>
    private bool m_nextMsg = false;
    /// <summary>
    /// Set by the first accepted tap; together with m_nextMsg false it blocks taps. Only steps 9
    /// and POWERUP10 clear it again.
    /// </summary>
    private bool m_OnceClick = false;
    private bool isTutorial_Complate = false;

    void Start()
    {
        isTutorial_Complate = bool.Parse(PlayerPrefs.GetString("isTutorial_Complate", "false"));
        if (isTutorial_Complate == true)
        {
            this.gameObject.SetActive(false);
            return;
        }


        // The panel goes to the right for PowerupNavi and to the left for the status dialog.
        if( m_Mode.Equals(Mode.PowerupNavi))
            this.transform.localPosition = new Vector3(200, -200f, 0);
        else
            this.transform.localPosition = new Vector3(-300, -200f, 0);

        PoweupNavi_No = PlayerPrefs.GetInt("PoweupNavi_No", 0);
        m_NaviLabel.text = string.Empty;
        // Starts from a blank panel with no arrows; arrows 3 and 4 are optional references and are
        // null-checked.
        m_NaviDispSprite.SetActive(false);
        m_ArrowSprite1.gameObject.SetActive(false);
        m_ArrowSprite2.gameObject.SetActive(false);
        if (m_ArrowSprite3 != null)
            m_ArrowSprite3.gameObject.SetActive(false);
        if (m_ArrowSprite4 != null)
            m_ArrowSprite4.gameObject.SetActive(false);

        switch (m_Mode)
        {
            case Mode.PowerupNavi:
                PoweupNaviMode();
                PlayerPrefs.SetString("PoweupNavi_Mode", "PowerupNavi");
                break;
            case Mode.CharaDialogNabi:
                // CharaStatusNabiMode hides this again if the current step has no message for this
                // mode.
                m_NaviDispSprite.gameObject.SetActive(true);
                CharaStatusNabiMode();
                PlayerPrefs.SetString("PoweupNavi_Mode", "CharaDialogNabi");
                break;
        }

        // At step NONE the first message is up, and the pause flag is set 0.2 seconds later
        // through Invoke.
        if (PlayerPrefs.GetInt("PoweupNavi_No", 0) == (int)PowerupNaviManager.POWERNAVI_NUM.NONE)
        {
            Invoke("initDelay", 0.2f);
        }
    }

    /// <summary>
    /// 最初の案内を出している間、後ろのマップを止めておく. ScenePowerUpColse が画面を閉じるときに解く.
    /// </summary>
    private void initDelay()
    {
        MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (isTutorial_Complate == true)
        {
            return;
        }

        // Reading the stored value each frame lets a step written by PoerupTabOnchage or another
        // object show without a callback.
        PoweupNavi_No = PlayerPrefs.GetInt("PoweupNavi_No", 0);

        // Only these steps are redrawn each frame; for any other step the panel keeps what Start
        // or the last tap drew.
        switch (PoweupNavi_No)
        {
            case 5:
                CharaStatusNabiMode();
                break;
            case 7:
            case 8:
            case 9:
                PoweupNaviMode();
                break;
        }

        //モンスター・設備タブ制御
        if (PoweupNavi_No < 7)
        {
            if (m_Tab2_Monster != null)
                m_Tab2_Monster.GetComponent<UIToggle>().value = true;
        }
        else if (PoweupNavi_No == 8 || PoweupNavi_No == 9)
        {
            if (m_Tab1_Setubi != null)
                m_Tab1_Setubi.GetComponent<UIToggle>().value = true;
        }

    }

    /// <summary>
    /// モンスターパワーアップ中のテキスト表示.
    /// </summary>
    void PoweupNaviMode()
    {
        bool DispFlg = true;

        // Each call resets the label, the advance flag and the advance arrow, but not arrows 1 to
        // 4, so a case hides any arrows left from an earlier step itself.
        m_nextMsg = false;
        m_NaviLabel.text = string.Empty;
        m_ArrowNaviSprite.SetActive(false);

        switch (PoweupNavi_No)
        {
            case (int)PowerupNaviManager.POWERNAVI_NUM.NONE:
                m_NaviLabel.text = "この画面はモンスターや" + System.Environment.NewLine + "設備のパワーアップが" + System.Environment.NewLine + "できるのよ。";
                m_nextMsg = true;
                break;
            case (int)PowerupNaviManager.POWERNAVI_NUM.POWERUP_CHARA:
                m_NaviLabel.text = "まずはモンスターの" + System.Environment.NewLine + "パワーアップね！" + System.Environment.NewLine + "モンスターのアイコンを" + System.Environment.NewLine + "タップしてみて！";
                m_ArrowSprite1.gameObject.SetActive(true);
                break;
            case 7:
                m_NaviLabel.text = "次は「設備」タブ」を" + System.Environment.NewLine + "タッブしてみて！";
                m_ArrowSprite1.gameObject.SetActive(false);
                m_ArrowSprite2.gameObject.SetActive(false);
                if (m_ArrowSprite3 != null)
                    m_ArrowSprite3.gameObject.SetActive(true);
                break;
            case (int)PowerupNaviManager.POWERNAVI_NUM.POWSPEUPGUIDE:
                m_NaviLabel.text = "「マナチャージ」を" + System.Environment.NewLine + "パワーアップしてみましょう！" + System.Environment.NewLine + "今回はＥＸＰなしで特別よ！";
                m_ArrowSprite3.gameObject.SetActive(false);
                if (m_ArrowSprite4 != null)
                    m_ArrowSprite4.gameObject.SetActive(true);
                break;
            case 9:
                m_NaviLabel.text = "「マナチャージ」のレベルが" + System.Environment.NewLine + "アップしたわね。" + System.Environment.NewLine + "設備の説明は赤い「i」" + System.Environment.NewLine + "をタップすると表示されるわよ";
                m_ArrowSprite4.gameObject.SetActive(false);
                m_nextMsg = true;
                // Clearing m_OnceClick lets the next tap through, even though this step's
                // m_nextMsg is already true.
                m_OnceClick = false;

                break;
            case (int)PowerupNaviManager.POWERNAVI_NUM.POWERUP10:
                m_NaviLabel.text = "これでパワーアップは覚えたわね" + System.Environment.NewLine + "「戻る」でメイン画面に" + System.Environment.NewLine + "戻りましょう";
                m_nextMsg = true;
                m_OnceClick = false;
                break;
            case 11:
                // Step 11 ends the guide; deactivating the object also stops Update.
                this.gameObject.SetActive(false);
                break;
            default:
                DispFlg = false;
                break;
        }

        // With no message there is no else branch, so the panel keeps its current state.
        if (m_NaviLabel.text != string.Empty && DispFlg == true)
        {
            m_NaviDispSprite.SetActive(true);
            if (m_nextMsg)
                m_ArrowNaviSprite.SetActive(true);
        }
    }

    /// <summary>
    /// モンスターステータス中のテキスト表示.
    /// </summary>
    public void CharaStatusNabiMode()
    {

        // Entering status-dialog guidance hides the power-up navi button on the root.
        if (m_UIRootPowerUp != null)
        {
            m_UIRootPowerUp.CharaStatusNaviDisp(true);
        }

        bool DispFlg = true;

        m_NaviLabel.text = string.Empty;

        m_nextMsg = false;
        m_ArrowNaviSprite.SetActive(false);
        // Example: a tap on step 3 stores 4, and this draws the power-up prompt with arrow 1 in
        // place of arrow 2 and no advance arrow, so later taps are ignored.
        switch (PoweupNavi_No)
        {
            case (int)PowerupNaviManager.POWERNAVI_NUM.POWERUP_CHARASTATUS:
                m_NaviLabel.text = "この画面はモンスターの" + System.Environment.NewLine + "ステータスが確認できるの。" + System.Environment.NewLine + "攻撃の特性から体重" + System.Environment.NewLine + "属性までいろいろあるでしょ。";
                m_nextMsg = true;
                break;
            case 3:
                m_NaviLabel.text = "特に「体重」はギミックで重要よ" + System.Environment.NewLine + "様々な特性を持ったモンスターが" + System.Environment.NewLine + "いるから試してみてね！";
                m_nextMsg = true;
                break;
            case 4:
                m_NaviLabel.text = "では、パワーアップボタン" + System.Environment.NewLine + "を押してみましょう！";
                m_ArrowSprite2.gameObject.SetActive(false);
                m_ArrowSprite1.gameObject.SetActive(true);
                break;
            case 5:
                m_NaviLabel.text = "はい！パワーアップ" + System.Environment.NewLine + "出来たわね。" + System.Environment.NewLine + "ステータスが強化されました。";
                m_ArrowSprite2.gameObject.SetActive(false);
                m_ArrowSprite1.gameObject.SetActive(true);
                m_nextMsg = true;
                break;
            case 6:
                m_NaviLabel.text = "次は設備の強化ね。" + System.Environment.NewLine + "「×」ボタンを押して" + System.Environment.NewLine + "戻ってね。";
                m_ArrowSprite2.gameObject.SetActive(true);
                m_ArrowSprite1.gameObject.SetActive(false);
                break;
            default:
                DispFlg = false;
                break;
        }

        if (m_NaviLabel.text != string.Empty && DispFlg == true)
        {
            m_NaviDispSprite.SetActive(true);
            if (m_nextMsg)
                m_ArrowNaviSprite.SetActive(true);
        }
        else
        {
            // Steps this mode has no text for, such as 7 and above, hide the panel.
            m_NaviDispSprite.SetActive(false);
        }
    }

    /// <summary>
    /// ArrowSprite1を非表示にする.
    /// </summary>
    void DelayClearArrow()
    {
        if (m_ArrowSprite1 != null)
            m_ArrowSprite1.gameObject.SetActive(false);
    }

    void OnClick()
    {
        // The first tap always goes through. After that a tap is ignored only while the message
        // has no advance arrow.
        if (m_OnceClick == true && m_nextMsg == false)
        {
            return;
        }

        // The new step is saved at once so Update's next read sees it. Example: a tap on step 9
        // stores 10 and, since m_nextMsg is true, redraws for 10.
        PoweupNavi_No++;
        PlayerPrefs.SetInt("PoweupNavi_No", PoweupNavi_No);
        m_OnceClick = true;

        if (m_Mode.Equals(Mode.PowerupNavi))
        {
            // The message shown at tap time decides the result: an advancing message is redrawn
            // for the new step, and otherwise the panel is hidden.
            if (m_nextMsg == true)
            {
                PoweupNaviMode();
            }
            else
            {
                m_NaviDispSprite.SetActive(false);
            }
        }
        else
        {
            // In dialog mode a tap on a non-advancing message saves the new step but leaves the
            // panel as it is.
            if (m_nextMsg == true)
            {
                CharaStatusNabiMode();
            }
        }
    }

    /// <summary>
    /// 設備タブを押したとき.
    /// </summary>
    public void PoerupTabOnchage()
    {
        // Only step 7 moves ahead, so tab presses at other steps skip nothing; Update draws the
        // new step on its next frame.
        int powerupNo = PlayerPrefs.GetInt("PoweupNavi_No", 0);
        if (powerupNo == 7)
        {
            powerupNo = (int)PowerupNaviManager.POWERNAVI_NUM.POWSPEUPGUIDE;
            PlayerPrefs.SetInt("PoweupNavi_No", powerupNo);
        }
    }
}
