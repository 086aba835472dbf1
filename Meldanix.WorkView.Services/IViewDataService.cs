using System.Collections.Generic;
using System.Linq;

namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// Reads view data for embedded filters and for related objects.
    /// </summary>
    public interface IViewDataService
    {
        /// <summary>
        /// Returns a Dictionary containing all the attribute address, <br />
        /// from the data grid columns that have been configured for embedded filters, <br />
        /// with string representation of the applied values or an empty string if nothing is applied.
        /// </summary>
        /// <param name="session">WorkView session with necessary permissions for object retrieval</param>
        /// <param name="rowWvClass">The <see cref="IClass" /> defined for the data grid.</param>
        /// <param name="attributes">Filter properties of data grid columns that are configured for embedded filters</param>
        /// <param name="relatedObjectId">The related object ID, in the case of a data grid that gets loaded inline.</param>
        /// <returns>A <see cref="Dictionary{TKey,TValue}"/> of attribute address and attribute data, or return empty <see cref="Dictionary{TKey,TValue}"/> if not found.</returns>
        Dictionary<string, string> GetEmbeddedFilterRowViewData(ISession session, IClass rowWvClass,
            ICoreObjectList<IFilterViewAttribute> attributes, long relatedObjectId);
        /// <summary>
        /// Gets the view data for object.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="relatedClass">The related class.</param>
        /// <param name="relatedObjectId">The related object identifier.</param>
        /// <param name="addressList">The address list.</param>
        /// <returns>A <see cref="IViewData"/> object.</returns>
        IViewData GetViewDataForObject(ISession session, IClass relatedClass, long relatedObjectId,
            string[] addressList);
    }
}
