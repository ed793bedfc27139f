// Stands in for Unity IAP's product types (ProductDefinition, Product, ProductCollection, PurchaseEventArgs).
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        private string m_id;
        private string m_storeSpecificId;

        /// <summary>
        /// This stub ignores the type argument, unlike Unity IAP, which keeps it as the
        /// definition's type.
        /// </summary>
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            m_id = id;
            m_storeSpecificId = storeSpecificId;
        }

        public string id
        {
            get { return m_id; }
        }

        public string storeSpecificId
        {
            get { return m_storeSpecificId; }
        }
    }

    public class Product
    {
        private ProductDefinition m_definition;

        internal Product(ProductDefinition definition)
        {
            m_definition = definition;
        }

        public ProductDefinition definition
        {
            get { return m_definition; }
        }

        public bool availableToPurchase
        {
            // This stub always gives true; in Unity IAP it depends on whether the store returned
            // the product.
            get { return true; }
        }
    }

    public class ProductCollection
    {
        private List<Product> m_products = new List<Product>();

        internal ProductCollection(List<ProductDefinition> definitions)
        {
            foreach (ProductDefinition definition in definitions)
            {
                m_products.Add(new Product(definition));
            }
        }

        /// <summary>
        /// Null for an id that was not configured, as in Unity IAP.
        /// </summary>
        public Product WithID(string id)
        {
            foreach (Product product in m_products)
            {
                if (product.definition.id == id)
                {
                    return product;
                }
            }
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        private Product m_purchasedProduct;

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            m_purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct
        {
            get { return m_purchasedProduct; }
        }
    }
}
