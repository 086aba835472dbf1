/*
 * Returns the keyword record types of a named data source, either all of them or one by ID.
 */
using Meldanix.Keywords;

namespace Meldanix.Providers
{
    public interface IKeywordRecordTypeProvider
    {
        ICoreObjectList<IKeywordRecordType> GetKeywordRecordTypes(string dataSourceName);

        IKeywordRecordType GetKeywordRecordType(string dataSourceName, long id);
    }
}
