using Meldanix.Core;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// Gives the data source of a name, with its settings (encodings, unicode use, post data).
    /// </summary>
    public static class DataSourceManager
    {
        /// <summary>
        /// The name the disconnected core's local database goes by as a data source; no caller or
        /// data gives it.
        /// </summary>
        public const string DisconnectedDataSourceName = "Disconnected";

        /// <summary>
        /// The data source of that name; a null, empty or whitespace name is rejected.
        /// </summary>
        public static CoreDataSource Get(string dataSourceName)
        {
            return (CoreDataSource)CoreDataSource.Create(dataSourceName);
        }
    }
}
