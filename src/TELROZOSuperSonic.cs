using System.Collections;
using UnityEngine;
using System;

public class TELROZOSuperSonic : MonoBehaviour
{
    public static TELROZOSuperSonic Instance = null;
    public static bool videos_available;
    float original_volume;

    string appKeyAndroid = "YOUR_IRONSOURCE_APP_KEY";
    public float fade_speed = 3f;
    public bool available { get { return IronSource.Agent.isRewardedVideoAvailable(); } }
    void Start()
    {
        Debug.Log("TELROZOSuperSonic");
        //Singleton
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
            
            string userId = string.Empty;
#if UNITY_ANDROID && !UNITY_EDITOR
                    AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
                    AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
					AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
			        userId = secure.CallStatic<string>("getString", contentResolver, "android_id");
#endif

            IronSource.Agent.init(appKeyAndroid);

            original_volume = AudioListener.volume;
        }
        else if (Instance != this)
        {
            Destroy(this.gameObject);
        }
    }
    public static bool ShowRewardsVideo(string placement = "DefaultRewardedVideo")
    {
        AdUtils.type = (AdUtils.AdType)Enum.Parse(typeof(AdUtils.AdType), placement);
        if (!AdUtils.getIsRemoveAd())
        {
            AdUtils.loadRewardVideoAdgameover();
            return true;
        }
        return false;
    }
    public IEnumerator DoAudioFade(bool fade_out = true, bool supersonic = false)
    {
        float final_volume = fade_out ? 0 : original_volume;
        float elapsed_time = 0f;
        int mult = fade_out ? -1 : 1;

        if (supersonic)
        {
            if (fade_out)
            {
                AudioListener.volume = 0;
            }
            else
            {
                yield return new WaitForSeconds(.5f);
            }
        }
        while (AudioListener.volume != final_volume)
        {
            // Fade the volume in and out over time.
            AudioListener.volume += Time.deltaTime * fade_speed * mult;
            if (AudioListener.volume < 0)
                AudioListener.volume = 0;
            if (AudioListener.volume > original_volume)
                AudioListener.volume = original_volume;
            yield return new WaitForSeconds(0f);
        }
    }
    void OnApplicationPause(bool isPaused)
    {
    }
    void OnEnable()
    {
        //Rewarded Video
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoInitFailEvent;
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += VideoStartEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += VideoEndEvent;
    }
    void OnDisable()
    {
        //Rewarded Video
        IronSourceEvents.onRewardedVideoAdShowFailedEvent -= RewardedVideoInitFailEvent;
        IronSourceEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= VideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent -= VideoStartEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent -= VideoEndEvent;
    }

    /************* RewardedVideo API *************/

    void RewardedVideoInitFailEvent(IronSourceError error)
    {
        Debug.Log("Init rewarded video error " + error.getDescription());
        TELROZOEvents.OnAdDidntPlay();
    }
    void RewardedVideoAdOpenedEvent()
    {
        StartCoroutine(DoAudioFade(true, true));
    }
    void RewardedVideoAdClosedEvent()
    {
        TELROZOEvents.OnAdDisplayed();
        TELROZOEvents.OnAdClosed();
        StartCoroutine(DoAudioFade(false, true));
    }
    void VideoAvailabilityChangedEvent(bool available)
    {
        videos_available = available;
    }

    void VideoStartEvent()
    {
    }

    void VideoEndEvent()
    {
    }

    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        var placementName = placement.getPlacementName();
        var rewardName = placement.getRewardName();
        var rewardAmount = placement.getRewardAmount();
        Debug.LogWarning("Video ad successfully completed. The reward is due");

    }

    public static bool ShowRewardsVideox2(string placement = "DefaultRewardedVideo")
    {
        AdUtils.type = (AdUtils.AdType)Enum.Parse(typeof(AdUtils.AdType), placement);
        if (!AdUtils.getIsRemoveAd())
        {
            AdUtils.loadRewardVideoAdx2();
            return true;
        }
        return false;
    }
}
