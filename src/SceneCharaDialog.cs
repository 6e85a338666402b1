/*
 * Shows the status popup for the character or power-up item whose name GlobalDataManager holds as
 * selected, and lets the player level it up, obtain it, or turn it into EXP. Start blanks the
 * labels through init and then fills them in dispStatus, which takes one of two paths. Names
 * starting with "pow" load an item prefab and fixed texts, while other names read the character
 * table and the player's saved status for the current class. The button handlers change save data
 * and then schedule DialogTweenClose, which chains a grow-then-shrink tween into AutoCloser to
 * close the popup. The EXP exchange is confirmed through a shared yes/no dialog whose result
 * Update polls every frame.
 */
using UnityEngine;
using System.Collections.Generic;
public class SceneCharaDialog : MonoBehaviour {
  /// <summary>
  /// Key into GlobalDataManager's dictionaries. Its first three characters choose between the item
  /// path and the character path, so it must be at least three characters long, or Substring
  /// throws.
  /// </summary>
  private string currentCharaName;
  GameObject CharaStatusObject;
  /// <summary>
  /// Character model spawned by dispStatus. It is kept between calls, so a redraw after a level-up
  /// repositions the existing model instead of spawning another.
  /// </summary>
  private SsSprite charaSprite;
  GameObject m_PowerupItem;
  SceneManager sm;
  public GameObject m_UIRootCharaDialog;
  
  GameObject m_UIRootGacha;
  public UISprite m_RaritySprite;

	
  public UILabel m_CharaInfomationLabel;
  public UILabel m_TitleNameLabel;
  public UILabel m_LevelLabel;
  public UILabel m_ExpLabel;
  public UILabel m_TypeLabel;
  public UILabel m_PropertyLabel;
  public UILabel m_CharaTypeLabel;
  public GameObject m_GachaNewSprite;

  public UILabel m_TotalExpLabel;
  public UILabel m_JewelryLabel;
  public GameObject m_LevelupButton;
  public UILabel m_LevelupBtnLabel;
  public GameObject m_ExpButton;
  public GameObject m_ClassChengeEffect;
  public ParticleSystem m_LevelupEffect;
  public NendUnityPlugin.AD.NendAdBanner m_NendAdBanner1;
  public iMobileBanner m_iMobileBanner;

  bool isClassChangeFlg = false;
  public GameObject m_CommonYesNoDialog;
  /// <summary>
  /// Set on the first level-up press and not cleared here, so later presses are ignored while the
  /// popup closes.
  /// </summary>
  bool isGachaLevelupButtonClick = false;

  /// <summary>
  /// Cap shared by every power-up level in usePowerupItem.
  /// </summary>
  static int m_LEVELMAX = 30;

  // Use this for initialization
  void Start () {

    // The scene must contain objects with these exact names, or the lookups fail with null
    // references at startup.
    sm = GameObject.Find("SceneManager").GetComponent<SceneManager>();
    m_iMobileBanner = GameObject.Find("iMobileBanner").GetComponent<iMobileBanner>();
    m_NendAdBanner1 = GameObject.Find("NendAdBanner1").GetComponent<NendUnityPlugin.AD.NendAdBanner>();
    m_UIRootGacha = GameObject.Find("UIRootGacha");
    CharaStatusObject = GameObject.Find("CharaStatusObject");
    currentCharaName = MonoSingleton<GlobalDataManager>.Instance.g_SelectedCharaName;
    // init must run before dispStatus. The item path's early return and the unowned-character
    // path, which never calls dispLevel, both rely on init having blanked the labels they skip.
    init();
    dispStatus();
    // The effects and dialog are prepared after the status is drawn. The dialog is centred, set to
    // yes/no and hidden until the EXP button opens it.
    m_ClassChengeEffect.SetActive(false);
    m_LevelupEffect.Stop();
    m_CommonYesNoDialog.transform.localPosition = Vector3.zero;
    m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setDialogType(CommonYesNoDialog.DIALOGTYPE.yesno);
    m_CommonYesNoDialog.SetActive(false);
  }


  void init(){
    m_GachaNewSprite.SetActive(false);
    m_CharaInfomationLabel.text = string.Empty;
    m_TitleNameLabel.text = string.Empty;
    m_LevelLabel.text = string.Empty;
    m_ExpLabel.text = string.Empty;
    m_TypeLabel.text = string.Empty;
    m_PropertyLabel.text = string.Empty;
    m_CharaTypeLabel.text = string.Empty;
  }

  void dispStatus(){
    int currentClass = 1;
    // Item path: nothing in this branch reads the character tables. Character-only labels are
    // cleared and the title and description come from setPowerupItemText. The level label stays
    // blank until the level-up button is pressed.
    if(currentCharaName.Substring(0,3) == "pow"){
      // The item's level is raised only by the level-up button (GachaLevelupButton_onClick), so
      // that converting the item to EXP instead does not grant both.
      m_LevelupBtnLabel.text = "レベルアップ！";
      // When no prefab is found, the title, description and model are left empty.
      if( Resources.Load<GameObject>(currentCharaName) == null ){
        return ;
      }
      m_PowerupItem = Instantiate(Resources.Load<GameObject>(currentCharaName),transform.position,transform.rotation) as GameObject;
      m_PowerupItem.transform.parent = CharaStatusObject.transform;
      m_PowerupItem.transform.localScale = new Vector3(100f, 100f, -50f); 
      m_RaritySprite.spriteName = string.Empty;
      m_PropertyLabel.text = string.Empty;
      m_TypeLabel.text = string.Empty;
      m_CharaTypeLabel.text = string.Empty;
      setPowerupItemText();
      m_GachaNewSprite.SetActive(false);
    }else{
      // Owned characters use their saved class and level. An unowned one keeps class 1, shows no
      // level text, shows the "new" badge, and its button is relabelled to obtain the character.
      if(GlobalDataManager.dictSaveCharaStatus.ContainsKey(currentCharaName)){
          currentClass = GlobalDataManager.dictSaveCharaStatus[currentCharaName].Class;
          dispLevel(GlobalDataManager.dictSaveCharaStatus[currentCharaName].Level);
          m_LevelupBtnLabel.text = "レベルアップ！";
          m_GachaNewSprite.SetActive(false);
      }else{
        m_LevelupBtnLabel.text = "キャラクター取得";
        m_GachaNewSprite.SetActive(true);
      }
      Debug.Log("★★★★　currentCharaName = " + currentCharaName);
      m_RaritySprite.spriteName = getRaritySpriteName();
      m_TitleNameLabel.text = selectCharaName(currentClass, currentCharaName);
      m_CharaInfomationLabel.text = selectCharaInfomation(currentClass);
        CharaType();
        // Any attack type other than "single" is shown as an area attack.
        string attackType = GlobalDataManager.dictCharaStatus[currentCharaName].AttackType;
          if(attackType == "single"){
            attackType = "単体攻撃";
          }else{
            attackType = "範囲攻撃";
          }
        m_TypeLabel.text = "攻撃タイプ：" + attackType;
        m_PropertyLabel.text = "特性：" + System.Environment.NewLine + selectCharaProperty(currentClass,currentCharaName);
        // Shows the EXP for the next level, computed from the saved level, or from level 1 when
        // the character is unowned.
        m_ExpLabel.text = CalcNextExp(currentCharaName).ToString();
      // A new sprite is loaded only on the first call or when the class-change flag is set. On
      // redraws after a level-up the existing one is reused, and only its name, parent and
      // transform are reset.
      if( charaSprite == null || isClassChangeFlg){
        Destroy(charaSprite);
        charaSprite = Instantiate(Resources.Load<SsSprite>(selectCharaSprite(currentClass,currentCharaName)),transform.position,transform.rotation) as SsSprite;
      }
      charaSprite.name = selectCharaSprite(currentClass,currentCharaName);
      charaSprite.transform.parent = CharaStatusObject.transform;
      float dispCharaScale = GlobalDataManager.dictCharaStatus[currentCharaName].DispCharaScale;
      charaSprite.transform.localScale = new Vector3(dispCharaScale,dispCharaScale,0f);
      charaSprite.transform.localPosition = new Vector3(0f,0f,0f);
      charaSprite.transform.tag = "CharaStatus";
      charaSprite.gameObject.layer = LayerMask.NameToLayer("CharaStatus");
      charaSprite.transform.position = CharaStatusObject.transform.position;
      // If the prefab carries a Rigidbody2D, it is made kinematic so physics does not move the
      // model away from the display point.
      if(charaSprite.rigidbody2D != null){
        charaSprite.rigidbody2D.isKinematic = true;
      }
    }
  // Reached by both branches except through the item path's early return.
  m_TotalExpLabel.text = GlobalDataManager.gSaveGameData.TotalExpNow.ToString();
}  
  /// <summary>
  /// Maps rarity 1–5 to a sprite name. Any other value yields an empty string, which clears the
  /// rarity sprite name.
  /// </summary>
  string getRaritySpriteName(){
  string rarityStr = string.Empty;
  int rarity = GlobalDataManager.dictCharaStatus[currentCharaName].Rarity;
  switch (rarity)
  {
    case 1:
    rarityStr = "RarityN";
    break;
    case 2:
    rarityStr = "RarityR";
    break;
    case 3:
    rarityStr = "RaritySR";
    break;
    case 4:
    rarityStr = "RaritySSR";
    break;
    case 5:
    rarityStr = "RarityUR";
    break;
  }
  return rarityStr;
}

  /// <summary>
  /// Next-level EXP is init + inc × (L(L+1)/2 + L − 2) + (L − 1) × (inc/2), with integer division.
  /// For init 100 and inc 10, L=1 gives 100 + 10×(1 − 1) + 0 = 100, and L=3 gives 100 + 10×(6 + 1)
  /// + 2×5 = 180. An odd inc loses its remainder in inc/2: inc 11 adds only 5 per level in the last
  /// term. The parameter shadows the field of the same name.
  /// </summary>
  int CalcNextExp(string currentCharaName){
    int addNum = 0;
    int ExpInitValue = GlobalDataManager.dictCharaStatus[currentCharaName].ExpInitValue;
    int ExpIncValue = GlobalDataManager.dictCharaStatus[currentCharaName].ExpIncValue;
    int Level = 1;
    if(GlobalDataManager.dictSaveCharaStatus.ContainsKey(currentCharaName)){
      Level = GlobalDataManager.dictSaveCharaStatus[currentCharaName].Level;
    }
    addNum = ExpInitValue + (ExpIncValue) * ((Level * (Level + 1))/2 + (Level - 2)) + (Level -1) * (ExpIncValue / 2);


    return addNum;
  }

  /// <summary>
  /// Each select helper maps class 1–3 to the matching per-class column of the character table and
  /// returns an empty string for any other class.
  /// </summary>
  string selectCharaInfomation(int currentClass){
    string CharaInfomation = string.Empty;
    switch (currentClass)
    {
      case 1:
        CharaInfomation     = GlobalDataManager.dictCharaStatus[currentCharaName].CharaInfomation1;          break;
      case 2:
        CharaInfomation     = GlobalDataManager.dictCharaStatus[currentCharaName].CharaInfomation2;          break;
      case 3:
        CharaInfomation     = GlobalDataManager.dictCharaStatus[currentCharaName].CharaInfomation3;          break;
      default:   break;
    }
    return CharaInfomation;
  }

  string selectCharaName(int currentClass, string currentCharaName){
    string CharaNameStr = string.Empty;
    switch (currentClass)
    {
      case 1:
        CharaNameStr = GlobalDataManager.dictCharaStatus[currentCharaName].CharaNameClass1;          break;
      case 2:
        CharaNameStr = GlobalDataManager.dictCharaStatus[currentCharaName].CharaNameClass2;          break;
      case 3:
        CharaNameStr = GlobalDataManager.dictCharaStatus[currentCharaName].CharaNameClass3;          break;
      default:   break;
    }
    return CharaNameStr;
  }

  string selectCharaProperty(int currentClass, string currentCharaName){
    string PropertyStr = string.Empty;
    switch (currentClass)
    {
      case 1:
        PropertyStr   = GlobalDataManager.dictCharaStatus[currentCharaName].CharaProperty1;          break;
      case 2:
        PropertyStr   = GlobalDataManager.dictCharaStatus[currentCharaName].CharaProperty2;          break;
      case 3:
        PropertyStr   = GlobalDataManager.dictCharaStatus[currentCharaName].CharaProperty3;          break;
      default:   break;
    }
    return PropertyStr;
  }

  /// <summary>
  /// Returns the Resources path of the class's model. dispStatus also uses it as the spawned
  /// object's name.
  /// </summary>
  string selectCharaSprite(int currentClass, string currentCharaName){
    string CharaSpriteStr = string.Empty;
    switch (currentClass)
    {
      case 1:
        CharaSpriteStr   = GlobalDataManager.dictCharaStatus[currentCharaName].DispCharaNameClass1;          break;
      case 2:
        CharaSpriteStr   = GlobalDataManager.dictCharaStatus[currentCharaName].DispCharaNameClass2;          break;
      case 3:
        CharaSpriteStr   = GlobalDataManager.dictCharaStatus[currentCharaName].DispCharaNameClass3;          break;
      default:   break;
    }
    return CharaSpriteStr;
  }

public void onClick_CharaToExpExchangeBtn()
{
  // Items convert at once: 5000 EXP is added before the OK-only dialog appears, so the dialog only
  // informs. Characters instead open a yes/no dialog showing their exchange value, and the EXP is
  // added only when Update sees Yes.
  if(currentCharaName.Substring(0,3) == "pow"){
    m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setDialogType(CommonYesNoDialog.DIALOGTYPE.ok_only);
    m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setTitle("EXP変換確認");
    m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setInfo("EXP +5000に変換しました。");
    m_CommonYesNoDialog.SetActive(true);
    GlobalDataManager.gSaveGameData.TotalExpNow += 5000;

  }else if(GlobalDataManager.dictCharaStatus.ContainsKey(currentCharaName) && GlobalDataManager.gSaveGameData.TotalExpNow < 999999999){
    int addTotalExp = GlobalDataManager.dictCharaStatus[currentCharaName].ChanegeExp;
    // The type is set each time because the item path switches the shared dialog to OK-only.
    m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setDialogType(CommonYesNoDialog.DIALOGTYPE.yesno);
    m_CommonYesNoDialog.SetActive(true);
    m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setTitle("EXP変換確認");
    m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setInfo(
      "このモンスターを本当に"+ System.Environment.NewLine + 
      "ＥＸＰに変換しますか？" + System.Environment.NewLine +
      "EXP:+" + addTotalExp);
  }else{
  }
}

  // Update is called once per frame
  void Update () {

    // Polls the shared dialog's result. resetResult after handling makes each answer act once
    // instead of on every frame.
    CommonYesNoDialog.RESULT returnResult = m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().getResult();
      if( returnResult != CommonYesNoDialog.RESULT.none){
        switch (returnResult)
        {
          case CommonYesNoDialog.RESULT.Yes:
                  // Yes re-reads the exchange value, adds it, sends the updated base info to the
                  // server, and closes the popup after one second.
                  int addTotalExp = GlobalDataManager.dictCharaStatus[currentCharaName].ChanegeExp;
                  GlobalDataManager.gSaveGameData.TotalExpNow += addTotalExp;
                  MonoSingleton<ServerManager>.Instance.sendBaseInfo();
                  Invoke("DialogTweenClose", 1f);

            break;
          // No only hides the dialog and leaves the popup open.
          case CommonYesNoDialog.RESULT.No:
              m_CommonYesNoDialog.SetActive(false);
            break;
          // OK follows the item conversion, which has already added its EXP, so this case only
          // closes.
          case CommonYesNoDialog.RESULT.ok:
                m_CommonYesNoDialog.SetActive(false);
                  Invoke("DialogTweenClose", 0.1f);
            break;
        default:
            
            break;

        }
        m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().resetResult();
        returnResult = CommonYesNoDialog.RESULT.none;
      }
    // The totals are redrawn every frame so a conversion shows without a separate refresh.
    m_TotalExpLabel.text = GlobalDataManager.gSaveGameData.TotalExpNow.ToString();
    m_JewelryLabel.text = GlobalDataManager.gSaveGameData.JewelyNow.ToString();
  }

  
  /// <summary>
  /// There are three outcomes. An owned character gains a level, an item raises its matching
  /// power-up, and any other name is passed to newCharaAdd. In each case the popup closes after 1.5
  /// seconds.
  /// </summary>
  public void GachaLevelupButton_onClick(){
    if(isGachaLevelupButtonClick){
      return;
    }
    isGachaLevelupButtonClick = true;
    if(GlobalDataManager.dictSaveCharaStatus.ContainsKey(currentCharaName)){
      // The level is raised before CharaStatusLevelup, which reads it to recompute stats and
      // redraw.
      GlobalDataManager.dictSaveCharaStatus[currentCharaName].Level ++;
      CharaStatusLevelup();
      // Both buttons are hidden so neither can be pressed again before the popup closes.
      m_ExpButton.gameObject.SetActive(false);
      m_LevelupButton.gameObject.SetActive(false);

      // The progress report carries mode, name and new level, plus rarity when the character table
      // has the name.
      Dictionary<string, string> argDic = new Dictionary<string, string>();
      argDic.Add("ProgressMode","CharactorList");
      argDic.Add("CharaName",currentCharaName);
      argDic.Add("Level",GlobalDataManager.dictSaveCharaStatus[currentCharaName].Level.ToString());
      if(GlobalDataManager.dictCharaStatus.ContainsKey(currentCharaName)){
        argDic.Add("Rarity",GlobalDataManager.dictCharaStatus[currentCharaName].Rarity.ToString());
      }
      MonoSingleton<ServerManager>.Instance.sendProgressInfo(argDic);
    }else if(currentCharaName.Substring(0,3) == "pow"){
      // A power-up item raises its power-up by one; usePowerupItem returns the level before.
      dispLevel(usePowerupItem(currentCharaName) + 1);
    }else{
      MonoSingleton<GlobalDataManager>.Instance.newCharaAdd(currentCharaName);
    }
    Invoke("DialogTweenClose", 1.5f);
  }

  /// <summary>
  /// First half of the close: the popup grows to 1.3× over 0.15 s, then TweenScaleMin shrinks it
  /// 0.2 s later. The ad banners are shown again here.
  /// </summary>
  void DialogTweenClose(){
    TweenScale.Begin(m_UIRootCharaDialog, 0.15f, m_UIRootCharaDialog.transform.localScale * 1.3f);
    Invoke("TweenScaleMin", 0.2f);
    m_NendAdBanner1.Show();
    m_iMobileBanner.setiMobileBannerDisp(true);

  }

  /// <summary>
  /// Shrinks the popup to zero over 0.3 s. Style Once makes onFinished fire a single time, and
  /// EventDelegate.Set replaces earlier handlers so AutoCloser is the only one.
  /// </summary>
  void TweenScaleMin(){
    TweenScale.Begin(m_UIRootCharaDialog, 0.3f, new Vector3(0f,0f,0.1f));
    m_UIRootCharaDialog.GetComponent<TweenScale>().style = UITweener.Style.Once;
    EventDelegate.Set(m_UIRootCharaDialog.GetComponent<TweenScale>().onFinished, AutoCloser);
  }
  /// <summary>
  /// Ends the close chain: the scene manager closes the popup, then both UI roots are destroyed.
  /// </summary>
  protected void AutoCloser() 
  {
    sm.ClosePopupSceneSecond();
    Destroy(m_UIRootCharaDialog);
    Destroy(m_UIRootGacha);
  }

  /// <summary>
  /// Recomputes saved HP and attack from the table's base values and the new level via
  /// calcSupporterLevelup. It then redraws the status and plays the level-up particles.
  /// </summary>
  void CharaStatusLevelup(){
    int defaultHP = GlobalDataManager.dictCharaStatus[currentCharaName].HitPoint;
    int level = GlobalDataManager.dictSaveCharaStatus[currentCharaName].Level;
    int currentClass = GlobalDataManager.dictSaveCharaStatus[currentCharaName].Class;

    int defaultAttackPoint = GlobalDataManager.dictCharaStatus[currentCharaName].AttackPoint;

    GlobalDataManager.dictSaveCharaStatus[currentCharaName].nowHP              = MonoSingleton<GlobalDataManager>.Instance.calcSupporterLevelup(defaultHP,level);
    GlobalDataManager.dictSaveCharaStatus[currentCharaName].nowAttackPoint     = MonoSingleton<GlobalDataManager>.Instance.calcSupporterLevelup(defaultAttackPoint,level);
    dispStatus();
    m_LevelupEffect.Play();
  }


  /// <summary>
  /// Each case raises one saved power-up level by one and returns the level before the raise. At
  /// the cap it returns m_LEVELMAX and changes nothing. For example, pwCastleHPLv 29 returns 29 and
  /// becomes 30, and at 30 it returns 30. An unknown name returns 0 and changes nothing.
  /// </summary>
  int usePowerupItem(string currentCharaName){
    int ret = 0;
    switch(currentCharaName){
      case "powActionPoint":
        if(GlobalDataManager.gSaveGameData.pwActionPointLv < m_LEVELMAX){
          ret = GlobalDataManager.gSaveGameData.pwActionPointLv;
          GlobalDataManager.gSaveGameData.pwActionPointLv++;

        }else{
          ret = m_LEVELMAX;

        }
      break;
      case "powBattleMana":
        if(GlobalDataManager.gSaveGameData.pwEnemyManaCostLv < m_LEVELMAX){
          ret = GlobalDataManager.gSaveGameData.pwEnemyManaCostLv;
          GlobalDataManager.gSaveGameData.pwEnemyManaCostLv++;

        }else{
          ret = m_LEVELMAX;
         
        }
      break;
      case "powBombPower":
        if(GlobalDataManager.gSaveGameData.pwBombAttackLv < m_LEVELMAX){
          ret = GlobalDataManager.gSaveGameData.pwBombAttackLv;
          GlobalDataManager.gSaveGameData.pwBombAttackLv++;

        }else{
          ret = m_LEVELMAX;
         
        }
      break;
      case "powCannonCharge":
        if(GlobalDataManager.gSaveGameData.pwCanonChargeSpeedLv < m_LEVELMAX){
          ret = GlobalDataManager.gSaveGameData.pwCanonChargeSpeedLv;
          GlobalDataManager.gSaveGameData.pwCanonChargeSpeedLv++;

        }else{
          ret = m_LEVELMAX;

        }
      break;
      case "powCannonLength":
        if(GlobalDataManager.gSaveGameData.pwBombLengthLv < m_LEVELMAX){
          ret = GlobalDataManager.gSaveGameData.pwBombLengthLv;
          GlobalDataManager.gSaveGameData.pwBombLengthLv++;
        }else{
          ret = m_LEVELMAX;
        }
      break;
      case "powCastleHP":
        if(GlobalDataManager.gSaveGameData.pwCastleHPLv < m_LEVELMAX){
          ret = GlobalDataManager.gSaveGameData.pwCastleHPLv;
          GlobalDataManager.gSaveGameData.pwCastleHPLv++;

        }else{
          ret = m_LEVELMAX;
        }
      break;
      case "powManaCharge":
        if(GlobalDataManager.gSaveGameData.pwManaChargeSpeedLv < m_LEVELMAX){
          ret = GlobalDataManager.gSaveGameData.pwManaChargeSpeedLv;
          GlobalDataManager.gSaveGameData.pwManaChargeSpeedLv++;

        }else{
          ret = m_LEVELMAX;
        }
      break;
      case "powManaMax":
        if(GlobalDataManager.gSaveGameData.pwManaMaxLv < m_LEVELMAX){
          ret = GlobalDataManager.gSaveGameData.pwManaMaxLv;
          GlobalDataManager.gSaveGameData.pwManaMaxLv++;

        }else{
          ret = m_LEVELMAX;
        }
      break;
      case "powMonsterProduct":
        if(GlobalDataManager.gSaveGameData.pwCharaProductSpeedLv < m_LEVELMAX){
          ret = GlobalDataManager.gSaveGameData.pwCharaProductSpeedLv;
          GlobalDataManager.gSaveGameData.pwCharaProductSpeedLv++;

        }else{
          ret = m_LEVELMAX;
        }
      break;
      case "powStageExp":
        if(GlobalDataManager.gSaveGameData.pwStageClearExpLv < m_LEVELMAX){
          ret = GlobalDataManager.gSaveGameData.pwStageClearExpLv;
          GlobalDataManager.gSaveGameData.pwStageClearExpLv++;

        }else{
          ret = m_LEVELMAX;
        }
      break;
      case "powTonBombWeight":
        if(GlobalDataManager.gSaveGameData.pwTonBombAttackLv < m_LEVELMAX){
          ret = GlobalDataManager.gSaveGameData.pwTonBombAttackLv;
          GlobalDataManager.gSaveGameData.pwTonBombAttackLv++;

        }else{
          ret = m_LEVELMAX;
        }
      break;
    }
    return ret;
  }

  /// <summary>
  /// Unknown names leave both labels empty.
  /// </summary>
  void setPowerupItemText(){
    string titleName = string.Empty;
    string description = string.Empty;
    switch(currentCharaName){
      case "powActionPoint":
        titleName = "行動力";
        description = "戦闘ステージで必要な行動力を強化します";
      break;
      case "powBattleMana":
        titleName = "マナ獲得";
        description = "敵を倒すたびに得られるマナをアップします";
      break;
      case "powBombPower":
        titleName = "爆弾破壊力";
        description = "爆弾の破壊力をアップします。" + System.Environment.NewLine + 
        "破壊力がアップすると敵へのダメージアップ、より広範囲に攻撃することができます";
      break;
      case "powCannonCharge":
        titleName = "砲台チャージ";
        description = "砲台チャージの時間が短くなり、素早く弾を撃つ事ができます";
      break;
      case "powCannonLength":
        titleName = "砲台射程";
        description = "砲台から発射する弾の射程距離をアップします";
      break;
      case "powCastleHP":
        titleName = "お城体力";
        description = "自分のお城の体力をアップします";
      break;
      case "powManaCharge":
        titleName = "マナチャージ";
        description = "戦闘中のマナ生産スピードをアップします";
      break;
      case "powManaMax":
        titleName = "マナＭＡＸ";
        description = "戦闘中に使えるマナの最大値をアップします。" + System.Environment.NewLine + 
                        "マナの最大値が増加するとマナ消費が大きいモンスターを出撃させることができます。";
      break;
      case "powMonsterProduct":
        titleName = "モンスター生産";
        description = "モンスターの生産スピードをアップします。";
      break;
      case "powStageExp":
        titleName = "ステージＥｘｐ";
        description = "ステージクリア時に貰えるＥｘｐをアップします";
      break;
      case "powTonBombWeight":
        titleName = "重量弾強化";
        description = "重量弾をより重くします。" + System.Environment.NewLine + 
                      "重くすると、ふっ飛ばしたり壊したりできる物が増加します。";
      break;
    }
    m_TitleNameLabel.text = titleName;
    m_CharaInfomationLabel.text = description;
  }

  //キャラクタータイプを表示
  void CharaType(){
    // The label starts as normal and is overwritten by each matching type constant. The checks are
    // not chained, so if several constants matched, the last one would win.
    string enumCharaType = GlobalDataManager.dictCharaStatus[currentCharaName].CharaType;
      m_CharaTypeLabel.text = "モンスタータイプ：ノーマル";
    if(enumCharaType.Equals( GlobalDataManager.CHARATYPE_IKKAKU) ){
      m_CharaTypeLabel.text = "モンスタータイプ：一角族";
    }
    if(enumCharaType.Equals( GlobalDataManager.CHARATYPE_FLOATING) ){
      m_CharaTypeLabel.text = "モンスタータイプ：浮遊族";
    }
    if(enumCharaType.Equals( GlobalDataManager.CHARATYPE_OCEAN) ){
      m_CharaTypeLabel.text = "モンスタータイプ：海族";
    }
    if(enumCharaType.Equals( GlobalDataManager.CHARATYPE_UNDEAD) ){
      m_CharaTypeLabel.text = "モンスタータイプ：アンデッド族";
    }
    if(enumCharaType.Equals( GlobalDataManager.CHARATYPE_FOREST) ){
      m_CharaTypeLabel.text = "モンスタータイプ：森林族";
    }
    if(enumCharaType.Equals( GlobalDataManager.CHARATYPE_DRAGON) ){
      m_CharaTypeLabel.text = "モンスタータイプ：ドラゴン族";
    }
  }

  /// <summary>
  /// Shows "Max" once the level reaches the saved pwLevelMax. With pwLevelMax 30, level 12 shows
  /// "Lv.12", and levels 30 or above show "Lv.Max".
  /// </summary>
  void dispLevel(int level){
    string convertStr = string.Empty;
    int pwLevelMax = GlobalDataManager.gSaveGameData.pwLevelMax;
    if(pwLevelMax <= level){
      convertStr = "Max";
    }else{
      convertStr = level.ToString();
    }
    m_LevelLabel.text = "Lv." + convertStr;
  }
}
