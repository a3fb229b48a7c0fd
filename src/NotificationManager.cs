/*
 * Schedules local device notifications through Unity's notification services.
 * SetNextDayNotifications picks a message by day number 0 to 4 and passes a Notification to
 * ScheduleNotification, which copies the title, body and time into a LocalNotification. Any other
 * day number schedules nothing.
 */
using UnityEngine;

//Cria Notifiação com dados e se chama o recurso de agendamento.
public class NotificationManager 
{
	/// <summary>
	/// Hands the notification to the device's scheduler.
	/// </summary>
	static public void ScheduleNotification(Notification notification)
	{
		LocalNotification local = new LocalNotification();
		// The title becomes the alert action text.
		local.alertAction = notification.Title;
		local.alertBody = notification.Body;
		local.fireDate = notification.RaisingTime;
		NotificationServices.ScheduleLocalNotification(local);
	}
	static public void SetNextDayNotifications( int nextDay )
    {
        Notification nf = new Notification();
        nf.Title = "The other side of adventure";
        System.DateTime time = System.DateTime.Today;
        // Today at midnight plus 36 hours is noon tomorrow.
        time =  time.AddHours(36);
        nf.RaisingTime = time;

        // Each case schedules the same tomorrow-noon time with a different body.
        switch (nextDay)
        {
            case 0:
                nf.Body = "The prince has passed Green Hill stage";
                ScheduleNotification(nf);
                break;
            case 1:
                nf.Body = "The prince has passed Forgotten Swamp stage";
                ScheduleNotification(nf);
                break;
            case 2:
                nf.Body = "The prince has passed Ice Temple stage";
                ScheduleNotification(nf);
                break;
            case 3:
                nf.Body = "The prince has passed Fire Cave stage";
                ScheduleNotification(nf);
                break;
            case 4:
                nf.Body = "The end of the story is now closer...";
                ScheduleNotification(nf);
                break;
            default:
                break;
        }
    }
}

//Classe da Notification
public class Notification
{
    /// <summary>
    /// Plain data holder: the title, the body and when the notification should fire.
    /// </summary>
    public string Title;
    public string Body;
    public System.DateTime RaisingTime;
}
