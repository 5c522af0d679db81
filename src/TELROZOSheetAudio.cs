using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class TELROZOSheetAudio : MonoBehaviour, IPointerClickHandler
{
    /// <summary> Init through editor </summary>
    public string clip_id;

    /// <summary> INit through editor </summary>
    public bool can_play = true;
    
    /// <summary> POint to binne pointer event was called. If can_play is true, the audio will play </summary>
    /// <param name="data"> PointerEventData List, we use only one </param>
    public void OnPointerClick(PointerEventData data)
    {
        // can_play lets the component stay on the object while its click sound is muted.
        if (can_play)
        {
            TELROZOAudioLoader.Instance.Play(clip_id, 0);
        }
    }
}
