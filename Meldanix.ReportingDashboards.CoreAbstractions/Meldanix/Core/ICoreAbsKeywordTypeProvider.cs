/*
 * Keyword type lookups by data source name: all keyword types, or one keyword type by ID.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
   internal interface ICoreAbsKeywordTypeProvider
   {
      ICoreObjectList<global::Meldanix.Keywords.IKeywordType> GetKeywordTypes(string dataSourceName);
      global::Meldanix.Keywords.IKeywordType GetKeywordType(string dataSourceName, long id);
   }
}
