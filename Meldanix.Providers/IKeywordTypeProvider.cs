/*
 * Returns the keyword types of a named data source: all of them, one by ID or by name, or the one
 * that stands for a given system keyword type.
 */
using Meldanix.Keywords;

namespace Meldanix.Providers
{
    public interface IKeywordTypeProvider
    {
        ICoreObjectList<IKeywordType> GetKeywordTypes(string dataSourceName);

        IKeywordType GetKeywordType(string dataSourceName, long id);

        IKeywordType GetKeywordType(string dataSourceName, string name);

        IKeywordType GetSystemKeywordType(string dataSourceName, SystemKeywordTypes systemKeywordType);
    }
}
