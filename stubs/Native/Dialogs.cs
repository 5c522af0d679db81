// Stands in for the Android/iOS Native plug-ins' dialogs, pop-ups, ReplayKit and the Google Play connection.
using System;
using System.Collections.Generic;

public enum AndroidDialogResult { YES, NO }

public enum IOSDialogResult { YES, NO, DECLINED }

// A yes/no dialog; it stays open (Current) until the host or a test answers it.
public class AndroidDialog
{
    public static AndroidDialog Current { get; private set; }

    public string Title, Message, Yes, No;
    public event Action<AndroidDialogResult> ActionComplete;

    public static AndroidDialog Create(string title, string message, string yes, string no)
    {
        return Current = new AndroidDialog { Title = title, Message = message, Yes = yes, No = no };
    }

    public void Answer(AndroidDialogResult result)
    {
        if (Current == this) Current = null;
        ActionComplete?.Invoke(result);
    }
}

// A message pop-up with one button; the messages shown are kept.
public static class IOSNativePopUpManager
{
    public static readonly List<(string title, string message)> Shown = new List<(string, string)>();

    public static void showMessage(string title, string message) { Shown.Add((title, message)); }
}

public class ReplayKitVideoShareResult { }

// Screen recording is not available on this device.
public class ISN_ReplayKit
{
    public static readonly ISN_ReplayKit Instance = new ISN_ReplayKit();
    public static event Action<ReplayKitVideoShareResult> ActionShareDialogFinished;

    public bool IsAvailable { get { return false; } }
    public bool IsRecodingAvailableToShare { get { return false; } }

    public void StopRecording() { }

    public void ShowVideoShareDialog() { ActionShareDialogFinished?.Invoke(new ReplayKitVideoShareResult()); }
}

// The Google Play games sign-in; AchievementManager connects it.
public class GooglePlayConnection
{
    public static readonly GooglePlayConnection Instance = new GooglePlayConnection();
    internal static event Action<bool> StateChanged;
    internal bool IsConnected { get; private set; }

    internal void Connect() { IsConnected = true; StateChanged?.Invoke(true); }

    public void Disconnect() { IsConnected = false; StateChanged?.Invoke(false); }
}
