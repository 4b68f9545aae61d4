using UnityEngine;

/// <summary>
/// The scroll list of one set's ten items. A swipe moves one item and the list snaps to it;
/// displayItem is the position in view, within the set.
/// </summary>
public class ScrollSnap : MonoBehaviour
{
    public static ScrollSnap instance;

    public GameObject[] item;
    public int displayItem;
    /// <summary>
    /// Global index of the set's first item.
    /// </summary>
    public int itemStartIndex;
    public SkinSelect skinSelect;
    public RectTransform content;

    public float itemSpacing = 1080f;
    public float swipeThreshold = 100f;
    public float snapSpeed = 10f;

    private bool dragging;
    private float dragStartX;
    private float dragLastX;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            dragging = true;
            dragStartX = Input.mousePosition.x;
        }
        if (dragging && Input.GetMouseButton(0))
        {
            dragLastX = Input.mousePosition.x;
        }
        else if (dragging)
        {
            // On release a swipe to the left shows the next item, to the right the previous one.
            dragging = false;
            float dragDistance = dragLastX - dragStartX;
            if (dragDistance < -swipeThreshold)
            {
                displayItem = Mathf.Min(displayItem + 1, item.Length - 1);
            }
            else if (dragDistance > swipeThreshold)
            {
                displayItem = Mathf.Max(displayItem - 1, 0);
            }
        }

        Vector3 target = new Vector3(-displayItem * itemSpacing, content.localPosition.y, content.localPosition.z);
        content.localPosition = Vector3.Lerp(content.localPosition, target, Time.deltaTime * snapSpeed);
    }

    /// <summary>
    /// Puts each item's equipped skin on its picture and shows locked items as a dark silhouette,
    /// then refreshes the skin panel for the item in view.
    /// </summary>
    public void UpdateItemDisplay()
    {
        for (int i = 0; i < item.Length; i++)
        {
            ItemData data = GameData.items[itemStartIndex + i];
            ItemDisplay display = item[i].GetComponent<ItemDisplay>();
            display.SetSkin(data.skinIndex);
            foreach (Spine.Unity.SkeletonGraphic skelly in display.skellies)
            {
                skelly.color = data.lockValue == 2 ? Color.white : Color.black;
            }
        }
        UpdateSkinSelect();
    }

    public void UpdateSkinSelect()
    {
        skinSelect.UpdateSkinSlots(displayItem + itemStartIndex);
    }
}
