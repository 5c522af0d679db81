// Stands in for MBS's screen fader: fades a screen cover over a number of frames, then calls
// onFadedIn (cover gone) or onFadedOut (screen covered). It starts covered; with fade_in_on_start
// it fades in from Start (the game scenes' start waits for onFadedIn), unless a fade was already
// asked for before Start ran.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MBS
{
    public class mbsScreenFader : MonoBehaviour
    {
        public bool fade_in_on_start = true;
        const int FadeFrames = 30;

        public Action onFadedIn;
        public Action onFadedOut;

        [NonSerialized] float cover = 1f;   // 1 = covered, 0 = clear
        [NonSerialized] int direction;      // -1 fading in, +1 fading out, 0 idle
        [NonSerialized] bool requested;

        void Start()
        {
            if (fade_in_on_start && !requested) FadeIn();
        }

        public void FadeIn() { direction = -1; requested = true; }
        public void FadeOut() { direction = 1; requested = true; }

        void Update()
        {
            if (direction == 0) return;
            cover = Mathf.Clamp01(cover + direction / (float)FadeFrames);
            Graphic g = GetComponent<Graphic>();
            if (g != null) { Color c = g.color; c.a = cover; g.color = c; }
            if (cover > 0f && cover < 1f) return;
            bool faded_in = direction < 0;
            direction = 0;
            if (faded_in) onFadedIn?.Invoke();
            else onFadedOut?.Invoke();
        }
    }
}
