using Meldanix.Data.Legacy;

namespace Meldanix.Core.License
{
    /// <summary>
    /// Represents a list of license limits.
    /// </summary>
    public class LicenseLimitList : DataObjectList<LicenseLimit>
    {
        // methods

        /// <summary>
        /// Returns a new license limit list with only the license limits whose product type match the given type.
        /// </summary>
        /// <param name="pt">The type of product for filtering.</param>
        /// <returns>The new list of license limits whose product type matches the given type.</returns>
        public LicenseLimitList FindByProductType(ProductType pt)
        {
            // The filter always returns a new list, which is empty rather than null when nothing
            // matches, and it leaves this list unchanged. The limit objects are shared with this
            // list, not copied.
            LicenseLimitList ret = new LicenseLimitList();
            foreach (LicenseLimit ll in this)
            {
                // This is a plain enum comparison, so a stored product type that maps to no named
                // value still matches only the same number.
                if (ll.ProductType == pt)
                {
                    ((DataObjectListBase<LicenseLimit>)ret).Add(ll);
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns a new license limit list with only the license limits whose product type and group ID match the given values.
        /// </summary>
        /// <param name="pt">The type of product for filtering.</param>
        /// <param name="userGroupID">The group ID for filtering.</param>
        /// <returns>The new list of license limits whose product type and group ID match the given values.</returns>
        public LicenseLimitList FindByProductTypeAndUserGroup(ProductType pt, long userGroupID)
        {
            LicenseLimitList ret = new LicenseLimitList();
            foreach (LicenseLimit ll in this)
            {
                // Both the product type and the group ID must match. A group ID of zero is
                // compared like any other value and gets no special meaning.
                if (ll.ProductType == pt && ll.UserGroupID == userGroupID)
                {
                    ((DataObjectListBase<LicenseLimit>)ret).Add(ll);
                }
            }
            return ret;
        }
    }
}
