// Stand-in for Android Native (Stan's Assets): local notifications are kept in a list and never shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidNotificationManager : SA_Singleton<AndroidNotificationManager>
{
	// not the plug-in's API: the notices waiting, and the notice the app was launched from (-1: none)
	public class Scheduled { public int id; public string title, message; public int seconds; }
	public readonly List<Scheduled> scheduled = new List<Scheduled>();
	public int launchNotificationId = -1;
	int m_NextId = 1;

	public event Action<int> OnNotificationIdLoaded;

	public void LocadAppLaunchNotificationId() { if (OnNotificationIdLoaded != null) OnNotificationIdLoaded(launchNotificationId); }
	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		var n = new Scheduled { id = m_NextId++, title = title, message = message, seconds = seconds };
		scheduled.Add(n);
		return n.id;
	}
	public void CancelLocalNotification(int id, bool clear) { scheduled.RemoveAll(n => n.id == id); }
	public void CancelAllLocalNotifications() { scheduled.Clear(); }
	public void HideAllNotifications() { }
}
