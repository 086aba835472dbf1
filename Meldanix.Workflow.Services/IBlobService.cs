using System.IO;
using Meldanix.Data;
using Meldanix.Workflow.Data;

namespace Meldanix.Workflow.Services {
    /// <summary>
    /// Blob storage addressed by blob number. T picks the blob table, and DeleteBlob leaves the
    /// number retired.
    /// </summary>
    public interface IBlobService {

        /// <summary>
        /// Inserts a new blob into the given data context and returns the identifier for the new blob.
        /// </summary>
        /// <remarks>
        /// The returned ID is valid within the datacontext, but may not be valid if other objects remain within
        /// the datacontext when committed or rolled back.
        /// </remarks>
        /// <param name="dataSourceName">The data source to use the blob in.</param>
        /// <param name="stream">The data to store in the blob as a stream.></param>
        /// <returns>The identifier for the new blob.</returns>
        long InsertBlob<T>(string dataSourceName, Stream stream) where T: DataObject, new();

        /// <summary>
        /// Updates an existing blob in the given data context.
        /// </summary>
        /// <param name="dataSourceName">The data source to use the blob in.</param>
        /// <param name="stream">The new data to store in the blob as a stream.></param>
        /// <param name="blobNum">The blobnum to update.</param>
        void UpdateBlob<T>(string dataSourceName, Stream stream, long blobNum) where T : DataObject, new();

        /// <summary>
        /// Deletes this blob from the database. The blobnum is not reused.
        /// </summary>
        void DeleteBlob<T>(string dataSourceName, long blobNum) where T : DataObject, new();

        /// <summary>
        /// Gets a stream for reading blob contents.
        /// </summary>
        /// <param name="dataSourceName">The data source to use the blob in.</param>
        /// <param name="blobNum">The blobnum to read.</param>
        /// <returns>A stream of blob data.</returns>
        Stream ReadBlob<T>(string dataSourceName, long blobNum) where T : DataObject, new();
    }
}
