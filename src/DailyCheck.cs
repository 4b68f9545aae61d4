using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Asks the time server for the current time and turns the main menu's daily reward on once a day
/// has passed since the last claim. The claim time is kept in PlayerPrefs, in UTC.
/// </summary>
public class DailyCheck : MonoBehaviour
{
    public MainMenu mainMenu;
    public string timeServerUrl;
    public int hoursBetweenRewards = 24;

    private bool hasTime;
    private bool failed;
    private DateTime serverTime;
    private float serverTimeReceivedAt;

    void Start()
    {
        StartCoroutine(CheckTime());
    }

    void Update()
    {
        // Keeps the countdown current and turns the reward on when the wait is over; after a
        // failure it keeps saying so (a language switch writes the loading text again).
        if (hasTime)
        {
            UpdateDailyReward();
        }
        else if (failed)
        {
            mainMenu.ConnectionFailed();
        }
    }

    /// <summary>
    /// Any answer that carries the standard Date header gives the time. No answer leaves the
    /// reward off and tells the menu the connection failed.
    /// </summary>
    IEnumerator CheckTime()
    {
        using (UnityWebRequest request = UnityWebRequest.Get(timeServerUrl))
        {
            yield return request.SendWebRequest();

            string date = request.result == UnityWebRequest.Result.ConnectionError ? null : request.GetResponseHeader("Date");
            DateTimeOffset parsed;
            if (string.IsNullOrEmpty(date) || !DateTimeOffset.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out parsed))
            {
                Debug.Log("Time server not reached: " + request.error);
                GameManager.instance.serverConnected = false;
                failed = true;
                mainMenu.ConnectionFailed();
                yield break;
            }

            GameManager.instance.serverConnected = true;
            serverTime = parsed.UtcDateTime;
            serverTimeReceivedAt = Time.time;
            hasTime = true;
            UpdateDailyReward();
        }
    }

    private DateTime Now()
    {
        return serverTime.AddSeconds(Time.time - serverTimeReceivedAt);
    }

    private void UpdateDailyReward()
    {
        // A player who never claimed gets the reward straight away.
        if (!PlayerPrefs.HasKey("DailyRewardTime"))
        {
            mainMenu.TurnOnDailyReward();
            return;
        }

        DateTime next = DateTime.Parse(PlayerPrefs.GetString("DailyRewardTime"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
            .AddHours(hoursBetweenRewards);
        TimeSpan left = next - Now();
        if (left <= TimeSpan.Zero)
        {
            mainMenu.TurnOnDailyReward();
        }
        else
        {
            mainMenu.TurnOffDailyReward();
            mainMenu.UpdateDailyGameCountdown((int)left.TotalHours, left.Minutes);
        }
    }

    /// <summary>
    /// Records a claim at the server's current time, so the reward turns off until a day later.
    /// </summary>
    public void SetNewTime()
    {
        if (!hasTime)
            return;
        PlayerPrefs.SetString("DailyRewardTime", Now().ToString("o", CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
        UpdateDailyReward();
    }
}
