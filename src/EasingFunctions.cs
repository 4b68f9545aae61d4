using UnityEngine;

/// <summary>
/// Standard easing curves. Each takes a progress value from 0 to 1 and returns the eased value,
/// 0 at the start and 1 at the end.
/// </summary>
public static class EasingFunctions
{
    /// <summary>
    /// Overshoots past 1 near the end and settles back, peaking at about 1.1.
    /// </summary>
    public static float EaseOutBack(float x)
    {
        const float c1 = 1.70158f;
        const float c3 = c1 + 1f;
        return 1f + c3 * Mathf.Pow(x - 1f, 3) + c1 * Mathf.Pow(x - 1f, 2);
    }

    public static float EaseOutQuad(float x)
    {
        return 1f - (1f - x) * (1f - x);
    }

    public static float EaseInOutCubic(float x)
    {
        return x < 0.5f ? 4f * x * x * x : 1f - Mathf.Pow(-2f * x + 2f, 3) / 2f;
    }

    public static float EaseInQuad(float x)
    {
        return x * x;
    }
}
