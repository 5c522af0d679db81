using UnityEngine;

/// <summary>
/// Slides a panel between where it is laid out and hidden_offset away from there. onFinshSlideOut
/// is raised when a slide-out ends, so windows can close once they are out of sight.
/// </summary>
public class UIPanelSlide : MonoBehaviour
{
    public enum eSlideState { Hidden, SlidingIn, Stay, SlidingOut }

    public Vector3 hidden_offset = new Vector3(0f, -1500f, 0f);
    public float slide_time = 0.35f;
    // A panel that waits off screen until its first SlideIn.
    public bool start_hidden = false;

    public System.Action onFinshSlideOut;

    private Vector3 shown_position;
    private float elapsed;

    public eSlideState CurrentState { get; private set; }

    void Awake()
    {
        shown_position = transform.localPosition;
        CurrentState = start_hidden ? eSlideState.Hidden : eSlideState.Stay;
        if (start_hidden)
        {
            transform.localPosition = shown_position + hidden_offset;
        }
    }

    public void SlideIn()
    {
        gameObject.SetActive(true);
        transform.localPosition = shown_position + hidden_offset;
        elapsed = 0f;
        CurrentState = eSlideState.SlidingIn;
    }

    public void SlideOut()
    {
        elapsed = 0f;
        CurrentState = eSlideState.SlidingOut;
    }

    void Update()
    {
        if (CurrentState != eSlideState.SlidingIn && CurrentState != eSlideState.SlidingOut)
            return;

        elapsed += Time.deltaTime;
        float t = slide_time > 0f ? Mathf.Min(1f, elapsed / slide_time) : 1f;
        bool sliding_in = CurrentState == eSlideState.SlidingIn;
        Vector3 hidden_position = shown_position + hidden_offset;
        transform.localPosition = sliding_in ? Vector3.Lerp(hidden_position, shown_position, t) : Vector3.Lerp(shown_position, hidden_position, t);
        if (t < 1f)
            return;

        CurrentState = sliding_in ? eSlideState.Stay : eSlideState.Hidden;
        if (!sliding_in && null != onFinshSlideOut)
        {
            onFinshSlideOut();
        }
    }
}
