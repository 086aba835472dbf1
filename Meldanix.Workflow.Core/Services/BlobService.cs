/*
 * Checks each blob call's arguments and then passes it on unchanged to the static BlobAccess<T>
 * for the same T, returning its blob number or stream. The service holds no state of its own, so
 * the one registered instance can serve every caller.
 */
using System.IO;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.Services
{
    /// <summary>
    /// The workflow's blob storage: the blob table named by T, kept in Base64 rows by
    /// <see cref="BlobAccess{T}"/> (the core's blob access), one blob per blob number.
    /// </summary>
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IBlobService))]
    internal class BlobService : IBlobService
    {
        /// <summary>
        /// The number BlobAccess&lt;T&gt; returns here is the blobNum that UpdateBlob, DeleteBlob
        /// and ReadBlob later take.
        /// </summary>
        public long InsertBlob<T>(string dataSourceName, Stream stream) where T : DataObject, new()
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(stream, nameof(stream));
            return BlobAccess<T>.InsertBlob(dataSourceName, stream);
        }

        public void UpdateBlob<T>(string dataSourceName, Stream stream, long blobNum) where T : DataObject, new()
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(stream, nameof(stream));
            // Update, delete and read all guard blobNum as greater than zero; insert has no such
            // check because it produces the number.
            Guard.VerifyArgumentGreaterThanZero(blobNum, nameof(blobNum));
            BlobAccess<T>.UpdateBlob(dataSourceName, stream, blobNum);
        }

        public void DeleteBlob<T>(string dataSourceName, long blobNum) where T : DataObject, new()
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(blobNum, nameof(blobNum));
            BlobAccess<T>.DeleteBlob(dataSourceName, blobNum);
        }

        public Stream ReadBlob<T>(string dataSourceName, long blobNum) where T : DataObject, new()
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(blobNum, nameof(blobNum));
            // The stream from BlobAccess<T> is passed on as is, and this method keeps no reference
            // to it.
            return BlobAccess<T>.ReadBlob(dataSourceName, blobNum);
        }
    }
}
