// Stand-in for Android Native (Stan's Assets): local notifications are numbered and never shown; the app was launched from none.
using System;
using UnityEngine;

public class AndroidNotificationManager : SA_Singleton<AndroidNotificationManager>
{
	int m_NextId = 1;

	public event Action<int> OnNotificationIdLoaded;

	public void LocadAppLaunchNotificationId() { if (OnNotificationIdLoaded != null) OnNotificationIdLoaded(-1); }
	public int ScheduleLocalNotification(string title, string message, int seconds) { return m_NextId++; }
	public void CancelLocalNotification(int id, bool clear) { }
	public void CancelAllLocalNotifications() { }
	public void HideAllNotifications() { }
}
