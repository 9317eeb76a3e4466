/*
 * Wraps the Android notification plugin. One method schedules a local notification time seconds
 * ahead, with sound, vibration, light and fixed icons. Two others cancel one scheduled
 * notification by id or all of them.
 */
using UnityEngine;
using Assets.SimpleAndroidNotifications;

public class Notifications {

	public Notifications (){
	}

	public void createNotification(int time, string title, string body) {
		// The id is drawn at random and not returned. Cancelling this one notification needs the
		// id from somewhere else.
		var notificationParams = new NotificationParams
		{
			Id = Random.Range(0, int.MaxValue),
			Delay = System.TimeSpan.FromSeconds(time),
			Title = title,
			Message = body,
			Ticker = body,
			Sound = true,
			Vibrate = true,
			Light = true,
			SmallIcon = NotificationIcon.Message,
			SmallIconColor = new Color(0, 0.5f, 0),
			LargeIcon = "worchy_notif"
		};
		NotificationManager.SendCustom(notificationParams);
	}

	public void cancelLocalNotification (int notificationID){
		NotificationManager.Cancel (notificationID);
	}

	public void cancelAllLocalNotifications(){
		NotificationManager.CancelAll ();
	}
}
