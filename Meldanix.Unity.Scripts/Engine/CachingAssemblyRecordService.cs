/*
 * Keeps assembly records in a thread-safe dictionary keyed by the assembly's full name. GetRecord
 * answers only from records previously added with TryCacheRecord, and disposal empties the cache
 * once.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;

namespace Meldanix.Unity.Scripts.Engine
{
    internal abstract class CachingAssemblyRecordService : AssemblyRecordService
    {
        private readonly ConcurrentDictionary<String, AssemblyRecord> _recordCache = new ConcurrentDictionary<String, AssemblyRecord>();

        private ConcurrentDictionary<String, AssemblyRecord> RecordCache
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
        /// GetOrAdd keeps the first record stored under a key. True means this record was added;
        /// false means another record with the same full name was already there and is returned in
        /// existingRecord.
        /// </summary>
        public Boolean TryCacheRecord(AssemblyRecord record, out AssemblyRecord existingRecord)
        {
            String cacheKey = GenerateRecordCacheKey(record);

            AssemblyRecord cachedRecord = RecordCache.GetOrAdd(cacheKey, record);
            Boolean result = Object.ReferenceEquals(record, cachedRecord);

            existingRecord = !result ? cachedRecord : null;
            return result;
        }

        public void ClearCache()
        {
            RecordCache.Clear();
        }

        public override AssemblyRecord GetRecord(AssemblyName name)
        {
            UnityScriptTraceLogWriter.Write("Getting AssemblyRecord for assembly {0}", name.FullName);

            String cacheKey = GenerateRecordCacheKey(name);

            AssemblyRecord result;
            RecordCache.TryGetValue(cacheKey, out result);
            // Null when no record has been cached under this name.
            return result;
        }
        
        private static String GenerateRecordCacheKey(AssemblyRecord record)
        {
            return GenerateRecordCacheKey(record.AssemblyName);
        }

        private static String GenerateRecordCacheKey(AssemblyName name)
        {
            // Full names include version, culture and public key token, so two versions of one
            // assembly get separate entries.
            return name.FullName;
        }
    }
}
