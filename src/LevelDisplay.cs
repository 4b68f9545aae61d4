/*
 * Shows level 1's lock state and star price on the level select screen. Start copies LevelSelect's
 * Level1StarCost into the star label. UpdateLVL1Dis turns on one of three objects to match
 * GameData.lvlLocks[1], and LevelSelect calls it on start and again after a purchase.
 */
using UnityEngine;
using TMPro;

public class LevelDisplay : MonoBehaviour
{
    public LevelLocks levelLocks;
    public LevelSelect levelSelect;

    [System.Serializable]
    public class Level1LockDis
    {
        public GameObject locked;
        public GameObject purchasable;
        public GameObject unlocked;
    }
    public Level1LockDis level1LockDis;

    [System.Serializable]
    public class LevelStarDis
    {
        public GameObject level1;
    }
    public LevelStarDis levelStarDis;
    private TextMeshProUGUI level1StarText;

    // Start is called before the first frame update
    void Start()
    {
        level1StarText = levelStarDis.level1.GetComponent<TextMeshProUGUI>();

        // Reading the price from LevelSelect keeps the label equal to the amount OnLevel1Click
        // charges.
        level1StarText.text = levelSelect.levelStarCost.Level1StarCost.ToString();
    }

    public void UpdateLVL1Dis()
    {
        // 0 is locked, 1 purchasable, 2 unlocked. Each case changes objects only when its target
        // is inactive, so a repeated call with the same value does nothing.
        switch (GameData.lvlLocks[1])
        {
            case 0:
                if (level1LockDis.locked.activeSelf == false)
                {
                    level1LockDis.locked.SetActive(true);
                    level1LockDis.purchasable.SetActive(false);
                    level1LockDis.unlocked.SetActive(false);
                }
                break;
            case 1:
                if (level1LockDis.purchasable.activeSelf == false)
                {
                    level1LockDis.locked.SetActive(false);
                    level1LockDis.purchasable.SetActive(true);
                    level1LockDis.unlocked.SetActive(false);
                }
                break;
            case 2:
                if (level1LockDis.unlocked.activeSelf == false)
                {
                    level1LockDis.locked.SetActive(false);
                    level1LockDis.purchasable.SetActive(false);
                    level1LockDis.unlocked.SetActive(true);
                }
                break;
            default:
                Debug.Log("Error: Level 1 lock outside 0-2 range");
                break;
        }
    }
}
