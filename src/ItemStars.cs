/*
 * Turns a run score into 0 to 3 stars for an item and credits only improvements. StarCalculator
 * uses level1StarReq thresholds for indices below ITEMS_PER_LEVEL and level2StarReq for the rest
 * below NUM_ITEMS. AddStars compares the result with the item's stored stars, adds the difference
 * to starCurrency and saves.
 */
using UnityEngine;

public class ItemStars : MonoBehaviour
{
    public StarCurrency starCurrency; 
    /// <summary>
    /// Two serializable classes give each level its own set of thresholds; their defaults are
    /// identical.
    /// </summary>
    [System.Serializable] 
    public class Level1StarReq
    {
        public int star1Min = 3;
        public int star2Min = 6;
        public int star3Min = 10;
    }

    [System.Serializable]
    public class Level2StarReq
    {
        public int star1Min = 3;
        public int star2Min = 6;
        public int star3Min = 10;
    }

    public Level1StarReq level1StarReq;
    public Level2StarReq level2StarReq;

    /// <summary>
    /// For example, a stored 1 and a new 3 add 2 to starCurrency and store 3. An equal or lower
    /// amount changes nothing, so repeating a score earns no stars.
    /// </summary>
    public void AddStars(int itemNum, int starAmount)
    {
        
        int currentNumStars = GameData.items[itemNum].stars;

        if (starAmount > currentNumStars) // only add difference between star amount currently in item vs new amount gained
        {
            int difference = starAmount - currentNumStars;
            starCurrency.AddStars(difference);
            GameData.SetItemStars(itemNum, starAmount);
            GameData.SaveItemData();
        }
    }

    /// <summary>
    /// Thresholds are inclusive and checked from the top, so with the defaults a score of 6 gives 2
    /// stars and a score of 2 gives none. An index at or above NUM_ITEMS is ignored.
    /// </summary>
    public void StarCalculator(int itemNum, int score)
    {
        if (itemNum < GameData.ITEMS_PER_LEVEL)
        {
            if (score >= level1StarReq.star3Min)
            {
                AddStars(itemNum, 3);
            }
            else if (score >= level1StarReq.star2Min)
            {
                AddStars(itemNum, 2);
            }
            else if (score >= level1StarReq.star1Min)
            {
                AddStars(itemNum, 1);
            }
            else
            {
                Debug.Log("No stars gained for item: " + itemNum);
            }
        }
        
        else if (itemNum < GameData.NUM_ITEMS)
        {
            if (score >= level2StarReq.star3Min)
            {
                AddStars(itemNum, 3);
            }
            else if (score >= level2StarReq.star2Min)
            {
                AddStars(itemNum, 2);
            }
            else if (score >= level2StarReq.star1Min)
            {
                AddStars(itemNum, 1);
            }
            else
            {
                Debug.Log("No stars gained for item: " + itemNum);
            }
        }
    }
}
