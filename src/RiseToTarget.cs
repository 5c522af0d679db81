using UnityEngine;

/// <summary>
/// Floating text or item: moves from where it was placed to target_pos in time_to_target seconds,
/// shrinking from starting_scale to its normal size, then removes itself.
/// </summary>
public class RiseToTarget : MonoBehaviour
{
    public Vector2 target_pos;
    public float time_to_target = 1f;
    public float starting_scale = 1f;

    private RectTransform rect;
    private Vector2 start_pos;
    private Vector3 end_scale;
    private float elapsed;

    void Start()
    {
        rect = GetComponent<RectTransform>();
        start_pos = rect.anchoredPosition;
        end_scale = transform.localScale;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = time_to_target > 0f ? Mathf.Min(1f, elapsed / time_to_target) : 1f;
        rect.anchoredPosition = Vector2.Lerp(start_pos, target_pos, t);
        transform.localScale = end_scale * Mathf.Lerp(starting_scale, 1f, t);
        if (t >= 1f)
        {
            Destroy(gameObject);
        }
    }
}
