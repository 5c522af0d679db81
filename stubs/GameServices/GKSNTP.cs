// Stands in for the game's network-time service (GKSNTP): the trusted time is this machine's UTC clock, in Unix
// seconds, always available. On resume it re-validates and raises its events; local notifications are kept in a list.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GKSNTP : MonoBehaviour
{
    public static bool checkForTimeOnResume = true;
    public static event Action onPauseResumed, onTimerValidated;

    private static GKSNTP _instance;

    public bool scheduleNotificationOnExit;
    // Times (Unix seconds) at which an exit notification was scheduled.
    public readonly List<long> notifications = new List<long>();

    public static GKSNTP Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("GKSNTP");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<GKSNTP>();
            }
            return _instance;
        }
    }

    public bool isTimeAvailable { get { return true; } }

    public long CurrentTime { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

    public void CancelAllNotifications() { notifications.Clear(); }

    private void Awake() { if (_instance == null) _instance = this; }

    private void Start() { onTimerValidated?.Invoke(); }

    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            if (scheduleNotificationOnExit) notifications.Add(CurrentTime);
        }
        else if (checkForTimeOnResume)
        {
            onPauseResumed?.Invoke();
            onTimerValidated?.Invoke();
        }
    }

    private void OnApplicationQuit() { if (scheduleNotificationOnExit) notifications.Add(CurrentTime); }
}
