// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service: every purchase fails as unpaid and restore finds nothing, unless a test pays for a product with BillingService.SetPaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
    }

    public interface IPurchasingModule
    {
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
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
        public bool hasReceipt { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    /// <summary>
    /// This stub's args have no purchasedProduct, unlike Unity's, so ProcessPurchase cannot learn
    /// which product was bought.
    /// </summary>
    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs()
        {
        }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // The type is dropped here; Unity's ProductDefinition keeps it.
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            BillingService store = new BillingService(listener);
            foreach (ProductDefinition definition in builder.products)
            {
                store.products.all.Add(new Product(definition) { hasReceipt = BillingService.IsPaid(definition.id) });
            }
            // The listener hears OnInitialized before Initialize returns; in Unity IAP
            // initialization is asynchronous and this callback comes later.
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>
    /// The store account: nothing is paid for. A test's own call to SetPaid makes a product paid, so its
    /// purchase succeeds and restore finds it; Clear forgets them.
    /// </summary>
    public class BillingService : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private static readonly HashSet<string> paid = new HashSet<string>();

        public static void SetPaid(string productId)
        {
            paid.Add(productId);
        }

        public static void Clear()
        {
            paid.Clear();
        }

        internal static bool IsPaid(string productId)
        {
            return paid.Contains(productId);
        }

        private readonly IStoreListener listener;
        internal readonly ProductCollection products = new ProductCollection();

        internal BillingService(IStoreListener listener)
        {
            this.listener = listener;
        }

        ProductCollection IStoreController.products { get { return products; } }

        public void InitiatePurchase(Product product)
        {
            // The outcome reaches the listener before InitiatePurchase returns, while Unity
            // reports it later from the store; an unpaid product always fails as PaymentDeclined.
            if (!IsPaid(product.definition.id))
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            product.hasReceipt = true;
            listener.ProcessPurchase(new PurchaseEventArgs());
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        // Paid products come back through ProcessPurchase, then the restore reports it ran.
        public void RestoreTransactions(Action<bool> callback)
        {
            foreach (Product product in products.all)
            {
                if (IsPaid(product.definition.id))
                {
                    product.hasReceipt = true;
                    listener.ProcessPurchase(new PurchaseEventArgs());
                }
            }
            callback(true);
        }
    }
}
