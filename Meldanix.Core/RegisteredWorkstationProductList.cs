/*
 * List of a workstation's registered products with a linear lookup by product type that returns
 * the first match, or null when the type is not registered.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    public class RegisteredWorkstationProductList : DataObjectList<RegisteredWorkstationProduct>
    {
        #region Public Methods
        public RegisteredWorkstationProduct FindByProductType(Meldanix.ProductType type)
        {
            foreach (RegisteredWorkstationProduct product in this)
            {
                if (product.ProductType == type)
                    return product;
            }

            return null;
        }
        #endregion

    }
}
