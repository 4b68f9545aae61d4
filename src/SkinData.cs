/// <summary>
/// What can be paid or needed to unlock a skin. Stars are a threshold on the item's own stars,
/// coins and gems are spent.
/// </summary>
public enum PurchaseRequirement
{
    Coins,
    Gems,
    Stars
}

[System.Serializable]
public class RequirementAmount
{
    public PurchaseRequirement purchaseRequirement;
    public int amount;
}

[System.Serializable]
public class Skin
{
    /// <summary>
    /// The skin's name in the item's skeleton data.
    /// </summary>
    public string skinName;
    public RequirementAmount[] purchaseRequirements;
}

[System.Serializable]
public class ItemSkins
{
    public Skin[] skins;
}

/// <summary>
/// The skins of all 20 items, indexed by global item index. Skin 0 is free, skin 1 is the gold
/// skin that gets the gold trail, and item 0's last skin is shown to testers only.
/// </summary>
[System.Serializable]
public class SkinData
{
    public ItemSkins[] itemSkins = CreateItemSkins();

    private static ItemSkins[] CreateItemSkins()
    {
        ItemSkins[] itemSkins = new ItemSkins[GameData.NUM_ITEMS];
        for (int i = 0; i < itemSkins.Length; i++)
        {
            itemSkins[i] = new ItemSkins();
            itemSkins[i].skins = new Skin[]
            {
                NewSkin("Default"),
                NewSkin("Gold", PurchaseRequirement.Stars, 3, PurchaseRequirement.Gems, 30),
                NewSkin("Night", PurchaseRequirement.Stars, 1, PurchaseRequirement.Coins, 400),
            };
        }
        itemSkins[0].skins = new Skin[]
        {
            itemSkins[0].skins[0], itemSkins[0].skins[1], itemSkins[0].skins[2], NewSkin("Tester")
        };
        return itemSkins;
    }

    /// <summary>
    /// Each requirement is given as a type followed by its amount.
    /// </summary>
    private static Skin NewSkin(string skinName, params object[] requirements)
    {
        Skin skin = new Skin();
        skin.skinName = skinName;
        skin.purchaseRequirements = new RequirementAmount[requirements.Length / 2];
        for (int i = 0; i < skin.purchaseRequirements.Length; i++)
        {
            skin.purchaseRequirements[i] = new RequirementAmount();
            skin.purchaseRequirements[i].purchaseRequirement = (PurchaseRequirement)requirements[i * 2];
            skin.purchaseRequirements[i].amount = (int)requirements[i * 2 + 1];
        }
        return skin;
    }
}
