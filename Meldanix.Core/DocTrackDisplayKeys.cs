/*
 * Reads which keyword types are shown with tracked folders. The instance exposes only the stored
 * keyword type ID, and the static lookups delegate to the data access that the registry creates
 * for a data source name.
 */
using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Utility.Extensions;
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// Keyword types shown alongside tracked folders; lookups go through the registered data access
    /// for the data source.
    /// </summary>
    public class DocTrackDisplayKeys : DataObjectContainer<doctracdisplaykeys>
    {
        public long KeywordTypeID
        {
            get { return dataObject.keytypenum; }
        }

        /// <summary>
        /// The data source name comes from the folder type, so the caller needs no name of its own.
        /// </summary>
        public static KeywordTypeList GetKeywordTypes(FolderType ft)
        {
            return DocTrackDataAccessRegistry.Instance.GetService().Create(ft.DataSourceName)
                .GetDisplayKeywordTypesForFolderType(ft);
        }

        /// <summary>
        /// Unlike GetKeywordTypes, this lookup is not limited to one folder type and covers the
        /// whole named data source.
        /// </summary>
        public static KeywordTypeList GetAllKeywordTypes(string datasourceName)
        {
            return DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName)
                .GetAllDisplayKeywordTypes();
        }
    }

    public class DocTrackDisplayKeysList : DataObjectList<DocTrackDisplayKeys>
    {
    }
}
