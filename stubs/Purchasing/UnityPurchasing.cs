// Stand-in for Unity's in-app purchasing (UnityEngine.Purchasing): a billing stand-in with no
// store behind it. It knows the products it is configured with and answers every purchase
// unpaid (PaymentDeclined); no purchase ever reaches ProcessPurchase from here.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public class ProductDefinition
    {
        public string id { get; private set; }

        public string storeSpecificId { get; private set; }

        public ProductType type { get; private set; }

        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }

        public bool availableToPurchase { get; internal set; }

        public string receipt { get; internal set; }

        public string transactionID { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public class ProductCollection
    {
        private readonly Dictionary<string, Product> products = new Dictionary<string, Product>();

        internal void Add(Product product)
        {
            products[product.definition.id] = product;
        }

        public Product WithID(string id)
        {
            Product product;
            products.TryGetValue(id, out product);
            return product;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);

        void ConfirmPendingPurchase(Product product);
    }

    public interface IExtensionProvider
    {
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            // The module is ignored and each call gives a new, empty builder, unlike Unity, which
            // builds its store from the modules passed in.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Answers the listener at once, before returning, and fails only on an empty product list,
        /// unlike Unity, which initializes asynchronously and fails with NoProductsAvailable when
        /// the store offers none of the products.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            StoreController controller = new StoreController(listener);
            foreach (ProductDefinition definition in builder.products)
            {
                // Every product is marked purchasable without any store being asked.
                controller.products.Add(new Product(definition) { availableToPurchase = true });
            }
            listener.OnInitialized(controller, controller);
        }

        private class StoreController : IStoreController, IExtensionProvider
        {
            private readonly IStoreListener listener;

            public ProductCollection products { get; private set; }

            public StoreController(IStoreListener listener)
            {
                this.listener = listener;
                products = new ProductCollection();
            }

            // No store takes the payment, so each purchase is answered as declined.
            public void InitiatePurchase(Product product)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            // No purchase is ever left pending here, so there is nothing to confirm.
            public void ConfirmPendingPurchase(Product product)
            {
            }
        }
    }
}
