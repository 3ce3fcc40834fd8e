// Stand-in for Unity IAP (UnityEngine.Purchasing), the in-app billing SDK: only the members that
// PurchaseManager calls or implements. The store initializes, and every purchase fails as unpaid
// (OnPurchaseFailed with PaymentDeclined). Nothing here ever completes a purchase, and there is no
// setting, switch or key that would.
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public class ProductDefinition
    {
        public string id { get; private set; }

        internal ProductDefinition(string id)
        {
            this.id = id;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }

        internal Product(string id)
        {
            definition = new ProductDefinition(id);
        }
    }

    /// <summary>
    /// Only a completed purchase would carry one; the stand-in never makes one.
    /// </summary>
    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        private PurchaseEventArgs()
        {
        }
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class StandardPurchasingModule
    {
        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Initializes at once and hands the listener a store that declines every purchase.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            listener.OnInitialized(new DecliningStore(listener), new NoExtensions());
        }

        private class NoExtensions : IExtensionProvider
        {
        }

        private class DecliningStore : IStoreController
        {
            private readonly IStoreListener listener;

            public DecliningStore(IStoreListener listener)
            {
                this.listener = listener;
            }

            public void InitiatePurchase(string productId)
            {
                listener.OnPurchaseFailed(new Product(productId), PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
