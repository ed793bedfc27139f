// Stands in for Unity IAP's store (UnityPurchasing, listener, controller, extensions): every purchase answers unpaid and a restore
// completes with nothing restored, each half a second later, on a frame, as a store answers.
using System;

namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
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

    public abstract class UnityPurchasing
    {
        private static IStoreListener m_listener;
        private static StoreController m_controller;
        // How long the store takes to answer a purchase or a restore, in unscaled seconds.
        private const float AnswerDelay = 0.5f;

        /// <summary>
        /// Initialises at once with the configured products.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            m_listener = listener;
            m_controller = new StoreController(listener, new ProductCollection(builder.m_products));
            listener.OnInitialized(m_controller, new ExtensionProvider());
        }

        /// <summary>
        /// Test-only, not part of Unity IAP: the one way a purchase completes. Nothing in the game or
        /// the host may call it.
        /// </summary>
        public static PurchaseProcessingResult CompletePurchaseForTest(string productId)
        {
            if (m_controller == null)
            {
                throw new InvalidOperationException("UnityPurchasing.Initialize has not run.");
            }
            Product product = m_controller.products.WithID(productId);
            if (product == null)
            {
                throw new ArgumentException("No configured product " + productId);
            }
            Debug.Log("Purchase completed by test: " + productId);
            return m_listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        private class StoreController : IStoreController
        {
            private IStoreListener m_listener;
            private ProductCollection m_products;

            public StoreController(IStoreListener listener, ProductCollection products)
            {
                m_listener = listener;
                m_products = products;
            }

            public ProductCollection products
            {
                get { return m_products; }
            }

            /// <summary>
            /// There is no billing here, so the purchase is never paid.
            /// </summary>
            public void InitiatePurchase(Product product)
            {
                Debug.Log("Purchase started: " + product.definition.id + " (answered unpaid)");
                Engine.Answer(AnswerDelay, () => m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
            }
        }

        private class ExtensionProvider : IExtensionProvider
        {
            public T GetExtension<T>() where T : IStoreExtension
            {
                return (T)(IStoreExtension)new AppleExtensions();
            }
        }

        private class AppleExtensions : IAppleExtensions
        {
            /// <summary>
            /// Nothing was ever paid, so the restore completes with nothing restored, which a store
            /// reports as success.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback)
            {
                Debug.Log("Restore transactions: nothing to restore");
                Engine.Answer(AnswerDelay, () => callback(true));
            }
        }
    }
}
