using System;
using UnityEngine;

/// <summary>
/// Holds the daily level unlock time and the coin boost end, read back from the "Y/M/D/h/m/s"
/// strings GameManager saves on pause and quit.
/// </summary>
public class TimeManager : MonoBehaviour
{
    public static TimeManager instance;

    public DateTime dailyLevelUnlockTime;
    public DateTime boostEnd;

    void Awake()
    {
        instance = this;
        dailyLevelUnlockTime = LoadTime("DailyLevelUnlockTime");
        boostEnd = LoadTime("BoostEnd");
    }

    /// <summary>
    /// A missing or unreadable entry gives DateTime.MinValue.
    /// </summary>
    private static DateTime LoadTime(string key)
    {
        string[] parts = PlayerPrefs.GetString(key, string.Empty).Split('/');
        if (parts.Length != 6)
            return DateTime.MinValue;
        try
        {
            return new DateTime(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]),
                int.Parse(parts[3]), int.Parse(parts[4]), int.Parse(parts[5]));
        }
        catch
        {
            Debug.Log("Failed to load time " + key);
            return DateTime.MinValue;
        }
    }
}
