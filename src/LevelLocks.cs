/*
 * Changes entries of GameData.lvlLocks and saves after each change; UnlockLevelLocks sets every
 * entry to 2.
 */
using UnityEngine;

public class LevelLocks : MonoBehaviour
{
    public void ChangeLevelLock(int levelNum, int newLock)
    {
        // An out-of-range level index or lock value returns without writing or saving.
        if (levelNum < 0 || levelNum >= GameData.NUM_LVLS || newLock < 0 || newLock > 2)
        {
            return;
        }

        GameData.lvlLocks[levelNum] = newLock;
        GameData.SaveLvlData();
    }

    public void UnlockLevelLocks()
    {
        for (int i = 0; i < GameData.lvlLocks.Length; i++)
        {
            GameData.lvlLocks[i] = 2;
        }
        GameData.SaveLvlData();
    }
}
