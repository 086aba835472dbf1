/*
 * Keeps handler records in a thread-safe dictionary keyed by their operation ID as a 64-bit
 * integer. GetRecord finds only records added with TryCacheRecord, and disposal empties the cache
 * once.
 */
using System;
using System.Collections.Concurrent;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Engine
{
    internal abstract class CachingHandlerRecordService : HandlerRecordService
    {
        private readonly ConcurrentDictionary<Int64, HandlerRecord> _recordCache = new ConcurrentDictionary<Int64, HandlerRecord>();

        private ConcurrentDictionary<Int64, HandlerRecord> RecordCache
        {
            get { return _recordCache; }
        }

        private Boolean IsDisposed { get; set; }

        protected override void Dispose(Boolean disposing)
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                ClearCache();

                IsDisposed = true;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Two records with the same operation ID cannot both be cached. The first stays, the call
        /// returns false for the later one, and the cached record is handed back in existingRecord.
        /// </summary>
        public Boolean TryCacheRecord(HandlerRecord record, out HandlerRecord existingRecord)
        {
            Int64 cacheKey = GenerateRecordCacheKey(record);

            HandlerRecord cachedRecord = RecordCache.GetOrAdd(cacheKey, record);
            Boolean result = Object.ReferenceEquals(record, cachedRecord);

            existingRecord = !result ? cachedRecord : null;
            return result;
        }

        public void ClearCache()
        {
            RecordCache.Clear();
        }

        public override HandlerRecord GetRecord(LongID operationID)
        {
            UnityScriptTraceLogWriter.Write("Getting HandlerRecord for operation id {0}", operationID);

            Int64 cacheKey = GenerateRecordCacheKey(operationID);

            HandlerRecord result;
            RecordCache.TryGetValue(cacheKey, out result);
            // Null when no record has that operation ID.
            return result;
        }

        private static Int64 GenerateRecordCacheKey(HandlerRecord record)
        {
            return GenerateRecordCacheKey(record.OperationID);
        }

        private static Int64 GenerateRecordCacheKey(LongID operationID)
        {
            // Uses LongID's explicit conversion to Int64 for the key.
            return (Int64)operationID;
        }
    }
}
