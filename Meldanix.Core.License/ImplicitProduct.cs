using System;
using System.Collections.Generic;
using System.Linq;
using Schema = FenteLor;

namespace Meldanix.Core.License
{
    /// <summary>
    /// A license that is inherited by the existence of other licenses 
    /// </summary>
    public class ImplicitProduct : Product
    {
        #region Variables
        /// <summary>
        /// Pilot-based blocks held apart from the permanent count so that they can expire on their
        /// own.
        /// </summary>
        private List<ExpiringBlock> expiringblocks = new List<ExpiringBlock>();
        #endregion

        #region Constructors
        /// <summary>
        /// Constructs a new product of the specified type
        /// </summary>
        /// <param name="datasource">The datasource to link the product to</param>
        /// <param name="producttype">The type to initialize the product with</param>
        public ImplicitProduct(string datasource, ProductType producttype)
            : base(datasource, new Schema.productsold())
        {
            this.dataObject.producttype = Convert.ToInt64(producttype);
            this.dataObject.productenabled = 1;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Applies a new product to this implicit product, merging it in.
        /// </summary>
        /// <param name="product">The product to apply to this product</param>
        private void Apply(Product product)
        {
            //Pilot dates express the latest date by which it will be valid
            if (product.PilotDate != null && (!PilotDate.HasValue || product.PilotDate < PilotDate))
            {
                PilotDate = product.PilotDate;
            }

            // we need to put pilots aside so that we can handle evaporation
            if (product.PilotDate != null)
            {
                // Pilot blocks use the normalized effective count and are not added to
                // numcopieslic, so they do not count as permanent copies.
                expiringblocks.Add(new ExpiringBlock() { Expiry = product.PilotDate.Value, Count = product.NormalizedLicenseCount });
            }
            else
            {
                // Permanent products add their raw count, without the enabled check.
                dataObject.numcopieslic += product.ActualCopiesLicensed;
            }
        }
        #endregion

        /// <summary>
        /// Gets the ImplicitProducts that are registered within the datasource
        /// </summary>
        /// <param name="datasourceName">The datasource name to get the implicit products for</param>
        /// <returns>All of the implicit products found</returns>
        public static ProductList GetImplicitProducts(string datasourceName)
        {
            return CoreUtility.GetDatasourceCollection<ProductList>(datasourceName
                , (dsn) => { return loadimplicit(dsn); }
                , CacheKey.ImplicitProductList);
        }

        private static ProductList loadimplicit(string datasource)
        {
            Dictionary<ProductType, ImplicitProduct> products = new Dictionary<ProductType, ImplicitProduct>();

            foreach (Product prod in Product.GetProducts(datasource))
            {
                // Only products with usable copies grant implicit products; expired pilots and
                // disabled products contribute nothing.
                if (prod.EffectiveCopiesLicensed > 0)
                {
                    foreach (ProductType ptype in ProductInformationMap.GetImplicitProductTypes(prod.ProductType))
                    {
                        ImplicitProduct product = null;
                        // Each implicit type is created once and then accumulates every product
                        // that grants it.
                        if (!products.TryGetValue(ptype, out product))
                        {
                            product = new ImplicitProduct(datasource, ptype);
                            products.Add(ptype, product);
                        }

                        product.Apply(prod);
                    }
                }
            }

            ProductList l = new ProductList();
            l.AddRange(products.Values);
            return l;
        }

        /// <summary>
        /// If a user is licensed for multiple products, then some implicit products
        /// are owned across the board.  It doesn't make sense to leave the implicit
        /// license to one particular product either, so we assemble implicit version
        /// of these common implicit licesnses...
        /// 
        /// ex:  Product 130 is granted implicity by 122, 120, 126
        /// (nxwindows, scanning express, insert client)
        /// 
        /// if user only has 130 and 126 then they still are allowed to use
        /// 130 because of their 126.
        /// </summary>
        /// <param name="datasourceName"></param>
        /// <returns></returns>
        public static ProductList GetCommonCrossTierProducts(string datasourceName)
        {
            return CoreUtility.GetDatasourceCollection<ProductList>(datasourceName
                , (dsn) => { return loadcommonimplicit(dsn); }
                , CacheKey.ImplicitCommonProductList);
        }

        private static ProductList loadcommonimplicit(string datasource)
        {
            // here we try and find all of the common crosstier product like 130 (insert...)

            // 1. we start with a hash of common implicit license hashes... 
            // a. for each license the user has
            // b. see what implicit licenses they grant
            // c. hash those first into a list on first occurance, then intersect on subsequent occurances
            // the result should be the common implicit products (no license specifics on the product).

            System.Collections.Generic.IEnumerable<ProductType> hash = null;

            foreach (Product originalProduct in Product.GetProducts(datasource))
            {
                if (originalProduct.EffectiveCopiesLicensed > 0)
                {
                    var types = ProductInformationMap.GetImplicitProductTypes(originalProduct.ProductType);
                    // Products that grant nothing are skipped, so they do not empty the
                    // intersection.
                    if (types.Any())
                    {
                        // either add a first set, or subseuqntly the intersection result with all sets  
                        if (hash == null)
                        {
                            hash = types;
                        }
                        else
                        {
                            // Intersect is deferred, so it is evaluated only when the loop below
                            // enumerates it.
                            hash = hash.Intersect(types);
                        }
                    }
                }
            }

            // now turn those into a list of products that could be the generated implicit products

            var products = GetImplicitProducts(datasource);

            var returnedList = new ProductList();

            if (hash != null)
            {
                foreach (var t in hash)
                {
                    // An intersected type is returned only when an implicit product was actually
                    // built for it.
                    var product = products.FindByProductType(t);
                    if (product != null)
                    {
                        returnedList.Add(product);
                    }
                }
            }

            return returnedList;
        }

        #region private
        private class ExpiringBlock
        {
            public DateTime Expiry { get; set; }
            public long Count { get; set; }
        }
        #endregion
    }
}
