/*
 * Writes item lock values into GameData and saves them once after all changes. DemoItemLocks
 * applies a fixed value to items 0 to 19. UnlockItemLocks sets every item to 2 and refreshes the
 * unlock count shown by the active select scene's display component.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ItemLocks : MonoBehaviour
{
    public ItemTextDis0 itemTextDis0;
    public ItemTextDis1 itemTextDis1;

    public void DemoItemLocks()
    {
        // Only items 0 to 19 are set; any item at a higher index keeps its current value.
        GameData.SetItemLockValue(0, 2);
        GameData.SetItemLockValue(1, 2);
        GameData.SetItemLockValue(2, 2);
        GameData.SetItemLockValue(3, 2);
        GameData.SetItemLockValue(4, 2);
        GameData.SetItemLockValue(5, 2);
        GameData.SetItemLockValue(6, 2);
        GameData.SetItemLockValue(7, 2);
        GameData.SetItemLockValue(8, 2);
        GameData.SetItemLockValue(9, 1);
        GameData.SetItemLockValue(10, 2);
        GameData.SetItemLockValue(11, 1);
        GameData.SetItemLockValue(12, 0);
        GameData.SetItemLockValue(13, 0);
        GameData.SetItemLockValue(14, 0);
        GameData.SetItemLockValue(15, 0);
        GameData.SetItemLockValue(16, 0);
        GameData.SetItemLockValue(17, 0);
        GameData.SetItemLockValue(18, 0);
        GameData.SetItemLockValue(19, 0);
        GameData.SaveItemData();
    }

    public void UnlockItemLocks()
    {
        // Unlocks every item, then refreshes the unlock counter in the matching select scene
        // before saving.
        for (int i = 0; i < GameData.NUM_ITEMS; i++)
        {
            GameData.SetItemLockValue(i, 2);
        }
        
        // Only the display matching the active scene is refreshed; in any other scene the locks
        // still change and are saved.
        if (SceneManager.GetActiveScene().name == "ItemSelect_0")
        {
            itemTextDis0.UnlockAmountUpdate();
        }
        if (SceneManager.GetActiveScene().name == "ItemSelect_1")
        {
            itemTextDis1.UnlockAmountUpdate();
        }
        GameData.SaveItemData();
    }
}
