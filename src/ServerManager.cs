using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using System.Security.Cryptography;

using BackendlessAPI.Persistence;
using BackendlessAPI.Async;
using BackendlessAPI.Exception;
using BackendlessAPI.Data;
using BackendlessAPI;
using static BackendlessConsts;

using System.Collections.Generic;
using System;

public class ServerManager : MonoSingleton<ServerManager>
{
    public enum RETRY_MEMETHODNAME
    {
        none = 0,
        login,
        getAllUserNotification,
        createUser,
        SerachUser,
        getDailyTicket,
        getServerCurrentTime,
        GlobalOperationalStatus,
        sendProgressInfo,
        sendBaseInfo,
        getEventStageData,
        getAssetBundleList
    }
    private float            m_TimeOutInterval = 10.0f; // 10秒
    public bool m_NoServerMode;

    private float            m_EndTime;
    private bool            m_isTimeOutFlg=false;
    private string          m_userID = string.Empty;
    private string          m_password = string.Empty;
    private string          m_displayUserID = string.Empty;
    private string          m_objectId = string.Empty;
    private bool isLocalLoginInfoSaveDataCreated = false;
    private bool m_isLoginFinished = false;
    private bool m_isLoginSuccess = false;
    private bool m_isNewUserCreate = false;
    private bool m_isCreateUserCalled = false;
    private bool m_isNewUserCreateComplated = false;
    private bool m_isGlobalOperationalStatusGet = false;
    private bool m_isGlobalOperationalStatusGetComplate = false;
    private bool m_isGlobalOperationalStatusDisp = false;
    private bool m_CheckOperationalStatus = false;
    private bool m_isAllUserNotificationGet = false;
    private bool m_isAllUserNotificationGetComplate = false;
    private bool m_isAllUserNotificationDisp = false;
    private bool m_getDailyTicketCalled = false;
    private bool m_getDailyTicketComplate = false;
    private bool m_isGetDailyTicketDisp = false;
    private bool m_getGiftsCalled = false;
    private bool m_isReLogin = false;
    private bool m_isReLoginComplate = false;
    private bool m_isLoginCalled = false;
    private bool m_SerachUserCalled = false ;

    private string m_AppVersion = "none";
    private Dictionary<string, string> dictCloudData = new Dictionary<string, string>();

    //エラー表示
    public GameObject m_CommonServerDialog;
    private bool m_isFaultFlg = false;
    private bool m_isDispServerDialogFlg = false;
    private BackendlessFault m_fault = null;
    private string m_CheckOperationalStatusNGType = string.Empty;

    //リトライ
    private bool m_RetryFlg = false;
    private RETRY_MEMETHODNAME m_Retry_MemethodName = RETRY_MEMETHODNAME.none;

    //データ退避
    private string m_strErrNo = "none";

    //全員配布メッセージ配布状態
    private List<AllUserNotification> m_AllUserNotificationsList = new List<AllUserNotification>();
    private Dictionary<string, string> m_RetryEventArgs = new Dictionary<string, string>();

    public List<UserPrivateGifts> m_UserPrivateGifts = new List<UserPrivateGifts>();


    //サーバー公開情報
    private GlobalOperationalStatus m_GlobalOperationalStatus = new GlobalOperationalStatus();
    public List<EventStageList> m_EventStageList = new List<EventStageList>();
    public List<AssetBundleList> m_AssetBundleList = new List<AssetBundleList>();

    private string m_userInfoObjectId = string.Empty;

    private bool isLocalLoginInfoSaveDataGet = false;

    private bool m_isGameStartOKFlg = false;

    public DateTime m_ServerDateTimeNow;

    void Start()
    {
        Init();
    }
    
    public void Init()
    {
        m_CommonServerDialog = GameObject.Find("CommonServerDialog");
        m_CommonServerDialog.GetComponent<CommonYesNoDialog>().setDialogType(CommonYesNoDialog.DIALOGTYPE.ok_only);
        m_CommonServerDialog.transform.position = new Vector3(0, 0, 0);
        m_CommonServerDialog.SetActive(false);


        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            //ネットワーク接続不可
            ServerDialogDisp();
        }

        m_userID = SystemInfo.deviceUniqueIdentifier;
        GlobalDataManager.gSaveGameData.ServerUser_ID = m_userID;

        isLocalLoginInfoSaveDataGet = getLocalLoginInfoSaveData();
        float TimeRealTimeSinceStartup = Time.realtimeSinceStartup;//起動してからの差分
        m_EndTime = Time.realtimeSinceStartup + m_TimeOutInterval;
        
        //１番最初にホストから公開情報を取得する
        GetGlobalOperationalStatus();

        //サーバー時間を取得する
        m_ServerDateTimeNow = GetServerTime();

        DialogManager.Instance.SetLabel("Yes", "No", "Close");

    }

    void Update()
    {
        if (m_NoServerMode)
        {
            return;
        }

        //エラーダイヤログの結果を確認するメソッド
        ServerDialogResultCheck();

        if (m_isFaultFlg && !m_isDispServerDialogFlg)
        {
            ServerDialogDisp();
        }

        //サーバ接続前のゲームバージョン確認
        if (m_isGlobalOperationalStatusGet && m_isGlobalOperationalStatusGetComplate && !m_isGlobalOperationalStatusDisp)
        {
            string s = m_GlobalOperationalStatus.CurrentVersion;

            m_isGlobalOperationalStatusDisp = true;
            m_CheckOperationalStatus = CheckOperationalStatus();
        }


        if(!m_CheckOperationalStatus)
        {
            return;
        }


        //ログインを実行する処理
        if(isLocalLoginInfoSaveDataGet && !m_isLoginCalled)
        {
            Login();
        }
        else if(!m_isLoginCalled && !m_isNewUserCreate && !m_SerachUserCalled)
        {
            //ユーザーを検索する
            SerachUser();
        }



        //ユーザー検索の結果、IDが見つかった場合はログインする
        if (m_isReLogin && !m_isLoginCalled && !m_isLoginFinished)
        {
            m_password = ConvertMd5(m_userID + "PASSWORD_SALT_PLACEHOLDER");
            Login();
        }
        else if (m_isReLogin && m_isLoginCalled && m_isLoginFinished && !m_isReLoginComplate)
        {
            reLoginResrt();
            GlobalDataManager.gSaveGameData.DisplayUserID = m_displayUserID;
            GlobalDataManager.gSaveGameData.ServerUser_ID = m_userID; ;
            m_isReLoginComplate = true;
        }

        //ユーザー検索の結果IDが見つからなかった場合はIDを新規作成する
        if (m_isNewUserCreate && !m_isCreateUserCalled)
        {
            createUser();
        }
        else if (m_isNewUserCreate && m_isCreateUserCalled && m_isNewUserCreateComplated && !m_isLoginFinished && !m_isLoginCalled)
        {
            Login();
        }

        //新規作成が完了した場合はローカルにLoginInfoSaveDataを保存する
        if ((m_isNewUserCreateComplated && !isLocalLoginInfoSaveDataCreated) || ( m_isLoginFinished && m_isLoginSuccess && m_isReLogin && !isLocalLoginInfoSaveDataCreated))
        {
            setLocalLoginInfoSaveData();
        }

        //全体向けの更新メッセージを受け取る
        updateGetAllUserNotification();

        //プライベートのギフト情報をロードする
        updateGetDailyTicket();
    }
    private void updateGetAllUserNotification()
    {
        if (m_isLoginFinished && m_isLoginSuccess && !m_isAllUserNotificationGet)
        {
            if (Backendless.UserService.CurrentUser == null)
            {
                return;
            }

            GetAllUserNotification();
        }
        else if (m_isLoginFinished && m_isLoginSuccess && m_isAllUserNotificationGet && m_isAllUserNotificationGetComplate && !m_isAllUserNotificationDisp)
        {
            //member存在チェックと現在の存在チェックを行う
            Dictionary<string, string> AllUserPresentDict = new Dictionary<string, string>();
            foreach (AllUserNotification aun in m_AllUserNotificationsList)
            {
                string dayNow = m_ServerDateTimeNow.ToString("yyyy/MM/dd");
                string dDay = aun.DeadlineDate.ToString("yyyy/MM/dd");
                string pDay = aun.PresentTargetDay.ToString("yyyy/MM/dd");

                Debug.Log("ServerDayNow:" + dayNow);
                bool TargetDateBiggerFlg = pDay.CompareTo(dayNow) <= 0;
                bool DeadlineDateLessFlg = dDay.CompareTo(dayNow) >= 0;
                bool isPresent = aun.NotificationType == "present";

                if ((pDay.CompareTo(dayNow) <= 0 && dDay.CompareTo(dayNow) >= 0) && aun.NotificationType == "present")
                {
                    AllUserPresentDict.Add(aun.ObjectId, aun.PresentID);
                }
            }

            if(AllUserPresentDict.Count > 0)
            {
                IDictionary result = getAllUserPresent(AllUserPresentDict);
                if (result != null)
                {
                    if (result.Contains("result"))
                    {
                        if (Convert.ToBoolean(result["result"]))
                        {
                            GlobalDataManager.gSaveGameData.AllUserNotificationNewInfoCount = Convert.ToInt32(result["PresentID_Count"]);
                        }
                    }
                }
            }
            m_isAllUserNotificationDisp = true;

            Debug.Log("AllUserNotificationNewInfoCount:"+ GlobalDataManager.gSaveGameData.AllUserNotificationNewInfoCount);
        }
    }


    private void updateGetDailyTicket()
    {

        if (m_isLoginFinished && m_isLoginSuccess && !m_getDailyTicketCalled)
        {
            getDailyTicket();
            getGifts();
        }
        else if (m_isLoginFinished && m_isLoginSuccess && m_getDailyTicketCalled && m_getDailyTicketComplate && !m_isGetDailyTicketDisp)
        {
            m_isGetDailyTicketDisp = true;

            if (m_UserPrivateGifts == null)
            {
                return;
            }

            foreach (UserPrivateGifts userPrivateGift in m_UserPrivateGifts)
            {
                DateTime d = userPrivateGift.DeadlineDate;

                if (d.CompareTo(m_ServerDateTimeNow) > 0)
                {
                    string giftType = userPrivateGift.GiftType;
                    if (giftType == "DailyTicket")
                    {

                    }
                }
            }
        }
    }

    private void ServerDialogResultCheck()
    {
        if (m_CommonServerDialog == null)
        {
            return;
        }


        CommonYesNoDialog.RESULT result = m_CommonServerDialog.GetComponent<CommonYesNoDialog>().getResult();
        if (result != CommonYesNoDialog.RESULT.none)
        {
            switch (result)
            {
                case CommonYesNoDialog.RESULT.Yes:
                    break;
                case CommonYesNoDialog.RESULT.No:
                    break;
                case CommonYesNoDialog.RESULT.ok:
                    if (m_CheckOperationalStatusNGType == "AppVersion")
                    {
                        ShowAndroidMarket();
                    }
                    break;
            }
            m_CommonServerDialog.SetActive(false);
            m_CommonServerDialog.GetComponent<CommonYesNoDialog>().resetResult();
            result = CommonYesNoDialog.RESULT.none;

            //エラー結果をクリア
            m_fault = null;
            m_isFaultFlg = false;
            m_isDispServerDialogFlg = false;
            m_CheckOperationalStatusNGType = string.Empty;


            //リトライ処理
            Invoke("Retry", 1.0f);

        }
    }
    private void Retry()
    {
        RETRY_MEMETHODNAME tmp_retryMethod = m_Retry_MemethodName;

        m_RetryFlg = false;
        m_Retry_MemethodName = RETRY_MEMETHODNAME.none;

        switch (tmp_retryMethod)
        {
            case RETRY_MEMETHODNAME.login:
                Login();
                break;
            case RETRY_MEMETHODNAME.createUser:
                createUser();
                break;
            case RETRY_MEMETHODNAME.getAllUserNotification:
                GetAllUserNotification();
                break;
            case RETRY_MEMETHODNAME.SerachUser:
                SerachUser();
                break;
            case RETRY_MEMETHODNAME.getDailyTicket:
                getDailyTicket();
                break;
            case RETRY_MEMETHODNAME.GlobalOperationalStatus:
                GetGlobalOperationalStatus();
                break;
            case RETRY_MEMETHODNAME.getServerCurrentTime:
                GetServerTime();
                break;
            case RETRY_MEMETHODNAME.sendProgressInfo:
                sendProgressInfo(m_RetryEventArgs);
                break;
            case RETRY_MEMETHODNAME.sendBaseInfo:
                sendBaseInfo();
                break;
            case RETRY_MEMETHODNAME.getEventStageData:
                getEventStageData();
                break;
            case RETRY_MEMETHODNAME.getAssetBundleList:
                getAssetBundleList();
                break;
        }
    }

    private void Quit()
    {
        Application.Quit();
    }

    private void SerachUser()
    {

        m_SerachUserCalled = true;
        string result = string.Empty;

        var queryBuilder = new BackendlessDataQuery();
        queryBuilder.WhereClause = "localuserId = '" + (m_userID ?? string.Empty).Replace("'", "''") + "'";

        var callback = new AsyncCallback<BackendlessCollection<Users>>(
            findContacts =>
            {
                Debug.Log("Find localuserId Count : " + findContacts.Data.Count);

                //ユーザーが存在している場合
                if (findContacts.Data.Count > 0)
                {
                    m_isReLogin = true;
                }
                else
                {
                    //ユーザーが存在しない場合
                    m_isNewUserCreate = true;
                }
            },

            fault =>
            {
                result = "SerachUser Error\n\n" +
                          "Code = " + fault.FaultCode + "\n" +
                          "Message = " + fault.Message;

                m_isNewUserCreate = false;
                m_isFaultFlg = true;
                m_fault = fault;
                m_strErrNo = "Error003";
                if (fault.FaultCode == null)
                {
                    m_RetryFlg = true;
                };
                m_Retry_MemethodName = RETRY_MEMETHODNAME.SerachUser;
            });

        //get the object via the Backendless BackendlessDataQuery
        Backendless.Persistence.Of<Users>().Find(queryBuilder, callback);


    }
    public DateTime GetServerTime()
    {
        DateTime dtServerTime = DateTime.Today;

        try
        {
            var eventArgs = new Dictionary<string, string>();

            IDictionary result = Backendless.Events.Dispatch("ServerTimeNow", eventArgs);
            Debug.Log("received result - " + result);
            Debug.Log("★★★★★★★received ServerTimeNow：" + result["ServerTimeNow"]);

            if (result.Contains("ServerTimeNow"))
            {
                dtServerTime = Convert.ToDateTime(result["ServerTimeNow"]);
            }

        }
        catch (BackendlessException)
        {
        }
        catch (NullReferenceException e)
        {
            Debug.Log(e);
            //接続ができない場合
            GetGlobalOperationalStatus();
        }

        return dtServerTime;
    }
    private void LocalStart()
    {
        DialogManager.Instance.ShowSelectDialog("ログインエラー", "サーバーにログイン出来ませんでした。ローカルモードで起動しますか？", (bool result1) =>
          {
              if (result1)
              {
                  //「はい」
                  m_NoServerMode = true;

                  m_isLoginFinished = true;
                  m_isLoginSuccess = true;
                  m_isGameStartOKFlg = true;
                  m_isTimeOutFlg = true;
              }
              else
              {
                  //「いいえ」
                  DialogManager.Instance.ShowSubmitDialog("アプリを終了します。", (bool result) =>
                  {
                      Debug.Log("submited!");
                  });
                  Application.Quit();
              }
              Debug.Log(string.Empty);
          });
    }

    //ホストサーバーから情報を取得
    private void GetGlobalOperationalStatus()
    {
        m_isGlobalOperationalStatusGet = true;

        //ローカルモードの場合は接続に行かない
        if (m_NoServerMode)
        {
            return;
        }

        string errorresult = string.Empty;

        try
        {
            m_GlobalOperationalStatus = Backendless.Persistence.Of<GlobalOperationalStatus>().FindFirst();
            m_isGlobalOperationalStatusGetComplate = true;

        }
        catch (BackendlessException exception)
        {
            errorresult = "GlobalOperationalStatus Error\n\n" +
                "Code = " + exception.BackendlessFault.FaultCode + "\n" +
                "Message = " + exception.BackendlessFault.Message;
            //ネットワーク接続エラー
            Debug.LogError(errorresult);

            m_isFaultFlg = true;
            m_fault = exception.BackendlessFault;
            m_strErrNo = "Error001";
            if (exception.BackendlessFault.FaultCode == null)
            {
                m_RetryFlg = true;
                m_Retry_MemethodName = RETRY_MEMETHODNAME.GlobalOperationalStatus;
            }

        }
        catch (NullReferenceException)
        {
            DialogManager.Instance.ShowSelectDialog("接続エラー", "サーバーに接続出来ませんでした。リトライしますか？", (bool result1) =>
              {
                  if (result1)
                  {
                      //リトライ
                      GetGlobalOperationalStatus();
                  }
                  Debug.Log("GetGlobalOperationalStatus:接続エラー");
              });

        }
    }

    //全員向けの案内メッセージを取得
    private void GetAllUserNotification()
    {
        //Buildする
        var queryBuilder = new BackendlessDataQuery();
        queryBuilder.PageSize = 100;
        queryBuilder.WhereClause = "isActive = true";
        m_isAllUserNotificationGet = true;

        string result = string.Empty;

        if (m_NoServerMode)
        {
            return;
        }

        var callback = new AsyncCallback<BackendlessCollection<AllUserNotification>>(
            findContacts =>
            {
                if (findContacts != null && findContacts.Data.Count > 0)
                {
                    m_AllUserNotificationsList = findContacts.Data;
                    m_isAllUserNotificationGetComplate = true;
                }
                else
                {
                    Debug.Log("GetAllUserNotification No Data");
                }
            },
            fault =>
            {
                // an error has occurred, the error code can be retrieved with fault.FaultCode
                Debug.Log(fault.FaultCode);
                result = "GetAllUserNotification Error\n\n" +
                         "Code = " + fault.FaultCode + "\n" +
                         "Message = " + fault.Message;
                Debug.LogError(result);

                m_isFaultFlg = true;
                m_fault = fault;
                m_strErrNo = "Error005";
                if (fault.FaultCode == null)
                {
                    m_RetryFlg = true;
                    m_Retry_MemethodName = RETRY_MEMETHODNAME.getAllUserNotification;
                };
            });

        //get the object via the Backendless BackendlessDataQuery  
        Backendless.Persistence.Of<AllUserNotification>().Find(queryBuilder, callback);
    }

    //ログインを行う
    public void Login()
    {
        Debug.Log("Logging into backend");
        string result = string.Empty;

        m_RetryFlg = false;
        m_isLoginCalled = true;

        //表示名を更新するためのコールバック
        var updateCallback = new AsyncCallback<BackendlessUser>(
           (user) =>
           {
               Debug.Log("User account has been updated");
           },
           (fault) =>
           {
               Debug.Log(fault.ToString());
           });


        var loginCallback = new AsyncCallback<BackendlessUser>(
            loginUser =>
            {

                result = "Successfully logged in";
                Debug.Log(result);


                //ログインしたらUserInfoのログインカウントを＋１する

                m_userInfoObjectId = (string)loginUser.GetProperty("InfoObjectId");
                UserPrivateInfo userPrivateInfo = Backendless.Persistence.Of<UserPrivateInfo>().FindById(m_userInfoObjectId);
                userPrivateInfo.TotalLoginCount++;

                //再ログイン時に表示名IDを取得する。
                if (m_isReLogin)
                {
                    m_displayUserID = (string)loginUser.GetProperty("displayUserID");
                    userPrivateInfo.ReturnLoginFlg = true;
                }

                try
                {
                    UserPrivateInfo savedInfo = Backendless.Persistence.Of<UserPrivateInfo>().Save(userPrivateInfo);
                    Debug.Log("Find contact : " + savedInfo.ObjectId);

                }
                catch (BackendlessException exception)
                {
                    result = "userInfo updated Err:" + exception;
                    Debug.Log(result);
                    m_strErrNo = "Error002-1";
                }

                Debug.Log(result);
                loginUser.SetProperty("AppVersion", m_AppVersion);

                Debug.Log("m_AppVersion:" + m_AppVersion);
                Backendless.UserService.Update(loginUser, updateCallback);

                m_isLoginFinished = true;
                m_isLoginSuccess = true;
                m_isGameStartOKFlg = true;
            },
            fault =>
            {
                m_isLoginFinished = true;
                m_isLoginSuccess = false;
                result = "Faild logged in";
                Debug.Log(result);
                Debug.Log(fault);
                m_strErrNo = "Error002";
                //ログイン処理に失敗した場合、ネット通信不可の確認か、サーバーが停止しているので時間をおいて実行しなおしてに集約

                DialogManager.Instance.ShowSelectDialog("ログインエラー", "サーバーにログイン出来ませんでした。リトライしますか？", (bool result1) =>
                  {
                      if (result1)
                      {
                          //リトライ
                          Login();
                      }
                      Debug.Log("Login　Err");
                  });
            });

        Backendless.UserService.Login(m_userID, m_password, loginCallback);
    }

    //匿名新規ユーザーを作成
    private void createUser()
    {
        m_isCreateUserCalled = true;
        m_userID = SystemInfo.deviceUniqueIdentifier;
        GlobalDataManager.gSaveGameData.ServerUser_ID = m_userID;
        m_password = ConvertMd5(m_userID + "PASSWORD_SALT_PLACEHOLDER");//端末IDをハッシュ化したものをパスワードにする。
        Debug.Log("新規ユーザー作成");

        m_displayUserID = Path.GetRandomFileName().Substring(0, 8);
        GlobalDataManager.gSaveGameData.DisplayUserID = m_displayUserID;
        BackendlessUser user = new BackendlessUser();
        user.AddProperty("localuserId", m_userID);
        user.AddProperty("ownerId", m_userID);
        user.Password = m_password;//端末IDをハッシュ化したものをパスワードにする。
        user.AddProperty("displayUserID", m_displayUserID);
        user.AddProperty("TotalLoginCount", 1);
        string infoObjectId = CreatePrivateInfo();
        if (infoObjectId == string.Empty)
        {
            //ユーザー情報が作れなかった場合は登録せずにリトライする
            m_isFaultFlg = true;
            m_strErrNo = "Error004";
            m_Retry_MemethodName = RETRY_MEMETHODNAME.createUser;
            return;
        }
        user.AddProperty("InfoObjectId", infoObjectId);
        string os = "pc";

#if UNITY_ANDROID
        os = "Android";
        m_AppVersion = GetAppVersionName_Android();
#elif UNITY_IOS
    os = "iOS";
#endif
        string device = SystemInfo.deviceModel;
        user.AddProperty("os", os);
        user.AddProperty("AppVersion", m_AppVersion);
        user.AddProperty("deviceName", device);

        string result = string.Empty;

        Debug.Log("Registering user on backend");

        var callback = new AsyncCallback<BackendlessUser>(
            savedUser =>
            {
                result = "Successfully registered user on backend";
                Debug.Log(result);
                m_isNewUserCreateComplated = true;
            },

            fault =>
            {
                result = "Error createUser\n\n" +
                         "Code = " + fault.FaultCode + "\n" +
                         "Message = " + fault.Message;
                Debug.LogError(result);

                //エラー処理を返して再起動で
                m_isFaultFlg = true;
                m_fault = fault;
                m_strErrNo = "Error004";
                if (fault.FaultCode == null)
                {
                    m_RetryFlg = true;
                    m_Retry_MemethodName = RETRY_MEMETHODNAME.createUser;
                };
            });

        //サーバーにユーザー登録をする
        Backendless.UserService.Register(user, callback);


    }
    //新規ユーザー作成時にUserPrivateInfoにデータを作る
    private string CreatePrivateInfo()
    {
        string s = string.Empty;

        //ユーザー情報を作る
        UserPrivateInfo userPrivateInfo = new UserPrivateInfo();
        userPrivateInfo.localuserId = m_userID;
        userPrivateInfo.displayUserID = m_displayUserID;
        userPrivateInfo.DailyTicketSendDay = Convert.ToDateTime("01/01/2000 00:00:00");
        userPrivateInfo.ModelChangeDeadlineDate = Convert.ToDateTime("01/01/2000 00:00:00");
        userPrivateInfo.ModelChangeStartDate = Convert.ToDateTime("01/01/2000 00:00:00");

        //ユーザー情報をサーバーに登録する
        try
        {
            UserPrivateInfo savedInfo = Backendless.Persistence.Of<UserPrivateInfo>().Save(userPrivateInfo);
            s = savedInfo.ObjectId;
            Debug.Log("Find contact : " + savedInfo.ObjectId);

        }
        catch (BackendlessException exception)
        {
            Debug.Log(exception);
        }
        return s;
    }

    //プライベートのギフトリストを取得する
    public void getGifts()
    {
        if (m_NoServerMode)
        {
            return;
        }

        Debug.Log("getDailyTicket Called");

        m_getGiftsCalled = true;
        DateTime dtServerTimeNow = GetServerTime();
        dtServerTimeNow = dtServerTimeNow.AddHours(-9);//デフォルトが＋９なので－９する

        string localuserId = (string)Backendless.UserService.CurrentUser.GetProperty("localuserId");
        long longTimeNow = Convert.ToInt64((dtServerTimeNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds);

        string strwhere = "localuserId = '" + (localuserId ?? string.Empty).Replace("'", "''") + "'";
        strwhere += " and isLocalAcquisitioned = false and isActive = true";//ゲームプレイ中にサーバー側でアイテムメッセージをストップさせた場合
        strwhere += " and StartDate <= " + longTimeNow;
        strwhere += " and DeadlineDate >=" + longTimeNow;

        BackendlessDataQuery queryBuilder = new BackendlessDataQuery(strwhere);
        queryBuilder.PageSize = 100;
        try
        {
            //ユーザー情報を読み込む
            BackendlessCollection<UserPrivateGifts> tmpUserPrivateGifts = Backendless.Data.Of<UserPrivateGifts>().Find(queryBuilder);
            m_UserPrivateGifts = tmpUserPrivateGifts.Data;
            Debug.Log("##gifts =" + tmpUserPrivateGifts.Data.Count);
            GlobalDataManager.gSaveGameData.UnacquiredGiftsCount = tmpUserPrivateGifts.Data.Count;


        }
        catch (Exception exception)
        {
            Debug.Log("################## getGifts Err:" + exception);
        }
    }

    //プレゼントリストの取得済みフラグをONにする
    public bool AcquisitionedGifts(string objectId)
    {
        if (m_NoServerMode)
        {
            return false;
        }


        bool result = true;

        try
        {
            UserPrivateGifts userPrivateGifts = Backendless.Data.Of<UserPrivateGifts>().FindById(objectId);
            //贈り物取得済みフラグをON
            userPrivateGifts.isLocalAcquisitioned = true;
            //贈り物取得日を保存
            userPrivateGifts.AcquisitionedDate = ServerManager.Instance.m_ServerDateTimeNow;
            UserPrivateGifts tmpUserPrivateGifts = Backendless.Persistence.Of<UserPrivateGifts>().Save(userPrivateGifts);
        }
        catch (Exception e)
        {
            result = false;
        }

        return result;
    }

    //デイリーチケットの取得フラグを設置する
    public void getDailyTicket()
    {
        Debug.Log("getDailyTicket Called");
        m_getDailyTicketCalled = true;
        try
        {
            UserPrivateInfo userPrivateInfo = Backendless.Persistence.Of<UserPrivateInfo>().FindById(m_userInfoObjectId);

            string d1 = m_ServerDateTimeNow.ToString("yyyy/MM/dd");
            string d2 = userPrivateInfo.DailyTicketSendDay.ToString("yyyy/MM/dd");

            if (d2.CompareTo(d1) < 0)
            {
                userPrivateInfo.DailyTicketFlg = true;
                userPrivateInfo.DailyTicketSendDay = Convert.ToDateTime(d1);
                UserPrivateInfo savedInfo = Backendless.Persistence.Of<UserPrivateInfo>().Save(userPrivateInfo);
                MonoSingleton<GlobalDataManager>.Instance.isDailyTicketGet = true;
            }

        }
        catch (BackendlessException exception)
        {
            Debug.Log("★★##### getDailyTicket Error - " + exception);

        }

        Debug.Log("★★★★★★★★★★★★★★ isDailyTicketGet＝" + MonoSingleton<GlobalDataManager>.Instance.isDailyTicketGet);
    }

    //入力されたシリアルからプレゼントを取得する
    public Dictionary<string, string> getSerialNoPresent(string SerialNo)
    {
        if (m_NoServerMode)
        {
            ShowLocalModeDialog();
            return null;
        }

        string IsSerialNoPresent = "false";
        string DispTitle = string.Empty;

        Coroutine fadeInCoroutine;
        fadeInCoroutine = StartCoroutine(DispLoading());

        try
        {
            var eventArgs = new Dictionary<string, string>
              {
                  { "SerialNo", SerialNo },
              };

            IDictionary result = Backendless.Events.Dispatch("GetSerialNoPresent", eventArgs);
            Debug.Log("★★★★★★★received GetSerialNoPresent：" + result["result"]);

            if (result.Contains("result"))
            {
                IsSerialNoPresent = Convert.ToString(result["result"]);
            }
            if (result.Contains("DispTitle"))
            {
                DispTitle = Convert.ToString(result["DispTitle"]);
            }
        }
        catch (BackendlessException exception)
        {
            Debug.Log(exception);
        }

        StopCoroutine(fadeInCoroutine);
        Handheld.StopActivityIndicator();
        Dictionary<string, string> retDictionary = new Dictionary<string, string>();
        retDictionary.Add("result", IsSerialNoPresent);
        retDictionary.Add("DispTitle", DispTitle);

        return retDictionary;
    }

    public IDictionary getAllUserPresent(Dictionary<string, string> eventArgs)
    {
        IDictionary result = null;

        Coroutine fadeInCoroutine;
        fadeInCoroutine = StartCoroutine(DispLoading());

        try
        {
            result = Backendless.Events.Dispatch("AllUserSendPresent", eventArgs);
            Debug.Log("★★★★★★★received AllUserPresent：" + result["result"]);
        }
        catch (BackendlessException exception)
        {
            Debug.Log(exception);
        }

        StopCoroutine(fadeInCoroutine);
        Handheld.StopActivityIndicator();
        return result;
    }


    //サーバーからAssetBundleのダウンロードリストを取得
    private bool getAssetBundleList()
    {
        bool result = true;
        string error = string.Empty;


        Coroutine fadeInCoroutine;
        fadeInCoroutine = StartCoroutine(DispLoading());


        var queryBuilder = new BackendlessDataQuery();
        queryBuilder.PageSize = 100;




        try
        {
            BackendlessCollection<AssetBundleList> tmpAssetBundleList = Backendless.Persistence.Of<AssetBundleList>().Find(queryBuilder);
            m_AssetBundleList = tmpAssetBundleList.Data;
            m_AssetBundleList.Sort((mca1, mca2 ) => {
                return mca1.DownloadSeqNo - mca2.DownloadSeqNo;
            });
        }
        catch (BackendlessException exception)
        {
            error = "getAssetBundleList Error\n\n" +
                    "Code = " + exception.BackendlessFault.FaultCode + "\n" +
                    "Message = " + exception.BackendlessFault.Message;
            Debug.LogError(error);
            m_isFaultFlg = true;
            m_fault = exception.BackendlessFault;
            m_strErrNo = "Error008";
            if (exception.BackendlessFault.FaultCode == null)
            {
                m_RetryFlg = true;
                m_Retry_MemethodName = RETRY_MEMETHODNAME.getAssetBundleList;
            };
            result = false;

        }
        catch (NullReferenceException e)
        {
            Debug.Log(e);
            m_isFaultFlg = true;
            m_RetryFlg = true;//nullの場合は強制リトライ
            m_Retry_MemethodName = RETRY_MEMETHODNAME.getAssetBundleList;
            result = false;
        }

        StopCoroutine(fadeInCoroutine);
        Handheld.StopActivityIndicator();
        return result;
    }

    //進捗情報をサーバーに送る
    public void sendProgressInfo(Dictionary<string, string> eventArgs)
    {
        if (m_NoServerMode)
        {
            return;
        }

        if (Backendless.UserService.CurrentUser == null)
        {
            return;
        }

        m_RetryEventArgs = new Dictionary<string, string>(eventArgs);


        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            m_isFaultFlg = true;
            m_RetryFlg = true;
            m_Retry_MemethodName = RETRY_MEMETHODNAME.sendProgressInfo;
            return;
        }


        Coroutine fadeInCoroutine;
        fadeInCoroutine = StartCoroutine(DispLoading());

        var callback = new AsyncCallback<IDictionary>(
            serverresult =>
            {
                Debug.Log("★★★★★★★received ProgressInformation：" + serverresult["result"]);
            },
            fault =>
            {
                Debug.Log("★★##### sendProgressInfo BackendlessException - " + fault);
            });

        Backendless.Events.Dispatch("ProgressInformation", m_RetryEventArgs, callback);
        eventArgs.Clear();
        StopCoroutine(fadeInCoroutine);
        Handheld.StopActivityIndicator();
    }

    //公開済みのイベントデータを取得する
    public void getEventStageData()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            m_isFaultFlg = true;
            m_RetryFlg = true;
            m_Retry_MemethodName = RETRY_MEMETHODNAME.getEventStageData;
        }

        try
        {
            var queryBuilder = new BackendlessDataQuery();
            queryBuilder.PageSize = 100;

            //公開済みのイベントデータを取る
            BackendlessCollection<EventStageList> tmpEventStageList = Backendless.Persistence.Of<EventStageList>().Find(queryBuilder);
            m_EventStageList = tmpEventStageList.Data;

            Debug.Log("getEventStageData Count = : " + tmpEventStageList.Data.Count);

        }
        catch (BackendlessException exception)
        {
            Debug.Log("★★##### getEventStageData BackendlessException - " + exception);
            m_isFaultFlg = true;
            m_RetryFlg = true;
            m_strErrNo = "Error007";
            m_Retry_MemethodName = RETRY_MEMETHODNAME.getEventStageData;
        }
        catch (NullReferenceException e)
        {
            Debug.Log("★★##### getEventStageData NullReferenceException - " + e);
            m_isFaultFlg = true;
            m_RetryFlg = true;
            m_strErrNo = "Error007";
            m_Retry_MemethodName = RETRY_MEMETHODNAME.getEventStageData;
        }

        Debug.Log("CurrentUser = " + Backendless.UserService.CurrentUser.UserId);
    }


    //プレイヤー基本情報をサーバーに送る
    public void sendBaseInfo()
    {
        if (m_NoServerMode)
        {
            return;
        }

        if (Backendless.UserService.CurrentUser == null)
        {
            return;
        }

        Debug.Log("sendBaseInfo Called");

        Coroutine fadeInCoroutine;
        fadeInCoroutine = StartCoroutine(DispLoading());


        //ユーザー情報をFINDして保存する
        UserPrivateInfo userPrivateInfo = Backendless.Persistence.Of<UserPrivateInfo>().FindById(m_userInfoObjectId);
        userPrivateInfo.JewelyNow = GlobalDataManager.gSaveGameData.JewelyNow;
        userPrivateInfo.JewelyPresentCount = GlobalDataManager.gSaveGameData.JewelyPresent;
        userPrivateInfo.JewelyPurchaseCount = GlobalDataManager.gSaveGameData.JewelyPurchase;
        userPrivateInfo.GachaTicketNomalCountNow = GlobalDataManager.gSaveGameData.Now_GachaTicketNomal;
        userPrivateInfo.GachaTicketPlatinumCountNow = GlobalDataManager.gSaveGameData.Now_GachaTicketPlatinum;
        userPrivateInfo.GachaTicketNomalCountTotal = GlobalDataManager.gSaveGameData.Total_GachaTicketNomal;
        userPrivateInfo.GachaTicketPlatinumCountTotal = GlobalDataManager.gSaveGameData.Total_GachaTicketPlatinum;
        
        //課金により99999999を超える可能性があるのでカット処理を追加
        int tmpExp = GlobalDataManager.gSaveGameData.TotalExpNow;
        if (tmpExp > 99999999)
        {
            tmpExp = 99999999;
        }
        userPrivateInfo.TotalExpNow = tmpExp;


        var callback = new AsyncCallback<UserPrivateInfo>(
        savedInfo =>
        {
            Debug.Log("sendBaseInfo OK!");
        },
        fault =>
        {
            Debug.Log("★★##### sendBaseInfo NullReferenceException - fault");
            m_isFaultFlg = true;
            m_RetryFlg = true;
            m_strErrNo = "Error006";
            m_Retry_MemethodName = RETRY_MEMETHODNAME.sendBaseInfo;

        });

        Backendless.Persistence.Of<UserPrivateInfo>().Save(userPrivateInfo, callback);


        Debug.Log("★★★★★★★★★★★★★★ sendBaseInfo＝" + MonoSingleton<GlobalDataManager>.Instance.isDailyTicketGet);
        StopCoroutine(fadeInCoroutine);
        Handheld.StopActivityIndicator();
    }

    //再ログインを実行する
    public bool reLoginResrt()
    {
        if (m_NoServerMode)
        {
            return false;
        }
        bool result = false;


        Coroutine fadeInCoroutine;
        fadeInCoroutine = StartCoroutine(DispLoading());

        try
        {
            var eventArgs = new Dictionary<string, string>();

            IDictionary reLoginResrtResult = Backendless.Events.Dispatch("ReLoginResrt", eventArgs);
            Debug.Log("★★★★★★★reLoginResrt：" + reLoginResrtResult["result"]);

            if (reLoginResrtResult.Contains("result"))
            {
                result = Convert.ToBoolean(reLoginResrtResult["result"]);
            }
        }
        catch (BackendlessException exception)
        {
            Debug.Log(exception);
        }
        StopCoroutine(fadeInCoroutine);
        Handheld.StopActivityIndicator();

        return result;
    }

    //サーバーエラー確認
    private void ServerDialogDisp()
    {
        m_isDispServerDialogFlg = true;

        if (m_fault == null || m_fault.FaultCode == null)
        {
            m_CommonServerDialog.GetComponent<CommonYesNoDialog>().setTitle("接続エラー");
            m_CommonServerDialog.GetComponent<CommonYesNoDialog>().setInfo("サーバーに接続できません。" + Environment.NewLine + "インターネット接続を確認して" + Environment.NewLine + "もう一度お試しください。" + Environment.NewLine + "(" + m_strErrNo + ")");
        }
        else
        {

            switch (m_fault.FaultCode)
            {
                case "0":
                    m_CommonServerDialog.GetComponent<CommonYesNoDialog>().setTitle("データエラー");
                    m_CommonServerDialog.GetComponent<CommonYesNoDialog>().setInfo("ユーザーが見つかりません。" + Environment.NewLine + "アプリを再インストールしてください。" + Environment.NewLine + "(" + m_strErrNo + ")");
                    break;

                default:
                    m_CommonServerDialog.GetComponent<CommonYesNoDialog>().setTitle("接続エラー");
                    m_CommonServerDialog.GetComponent<CommonYesNoDialog>().setInfo(m_fault.Message + "(" + m_fault.FaultCode + ")");
                    break;
            }
        }

        m_isGameStartOKFlg = false;
        m_CommonServerDialog.SetActive(true);
    }
    private bool CheckOperationalStatus()
    {

        //メンテナンス中か確認する
        bool result = false;
        if (m_GlobalOperationalStatus.MaintenanceDateStart.CompareTo(m_ServerDateTimeNow) <= 0)
        {
            if (m_GlobalOperationalStatus.MaintenanceDateEnd.CompareTo(m_ServerDateTimeNow) >= 0)
            {



                m_CommonServerDialog.GetComponent<CommonYesNoDialog>().setDialogType(CommonYesNoDialog.DIALOGTYPE.noting);

                m_CommonServerDialog.GetComponent<CommonYesNoDialog>().setTitle("お知らせ");

                string s = m_GlobalOperationalStatus.Comment;
                if (s == string.Empty)
                {
                    s = "只今メンテナンス中です。";
                }
                //改行コードに変換して、スタックしないように処理する
                string[] targetArr = s.Split("^"[0]);
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach(string t in targetArr)
                {
                    sb.Append(t);
                    sb.Append(Environment.NewLine);
                }
                s = sb.ToString();

                m_CommonServerDialog.GetComponent<CommonYesNoDialog>().setInfo(s);




                m_isGameStartOKFlg = false;
                m_CommonServerDialog.SetActive(true);
                return false;
            }
        }


        //Android以外ではバージョン名を取れないので確認しない
        if (Application.platform == RuntimePlatform.Android)
        {
            m_AppVersion = GetAppVersionName_Android();
        }

        if (Application.platform == RuntimePlatform.Android && new Version(m_AppVersion) < new Version(m_GlobalOperationalStatus.CurrentVersion))
        {
            m_CommonServerDialog.GetComponent<CommonYesNoDialog>().setTitle("更新のお知らせ");
            m_CommonServerDialog.GetComponent<CommonYesNoDialog>().setInfo("新しいバージョンがあります。" + Environment.NewLine + "アプリを更新してください。");
            m_isGameStartOKFlg = false;
            m_CommonServerDialog.SetActive(true);
            m_CheckOperationalStatusNGType = "AppVersion";
            return false;
        }




        return true;
    }



    //MD5ハッシュ変換
    private string ConvertMd5(string srcStr)
    {
        var md5 = MD5.Create();//md5インスタンス
        byte[] srcBytes = Encoding.UTF8.GetBytes(srcStr);//ハッシュ変換前の文字列
        byte[] bs = md5.ComputeHash(srcBytes);//md5を演算


        var sbuilder = new StringBuilder();
        //配列bs内にあるbyte（0～255）を16進数の文字（0～ｆ）に文字にしていき、sbに格納する
        foreach (byte item in bs)
        {
            //「byte型変数.ToString("x2")」と書くと、「byte型変数」を16進数表記の文字列へ変換できる。
            //「x2」は、小文字の16進数表記の文字列を出力するように指示する。
            //「X2」は、大文字の16進数表記の文字列。「2」は、2ケタの文字を生成する指示（1ケタ足りない場合は、頭に0を挿入）。
            sbuilder.Append(item.ToString("x2"));
        }



        return sbuilder.ToString();
    }

    //ユーザー情報をローカルに保存
    private void setLocalLoginInfoSaveData()
    {
        dictCloudData.Add("userID", m_userID);
        dictCloudData.Add("password", m_password);
        dictCloudData.Add("displayUserID", m_displayUserID);
        dictCloudData.Add("objectId", m_objectId);

        MonoSingleton<GlobalDataManager>.Instance.setCloudData(dictCloudData);

        isLocalLoginInfoSaveDataCreated = true;
    }

    //ローカルからユーザー情報を取得
    private bool getLocalLoginInfoSaveData()
    {
        bool result = false;
        dictCloudData = MonoSingleton<GlobalDataManager>.Instance.getCloudData();

        if (dictCloudData.Count == 4)
        {
            m_userID = dictCloudData["userID"];
            m_password = dictCloudData["password"];
            m_displayUserID = dictCloudData["displayUserID"];
            m_objectId = dictCloudData["objectId"];

            result = true;
        }
        return result;
    }

    //新規のみ、ARTに成果を送る。
    private void sendART()
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
        AndroidJavaObject admanager = new AndroidJavaObject("jp.ART.android.ArtAdManager", context);
        admanager = new AndroidJavaObject("jp.ART.android.ArtAdManager", context);

        admanager.Call("sendConversion");

        Debug.Log("sendART");
    }

    //FiveRocks用の設定。
    private void settingFiveRocks()
    {
        Debug.Log("settingFiveRocks");
    }

    //Androidのバージョン名を返す
    private string GetAppVersionName_Android()
    {
        string versionName = string.Empty;

        AndroidJavaObject pkgInfo = GetPackageInfo();
        versionName = pkgInfo.Get<string>("versionName");


        return versionName;
    }
    private AndroidJavaObject GetPackageInfo()
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject context = up.GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getApplicationContext");
        AndroidJavaObject packageManager = context.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", context.Call<string>("getPackageName"), packageManager.GetStatic<int>("GET_ACTIVITIES"));


        return packageInfo;
    }

    //androidマーケットへ誘導する
    public void ShowAndroidMarket()
    {
        //URL 
        string url = "market://details?id=com.dalradex.monsterbreak";

        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass uri = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uri.CallStatic<AndroidJavaObject>("parse", url);

        AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", "android.intent.action.VIEW", uriObject);


        currentActivity.Call("startActivity", intent);

        intent.Dispose();
        uriObject.Dispose();
        uri.Dispose();
        currentActivity.Dispose();
        up.Dispose();
    }

    //何でもかんでも2だったのでここで振り分ける
    public string getAssetBundleDirMainorSub()
    {
        string s = "main";
        if (!m_GlobalOperationalStatus.isAssetBundleDirMain)
        {
            s = "sub";
        }

        return s;
    }

    private void OnApplicationQuit()
    {
        LogOut();
    }

    //ログアウト処理
    public void LogOut()
    {
        var callback = new AsyncCallback<object>(
            user =>
            {
                Debug.Log("User has been logged out");
            },
            fault =>
            {
                Debug.Log("logged out Err:" + fault.FaultCode);
            });

        var loginCallback = new AsyncCallback<BackendlessUser>(
            user =>
            {
                Backendless.UserService.Logout(callback);
            },
            fault =>
            {
                // an error has occurred, the error code can be retrieved with fault.FaultCode
                Debug.Log(fault.FaultCode);
            });

        //ログインしてからログアウトする
        Backendless.UserService.Login(m_userID, m_password, loginCallback);
    }

    //ダイアログ表示中のゲーム動作ストップ確認に使用
    public bool isGameStartOK()
    {
        return m_isGameStartOKFlg;
    }

    public void setCommonServerDialog(GameObject CommonServerDialog)
    {
        m_CommonServerDialog = CommonServerDialog;
        m_CommonServerDialog.GetComponent<CommonYesNoDialog>().setDialogType(CommonYesNoDialog.DIALOGTYPE.ok_only);
        m_CommonServerDialog.transform.position = new Vector3(0, 0, 0);
        m_CommonServerDialog.SetActive(false);

    }

    IEnumerator DispLoading()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
        Handheld.StartActivityIndicator();
        yield return new WaitForSeconds(0);
    }

    private void ShowLocalModeDialog()
    {
        DialogManager.Instance.ShowSubmitDialog("ローカルモード", "ローカルモードの為、利用できません。", (bool result1) =>
        {
            Debug.Log(string.Empty);
        });
    }
}
