// Stand-in for the engine's ad, store, analytics and web-request services.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    /// <summary>Ready once initialized; Show answers at once with TestResult (Finished unless a test changes it).</summary>
    public static class Advertisement
    {
        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }

        /// <summary>Stand-in extra, for tests only: the result every shown ad reports.</summary>
        public static ShowResult TestResult { get; set; } = ShowResult.Finished;

        /// <summary>
        /// Both arguments are ignored and the service is ready at once, while the real ad service
        /// initializes asynchronously.
        /// </summary>
        public static void Initialize(string gameId, bool testMode) { isInitialized = true; }

        /// <summary>
        /// placementId is ignored: every placement is ready as soon as Initialize has run.
        /// </summary>
        public static bool IsReady(string placementId) { return isInitialized; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = isInitialized ? TestResult : ShowResult.Failed;
            Debug.Log("Ad '" + placementId + "' shown: " + result);
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(result);
        }

        internal static void Reset()
        {
            isInitialized = false;
            TestResult = ShowResult.Finished;
        }
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id) { this.id = id; }
        public string id { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
    }

    public class ProductCollection
    {
        readonly List<Product> products;
        internal ProductCollection(List<Product> products) { this.products = products; }
        public Product WithID(string id) { return products.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        /// <summary>
        /// The product type is dropped, so consumables and non-consumables are treated alike.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new Product(new ProductDefinition(id)));
            return this;
        }
    }

    /// <summary>Stand-in extra, for tests only: makes the store pay.</summary>
    public static class StoreTestSettings
    {
        internal static bool payNext;

        /// <summary>The NEXT InitiatePurchase is paid (ProcessPurchase) instead of declined.</summary>
        public static void PayNextPurchase() { payNext = true; }

        internal static void Reset() { payNext = false; }
    }

    /// <summary>Initialize answers OnInitialized at once. The store answers unpaid: a purchase fails with PaymentDeclined.</summary>
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, new ProductCollection(new List<Product>(builder.products)));
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }
            public ProductCollection products { get; }

            public void InitiatePurchase(string productId)
            {
                Product product = products.WithID(productId);
                if (product == null)
                {
                    Debug.Log("Store: unknown product " + productId);
                    listener.OnPurchaseFailed(new Product(new ProductDefinition(productId)), PurchaseFailureReason.ProductUnavailable);
                }
                else if (StoreTestSettings.payNext)
                {
                    StoreTestSettings.payNext = false;
                    Debug.Log("Store: " + productId + " paid");
                    // The returned Pending or Complete is ignored, whereas the real store keeps a
                    // Pending purchase and delivers it again later.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    Debug.Log("Store: " + productId + " not paid (payment declined)");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }

            public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default(T); }

            /// <summary>Nothing to restore: calls back true at once.</summary>
            public void RestoreTransactions(Action<bool> callback)
            {
                Debug.Log("Store: nothing to restore");
                if (callback != null) callback(true);
            }
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

    /// <summary>Records every custom event (AnalyticsEvent.Sent) and logs it.</summary>
    public static class AnalyticsEvent
    {
        public static readonly List<(string name, IDictionary<string, object> data)> Sent = new List<(string name, IDictionary<string, object> data)>();

        /// <summary>
        /// This always reports Ok and keeps a reference to eventData; the real service can answer
        /// with limits such as TooManyItems or SizeLimitReached.
        /// </summary>
        public static AnalyticsResult Custom(string eventName, IDictionary<string, object> eventData = null)
        {
            Sent.Add((eventName, eventData));
            string data = eventData == null ? "{}" : "{" + string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value)) + "}";
            Debug.Log("Analytics event " + eventName + " " + data);
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>A real HTTP GET on a background task.</summary>
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        internal const int TimeoutSeconds = 10;
        /// <summary>
        /// Every request times out after TimeoutSeconds, while the engine's UnityWebRequest has no
        /// timeout unless one is set.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(TimeoutSeconds) };
        readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        volatile bool finished;

        public string url { get; set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone { get { return finished; } }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri }; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            op.task = Task.Run(() =>
            {
                try
                {
                    using (HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult())
                    {
                        responseCode = (long)response.StatusCode;
                        foreach (var h in response.Headers.Concat(response.Content.Headers))
                            headers[h.Key] = string.Join(", ", h.Value);
                        if (response.IsSuccessStatusCode) result = Result.Success;
                        else
                        {
                            result = Result.ProtocolError;
                            error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e)
                {
                    result = Result.ConnectionError;
                    error = e is HttpRequestException || e is TaskCanceledException ? "Cannot connect to destination host" : e.Message;
                }
                finally
                {
                    finished = true;
                    op.done = true;
                }
            });
            return op;
        }

        public string GetResponseHeader(string name) { return headers.TryGetValue(name, out string v) ? v : null; }

        /// <summary>
        /// This releases nothing; the engine's Dispose frees the request's native resources.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>Yield it in a coroutine: the coroutine resumes once the request is done (the frame waits for the answer).</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task task;

        internal override void WaitForCompletion()
        {
            if (task != null) task.Wait(TimeSpan.FromSeconds(UnityWebRequest.TimeoutSeconds + 1));
        }
    }
}
