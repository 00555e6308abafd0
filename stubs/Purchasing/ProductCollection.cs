// Stand-in for Unity IAP (UnityEngine.Purchasing; outside code, the billing service is not rebuilt): the store's product list.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        private readonly List<Product> m_Products;
        private readonly Dictionary<string, Product> m_ById = new Dictionary<string, Product>();

        internal ProductCollection(List<Product> products)
        {
            m_Products = products;
            foreach (Product product in products)
            {
                m_ById[product.definition.id] = product;
            }
        }

        public Product[] all
        {
            get { return m_Products.ToArray(); }
        }

        /// <summary>The product with that id, or null.</summary>
        public Product WithID(string id)
        {
            Product product;
            if (id != null && m_ById.TryGetValue(id, out product))
            {
                return product;
            }
            return null;
        }
    }
}
