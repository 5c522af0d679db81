/*
 * Slides a Transform along x toward a target in a coroutine, ramping its speed up and stopping
 * once it reaches or passes the target. The public MoveToLocation overloads run the private mover
 * on the shared GKSTween instance, wait for it to finish, then call an optional callback. The
 * callback receives nothing, an eAnimationState or a GAME.GameState, depending on the overload.
 * Instance creates the host object that runs these coroutines.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GKSTween : MonoBehaviour {
    public static System.Collections.IEnumerator MoveToLocation(
        Transform source,
        Vector3 target_pos,
        float speed,
        bool off_screen = false
        , System.Action OnComplete = null
        , bool accelerate = true
    )
    {
        yield return GKSTween.Instance.StartCoroutine(__MoveToLocation(source, target_pos, speed, off_screen: off_screen, accelerate: false));

        if (OnComplete != null)
            OnComplete();
    }

    public static System.Collections.IEnumerator MoveToLocation(
         Transform source,
         Vector3 target_pos,
         eAnimationState data,
         float speed,
         bool off_screen = false
         , System.Action<eAnimationState> OnCompleteEvent = null
     ) {
        yield return GKSTween.Instance.StartCoroutine(__MoveToLocation(source, target_pos, speed, off_screen: off_screen));

        if (OnCompleteEvent != null)
            OnCompleteEvent(data);
    }

    public static System.Collections.IEnumerator MoveToLocation(
        Transform source,
        Vector3 target_pos,
        GAME.GameState data,
        float speed,
        bool off_screen = false
        , System.Action<GAME.GameState> OnCompleteEvent = null
    )
    {
        yield return GKSTween.Instance.StartCoroutine(__MoveToLocation(source, target_pos, speed, off_screen: off_screen));

        if (OnCompleteEvent != null)
            OnCompleteEvent(data);
    }

    /// <summary>
    /// Only x changes. The speed argument is multiplied by 60, and the speed grows by 45 each
    /// frame, so a speed of 5 caps at 300 and reaches it on the seventh frame. With accelerate
    /// false, it starts at the cap.
    /// </summary>
    private static IEnumerator __MoveToLocation(Transform source, Vector3 target_pos, float m_walkSpeedMax = 5f, bool off_screen = false, bool accelerate = true)
    {
        m_walkSpeedMax *= 60f;

        bool m_walking = true;
        float m_acceleration = 45f;

        float m_walkSpeed = 0;

        // Direction is chosen once, from which side of the object the target lies.
        float dir = (target_pos.x < source.position.x) ? -1 : 1;

        do
        {
            if (m_walking)
            {
                m_walkSpeed += m_acceleration;
                if (m_walkSpeed > m_walkSpeedMax || !accelerate)
                {
                    m_walkSpeed = m_walkSpeedMax;
                }
            }
            else
            {
                m_walkSpeed = 0;
            }

            source.position += new Vector3(dir * m_walkSpeed * Time.deltaTime, 0, 0);

            // With off_screen the target x is ignored, and the move ends at the left limit from
            // DB.GAMEDATA[0].
            if (off_screen)
            {
                if (source.position.x <= DB.GAMEDATA[0].EnemyOffScreenLeft)
                {
                    m_walking = false;
                }
            }
            else if ((source.position.x >= target_pos.x && dir > 0) || (source.position.x <= target_pos.x && dir < 0))
            {
                // The position is not clamped, so the last step can pass the target. The next pass
                // sets speed to 0, moves nothing and ends the loop after one more frame.
                m_walking = false;
            }

            yield return new WaitForEndOfFrame();
        }
        while (m_walkSpeed > 0);
    }

    private static GKSTween _instance;
    public static GKSTween Instance
    {
        get
        {
            // On first access, every existing GKSTween object in the scene is destroyed and a
            // fresh one is created and cached.
            if (null == _instance)
            {
                GKSTween[] _instances = FindObjectsOfType<GKSTween>();
                if(_instances != null)
                {
                    foreach(GKSTween _t in _instances)
                    {
                        Destroy(_t.gameObject);
                    }
                }

                GameObject go = new GameObject("GKSTween");

                _instance = go.AddComponent<GKSTween>();
            }

            return _instance;
        }
    }
}
