/*
 * Schedules a local notification through a Java plugin class. Each call is routed through
 * PRIDALINAndroidProcedures so that it runs on the Android UI thread.
 */
using UnityEngine;
using System;

public class PRIDALINAndroidNotification
{
	public const string CLASSNAME="com.eltetix.aisplugin.LocalNotificationManager";
	static PRIDALINAndroidNotification m_instance=null;
	static AndroidJavaObject m_mainObject = null;

    public static PRIDALINAndroidNotification Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new PRIDALINAndroidNotification();
                // Ensures the Android plugin handles exist before any notification call goes
                // through PRIDALINAndroidProcedures.
                PRIDALINAndroidProcedures.Instance.Init();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Creates the Java plugin object on first access and reuses it afterwards.
    /// </summary>
    public static AndroidJavaObject mainObject
    {
        get
        {
            if (m_mainObject == null)
            {
                m_mainObject = new AndroidJavaObject(CLASSNAME);
            }
            return m_mainObject;
        }
    }

   
    public void ScheduleLocalNotification(string title, string message)
    {
        // Hides all earlier notifications before scheduling, so each call starts from a clear set.
        CancelAllNotifications();
        // The delay is passed to Java as a string; debug builds use 5 instead of 3600.
        string TimeSpan = "3600";
        if (Debug.isDebugBuild)
        {
            TimeSpan = "5";
        }
		string color="dsd"; string sound="dsds";string smallIconResource="167";string largeIconResource="sdsd";
        Debug.Log("*************** Setting Local Notifications ************** ");
        PRIDALINAndroidProcedures.Instance.CallFunction(mainObject,
             "ScheduleLocalNotification",
            title, message, TimeSpan, smallIconResource, largeIconResource, color, string.Empty, string.Empty, sound);
    }

    private void CancelAllNotifications()
    {
        PRIDALINAndroidProcedures.Instance.CallFunction(mainObject, "HideAllNotifications");
    }

}
