using UnityEngine;

public class TELROZOAudioManager : MonoBehaviour
{
    private static TELROZOAudioManager _telrozoAudio;

    public static TELROZOAudioManager Instance
    {
        get
        {
            // Uses Unity's bool conversion, so a destroyed manager counts as missing too.
            if (!_telrozoAudio)
            {
                TELROZOAudioManager[] objs = FindObjectsOfType(typeof(TELROZOAudioManager)) as TELROZOAudioManager[];

                if (objs != null && objs.Length > 0)
                {
                    _telrozoAudio = objs[0];

                    // Keeps the first manager found and destroys every other one.
                    foreach (TELROZOAudioManager obj in objs)
                    {
                        if (obj != _telrozoAudio)
                        {
                            Destroy(obj.gameObject);
                        }
                    }
                    // Only a manager found in the scene gets initialised; if none exists, Instance
                    // stays null and nothing is created.
                    _telrozoAudio.InitAudio();
                }
                else
                {
                    Debug.Log("TELROZOAudiomanager not found");
                }
            }
            return _telrozoAudio;
        }
    }

    TELROZOAudio[] audios = null;

    void Start()
    {
        // A duplicate removes itself and moves the surviving manager to the current camera
        // position.
        if (null != _telrozoAudio && _telrozoAudio != this)		//if _instance exists but it's not this
        {
            Destroy(gameObject);
			_telrozoAudio.transform.position = Camera.main.transform.position;
            return;
        }
        // Reading Instance here may also run InitAudio; the null check in InitAudio keeps the
        // second call from repeating the work.
        DontDestroyOnLoad(Instance.gameObject);
		transform.position = Camera.main.transform.position;
        InitAudio();
    }

    void InitAudio()
    {
        // Guard so the child TELROZOAudio components are collected and initialised only once.
        if (null != audios)
            return;

        audios = GetComponents<TELROZOAudio>();
        foreach (TELROZOAudio audio in audios)
        {
            audio.Init();
        }
    }

    public static void SetVolume(eTELROZOAudioChannels source, float volume)
    {
        //--added to solve the reload volume (music/sfx) reset problem
        if (null == Instance)
            return;

        foreach (TELROZOAudio audio in Instance.audios)
        {
            if (audio.channel == source)
            {
                audio.source.volume = volume;
            }
        }
    }

    public static float GetVolume(eTELROZOAudioChannels source)
    {
        // Returns the volume of the first source on the channel, or 0 when there is none or no
        // manager.
        if (null == Instance)
            return 0f;

        foreach (TELROZOAudio audio in Instance.audios)
        {
            if (audio.channel == source)
            {
                return audio.source.volume;
            }
        }

        return 0f;
    }

    public static void PlayAudio(eTELROZOAudioChannels source, AudioClip clip, float volume = -1, float speed = -1, bool repeat_performance = true)
    {
        //--added to solve the reload volume (music/sfx) reset problem
        if (null == Instance)
            return;

        foreach (TELROZOAudio audio in Instance.audios)
        {
            if (audio.channel == source)
            {
                audio.PlayClipImmediately(clip, volume, repeat_performance);
                // Sets every source on the channel to the given volume; with the -1 default the
                // channel keeps its own volume.
                if (volume >= 0)
                    SetVolume(source, volume);
            }
        }
    }

    public static void StopAudio(eTELROZOAudioChannels source)
    {
        //--added to solve the reload volume (music/sfx) reset problem
        if (null == Instance)
            return;

        foreach (TELROZOAudio audio in Instance.audios)
        {
            if (audio.channel == source && audio.source.isPlaying)
            {
                audio.source.Stop();
            }
        }
    }
}
