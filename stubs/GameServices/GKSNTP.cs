// Stands in for the game's network-time service (GKSNTP): the trusted time is this machine's UTC clock, in Unix
// seconds, always available. On resume it re-validates and raises its events; no local notification is scheduled.
using System;
using UnityEngine;

public class GKSNTP : MonoBehaviour
{
    public static bool checkForTimeOnResume = true;
    public static event Action onPauseResumed, onTimerValidated;

    private static GKSNTP _instance;

    public bool scheduleNotificationOnExit;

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

    public void CancelAllNotifications() { }

    private void Start() { onTimerValidated?.Invoke(); }

    private void OnApplicationPause(bool paused)
    {
        if (!paused && checkForTimeOnResume)
        {
            onPauseResumed?.Invoke();
            onTimerValidated?.Invoke();
        }
    }
}
