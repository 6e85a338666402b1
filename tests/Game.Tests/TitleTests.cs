/*
 * Runs the title start against Backendless: registration on a first start, login of the same user
 * from a saved game with the once-a-day gacha ticket, and action-point regeneration over simulated
 * time. Each test instance gets its own random temp folder. Dispose resets persistentDataPath and
 * deletes that folder if a test wrote there.
 */
using System;
using System.IO;
using BackendlessAPI;
using UnityEngine;
using Xunit;
using static Game.Tests.Launcher;

namespace Game.Tests
{
	public class TitleTests : IDisposable
	{
		readonly string m_Data = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		public void Dispose()
		{
			Application.persistentDataPath = "";
			if (Directory.Exists(m_Data)) Directory.Delete(m_Data, true);
		}

		[Fact]
		public void FirstStartRegistersTheUserAndShowsTheNamePanel()
		{
			Launcher.Launch();
			Click("StartButton", 2f);

			// A first start registers the user under the device id and stores the display id. It
			// also links a new UserPrivateInfo row through InfoObjectId, with a login count of 1.
			Assert.Equal(SystemInfo.deviceUniqueIdentifier, Backendless.UserService.CurrentUser.GetProperty("localuserId"));
			Assert.Equal(GlobalDataManager.gSaveGameData.DisplayUserID, Backendless.UserService.CurrentUser.GetProperty("displayUserID"));
			var info = Backendless.Persistence.Of<BackendlessConsts.UserPrivateInfo>().FindFirst();
			Assert.Equal(info.ObjectId, Backendless.UserService.CurrentUser.GetProperty("InfoObjectId"));
			Assert.Equal(GlobalDataManager.gSaveGameData.DisplayUserID, info.displayUserID);
			Assert.Equal(1, info.TotalLoginCount);
			Assert.NotNull(GameObject.Find("PlayerNamePanel"));
			Assert.Equal("title1", Application.loadedLevelName);
		}

		[Fact]
		public void SecondStartWithTheSaveLogsTheSameUserInAndTheDailyTicketComesOnceADay()
		{
			// The save goes to the temp folder, so it outlives Application.Quit and the relaunch
			// below.
			Application.persistentDataPath = m_Data;
			Launcher.Launch(null, Launcher.GiftsDialog);
			Click("StartButton", 2f);
			Click("PlayerNamePanel/PlayerNameOkButton", 2f);
			Assert.Equal("worldmap", Application.loadedLevelName);
			Assert.Null(GameObject.Find("CommonGiftsDialog"));	// the first start's guide runs first
			// Marking the tutorial complete and reloading the map is what makes the daily ticket
			// dialog appear.
			PlayerPrefs.SetString("isTutorial_Complate", "true");
			Application.LoadLevel("worldmap");
			Engine.Step();
			Assert.True(GameObject.Find("CommonGiftsDialog/NomalTicket").activeSelf);
			Click("CommonGiftsDialog/DailyTicketGetBtn", 2f);
			Assert.Equal(1, GlobalDataManager.gSaveGameData.Now_GachaTicketNomal);
			Assert.Equal(1, Backendless.Persistence.Of<BackendlessConsts.UserPrivateInfo>().FindFirst().GachaTicketNomalCountNow);
			Assert.Equal("SceneOptionLoginBonus", Engine.Levels[Engine.Levels.Count - 1]);
			string user = Backendless.UserService.CurrentUser.UserId;
			Application.Quit();

			// Relaunching from the save logs the same user in without adding a Users row. It
			// raises the login count to 2 and offers no second ticket that day.
			Launcher.Launch(null, Launcher.GiftsDialog);
			Click("StartButton", 2f);

			Assert.Equal(user, Backendless.UserService.CurrentUser.UserId);
			Assert.Single(Backendless.Persistence.Of<BackendlessConsts.Users>().Find(new BackendlessAPI.Persistence.BackendlessDataQuery()).Data);
			Assert.Equal(2, Backendless.Persistence.Of<BackendlessConsts.UserPrivateInfo>().FindFirst().TotalLoginCount);
			Assert.Equal("worldmap", Application.loadedLevelName);
			Assert.Null(GameObject.Find("CommonGiftsDialog"));
			Assert.Equal(1, GlobalDataManager.gSaveGameData.Now_GachaTicketNomal);
		}

		[Fact]
		public void ActionPointsRiseByOneAMinuteUpToTheirMaximum()
		{
			Launcher.Launch();
			int max = GlobalDataManager.gSaveGameData.ActionPointMax;
			// Two points below the maximum: at 57 seconds nothing has risen, by 59 one point has,
			// and 120 more seconds bring the second.
			GlobalDataManager.gSaveGameData.ActionPointNow = max - 2;

			Engine.RunFor(57f, 0.5f);
			Assert.Equal(max - 2, GlobalDataManager.gSaveGameData.ActionPointNow);
			Engine.RunFor(2f, 0.5f);
			Assert.Equal(max - 1, GlobalDataManager.gSaveGameData.ActionPointNow);
			Engine.RunFor(120f, 0.5f);
			Assert.Equal(max, GlobalDataManager.gSaveGameData.ActionPointNow);
		}
	}
}
