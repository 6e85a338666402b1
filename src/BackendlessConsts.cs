/*
 * Collects the game's server-related constants and the data records of its Backendless tables in
 * one MonoBehaviour that has no state or methods of its own. The DISP strings are Japanese dialog
 * titles and message lines, which CommonServerDialog joins into its connection-error popup. The
 * other strings are fixed key names and type values. Each nested class derives from
 * BackendlessEntity and declares only auto-properties, so an instance is a plain record of one
 * row. Several records repeat localuserId and displayUserID, the two fields these tables have in
 * common.
 */
using UnityEngine;
using System;
using BackendlessAPI.Async;
using BackendlessAPI.Persistence;

public class BackendlessConsts : MonoBehaviour {

	//声斗で使用する定数はここにまとめておく

	//制御で使用するキー
	public const string DISPTITLE_ERR_CONNECTION = "接続エラー";
	/// <summary>
	/// Parts 01 to 03 form one message: CommonServerDialog.init joins them in this order with
	/// Environment.NewLine, which gives three lines under DISPTITLE_ERR_CONNECTION.
	/// </summary>
	public const string DISPINFO_ERR_CONNECTION_01 = "サーバーに接続できません。";
	public const string DISPINFO_ERR_CONNECTION_02 = "インターネット接続を確認して";
	public const string DISPINFO_ERR_CONNECTION_03 = "もう一度お試しください。";

	public const string DISPTITLE_GIFTS = "ギフト";

	public const string DISPTITLE_ERR_SERVER_DATA = "データエラー";
	public const string DISP_INFO_ERR_SERVER_DATA01 = "ユーザーが見つかりません。";
	public const string DISP_INFO_ERR_SERVER_DATA02 = "アプリを再インストールしてください。";

	public const string DISPTITLE_MENTENANCE = "お知らせ";
	public const string DISP_INFO_MENTENANCE = "只今メンテナンス中です。";

	public const string DISPTITLE_NEWVIRSION = "更新のお知らせ";
	public const string DISP_INFO_NEWVIRSION01 = "新しいバージョンがあります。";
	public const string DISP_INFO_NEWVIRSION02 = "アプリを更新してください。";

	/// <summary>
	/// GIFTITEMTYPE_JEWELY and BASEINFO_JEWELYPRESENT hold the same text, so a string comparison
	/// cannot tell the two constants apart.
	/// </summary>
	public const string GIFTITEMTYPE_CHARACTOR = "Charactor";
	public const string GIFTITEMTYPE_ITEM = "Item";
	public const string GIFTITEMTYPE_PLATINUMTICKET = "PlatinumTicket";
	public const string GIFTITEMTYPE_JEWELY = "JewelyPresent";

	public const string NOTIFICTIONTYPE_PRESENT = "present";

	/// <summary>
	/// The three MODE_ strings line up with the three key groups that follow, which are prefixed
	/// STAGEPREGRESS_, CHARALIST_ and BASEINFO_.
	/// </summary>
	public const string PROGRESSMODE = "ProgressMode";
	public const string MODE_STAGEPREGRESS = "StageProgress";
	public const string MODE_CHARACTORLIST = "CharactorList";
	public const string MODE_BASEINFO = "BaseIno";

	/// <summary>
	/// These key texts are not the StageProgress property names (ClearTimes against
	/// StageClearTimes, TresureType against GetTresureType), so code that maps between keys and
	/// properties has to translate them.
	/// </summary>
	public const string STAGEPREGRESS_STAGENAME = "StageName";
	public const string STAGEPREGRESS_TRESURETYPE = "TresureType";
	public const string STAGEPREGRESS_CLEARTIMES = "ClearTimes";
	public const string STAGEPREGRESS_FAILDTIMES = "FaildTimes";

	public const string CHARALIST_CHARANAME = "CharaName";
	public const string CHARALIST_LEVEL = "Level";
	public const string CHARALIST_RARITY = "Rarity";

	/// <summary>
	/// These keys also differ from the UserPrivateInfo properties they resemble, for example
	/// JewelyPurchase against JewelyPurchaseCount and Now_GachaTicketNomal against
	/// GachaTicketNomalCountNow.
	/// </summary>
	public const string BASEINFO_JEWELYNOW = "JewelyNow";
	public const string BASEINFO_TOTALEXPNOW = "TotalExpNow";
	public const string BASEINFO_JEWELYPURCHASE = "JewelyPurchase";
	public const string BASEINFO_JEWELYPRESENT = "JewelyPresent";
	public const string BASEINFO_NOW_GACHATICKETNOMAL = "Now_GachaTicketNomal";
	public const string BASEINFO_NOW_GACHATICKETPLATINUM = "Now_GachaTicketPlatinum";
	public const string BASEINFO_TOTAL_GACHATICKETNOMAL = "Total_GachaTicketNomal";
	public const string BASEINFO_TOTAL_GACHATICKETPLATINUM = "Total_GachaTicketPlatinum";

	public const string EVENTSTAGEDATA_DESIGNATEDDATE = "DesignatedDate";
	public const string EVENTSTAGEDATA_DAYOFWEEK = "DayOfWeek";


	/// <summary>
	/// ユーザーテーブル関係一式
	/// </summary>
	public class Users : BackendlessEntity {
		/// <summary>
		/// localuserId and displayUserID recur in UserPrivateInfo, UserPrivateGifts, StageProgress
		/// and CharactorList, so rows of these tables can be matched on the same two strings.
		/// </summary>
		public string localuserId { get; set; }
		public string displayUserID { get; set; }
		public string os { get; set; }
		public string AppVersion { get; set; }

		/// <summary>
		/// ReturnLoginFlg is declared on both Users and UserPrivateInfo. Each class holds its own
		/// value, and nothing here keeps the two equal.
		/// </summary>
		public bool ReturnLoginFlg { get; set; }
		public string InfoObjectId { get; set; }
	}

	public class UserPrivateInfo: BackendlessEntity {
		/// <summary>
		/// A new record starts with each int at 0, each bool false, each string null and each
		/// DateTime at DateTime.MinValue until it is assigned.
		/// </summary>
		public string localuserId { get; set; }
		public string displayUserID { get; set; }

		//所有財産
		public int JewelyNow{ get; set;}
		public int TotalExpNow{ get; set;}
		public int JewelyPurchaseCount{ get; set;}
		public int JewelyPresentCount{ get; set;}
		//チケット数（普通）
		public int GachaTicketNomalCountNow{ get; set;}
		public int GachaTicketNomalCountTotal{ get; set;}
		//チケット数（プラチナ）
		public int GachaTicketPlatinumCountNow{ get; set;}
		public int GachaTicketPlatinumCountTotal{ get; set;}

		//登録タイプ（女子or男子）
		public string userTypeId{ get; set;}

		//------紹介関連
		public string MyInvitationCode { get; set; }
		public int InvitationCount { get; set; }
		public bool isInvitationComplated { get; set; }

		//------ログイン関連
		//トータルログイン回数
		public int TotalLoginCount { get; set; }

		//デイリー券ゲット日
		public bool DailyTicketFlg { get; set; }
		/// <summary>
		/// DailyTicketFlg and DailyTicketSendDay are independent fields. An unset
		/// DailyTicketSendDay is DateTime.MinValue, which is earlier than any real day.
		/// </summary>
		public DateTime DailyTicketSendDay { get; set; }

		//------引き継ぎ関連
		public string ModelChangeId { get; set; }
		public string ModelChangePass { get; set; }
		/// <summary>
		/// The start and deadline are separate DateTime fields, and nothing in this class checks
		/// that the start comes before the deadline.
		/// </summary>
		public DateTime ModelChangeStartDate { get; set; }
		public DateTime ModelChangeDeadlineDate { get; set; }
		
		public string ModelChangeOldUIID{ get; set;}

		public string modelChangeData { get; set; }
		public bool ReturnLoginFlg { get; set; }
		//objectId=_id
	}
	/// <summary>
	/// ユーザーギフトテーブル関係一式
	/// </summary>
	public class UserPrivateGifts: BackendlessEntity {
		public string displayUserID { get; set; }
		public string GiftType { get; set; }
		public string GiftId { get; set; }
		public int GiftQuantity { get; set; }
		public bool isLocalAcquisitioned { get; set; }
		/// <summary>
		/// The gift dates are plain DateTime values with no Kind set here, so whether they are
		/// local or UTC depends on the code that assigns them.
		/// </summary>
		public DateTime StartDate { get; set; }
		public DateTime DeadlineDate { get; set; }
		public bool isActive { get; set; }
		public string DispTitle { get; set; }
		public string DispMassage { get; set; }
		public int GiftNo { get; set; }
		public string localuserId { get; set; }
		public DateTime AcquisitionedDate { get; set; }
		public string SerialNo { get; set; }
		public string AllUserPresentID{get;set;}
		//objectId=_id
	}
	/// <summary>
	/// ブーストラップ関連
	/// </summary>
	public class GlobalOperationalStatus: BackendlessEntity {
		public string Comment { get; set; }
		public string CurrentVersion { get; set; }
		public string DispInfo { get; set; }
		public DateTime ExecutionDate { get; set; }
		public DateTime MaintenanceDateStart { get; set; }
		public DateTime MaintenanceDateEnd { get; set; }
		public string GameOperationalStatusID { get; set; }
		public bool GameOperationalStatus { get; set; }
		public int OperationalNo { get; set; }
		public bool isAssetBundleDirMain { get; set; }
		//objectId=ApplicationIdです。
	}

	public class AllUserNotification : BackendlessEntity {
		public int NotificationNo { get; set; }
		public string NotificationType { get; set; } //1プレゼント
		public string DispMassage { get; set; }
		public string DispURL { get; set; }
		public string TargetUserTypeId { get; set; } //1：女　2：男　-1以外
		public string TargetOS { get; set; } //iphone & android
		public bool isActive { get; set; }
		public DateTime DeadlineDate { get; set; }
		public bool isOpened { get; set; }
		public string ThisNotificationURI { get; set; }
		//プレゼント情報
		public string ThisResorceID { get; set; } //メールID　開封したかどうか確認しにいく
		public string PresentType { get; set; } //開封して取りにいけるプレゼント情報
		public string PresentID { get; set; }

		public int PresentQuantity { get; set; }
		public DateTime PresentTargetDay { get; set; } //配布対象の基準日
	}

	public class StageProgress : BackendlessEntity {
		//localuserId
		public string localuserId { get; set; }
		public string displayUserID { get; set; }
		public string StageName { get; set; }
		public int StageClearTimes { get; set; }
		public int StageFaildTimes { get; set; }
		/// <summary>
		/// GetTresureType is stored as an int, while STAGEPREGRESS_TRESURETYPE names the same value
		/// by a string key.
		/// </summary>
		public int GetTresureType { get; set; }

	}

	public class CharactorList : BackendlessEntity {

		public string localuserId { get; set; }
		public string displayUserID { get; set; }
		public string CharaName { get; set; }
		public int Level { get; set; }
		public int Rarity { get; set; }
	}


	//イベント用のマスタ
	public class EventStageList : BackendlessEntity {
		public string EventType { get; set; }
		public string EventChapterName { get; set; }
		public string EventStageSceneName { get; set; }
		public string DispTitle { get; set; }
		public string DispDescription { get; set; }
		public int ActionPointCost { get; set; }
		public int StageClearExp { get; set; }
		public string StageClearPresentName { get; set; }
		public int StageClearPresentQuantity { get; set; }
		public int StageClearPresentRate { get; set; }
		public DateTime EventStartDateTime { get; set; }
		public DateTime EventEndDateTime { get; set; }
		public bool isEventActive { get; set; }
		public string EvenTargetYoubi { get; set; }

	}


	//ファイル管理用クラス
	public class AssetBundleList : BackendlessEntity {
		//AssetBundleファイル名
		public string ChapterName { get; set; }

		//バージョン数
		public int version { get; set; }

		//AssetBundleの取得URL
		public string url { get; set; }

		//AssetBundleの確認コード
		public string crc { get; set; }
		/// <summary>
		/// DownloadSeqNo is only carried beside version and crc. Any ordering by it is left to the
		/// code that reads the list.
		/// </summary>
		public int DownloadSeqNo { get; set; }
	}

}
