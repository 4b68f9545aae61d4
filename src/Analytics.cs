/*
 * Reports player actions to Unity Analytics. Every public method is a stateless one-line wrapper:
 * it builds a fresh parameter dictionary and passes it, with a fixed event name, to
 * AnalyticsEvent.Custom. Nothing is shared between calls, so the methods can be called in any
 * order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Sends the game's custom analytics events; each method sends one event carrying its
/// arguments.
/// </summary>
public class Analytics : MonoBehaviour
{
    public void GamesPlayed(string itemName)
    {
        // Here and in EndGame the item parameter holds the item's name. In ItemsSelected,
        // ItemsPurchased and SkinsPurchased it holds an item index instead, so the item key
        // carries both strings and numbers.
        AnalyticsEvent.Custom("games_played", new Dictionary<string, object> { { "item", itemName } });
    }

    public void EndGame(string itemName, int score)
    {
        AnalyticsEvent.Custom("end_game", new Dictionary<string, object> { { "item", itemName }, { "score", score } });
    }

    public void LevelsSelected(string level)
    {
        AnalyticsEvent.Custom("levels_selected", new Dictionary<string, object> { { "level", level } });
    }

    public void LevelsUnlocked(string level)
    {
        AnalyticsEvent.Custom("levels_unlocked", new Dictionary<string, object> { { "level", level } });
    }

    public void ItemsSelected(string level, int itemNum)
    {
        // The level is sent as a string, while the item is sent as its numeric index.
        AnalyticsEvent.Custom("items_selected", new Dictionary<string, object> { { "level", level }, { "item", itemNum } });
    }

    public void ItemsPurchased(string level, int itemNum)
    {
        AnalyticsEvent.Custom("items_purchased", new Dictionary<string, object> { { "level", level }, { "item", itemNum } });
    }

    public void SkinsPurchased(string level, int itemNum, int skinNum)
    {
        AnalyticsEvent.Custom("skins_purchased", new Dictionary<string, object> { { "level", level }, { "item", itemNum }, { "skin", skinNum } });
    }

    public void MusicToggle(bool enabled)
    {
        AnalyticsEvent.Custom("music_toggle", new Dictionary<string, object> { { "enabled", enabled } });
    }

    public void SoundToggle(bool enabled)
    {
        AnalyticsEvent.Custom("sound_toggle", new Dictionary<string, object> { { "enabled", enabled } });
    }

    public void ShopOpened()
    {
        // The event is sent with no parameters, so only its name is recorded.
        AnalyticsEvent.Custom("shop_opened", new Dictionary<string, object>());
    }

    public void DailyChestChosen(int chestNum)
    {
        AnalyticsEvent.Custom("daily_chest_chosen", new Dictionary<string, object> { { "chest", chestNum } });
    }
}
