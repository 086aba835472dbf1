using Meldanix.Core;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// Strongly typed list of <see Cref = "AssignedNamedProduct" /> objects.
    /// </summary>
    public class AssignedNamedProductList : DataObjectList<AssignedNamedProduct>
    {
        /// <summary>
        /// Returns a list of all of the <see cref="AssignedNamedProduct"/> objects assigned to the given <see cref="User"/>.
        /// </summary>
        public AssignedNamedProductList FindByUser(User user)
        {
            AssignedNamedProductList result = new AssignedNamedProductList();
            // Matches on user ID only, and returns an empty list when the user has no assignments.
            foreach (AssignedNamedProduct product in this)
            {
                if (product.UserID == user.ID)
                {
                    result.Add(product);
                }
            }
            return result;
        }
    }
}
