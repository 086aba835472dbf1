/*
 * Exposes ColumnConfiguration's static column lookups through IColumnConfigurationProvider and
 * passes each call straight through, so callers can depend on the interface instead of the static
 * methods.
 */
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare.Data;

namespace Meldanix.Core.Healthcare
{
   public class ColumnConfigurationProvider : IColumnConfigurationProvider
    {
        /// <summary>
        /// Caching, and the empty list returned for a context with no stored columns, come from
        /// ColumnConfiguration.GetColumnConfiguration.
        /// </summary>
        public DisplayColumnCollection GetDisplayColumns(string dataSourceName, UIContextType contextType)
        {
            return ColumnConfiguration.GetDisplayColumns(dataSourceName, contextType);
        }


        public DisplayColumnCollection GetDisplayColumnsForCorrectionsDocumentList(string dataSourceName)
        {
            return ColumnConfiguration.GetDisplayColumnsForCorrectionsDocumentList(dataSourceName);

        }
        public DisplayColumnCollection GetDisplayColumnsForPatientNoticeList(string dataSourceName)
        {
            return ColumnConfiguration.GetDisplayColumnsForPatientNoticeList(dataSourceName);
        }

        public ColumnConfigurationList GetColumnConfigurationForDefaultSort(string dataSourceName, UIContextType contextType)
        {
            return ColumnConfiguration.GetColumnConfigurationForDefaultSort(dataSourceName, contextType);
        }
    }
}
