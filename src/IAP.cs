/*
 * Sells gem packs through Unity IAP. Start registers every productIds entry as a consumable and
 * begins initialization, and the store later calls OnInitialized with the controller and
 * extensions. BuyProduct and RestorePurchases depend on that call having happened: until then they
 * only log and return. A purchase goes out through InitiatePurchase, and the store reports it back
 * through ProcessPurchase or OnPurchaseFailed.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sells the three gem packs through the store. Gems are added only when the store reports a
/// completed purchase.
/// </summary>
public class IAP : MonoBehaviour, IStoreListener
{
    public GemCurrency gemCurrency;

    /// <summary>
    /// To add a pack, add its id here and its gem count at the same index of gemAmounts; the three
    /// button methods reach only indices 0 to 2.
    /// </summary>
    public string[] productIds = { "gems_0", "gems_1", "gems_2" };
    /// <summary>
    /// Gems per pack, paired by index with productIds.
    /// </summary>
    public int[] gemAmounts = { 50, 275, 600 };

    private IStoreController storeController;
    private IExtensionProvider storeExtensions;

    void Start()
    {
        if (storeController == null)
        {
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (string productId in productIds)
            {
                builder.AddProduct(productId, ProductType.Consumable);
            }
            UnityPurchasing.Initialize(this, builder);
        }
    }

    public void PurchaseGemOption0()
    {
        BuyProduct(productIds[0]);
    }

    public void PurchaseGemOption1()
    {
        BuyProduct(productIds[1]);
    }

    public void PurchaseGemOption2()
    {
        BuyProduct(productIds[2]);
    }

    private void BuyProduct(string productId)
    {
        if (storeController == null)
        {
            Debug.Log("Purchase failed: store not initialized");
            return;
        }
        storeController.InitiatePurchase(productId);
    }

    public void RestorePurchases()
    {
        if (storeExtensions == null)
        {
            Debug.Log("Restore failed: store not initialized");
            return;
        }
        // RestoreTransactions comes from the Apple store extension, and its callback only logs the
        // result.
        storeExtensions.GetExtension<IAppleExtensions>().RestoreTransactions(result =>
        {
            Debug.Log("Restore purchases finished: " + result);
        });
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        storeExtensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Store initialization failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // With the default lists, "gems_1" gives index 1 and therefore 275 gems; an id that is not
        // in the list gives -1 and credits nothing.
        int pack = System.Array.IndexOf(productIds, args.purchasedProduct.definition.id);
        if (pack >= 0)
        {
            gemCurrency.AddGems(gemAmounts[pack]);
            // Flushes PlayerPrefs at once so the credited gems are written to disk straight away.
            PlayerPrefs.Save();
        }
        else
        {
            Debug.Log("Unknown product: " + args.purchasedProduct.definition.id);
        }
        // Complete is returned for unknown products too, so the store treats every delivered
        // transaction as finished and does not send it again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("Purchase of " + product.definition.id + " failed: " + failureReason);
    }
}
