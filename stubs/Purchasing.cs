// Stand-in for Unity IAP (UnityEngine.Purchasing): the store knows the builder's products, every purchase ends unpaid (`[store] …`), restore finds nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum InitializationFailureReason { }

    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        /// <summary>
        /// The module argument is ignored, and each call returns a new, empty builder.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public readonly string id;
        public readonly ProductType type;

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public readonly decimal localizedPrice;

        public ProductMetadata(decimal localizedPrice)
        {
            this.localizedPrice = localizedPrice;
        }
    }

    public class Product
    {
        public readonly ProductDefinition definition;
        /// <summary>
        /// Every product reports a localized price of 0.99 here, whatever a real store would
        /// charge.
        /// </summary>
        public readonly ProductMetadata metadata = new ProductMetadata(0.99m);
        public readonly bool availableToPurchase = true;

        public Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        readonly List<Product> all = new List<Product>();

        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (ProductDefinition d in definitions)
            {
                all.Add(new Product(d));
            }
        }

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public readonly Product purchasedProduct;

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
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

    public static class UnityPurchasing
    {
        // Set only by tests: purchases are then approved and reach ProcessPurchase.
        public static bool ApproveForTests;

        // The store answers OnInitialized at once with the builder's products.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store(listener, builder.products);
            Console.Out.WriteLine("[store] ready with " + builder.products.Count + " products");
            // Because this runs before Initialize returns, the listener's OnInitialized happens
            // inside the Initialize call. In Unity it arrives later, after the store answers.
            listener.OnInitialized(store, store);
        }
    }

    // The store's sheet answers StoreSeconds after a purchase or restore, on the frame loop.
    internal class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        const float StoreSeconds = 0.5f;

        readonly IStoreListener listener;
        readonly ProductCollection collection;

        internal Store(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
        {
            this.listener = listener;
            collection = new ProductCollection(definitions);
        }

        public ProductCollection products
        {
            get { return collection; }
        }

        public void InitiatePurchase(Product product)
        {
            string id = product.definition.id;
            Console.Out.WriteLine("[store] buy " + id + " (" + product.metadata.localizedPrice + ")");
            ServiceRunner.After(StoreSeconds, () =>
            {
                if (UnityPurchasing.ApproveForTests)
                {
                    Console.Out.WriteLine("[store] " + id + " paid (approved for tests)");
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    Console.Out.WriteLine("[store] " + id + " not paid");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            });
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            // The store returns itself for every T, so the cast succeeds only for IAppleExtensions
            // or IStoreExtension, and any other extension type throws InvalidCastException.
            return (T)(object)this;
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            Console.Out.WriteLine("[store] restore purchases");
            ServiceRunner.After(StoreSeconds, () =>
            {
                Console.Out.WriteLine("[store] nothing to restore");
                callback(false);
            });
        }
    }
}
