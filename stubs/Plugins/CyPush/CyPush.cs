// Plain stand-in for the CyPush push-notice plug-in: it keeps the local notices scheduled and prints them.
// No notice reaches a device.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CyPush : MonoBehaviour
{
    /// <summary>The notices now scheduled, as "id tag time text".</summary>
    public readonly List<string> schedule = new List<string>();

    public void ScheduleLocalNotification(string message, DateTime date, string tag, int id)
    {
        schedule.Add(id + " " + tag + " " + date.ToString("u") + " " + message);
        Debug.Log("[push] scheduled " + schedule[schedule.Count - 1]);
    }

    public void CancelAllLocalNotification()
    {
        schedule.Clear();
        Debug.Log("[push] all cancelled");
    }
}
