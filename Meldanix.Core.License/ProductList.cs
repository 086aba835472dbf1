using System;

using Meldanix.Core.Data;

namespace Meldanix.Core.License
{
    /// <summary>
    /// A collection of Licenses
    /// </summary>
    public class ProductList : Meldanix.Data.Legacy.DataObjectList<Product>
    {
        /// <summary>
        /// Returns the Product with the matching type value
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public Product FindByProductType(ProductType type)
        {
            // Looks up by ID, which is the product type value.
            return this.Find(Convert.ToInt64(type));
        }
    }
}
