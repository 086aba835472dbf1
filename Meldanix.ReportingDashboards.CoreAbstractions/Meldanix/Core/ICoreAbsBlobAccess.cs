using System.IO;
using Meldanix.Data;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    /// <summary>
    /// Interface that provides access to BLOBs.
    /// </summary>
    public interface ICoreAbsBlobAccess
    {
        /// <summary>
        /// Removes a BLOB.
        /// </summary>
        /// <typeparam name="T">The data source type to set for the BLOB.</typeparam>
        /// <param name="dataSourceName">The name of the database containing the BLOB.</param>
        /// <param name="obblobnum">The database blob number of the BLOB.</param>
        void DeleteBlob<T>(string dataSourceName, long obblobnum)
            where T : DataObject, new ();

        /// <summary>
        /// Inserts a BLOB into the database.
        /// </summary>
        /// <typeparam name="T">The data source type to set for the BLOB data.</typeparam>
        /// <param name="dataSourceName">The name of the database.</param>
        /// <param name="stream">A stream containing binary data.</param>
        /// <returns>The database blob number of the inserted BLOB.</returns>
        long InsertBlob<T>(string dataSourceName, Stream stream)
            where T : DataObject, new ();

        /// <summary>
        /// Gets an existing stream for the BLOB.
        /// </summary>
        /// <typeparam name="T">The data source type to set for the BLOB.</typeparam>
        /// <param name="dataSourceName">The name of the database containing the stream.</param>
        /// <param name="blobNum">The database blob number of the BLOB.</param>
        /// <returns>A stream containing binary data.</returns>
        Stream ReadBlob<T>(string dataSourceName, long blobNum)
            where T : DataObject, new();

        /// <summary>
        /// Updates a BLOB with new data.
        /// </summary>
        /// <typeparam name="T">The data source type to set for the BLOB.</typeparam>
        /// <param name="dataSourceName">The name of the database containing the stream.</param>
        /// <param name="stream">A stream containing binary data.</param>
        /// <param name="obblobnum">The database blob number of the BLOB.</param>
        void UpdateBlob<T>(string dataSourceName, Stream stream, long obblobnum)
            where T : DataObject, new();
    }
}
