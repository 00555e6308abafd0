// Stand-in for Unity IAP (UnityEngine.Purchasing; outside code, the billing service is not rebuilt): the product configuration and the standard module.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>The products the game asks the store for, in the order they were added.</summary>
    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        internal List<ProductDefinition> ProductList
        {
            get { return m_Products; }
        }

        /// <summary>Adds a product; a second one with the same id replaces the first.</summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_Products.RemoveAll(p => p.id == id);
            m_Products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    /// <summary>The one standard purchasing module.</summary>
    public class StandardPurchasingModule : IPurchasingModule
    {
        private static StandardPurchasingModule instance = null;

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            if (instance == null)
            {
                instance = new StandardPurchasingModule();
            }
            return instance;
        }
    }
}
