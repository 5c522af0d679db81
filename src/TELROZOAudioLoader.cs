using UnityEngine; 
using System.Collections;
using System.Collections.Generic;


[RequireComponent (typeof (AudioSource))]
public class TELROZOAudioLoader : MonoBehaviour {
	
    /// <summary>
    /// Cached singleton; set on first access through Instance and reused afterwards.
    /// </summary>
    static TELROZOAudioLoader _instance;
    public static TELROZOAudioLoader Instance {
        get {
            // Once the application is quitting, Instance returns null and never creates a new
            // object, so callers reached during shutdown must handle null.
            if (appclosing) {
                return null; // we were most likely called by a ~destructor during exit
            }
            
            if (null == _instance) {
                
                // Keeps the first loader found and destroys the game objects of all the others, so
                // only one survives.
                TELROZOAudioLoader[] audios = FindObjectsOfType<TELROZOAudioLoader>();
                if (null != audios && audios.Length > 0) {
                    _instance = audios[0];
                    for (int i = 1; i < audios.Length; i++) {
                        Destroy(audios[i].gameObject);
                    }
                }
                
                if (null == _instance) {
                    var go = new GameObject("TELROZOAudioLoader");
                    _instance = go.AddComponent<TELROZOAudioLoader>();
                }

                // Init runs only after _instance is assigned, so anything in Init that reads
                // Instance gets this object back instead of starting another search.
                _instance.Init(); // may cause recursive constructor loop with cache so it's after the null == _instance clause
            }
     
            return _instance;
        }
    }
    
    static int audio_sources = 4;
	public AudioSource[] audio;
	public AudioClip[] clips; //Make sure the music in this array has no spaces in the names and there are no duplicate names
	Dictionary<string,int> audio_clip_index;
    static float original_volume; //default master audio volume
    static IEnumerator fade; //the fade FadeAudio started last
    static bool appclosing = false;
    
    void OnApplicationQuit(){
        appclosing = true;
    }
	
	void Start () {
		// Reading Instance here may pick a different loader; this copy then removes itself before
		// it builds any index.
		if (Instance != this) {
			Destroy(gameObject);
			return;
			
		}
		if(null == audio_clip_index)
			BuildAudioClipIndex();
    
        // Captured once here; DoAudioFade fades back in to this value and caps every fade at it.
        original_volume = AudioListener.volume;
	}

    void BuildAudioClipIndex () {
        audio_clip_index = new Dictionary<string,int>();
        foreach (DBTypes.AUDIO audio_data in DB.AUDIO) {
            // Compares only the file name after the last slash with the clip name, so two clips
            // with the same name would collide.
            string clip_name = audio_data.path.Substring(audio_data.path.LastIndexOf("/")+1);
            for (int i = 0; i < clips.Length; i++) {
                if (clip_name == clips[i].name) {
                    // With duplicate names, the last matching clip wins.
                    audio_clip_index[audio_data.ID] = i;
                }
            }
        }
	}

	void Init () {
    //create several audio sources, in case we need to do more than one thing at once.	
		if(null == audio) {
            // Adds audio_sources (4) extra sources on top of the required one, so GetComponents
            // returns at least five.
            for (int i = 0; i < audio_sources; i++) {
               gameObject.AddComponent<AudioSource>(); 
            }
			audio = GetComponents<AudioSource>();
		}
		
		List<AudioClip> load_list = new List<AudioClip>();
        audio_clip_index = new Dictionary<string,int>();
        foreach (DBTypes.AUDIO audio_data in DB.AUDIO) {
            // Paths in DB.AUDIO are relative to Resources/Audio; entries whose clip fails to load
            // are skipped and get no index.
            AudioClip clip = Resources.Load<AudioClip>("Audio/" + audio_data.path);
            if (null == clip)
                continue;
            // The index is the clip's position in load_list, so it matches the clips array built
            // from that list.
            audio_clip_index[audio_data.ID] = load_list.Count;
            load_list.Add(clip);
        }
        // If nothing loaded, clips keeps whatever was set in the inspector while the index stays
        // empty.
        if (load_list.Count > 0) {
            clips = new AudioClip[load_list.Count];
            load_list.CopyTo(clips);
        }

		DontDestroyOnLoad(gameObject);
	}
	
	public AudioClip GetSelectedTrack (string name) {
		
		// Unknown names log a warning and give a null clip rather than throwing.
		if (!audio_clip_index.ContainsKey(name)) {
			Debug.LogWarning ("Audio clip was not found in the project:" + name);
			return null;		
		}
		
		return clips[audio_clip_index[name]];
		
	}
	
	DBTypes.AUDIO GetSettings(string name) {
		foreach (DBTypes.AUDIO audio in DB.AUDIO) {
            if (audio.ID == name)
                return audio;
        }
        
        Debug.LogWarning("Invalid audio clip key selected:"+name);
        return null;
	}
	
	public void Play (string index, int audio_source = 0) {
        StopPlaying (audio_source);
		audio[audio_source].clip = GetSelectedTrack(index);
		//--return if we have no music and no warnings
		if(null==clips) {
			Debug.Log("Play ok222222");
			return;
		}
		DBTypes.AUDIO settings = GetSettings(index);
		if (null == settings)
		    return;
        audio[audio_source].loop = settings.loop;
        
        // Clamps the stored setting itself into 0..1, so the DB entry is changed in place.
        if (settings.volume < 0) {
            settings.volume = 0;
        } else if (settings.volume > 1) {
            settings.volume = 1;
        }
        // Final volume is the SFX setting scaled by the clip's own volume, e.g. 0.8 * 0.5 = 0.4.
        audio[audio_source].volume = Inventory.SFXVolume*settings.volume;
		
        if (!settings.loop) {
           audio[audio_source].loop = false;
           audio[audio_source].PlayOneShot(audio[audio_source].clip);
        } else {
            // A looping clip with a positive RepeatRate is replayed as one-shots every RepeatRate
            // seconds instead of using the source's loop.
            if (settings.RepeatRate > 0) {
                StartCoroutine(PlayAgain(settings.RepeatRate, audio_source));
                return;
            }
               
            audio[audio_source].loop = true;
            audio[audio_source].Play ();
        }
	}
	
	IEnumerator PlayAgain (float delay, int audio_source = 0) {
	    AudioClip clip = audio[audio_source].clip;
	    
	    // Keeps repeating until StopPlaying sets the clip to null or Play sets another clip on the source.
	    while (null != clip && clip == audio[audio_source].clip) {
	        audio[audio_source].PlayOneShot(clip);
	        yield return new WaitForSeconds(delay);
	    }
	    
	    yield break;
	}
	
	public void StopPlaying (int audio_source = 0) {
		if (IsInvoking()) {
            CancelInvoke();
        }
		if (audio[audio_source].isPlaying) {
			if (IsInvoking()) {
				CancelInvoke();
			}
		    audio[audio_source].Stop ();
		}
        audio[audio_source].loop = false;
        // Clearing (or replacing) the clip also ends any PlayAgain coroutine running on this source.
        audio[audio_source].clip = null;
	}
	
	public static void FadeAudio (float fade_speed = 3.0f, bool fade_out = true) {
       // A new fade replaces one still running, so the two never pull the volume both ways.
       if (null != fade)
           Instance.StopCoroutine(fade);
       fade = Instance.DoAudioFade(fade_speed, fade_out);
       Instance.StartCoroutine(fade);
    }
    
    public IEnumerator DoAudioFade (float fade_speed = 3.0f, bool fade_out = true) {
        float target_volume = fade_out ? 0.0f : original_volume;
        float direction = fade_out ? -1 : 1; //either in our out
    
        // Exact comparison works because the clamps below snap the volume onto 0 or
        // original_volume.
        while (AudioListener.volume != target_volume) {
            // Example: at 60 fps with fade_speed 3, each frame moves the volume by about 0.05.
            AudioListener.volume += Time.deltaTime * fade_speed * direction;
            if (AudioListener.volume < 0)
                AudioListener.volume = 0;
            if (AudioListener.volume > original_volume)
                AudioListener.volume = original_volume;
                
            yield return new WaitForSeconds(0);        
        }
        
        // Fires exactly one event once the fade is done.
        if (fade_out)
            TELROZOEvents.OnAudioFadedOut();
        else
            TELROZOEvents.OnAudioFadedIn();
    }
}
