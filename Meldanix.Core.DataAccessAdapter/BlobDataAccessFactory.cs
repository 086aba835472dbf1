/*
 * Hands out blob access objects, each bound to one data source name and one DataObject type. Every
 * adapter call forwards to the static BlobAccess<T> with the stored name, so the adapters hold no
 * other state.
 */
using System.IO;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.DataAccessAdapter
{
    public sealed class BlobDataAccessFactory
    {
        /// <summary>
        /// One shared factory instance; Create still builds a new adapter on every call.
        /// </summary>
        public static BlobDataAccessFactory Instance { get; } = new BlobDataAccessFactory();

        public IBlobDataAccess<T> Create<T>(string dataSourceName) where T : DataObject, new()
        {
            return new BlobDataAccessAdapter<T>(dataSourceName);
        }
    }

    /// <summary>
    /// The blob number returned by InsertBlob is the key for the read, update and delete calls.
    /// </summary>
    internal class BlobDataAccessAdapter<T> : IBlobDataAccess<T> where T : DataObject, new()
    {
        private readonly string _dataSourceName;

        public BlobDataAccessAdapter(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        public void DeleteBlob(long blobNum)
        {
            BlobAccess<T>.DeleteBlob(_dataSourceName, blobNum);
        }

        public System.Collections.Generic.IEnumerable<long> GetAllBlobNums()
        {
            return BlobAccess<T>.GetAllBlobNums(_dataSourceName);
        }

        public long InsertBlob(Stream stream)
        {
            return BlobAccess<T>.InsertBlob(_dataSourceName, stream);
        }

        public Stream ReadBlob(long blobNum)
        {
            return BlobAccess<T>.ReadBlob(_dataSourceName, blobNum);
        }

        public void UpdateBlob(Stream stream, long blobNum)
        {
            BlobAccess<T>.UpdateBlob(_dataSourceName, stream, blobNum);
        }
    }
}
