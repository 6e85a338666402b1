/*
 * Runs the game up to the title against the Backendless host and checks what ServerManager does
 * there. It covers the connection error and its retry, the update notice by version, the gift box
 * and its grants, the notice badge count, the once-a-day ticket with the login bonus it opens, and
 * serial code redemption. Server rows and event handlers are put in place through Launch's first
 * argument, before the game starts. The helpers read the stored rows back, so a test can compare
 * the local save with the server's copy after each grant.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using BackendlessAPI;
using BackendlessAPI.Persistence;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.Launcher;
using Gift = BackendlessConsts.UserPrivateGifts;
using Info = BackendlessConsts.UserPrivateInfo;
using Notice = BackendlessConsts.AllUserNotification;

namespace Game.Tests
{
	/// <summary>The game's server as ServerManager joins it at the title: login, gifts, notices, daily ticket, serial numbers.</summary>
	public class ServerTests : IDisposable
	{
		/// <summary>
		/// A new folder for each test instance; only the daily ticket test saves into it, so that
		/// its relaunches read the same data.
		/// </summary>
		readonly string m_Data = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		public void Dispose()
		{
			Application.persistentDataPath = "";
			if (Directory.Exists(m_Data)) Directory.Delete(m_Data, true);
		}


		/// <summary>
		/// Single() requires exactly one private info row and throws if there are none or several.
		/// </summary>
		static Info PrivateInfo() { return Backendless.Persistence.Of<Info>().Find(new BackendlessDataQuery()).Data.Single(); }
		static Gift[] Gifts() { return Backendless.Persistence.Of<Gift>().Find(new BackendlessDataQuery()).Data.ToArray(); }
		/// <summary>
		/// Follows Backendless.Clock, which a test can replace to move the server's day.
		/// </summary>
		static DateTime Now { get { return Backendless.Clock(); } }

		internal static void SaveGift(string type, string id, int quantity, string title, bool taken = false)
		{
			// Each gift is active from a day ago to a week ahead in UTC; taken marks it as already
			// received on the device.
			Backendless.Persistence.Of<Gift>().Save(new Gift { localuserId = SystemInfo.deviceUniqueIdentifier, GiftType = type, GiftId = id, GiftQuantity = quantity,
				DispTitle = title, isActive = true, isLocalAcquisitioned = taken, StartDate = DateTime.UtcNow.AddDays(-1), DeadlineDate = DateTime.UtcNow.AddDays(7) });
		}

		/// <summary>The gift box: the row prefab that GiftItemGrid loads, the scroll view with the grid, and the receive-all button.</summary>
		internal static void BuildGiftBox()
		{
			// The row prefab's Info, Day and Name children are prefabs parented under it; Rows
			// reads each row's Name label.
			var row = Engine.CreatePrefab("GiftItem");
			var item = row.AddComponent<GiftItem>();
			foreach (string part in new[] { "Info", "Day", "Name" })
				Engine.CreatePrefab("GiftItem/" + part).transform.parent = row.transform;
			item.m_InfoLabel = row.transform.Find("Info").gameObject.AddComponent<UILabel>();
			item.m_DayLabel = row.transform.Find("Day").gameObject.AddComponent<UILabel>();
			item.m_ItemNameLabel = row.transform.Find("Name").gameObject.AddComponent<UILabel>();
			item.m_IconSprite = row.AddComponent<UISprite>();
			row.AddComponent<BoxCollider>();
			// A click on a row calls GiftItemOnclick, which receives that one gift.
			row.AddComponent<UIButton>().onClick.Add(new EventDelegate(item, "GiftItemOnclick"));

			var view = Create("GiftScrollView");
			view.AddComponent<UIScrollView>();
			var grid = Create("GiftItemGrid", view);
			grid.AddComponent<UIGrid>();
			grid.AddComponent<GiftItemGrid>().m_NoGiftsLabel = Create("NoGiftsLabel", view);
			Add<AllGiftsReciveButton>("AllGiftsReciveButton");
			// The 0.2 s of frames let the grid fetch the gifts and create one row for each.
			Engine.RunFor(0.2f);
		}

		static string[] Rows()
		{
			// The titles of the listed gifts, in the grid's order.
			return GameObject.Find("GiftItemGrid").GetComponent<UIGrid>().GetChildList().Select(t => t.Find("Name").GetComponent<UILabel>().text).ToArray();
		}

		[Fact]
		public void ServerDownShowsTheConnectionErrorAndOkRetries()
		{
			// The server is down from the start, so the login fails at the title.
			Launcher.Launch(() => Backendless.ServerDown = true);

			var dialog = ServerManager.Instance.m_CommonServerDialog;
			Assert.True(dialog.activeSelf);
			Assert.Equal("接続エラー", dialog.GetComponent<CommonYesNoDialog>().m_TitleLabel.text);
			Assert.Null(Backendless.UserService.CurrentUser);

			Backendless.ServerDown = false;
			// OK tries again, and with the server back the login counts once.
			Click("CommonServerDialog/OkBtn");
			Engine.RunFor(2f);

			Assert.False(dialog.activeSelf);
			Assert.Equal(1, PrivateInfo().TotalLoginCount);
		}

		static void Versions(string app, string server)
		{
			// The app's version comes from the Android values and the server's from the
			// operational status row.
			AndroidJavaObject.Values["versionName"] = app;
			var status = Backendless.Persistence.Of<BackendlessConsts.GlobalOperationalStatus>();
			var current = status.FindFirst();
			current.CurrentVersion = server;
			status.Save(current);
		}

		[Fact]
		public void OnlyAnAppOlderThanTheServersVersionIsAskedToUpdate()
		{
			// 1.10 against 1.9 is newer, which a comparison of the numbers part by part sees; a
			// plain text comparison would put "1.10" before "1.9".
			Launcher.Launch(() => Versions("1.10", "1.9"));
			Assert.False(ServerManager.Instance.m_CommonServerDialog.activeSelf);
			Assert.Equal(1, PrivateInfo().TotalLoginCount);

			Launcher.Launch(() => Versions("1.9", "1.10"));
			Assert.Equal("更新のお知らせ", ServerManager.Instance.m_CommonServerDialog.GetComponent<CommonYesNoDialog>().m_TitleLabel.text);
			// When an update is asked for, no one is logged in.
			Assert.Null(Backendless.UserService.CurrentUser);
		}

		[Fact]
		public void GiftsAreListedAndEachOneReceivedIsGrantedAndMarkedTaken()
		{
			Launcher.Launch(() => {
				SaveGift("PlatinumTicket", "PlatinumTicket", 3, "プラチナチケット×3");
				SaveGift("JewelyPresent", "Jewely", 50, "ジュエル×50");
				// A gift already taken is neither listed nor counted, which leaves 2.
				SaveGift("JewelyPresent", "Jewely", 70, "受け取り済み", taken: true);
			});
			var save = GlobalDataManager.gSaveGameData;
			int jewels = save.JewelyNow;
			Assert.Equal(2, save.UnacquiredGiftsCount);
			BuildGiftBox();
			Assert.Equal(new[] { "プラチナチケット×3", "ジュエル×50" }, Rows());

			// GiftItem1 is the first row, the platinum tickets.
			Click("GiftScrollView/GiftItemGrid/GiftItem1");

			Assert.Equal(3, save.Now_GachaTicketPlatinum);
			Assert.True(Gifts()[0].isLocalAcquisitioned);
			Assert.Equal(3, PrivateInfo().GachaTicketPlatinumCountNow);
			Assert.Equal("ギフト取得", DialogManager.Instance.title);
			// The activity indicator is hidden again once the grant is done.
			Assert.False(Handheld.activityIndicatorShown);
			Assert.Equal(new[] { "ジュエル×50" }, Rows());
			Assert.Equal(1, save.UnacquiredGiftsCount);

			// Receive-all grants the one remaining gift, the 50 jewels.
			Click("AllGiftsReciveButton");

			Assert.Equal(jewels + 50, save.JewelyNow);
			Assert.Equal(jewels + 50, PrivateInfo().JewelyNow);
			Assert.All(Gifts(), g => Assert.True(g.isLocalAcquisitioned));
			Assert.Empty(Rows());
			Assert.True(GameObject.Find("NoGiftsLabel").activeSelf);
			Assert.Equal(0, save.UnacquiredGiftsCount);
		}

		[Fact]
		public void AGiftTheServerRefusesStaysToBeReceived()
		{
			Launcher.Launch(() => SaveGift("PlatinumTicket", "PlatinumTicket", 2, "プラチナチケット×2"));
			BuildGiftBox();

			Backendless.ServerDown = true;
			// The refused gift grants nothing and stays unmarked, so receive-all can grant it
			// later.
			Click("GiftScrollView/GiftItemGrid/GiftItem1");
			Backendless.ServerDown = false;

			Assert.Equal(0, GlobalDataManager.gSaveGameData.Now_GachaTicketPlatinum);
			Assert.False(Gifts()[0].isLocalAcquisitioned);
			Click("AllGiftsReciveButton");
			Assert.Equal(2, GlobalDataManager.gSaveGameData.Now_GachaTicketPlatinum);
			Assert.True(Gifts()[0].isLocalAcquisitioned);
		}

		[Fact]
		public void NoticeCountFollowsTheServersActivePresentsAndTheBadgeShowsIt()
		{
			Launcher.Launch(() => {
				var notices = Backendless.Persistence.Of<Notice>();
				// P1 and P2 are active and within their dates and so count; P3 is inactive and P4
				// expired two days ago, which gives 2.
				foreach (var (id, active) in new[] { ("P1", true), ("P2", true), ("P3", false) })
					notices.Save(new Notice { NotificationType = "present", PresentID = id, isActive = active, PresentTargetDay = Now.AddDays(-1), DeadlineDate = Now.AddDays(1) });
				notices.Save(new Notice { NotificationType = "present", PresentID = "P4", isActive = true, PresentTargetDay = Now.AddDays(-9), DeadlineDate = Now.AddDays(-2) });
				// The handler answers with the number of arguments the game sent.
				Backendless.Events.Handle("AllUserSendPresent", args => new Hashtable { { "result", true }, { "PresentID_Count", args.Count } });
			});
			var mark = Add<GiftInfoMark>("GiftInfoMark");
			mark.m_InfoMarkSprite = Create("InfoMarkSprite", mark.gameObject);
			Engine.Step();

			Assert.Equal(2, GlobalDataManager.gSaveGameData.AllUserNotificationNewInfoCount);
			Assert.True(mark.m_InfoMarkSprite.activeSelf);

			BuildGiftBox();
			// Opening the gift box hides the badge.
			Assert.False(mark.m_InfoMarkSprite.activeSelf);
		}

		/// <summary>The daily ticket's dialog, its button, and the login bonus scene's close button when that scene is added.</summary>
		static void BuildDailyTicketDialog()
		{
			var dialog = Add<CommonGiftsDialog>("CommonGiftsDialog");
			dialog.m_TitleLabel = Add<UILabel>("Title", dialog.gameObject);
			dialog.m_NomalticketSprite = Create("NomalTicket", dialog.gameObject);
			dialog.m_PlatinumTicketSprite = Create("PlatinumTicket", dialog.gameObject);
			dialog.m_OkBtn = Create("DailyTicketGetBtn", dialog.gameObject);
			dialog.m_OkBtn.AddComponent<DailyTicketGetBtn>();
			// The login bonus scene's objects are built only when the game loads it, with a close
			// button that removes its root.
			Engine.LevelLoaded = level => {
				if (level != "SceneOptionLoginBonus") return;
				var root = Create("SceneOptionLoginBonus");
				Add<SceneOptionLoginBonusCloseBtn>("CloseBtn", root).m_closeObject = root;
			};
			Engine.Step();
		}

		[Fact]
		public void DailyTicketIsGrantedOnceADay()
		{
			Application.persistentDataPath = m_Data;
			Launcher.Launch();
			Assert.True(GlobalDataManager.Instance.isDailyTicketGet);
			// The server's private info records today as the day the ticket was sent.
			Assert.Equal(Now.Date, PrivateInfo().DailyTicketSendDay.Date);
			Application.Quit();

			Launcher.Launch();
			// A second launch on the same day brings no ticket.
			Assert.False(GlobalDataManager.Instance.isDailyTicketGet);
			Application.Quit();

			// The server clock is moved a day later, so the next launch brings the ticket again.
			Launcher.Launch(() => Backendless.Clock = () => DateTime.UtcNow.AddHours(9).AddDays(1));
			Assert.True(GlobalDataManager.Instance.isDailyTicketGet);
		}

		[Fact]
		public void ReceivingTheDailyTicketAddsItAndOpensTheLoginBonusUpToItsCap()
		{
			Launcher.Launch();
			// 30 is one below the cap of 31 that the later steps reach.
			PlayerPrefs.SetInt("EveryDayLoginBonusCount", 30);
			BuildDailyTicketDialog();
			Assert.True(GameObject.Find("CommonGiftsDialog/NomalTicket").activeSelf);

			Click("CommonGiftsDialog/DailyTicketGetBtn");
			Engine.RunFor(0.5f);

			Assert.Equal(1, GlobalDataManager.gSaveGameData.Now_GachaTicketNomal);
			Assert.Equal(1, PrivateInfo().GachaTicketNomalCountNow);
			Assert.False(GlobalDataManager.Instance.isDailyTicketGet);
			Assert.Null(GameObject.Find("CommonGiftsDialog"));
			Assert.Equal("SceneOptionLoginBonus", Engine.Levels.Last());
			Assert.Equal(31, PlayerPrefs.GetInt("EveryDayLoginBonusCount"));
			// The title's start button is locked while the login bonus is open.
			Assert.False(GameObject.Find("StartButton").GetComponent<UIButton>().isEnabled);

			Click("SceneOptionLoginBonus/CloseBtn");
			// The first close is ignored; after 4 s of frames the close works.
			Assert.NotNull(GameObject.Find("SceneOptionLoginBonus"));
			Engine.RunFor(4f);
			Click("SceneOptionLoginBonus/CloseBtn");
			Assert.Null(GameObject.Find("SceneOptionLoginBonus"));
			Assert.True(GameObject.Find("StartButton").GetComponent<UIButton>().isEnabled);

			// at its cap the count stays and the bonus no longer opens
			int levels = Engine.Levels.Count;
			// The count is already 31 here, so claiming again adds the ticket, opens no level and
			// keeps the count.
			BuildDailyTicketDialog();
			Click("CommonGiftsDialog/DailyTicketGetBtn");
			Engine.RunFor(1f);
			Assert.Equal(2, GlobalDataManager.gSaveGameData.Now_GachaTicketNomal);
			Assert.Equal(levels, Engine.Levels.Count);
			Assert.Equal(31, PlayerPrefs.GetInt("EveryDayLoginBonusCount"));

			// with the server down a second tap adds no second ticket
			BuildDailyTicketDialog();
			Backendless.ServerDown = true;
			Click("CommonGiftsDialog/DailyTicketGetBtn");
			Click("CommonGiftsDialog/DailyTicketGetBtn");
			// Only one ticket is added, 2 becoming 3, although the button was tapped twice with
			// the server down.
			Assert.Equal(3, GlobalDataManager.gSaveGameData.Now_GachaTicketNomal);
		}

		[Fact]
		public void TestButtonOpensTheLoginBonusWithItsCountHeldAtTheCap()
		{
			Launcher.Launch();
			PlayerPrefs.SetInt("EveryDayLoginBonusCount", 31);
			// The test component opens the login bonus when it is clicked.
			Add<test>("test");
			Engine.Step();

			Click("test");

			Assert.Equal("SceneOptionLoginBonus", Engine.Levels.Last());
			Assert.Equal(31, PlayerPrefs.GetInt("EveryDayLoginBonusCount"));
		}

		[Fact]
		public void AValidSerialShowsItsTitleAndRaisesTheGiftCountAnEmptyOrUsedOneShowsTheError()
		{
			// Only GIFT-2024 succeeds; any other code gets the answer for a used serial.
			Launcher.Launch(() => Backendless.Events.Handle("GetSerialNoPresent", args => (string)args["SerialNo"] == "GIFT-2024"
				? new Hashtable { { "result", true }, { "DispTitle", "ジュエル×100" } }
				: new Hashtable { { "result", false }, { "DispTitle", "AcquiredSerialNumber" } }));
			var panel = Create("SerialNoPanel");
			var send = Create("SerialNoSendBtn", panel);
			send.AddComponent<BoxCollider>();
			send.AddComponent<UIButton>();
			var btn = send.AddComponent<SerialNoSendBtn>();
			btn.m_Panel = panel;
			btn.m_InputObjects = Create("Input", panel);
			btn.m_InputField = btn.m_InputObjects.AddComponent<UnityEngine.UI.InputField>();
			btn.m_ErrText = Add<UILabel>("ErrText", panel);
			btn.m_ConfirmationObjects = Create("Confirmation", panel);
			btn.m_ConfirmationText = Add<UILabel>("ConfirmationText", btn.m_ConfirmationObjects);
			Engine.Step();

			// With the input empty, the error label shows the message asking for a code.
			Click("SerialNoPanel/SerialNoSendBtn");
			Assert.True(btn.m_ErrText.gameObject.activeSelf);
			Assert.Equal("シリアルコードを入力してください。", btn.m_ErrText.text);

			btn.m_InputField.text = "USED-0001";
			Click("SerialNoPanel/SerialNoSendBtn");
			Assert.Equal("既にご利用済みのシリアルコードです。", btn.m_ErrText.text);
			// A used code leaves the unacquired gift count at 0.
			Assert.Equal(0, GlobalDataManager.gSaveGameData.UnacquiredGiftsCount);

			btn.m_InputField.text = "GIFT-2024";
			Click("SerialNoPanel/SerialNoSendBtn");
			Assert.True(btn.m_ConfirmationObjects.activeSelf);
			Assert.False(btn.m_ErrText.gameObject.activeSelf);
			Assert.Equal("ジュエル×100を受け取りました！", btn.m_ConfirmationText.text);
			// A valid code adds one gift waiting to be received.
			Assert.Equal(1, GlobalDataManager.gSaveGameData.UnacquiredGiftsCount);
		}
	}
}
