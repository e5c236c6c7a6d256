using UnityEngine;

namespace game
{
    /// <summary>
    /// Easing curves from 'from' at t = 0 to 'to' at t = 1. Callers clamp t.
    /// </summary>
    public static class Tween
    {
        public static float EaseOutSine(float from, float to, float t)
        {
            return from + (to - from) * Mathf.Sin(t * Mathf.PI * 0.5f);
        }

        public static float EaseInOutSine(float from, float to, float t)
        {
            return from + (to - from) * 0.5f * (1.0f - Mathf.Cos(t * Mathf.PI));
        }

        public static float EaseInCubic(float from, float to, float t)
        {
            return from + (to - from) * t * t * t;
        }
    }
}
