using UnityEngine;
using Spine.Unity;

/// <summary>
/// One item's picture in the item select list: its skeletons all wear the same skin.
/// </summary>
public class ItemDisplay : MonoBehaviour
{
    public SkeletonGraphic[] skellies;
    /// <summary>
    /// Global item index, used to look up the item's skins.
    /// </summary>
    public int itemIndex;

    public void SetSkin(int skinIndex)
    {
        string skinName = GameManager.instance.skinData.itemSkins[itemIndex].skins[skinIndex].skinName;
        foreach (SkeletonGraphic skelly in skellies)
        {
            skelly.Skeleton.SetSkin(skinName);
        }
    }
}
