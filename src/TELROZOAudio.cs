/*
 * Wraps an AudioSource. Init copies the stored volume and loop onto the source, then assigns the
 * clip and plays or stops it by auto_play. PlayClipImmediately swaps in a new clip at runtime.
 */
using UnityEngine;

public class TELROZOAudio : MonoBehaviour
{
	[SerializeField]
	public eTELROZOAudioChannels channel;

	public AudioSource source;

	[SerializeField]
	public AudioClip clip;

	[SerializeField]
	public bool auto_play;

	[SerializeField]
	public bool loop;

	[SerializeField]
	public float volume = .5f;

	[SerializeField]
	private float starting_vol;

	// Use this for initialization
	public void Init()
	{
		if (null == source) {
			
			return;
		}
		source.volume = volume;
		source.loop = loop;

		if (null == clip) {
			return;
		}

		source.clip = clip;
		if (auto_play) {
			source.Play ();
		} else {
			source.Stop ();
		}

	}

	private void Play()
	{
		source.clip = clip;
		source.Play();
	}

	public void PlayClipImmediately (AudioClip clip_, float volume = -1, bool repeat_performance = true)
	{
		// A negative volume keeps the stored volume. Any value of zero or more replaces it for
		// later calls too.
		if (volume >= 0) {
			this.volume = volume;
		}
		source.volume = this.volume;

		if (null != clip_) {
			// The clip is replaced and restarted when none is held, when the names differ, or when
			// repeat_performance is true. With repeat_performance false and the same name, only
			// the volume changes.
			if (null == clip || (null != clip && clip.name != clip_.name || repeat_performance)) {
				clip = clip_;
				Play ();
			}
		}
	}
}
