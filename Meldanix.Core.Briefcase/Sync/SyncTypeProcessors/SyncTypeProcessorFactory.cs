/*
 * Builds and owns one instance of each sync type processor for a single sync run, together with
 * the caches those processors share. A static scan registers every processor class in the calling
 * assembly by its WrappedObjectType and, where given, by the object type it handles. Instances are
 * created lazily and handed this factory through Initialize, so they read the session, options,
 * document and item caches and the loaded-object cache from it. In incremental syncs it also
 * tracks which previously synced documents were looked up, so the ones never revisited can be
 * reported as left over.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Common.Core.Briefcase;
using Meldanix.Core.Briefcase.Sync.Wrapper;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Sync;
using Meldanix.Types;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
    internal class SyncTypeProcessorFactory
    {
        /// <summary>
        /// Filled once by the static constructor: one map from WrappedObjectType to processor
        /// class, and one from handled object type to WrappedObjectType.
        /// </summary>
        private static readonly Dictionary<WrappedObjectType, Type> _wrappedTypeToType;
        private static readonly Dictionary<Type, WrappedObjectType> _processorTypeToWrappedType;
        /// <summary>
        /// Holds one lazily created processor per WrappedObjectType, each initialized with this
        /// factory.
        /// </summary>
        private readonly Dictionary<WrappedObjectType, ISyncTypeProcessor> _wrappedTypeToProcessor = new Dictionary<WrappedObjectType, ISyncTypeProcessor>();
        private readonly HashSet<object> _loadedObjects = new HashSet<object>(new LoadedObjectComparer());
        /// <summary>
        /// Holds the results of GetObjectFromQueryUsingParameter keyed by item type and ID; null
        /// results are stored as well, so a failed load is not retried.
        /// </summary>
        private readonly Dictionary<ICacheKey, object> _cachedItems = new Dictionary<ICacheKey, object>();
        /// <summary>
        /// Streamed files waiting to be fetched by ID, each paired with the action that prepares
        /// its stream.
        /// </summary>
        private readonly Dictionary<Guid, Tuple<StreamedFile, Action>> _files = new Dictionary<Guid, Tuple<StreamedFile, Action>>();
        private readonly HashSet<long> _incrementallyComparedDocuments = new HashSet<long>();
        private Dictionary<long, Document> _documentCacheDictionary = new Dictionary<long, Document>();

        /// <summary>
        /// Hash codes of objects already loaded, one set per object type; see
        /// AddToLoadedObjectCache.
        /// </summary>
        internal readonly IDictionary<Type, ISet<int>> _newLoadedObjectCache
            = new Dictionary<Type, ISet<int>>();

        // mru fa page quality setting cache
        // indicates the last fa id used, and its page quality setting
        private Tuple<long, long> _mruPageQualitySetting = new Tuple<long, long>(-2, 0);

        /// <summary>
        /// Each processor class is instantiated once here only to read its WrappedType and Type;
        /// classes without a parameterless constructor are skipped.
        /// </summary>
        static SyncTypeProcessorFactory()
        {
            _wrappedTypeToType = new Dictionary<WrappedObjectType, Type>();
            _processorTypeToWrappedType = new Dictionary<Type, WrappedObjectType>();
            // find all the processors in the core assembly
            var processors = from type in System.Reflection.Assembly.GetCallingAssembly().GetTypes()
                             where type.GetInterfaces().Contains(typeof(ISyncTypeProcessor))
                             where !type.IsAbstract
                             select new { type, ctor = type.GetConstructor(System.Type.EmptyTypes) } into a
                             where a.ctor != null
                             select new { a.type, processor = a.ctor.Invoke(null) as ISyncTypeProcessor };

            // create a dictionary that maps a WrappedObjectType to its actual type
            foreach (var p in from p in processors
                              select new
                              {
                                  Type = p.type,
                                  p.processor.WrappedType,
                                  ProcessorType = p.processor.Type
                              })
            {
                // Dictionary.Add throws on a repeated key, so two processor classes claiming the
                // same WrappedObjectType or handled type make type initialization fail.
                _wrappedTypeToType.Add(p.WrappedType, p.Type);
                // Processors whose Type is null, such as the permission processor, can only be
                // found by WrappedObjectType.
                if (p.ProcessorType != null)
                {
                    _processorTypeToWrappedType.Add(p.ProcessorType, p.WrappedType);
                }
            }
        }

        public SyncTypeProcessorFactory(Session session, SyncOptions options,
            string offlineDatabaseId)
        {
            SyncOptions = options;
            Session = session;
            OfflineDatabaseId = offlineDatabaseId;
        }

        public SyncTypeProcessorFactory(Session session, SyncOptions options,
            string offlineDatabaseId, HashSet<IncrementSyncItem> existingItems)
            : this(session, options, offlineDatabaseId)
        {
            // Only this constructor sets ExistingItems; the incremental lookups below read it and
            // expect it to be set.
            ExistingItems = existingItems ?? new HashSet<IncrementSyncItem>();
        }

        internal string OfflineDatabaseId { get; private set; }
        internal Session Session { get; private set; }
        private HashSet<object> LoadedObjects { get { return _loadedObjects; } }
        internal SyncOptions SyncOptions { get; private set; }

        internal void AddFile(StreamedFile sf, Action streamCreator)
        {
            _files.Add(sf.Id, new Tuple<StreamedFile, Action>(sf, streamCreator));
        }

        internal StreamedFile GetStreamedFile(Guid id)
        {
            Tuple<StreamedFile, Action> existing;

            // An entry can be fetched once: it is removed, its action runs to prepare the stream,
            // and a later call with the same ID returns null.
            if (_files.TryGetValue(id, out existing))
            {
                _files.Remove(id);
                existing.Item2();
                return existing.Item1;
            }

            return null;
        }

        // This is used as a hint for incremental builds 
        // If a document is in the incremental package it means that its going to change.
        // This might not be true but will allow us to down the road get a list of document that are deleted or removed.
        private HashSet<IncrementSyncItem> ExistingItems { get; set; }

        internal IEnumerable<long>
            GetLeftOverExistingDocuments()
        {
            // Example: existing documents 1, 2 and 3, with only 2 passed to FindDocumentExists,
            // leave 1 and 3; Except also drops duplicate IDs.
            var existingDocumentNumbers = ExistingItems.Convert(item => item.DocumentID);
            return existingDocumentNumbers.Except(_incrementallyComparedDocuments);
        }

        internal IncrementSyncItem FindDocumentExists(long docId)
        {
            // Currently this is o(n) ... but should be fast as long as the number of items 
            // exceeding the current used on a device remains small.
            foreach (var existItem in ExistingItems)
            {
                if (existItem.DocumentID == docId)
                {
                    // Only a found document is marked as compared, which keeps it out of
                    // GetLeftOverExistingDocuments.
                    _incrementallyComparedDocuments.Add(docId);
                    return existItem;
                }
            }

            return null;
        }

        internal bool ExistingCrossReferenceExists(long sourceDocId, long targetDocId)
        {
            foreach (var existItem in ExistingItems)
            {
                // Only the first item with the source document ID is checked; its cross references
                // decide the answer even if a later item has the same ID.
                if (existItem.DocumentID == sourceDocId)
                {
                    foreach (var xrefTargetDocId in existItem.CrossReferences)
                    {
                        if (xrefTargetDocId == targetDocId)
                        {
                            return true;
                        }
                    }

                    return false;
                }
            }

            return false;
        }

        internal bool ExistingDocumentTypeExists(long docType)
        {
            foreach (var existItem in ExistingItems)
            {
                if (existItem.DocumentTypeID == docType)
                {
                    return true;
                }
            }

            return false;
        }

        internal ISyncTypeProcessor GetProcessorTry(Type type)
        {
            ISyncTypeProcessor result=null;
            try
            {
                // Any exception, including the ArgumentException for an unknown type, is swallowed
                // and reported as null.
                result=GetProcessor(type);
            }
            catch
            {
                result = null;
            }

            return result;
        }

        public ISyncTypeProcessor GetProcessor(System.Type type)
        {
            // see if its a direct type
            foreach (var newType in _processorTypeToWrappedType)
            {
                // also see if the type is some where in the inheritance hierarchy
                if (newType.Key.IsAssignableFrom(type))
                {
                    // When both a base and a derived handled type match, whichever the dictionary
                    // enumerates first is used.
                    return GetProcessor(newType.Value);
                }
            }

            throw new ArgumentException(
                String.Format(CultureInfo.InvariantCulture, "No SyncTypeProcessor for type '{0}'.", type));
        }

        public ISyncTypeProcessor GetProcessor(WrappedObjectType wrappedObjectType)
        {
            ISyncTypeProcessor result;
            if (!_wrappedTypeToProcessor.TryGetValue(wrappedObjectType, out result))
            {
                Type type;
                if (!_wrappedTypeToType.TryGetValue(wrappedObjectType, out type))
                    throw new ArgumentException("No processor for WrappedType: " + wrappedObjectType);
                // Initialize runs before the instance is cached, so every processor returned is
                // bound to this factory and shares its caches.
                result = type.GetConstructor(System.Type.EmptyTypes).Invoke(null) as ISyncTypeProcessor;
                result.Initialize(this);
                _wrappedTypeToProcessor.Add(wrappedObjectType, result);
            }
            return result;
        }

        internal Titem GetObjectFromQueryUsingParameter<Titem>(Session session, SyncQuery query,
            Func<Session, long, Titem> loader)
            where Titem : class
        {
            long id = query.Id;
            object result;
            ICacheKey idKey = new CacheKey<Titem>(id);
            if (!_cachedItems.TryGetValue(idKey, out result))
            {
                // The loader runs only on a cache miss; later calls with the same item type and ID
                // reuse the stored result.
                result = loader(session, id);
                _cachedItems.Add(idKey, result);
            }
            return result as Titem;
        }

        internal Document GetCachedDocument(long docID)
        {
            Document document = null;
            if (!_documentCacheDictionary.TryGetValue(docID, out document))
            {
                // Security checks are overridden only for the duration of the using block;
                // whatever FromID returns is cached for that ID.
                using (Session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    document = Document.FromID(Session, docID);
                    _documentCacheDictionary.Add(docID, document);
                }
            }
            return document;
        }

        internal FieldApplication GetFieldApplication(SyncQuery query)
        {
            var result = this.GetObjectFromQueryUsingParameter<FieldApplication>(Session, query, (s, id) => FieldApplication.FromId(s, id));
            if (result == null && query.Type == WrappedObjectType.PageProcessorOptions)
            {
                // When no field application exists for the query's ID, page processor options fall
                // back to field application 4. The cache still holds null, so this fallback is
                // loaded again on each such call.
                result = FieldApplication.FromId(Session, 4);
            }
            return result;
        }

        internal FieldApplicationKeywordSet GetFieldApplicationKeywordSet(SyncQuery query)
        {
            return this.GetObjectFromQueryUsingParameter<FieldApplicationKeywordSet>(Session, query, (s, id) => FieldApplicationKeywordSet.FromId(s, id));
        }

        internal bool AddToLoadedObjectCache(object o)
        {
            if (o == null)
                return true;

            // The cache is keyed by the wrapped object's type, and ExistsInLoadedObjectCache uses
            // the same type, so the two lookups go to the same set.
            var t = o is ObjectWrapper ? (o as ObjectWrapper).Object.GetType() : o.GetType();

            var p = GetProcessorTry(t);
            // The only case that skips recording is a found processor whose ShouldBeCached is
            // false; types with no processor are still recorded.
            if ((p == null || !p.ShouldBeCached) && p != null)
                return true;

            // Returns true the first time a hash code is seen for the type and false for a repeat;
            // two different objects of the same type with equal hash codes count as one entry.
            return GetLoadedObjectSet(t).Add(o.GetHashCode());
        }

        internal bool ExistsInLoadedObjectCache(object o)
        {
            // Null counts as existing, so DoesNotExistInLoadedObjectCache filters nulls out of
            // dependency lists.
            if (o == null)
                return true;

            var t = o is ObjectWrapper ? (o as ObjectWrapper).Object.GetType() : o.GetType();
            return GetLoadedObjectSet(t).Contains(o.GetHashCode());
        }

        internal bool DoesNotExistInLoadedObjectCache(object o)
        {
            return !ExistsInLoadedObjectCache(o);
        }

        private ISet<int> GetLoadedObjectSet(Type type)
        {
            ISet<int> set = null;

            if (!_newLoadedObjectCache.TryGetValue(type, out set))
            {
                set = new HashSet<int>();
                _newLoadedObjectCache[type] = set;
            }

            return set;
        }

        /// <summary>
        /// Sums the per-type set sizes; for example, 3 note types and 2 keysets give 5.
        /// </summary>
        public long LoadedObjectsCount => _newLoadedObjectCache.Select(x => x.Value)
          .Aggregate(0, (x, s) => x + s.Count);

        internal long GetPageQualitySettingForFieldApplication(SyncQuery query)
        {
            // Item1 starts at -2 and afterwards holds the resolved field application ID; the
            // stored setting is reused only when query.Id equals it.
            if (_mruPageQualitySetting.Item1 != query.Id)
            {
                var fa = GetFieldApplication(query);
                // A missing field application is looked up with ID -1, and -1 is then stored in
                // Item1.
                var faId = fa != null ? fa.ID : -1;
                var result = FieldApplicationSetting.GetSetting(Session, faId,
                    FieldApplicationSettingType.PageQuality.ToString());
                _mruPageQualitySetting = new Tuple<long, long>(faId, Convert.ToInt64(result.GetValue()));
            }

            return _mruPageQualitySetting.Item2;
        }

        private interface ICacheKey : IEquatable<ICacheKey>
        {
            long Id { get; }
        }

        private class CacheKey<T> : ICacheKey
        {
            public CacheKey(long id)
            {
                this.Id = id;
            }

            public long Id { get; private set; }

            public bool Equals(ICacheKey other)
            {
                // Keys of different item types never match even when their IDs are equal:
                // CacheKey<FieldApplication>(7) and CacheKey<FieldApplicationKeywordSet>(7) share
                // a hash code but are not equal.
                var key = other as CacheKey<T>;
                if (key == null)
                    return false;

                return Id == key.Id;
            }

            public override bool Equals(object obj)
            {
                return Meldanix.Common.CompareUtils.CompareEquals<ICacheKey>(this, obj);
            }

            public override int GetHashCode()
            {
                return Id.GetHashCode();
            }
        }

        private class LoadedObjectComparer : IEqualityComparer<object>
        {
            bool IEqualityComparer<object>.Equals(object x, object y)
            {
                // Two objects match when object.Equals says so or, for two disconnected objects,
                // when their hash strings are equal.
                var result = object.Equals(x, y);

                var xdo = x as DisconnectedObject;
                var ydo = y as DisconnectedObject;

                if (!result && xdo != null && ydo != null)
                {
                    result = xdo.GetHashString() == ydo.GetHashString();
                }

                return result;
            }

            int IEqualityComparer<object>.GetHashCode(object obj)
            {
                return obj.GetHashCode();
            }
        }
    }
}
