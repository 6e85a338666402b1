/*
 * A shop button that exchanges jewels for battle item stock, or for one more point of the battle
 * item holding limit. Every instance shares one confirmation dialog object and tags it with its
 * own item before showing it. A first click shows either a yes/no purchase prompt or an OK-only
 * jewel shortage notice. Update polls the dialog each frame, and a Yes answer calls the click
 * handler again with the purchase flag set, which commits the change to the global save data. For
 * the holding-limit item, Update also recomputes the price and label every frame, so they follow
 * each purchase.
 */
using UnityEngine;

public class useItemBtn : MonoBehaviour
{
    /// <summary>
    /// Chooses which save data field a purchase changes. It is also the tag compared with the
    /// dialog's selected item, so only the button that opened the dialog acts on its answer.
    /// </summary>
    [SerializeField]
    public ItemName m_ItemName;

    /// <summary>
    /// MaxHolding differs from the rest: it raises BattleItemMaxHolding by one, capped at 5,
    /// instead of adding m_StockCharge to a stock field.
    /// </summary>
    public enum ItemName
    {
        SpeedUp,
        TreasureHunter,
        ManaMax,
        AutoBattle,
        Bomb,
        Exp,
        TonBomb,
        MaxHolding,
    }

    public UILabel m_JewelyNumberLabel;
    public UILabel m_ItemSetLabel;
    public UILabel m_ItemNameLabel;
    public UILabel m_DescriptionLabel;

    public GameObject m_DescriptionBtn;

    /// <summary>
    /// These texts are copied into the name and description labels once, in Start.
    /// </summary>
    public string m_dispItemName;
    public string m_dispDescription;

    /// <summary>
    /// This is found in Start, so it is null until Start has run.
    /// </summary>
    private GameObject m_CommonYesNoDialog;
	private GlobalDataManager.BattleUseItemSelectedList m_UseItemList;
	
	/// <summary>
	/// The check compares the stock before the charge is added.
	/// </summary>
	static int ITEMSTOCK_MAX = 999;

    /// <summary>
    /// The amount added per purchase, also shown as the set size. MaxHolding ignores it and always
    /// adds 1.
    /// </summary>
    public int m_StockCharge = 0;
    /// <summary>
    /// Only Update sets this to true, just before it calls ExchengeButtonOnClick after a Yes. It is
    /// cleared after each affordable pass, so the next click asks again.
    /// </summary>
    private bool isPurchaseOKFlg = false;

    /// <summary>
    /// The price in jewels. For MaxHolding, Start and Update overwrite it from
    /// BattleItemMaxHoldingCalc.
    /// </summary>
    public int m_JewelyCost = 0;


    // Use this for initialization
    void Start()
    {
		m_UseItemList = MonoSingleton<GlobalDataManager>.Instance.g_UseItemList;

        m_ItemNameLabel.text = m_dispItemName;
        m_DescriptionLabel.text = m_dispDescription;
        // At 5 or more, the exchange button is hidden and the label gets the Max prefix, e.g.
        // "+1(…Max5…)". Below that, the price for the current level is shown, e.g. level 2 shows
        // 160.
        if (m_ItemName.Equals(ItemName.MaxHolding))
        {
            string maxHofding = string.Empty;
            if (GlobalDataManager.gSaveGameData.BattleItemMaxHolding >= 5)
            {
                maxHofding = "Max";
                this.transform.FindChild("ExchengeButton").gameObject.SetActive(false);

            }
            else
            {
                m_JewelyCost = BattleItemMaxHoldingCalc(GlobalDataManager.gSaveGameData.BattleItemMaxHolding);
                m_JewelyNumberLabel.text = m_JewelyCost.ToString();
            }
            m_ItemSetLabel.text = "+1(現在:" + maxHofding + GlobalDataManager.gSaveGameData.BattleItemMaxHolding + "個)";
        }
        else
        {
            m_ItemSetLabel.text = m_StockCharge + "個セット";
        }

        // Finds the dialog as the first entry of CommonHold on the object named "UI RootBilling",
        // preloads the shortage texts and hides it until a click.
        m_CommonYesNoDialog = GameObject.Find("UI RootBilling").GetComponent<CommonHold>().m_CommonObjects[0];
        m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setDialogType(CommonYesNoDialog.DIALOGTYPE.ok_only);
        m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setTitle("ジュエリー不足");
        m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setInfo("ジュエリーが不足しています。" + System.Environment.NewLine + "ジュエリーショップに移動します。");
        m_CommonYesNoDialog.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {
        // The dialog is shared, so its item, result and use mode are read every frame and acted on
        // only when they belong to this button.
        useItemBtn.ItemName itmeName = m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().getSelectedItem();
        CommonYesNoDialog.RESULT result = m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().getResult();
        CommonYesNoDialog.COMMONDIALOG_USEMODE usemode = m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().getDialogUseMode();

        if (result != CommonYesNoDialog.RESULT.none)
        {
            if (m_ItemName == itmeName)
            {
                // The use mode check ignores answers to the dialog when another kind of screen
                // opened it.
                if (usemode == CommonYesNoDialog.COMMONDIALOG_USEMODE.useItemBtn)
                {
                    if (result == CommonYesNoDialog.RESULT.Yes)
                    {
                        isPurchaseOKFlg = true;
                        // Re-entering the click handler re-checks stock and jewels before
                        // committing, so a purchase still fails if the balance dropped while the
                        // prompt was open.
                        ExchengeButtonOnClick();
                    }
                    else if (result == CommonYesNoDialog.RESULT.No)
                    {
                        isPurchaseOKFlg = false;
                    }
                    else if (result == CommonYesNoDialog.RESULT.ok)
                    {
                        // OK only answers the shortage notice, so it switches the shop to the
                        // jewelry tab.
                        GameObject.Find("JewelryTab").GetComponent<UIToggle>().value = true;
                        isPurchaseOKFlg = false;
                    }

                    // Resetting the result consumes the answer once. Without it, the next frame
                    // would handle the same Yes again and buy a second time.
                    m_CommonYesNoDialog.SetActive(false);
                    m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().resetResult();
                    result = CommonYesNoDialog.RESULT.none;
                }
            }
        }

        // Repeated every frame so the MaxHolding price and count update right after a purchase
        // raises the level.
        if (m_ItemName.Equals(ItemName.MaxHolding))
        {
            string maxHofding = string.Empty;
            if (GlobalDataManager.gSaveGameData.BattleItemMaxHolding >= 5)
            {
                maxHofding = "Max";
                this.transform.FindChild("ExchengeButton").gameObject.SetActive(false);
            }
            else
            {
                m_JewelyCost = BattleItemMaxHoldingCalc(GlobalDataManager.gSaveGameData.BattleItemMaxHolding);
                m_JewelyNumberLabel.text = m_JewelyCost.ToString();
            }
            m_ItemSetLabel.text = "+1(現在:" + maxHofding + GlobalDataManager.gSaveGameData.BattleItemMaxHolding + "個)";
        }
     
    }

    /// <summary>
    /// Handles a click for every item type. When the purchase flag is not set and the limit and
    /// balance allow it, it opens the confirmation. When the flag is set, it adds stock and deducts
    /// jewels through decJeweLry. When the balance or limit fails, it shows the shortage notice.
    /// </summary>
    public void ExchengeButtonOnClick()
    {
        switch (m_ItemName)
        {
            case ItemName.Bomb:
                // Affordability is tested as balance minus cost. For example, 100 jewels against a
                // cost of 160 gives -60, which leads to DispCommonDialog.
                if (GlobalDataManager.gSaveGameData.useItemBombStock <= ITEMSTOCK_MAX && GlobalDataManager.gSaveGameData.JewelyNow - m_JewelyCost >= 0)
                {
                    if (isPurchaseOKFlg == true)
                    {
                        GlobalDataManager.gSaveGameData.useItemBombStock += m_StockCharge;
                        MonoSingleton<GlobalDataManager>.Instance.decJeweLry(m_JewelyCost);
                    }
                    else
                    {
                        DispCommonDialogYesNo();
                    }
                    // Cleared on both paths so a later click starts again from the confirmation
                    // prompt.
                    isPurchaseOKFlg = false;
                }
                else
                {
                    DispCommonDialog();
                }

                break;
            case ItemName.AutoBattle:
                if (GlobalDataManager.gSaveGameData.useItemAutoBattleStock <= ITEMSTOCK_MAX && GlobalDataManager.gSaveGameData.JewelyNow - m_JewelyCost >= 0)
                {
                    if (isPurchaseOKFlg == true)
                    {
                        GlobalDataManager.gSaveGameData.useItemAutoBattleStock += m_StockCharge;
                        MonoSingleton<GlobalDataManager>.Instance.decJeweLry(m_JewelyCost);
                    }
                    else
                    {
                        DispCommonDialogYesNo();
                    }
                    isPurchaseOKFlg = false;
                }
                else
                {
                    DispCommonDialog();
                }

                break;
            case ItemName.Exp:

                if (GlobalDataManager.gSaveGameData.useItemExpStock <= ITEMSTOCK_MAX && GlobalDataManager.gSaveGameData.JewelyNow - m_JewelyCost >= 0)
                {
                    if (isPurchaseOKFlg == true)
                    {
                        GlobalDataManager.gSaveGameData.useItemExpStock += m_StockCharge;
                        MonoSingleton<GlobalDataManager>.Instance.decJeweLry(m_JewelyCost);
                    }
                    else
                    {
                        DispCommonDialogYesNo();
                    }
                    isPurchaseOKFlg = false;
                }
                else
                {
                    DispCommonDialog();
                }

                break;
            case ItemName.ManaMax:

                if (GlobalDataManager.gSaveGameData.useItemManaMaxStock <= ITEMSTOCK_MAX && GlobalDataManager.gSaveGameData.JewelyNow - m_JewelyCost >= 0)
                {
                    if (isPurchaseOKFlg == true)
                    {
                        GlobalDataManager.gSaveGameData.useItemManaMaxStock += m_StockCharge;
                        MonoSingleton<GlobalDataManager>.Instance.decJeweLry(m_JewelyCost);
                    }
                    else
                    {
                        DispCommonDialogYesNo();
                    }
                    isPurchaseOKFlg = false;
                }
                else
                {
                    DispCommonDialog();
                }

                break;
            case ItemName.SpeedUp:

                if (GlobalDataManager.gSaveGameData.useItemSpeedUpStock <= ITEMSTOCK_MAX && GlobalDataManager.gSaveGameData.JewelyNow - m_JewelyCost >= 0)
                {
                    if (isPurchaseOKFlg == true)
                    {
                        GlobalDataManager.gSaveGameData.useItemSpeedUpStock += m_StockCharge;
                        MonoSingleton<GlobalDataManager>.Instance.decJeweLry(m_JewelyCost);
                    }
                    else
                    {
                        DispCommonDialogYesNo();
                    }

                    isPurchaseOKFlg = false;
                }
                else
                {
                    DispCommonDialog();
                }

                break;
            case ItemName.TreasureHunter:

                if (GlobalDataManager.gSaveGameData.useItemTreasureHunterStock <= ITEMSTOCK_MAX && GlobalDataManager.gSaveGameData.JewelyNow - m_JewelyCost >= 0)
                {
                    if (isPurchaseOKFlg == true)
                    {
                        GlobalDataManager.gSaveGameData.useItemTreasureHunterStock += m_StockCharge;
                        MonoSingleton<GlobalDataManager>.Instance.decJeweLry(m_JewelyCost);
                    }
                    else
                    {
                        DispCommonDialogYesNo();
                    }
                    isPurchaseOKFlg = false;
                }
                else
                {
                    DispCommonDialog();
                }

                break;
            case ItemName.TonBomb:

                if (GlobalDataManager.gSaveGameData.useItemTonBombStock <= ITEMSTOCK_MAX && GlobalDataManager.gSaveGameData.JewelyNow - m_JewelyCost >= 0)
                {
                    if (isPurchaseOKFlg == true)
                    {
                        GlobalDataManager.gSaveGameData.useItemTonBombStock += m_StockCharge;
                        MonoSingleton<GlobalDataManager>.Instance.decJeweLry(m_JewelyCost);
                    }
                    else
                    {
                        DispCommonDialogYesNo();
                    }
                    isPurchaseOKFlg = false;
                }
                else
                {
                    DispCommonDialog();
                }

                break;
            case ItemName.MaxHolding:

                // Requires a level below 5. If the level is 5 or the balance is short, this case
                // shows no dialog at all.
                if (GlobalDataManager.gSaveGameData.BattleItemMaxHolding < 5 && GlobalDataManager.gSaveGameData.JewelyNow - m_JewelyCost >= 0)
                {
                    if (isPurchaseOKFlg == true)
                    {
                        // A higher level changes the price that Update computes on the next frame.
                        GlobalDataManager.gSaveGameData.BattleItemMaxHolding++;
                        MonoSingleton<GlobalDataManager>.Instance.decJeweLry(m_JewelyCost);
                    }
                    else
                    {
                        DispCommonDialogYesNo();
                    }
                    isPurchaseOKFlg = false;
                }

                break;
        }

    }

    /// <summary>
    /// Maps the current holding level to the price of the next step, doubling from 80 at level 1 to
    /// 640 at level 4. Any other level, including 0 or 5, yields 0.
    /// </summary>
    private int BattleItemMaxHoldingCalc(int level)
    {
        int jewelyCost = 0;
        switch (level)
        {
            case 1:
                jewelyCost = 80;
                break;
            case 2:
                jewelyCost = 160;
                break;
            case 3:
                jewelyCost = 320;
                break;
            case 4:
                jewelyCost = 640;
                break;
        }
        return jewelyCost;
    }

    /// <summary>
    /// Sets up the shared dialog as an OK-only shortage notice owned by this button. Setting the
    /// use mode and selected item is what lets Update recognise the answer as its own.
    /// </summary>
    private void DispCommonDialog()
    {
        m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setDialogUseMode(CommonYesNoDialog.COMMONDIALOG_USEMODE.useItemBtn);
        m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setDialogType(CommonYesNoDialog.DIALOGTYPE.ok_only);
        m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setTitle("ジュエリー不足");
        m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setInfo("ジュエリーが不足しています。" + System.Environment.NewLine + "ジュエリーショップに移動します。");
        m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setSelectedItem(m_ItemName);
        m_CommonYesNoDialog.SetActive(true);
    }

    /// <summary>
    /// Sets up the shared dialog as a yes/no purchase prompt tagged with this button's item, using
    /// dispItemName for the text.
    /// </summary>
    private void DispCommonDialogYesNo()
    {
        m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setDialogUseMode(CommonYesNoDialog.COMMONDIALOG_USEMODE.useItemBtn);
        m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setDialogType(CommonYesNoDialog.DIALOGTYPE.yesno);
        m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setTitle("購入確認");
        m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setInfo("ジュエリーを消費して" + System.Environment.NewLine + dispItemName() + "を購入しますか？");
        m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setSelectedItem(m_ItemName);
        m_CommonYesNoDialog.SetActive(true);
    }

    /// <summary>
    /// Returns the dialog's display text for each item. An enum value with no case would return an
    /// empty string.
    /// </summary>
    private string dispItemName()
    {
        string resultText = string.Empty;
        switch (m_ItemName)
        {
            case ItemName.AutoBattle:
                resultText = "AutoBattle";
                break;
            case ItemName.Bomb:
                resultText = "爆弾";
                break;
            case ItemName.Exp:
                resultText = "Exp 2x";
                break;
            case ItemName.ManaMax:
                resultText = "マナMax";
                break;
            case ItemName.MaxHolding:
                resultText = "爆弾所持数";
                break;
            case ItemName.SpeedUp:
                resultText = "SpeedUp 2x";
                break;
            case ItemName.TonBomb:
                resultText = "重量弾";
                break;
            case ItemName.TreasureHunter:
                resultText = "お宝発見";
                break;
        }
        return resultText;
    }

    /// <summary>
    /// Opens and closes the description panel object. It has no effect on purchase state.
    /// </summary>
    public void infoBtnOnClick()
    {
        m_DescriptionBtn.SetActive(true);
    }

    public void DescriptionBtnClose()
    {
        m_DescriptionBtn.SetActive(false);
    }
}
