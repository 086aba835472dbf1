/*
 * Declares full-text attribute reads per data source, by ID, all of them, or per class and
 * catalog. The generic collections import supplies the dictionary and set return types.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView.Providers
{
    public interface IFullTextAttributeProvider : IProviderBase
    {
        IFullTextAttribute FromID(string datasourceName, long fullTextAttributeId);
        ICoreObjectList<IFullTextAttribute> GetFullTextAttributes(string dataSourceName);
        ICoreObjectList<IFullTextAttribute> GetFullTextAttributes(string datasourceName, long classID, long catalogID);
        /// <summary>
        /// Returns a dictionary keyed by long, where each entry holds a list of full-text
        /// attributes for the given class.
        /// </summary>
        IDictionary<long, ICoreObjectList<IFullTextAttribute>> GetAttribute2FullTextAttributeMapForClass(string dataSourceName, long classID);
        /// <summary>
        /// Returns a HashSet of long catalog IDs, so duplicates cannot appear.
        /// </summary>
        HashSet<long> GetFullTextCatalogsForClass(string dataSourceName, long classID);
    }
}
