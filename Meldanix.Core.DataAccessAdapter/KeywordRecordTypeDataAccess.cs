/*
 * Serves keyword record types and the sorted document-type and folder-type keyword group lists for
 * one data source, each as a converted list. Every public property builds a loader delegate from
 * one of the private load methods and hands it to the injected KeywordRecordTypeCache. The cache
 * passes that delegate to CoreUtility.GetDatasourceCollection under its own CacheKey value, and
 * this class never invokes a loader itself. The explicit interface properties return the matching
 * public property, so both access paths go through the same cache call.
 */
using Meldanix.Common.Core.Keywords;
using Meldanix.Data.Legacy;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using FenteLor;
using MeldanixKeywordRecordTypeProvider = Meldanix.IKeywordRecordTypeProvider;
using KeywordRecordTypeListCache = Meldanix.Core.DataAccessAdapter.KeywordRecordTypeDataAccessAdapter.KeywordRecordTypeCache;

namespace Meldanix.Core.DataAccessAdapter
{
    public class KeywordRecordTypeDataAccessAdapterFactory : IKeywordRecordTypeDataAccessFactory
    {
        public IKeywordRecordTypeDataAccess Create(string dataSourceName)
        {
            // A new cache instance is created on every call. Its methods are virtual, so the
            // second overload can be given a subclass to replace the CoreUtility lookup.
            return Create(dataSourceName, KeywordRecordTypeContext.Create(dataSourceName), new KeywordRecordTypeListCache());
        }

        public IKeywordRecordTypeDataAccess Create(string dataSourceName, IKeywordRecordTypeContext context, KeywordRecordTypeListCache KeywordRecordTypeListCache)
        {
            return new KeywordRecordTypeDataAccessAdapter(dataSourceName, context, KeywordRecordTypeListCache);
        }
    }

    public class KeywordRecordTypeDataAccessAdapter : IKeywordRecordTypeDataAccess, MeldanixKeywordRecordTypeProvider
    {
        private string _dataSourceName;
        private IKeywordRecordTypeContext _context;
        private KeywordRecordTypeListCache _keywordRecordTypeCache;

        internal KeywordRecordTypeDataAccessAdapter(string dataSourceName, IKeywordRecordTypeContext context, KeywordRecordTypeListCache keywordRecordTypeCache)
        {
            _dataSourceName = dataSourceName;
            _context = context;
            _keywordRecordTypeCache = keywordRecordTypeCache;
        }

        public KeywordRecordTypeList KeywordRecordTypes
        {
            get
            {
                // loadKeywordGroups is not called here. It is passed as a delegate and runs only
                // if GetDatasourceCollection invokes it.
                return _keywordRecordTypeCache.GetKeywordRecordTypes(_dataSourceName, new DatasourceLoader<KeywordRecordTypeList>(
                    this.loadKeywordGroups));
            }
        }

        /// <summary>
        /// Implements the provider interface's property by returning the public list, which avoids
        /// a second lookup path.
        /// </summary>
        ICoreObjectList<Meldanix.Keywords.IKeywordRecordType> MeldanixKeywordRecordTypeProvider.KeywordRecordTypes
        {
            get { return KeywordRecordTypes; }
        }

        public DocumentTypeXKeywordGroupList DocumentTypesXKeywordGroupsSorted
        {
            get
            {
                return _keywordRecordTypeCache.GetDocumentTypesXKeywordGroupsSorted(_dataSourceName, new DatasourceLoader<DocumentTypeXKeywordGroupList>(
                    this.loadDocumentTypeXKeywordGroups));
            }
        }

        IDocumentTypeXKeywordGroupList MeldanixKeywordRecordTypeProvider.DocumentTypesXKeywordGroupsSorted
        {
            get { return DocumentTypesXKeywordGroupsSorted; }
        }

        public FolderTypeXKeywordGroupList FolderTypesXKeywordGroupsSorted
        {
            get
            {
                return _keywordRecordTypeCache.GetFolderTypesXKeywordGroupsSorted(_dataSourceName, new DatasourceLoader<FolderTypeXKeywordGroupList>(
                    this.loadFolderTypeXKeywordGroups));
            }
        }

        IFolderTypeXKeywordGroupList MeldanixKeywordRecordTypeProvider.FolderTypesXKeywordGroupsSorted
        {
            get { return FolderTypesXKeywordGroupsSorted; }
        }

        private KeywordRecordTypeList loadKeywordGroups(string datasourceName)
        {
            // Converts the context's keywordset rows into a KeywordRecordTypeList, using the
            // adapter's stored data source name.
            KeywordRecordTypeList keywordGroups =
                _context.KeywordRecordTypes().ConvertTo<keywordset, KeywordRecordTypeList>(_dataSourceName);

            // Appends one standalone record type, created with a null argument, after the
            // converted rows. Three keywordset rows therefore yield a list of four entries.
            keywordGroups.Add(KeywordRecordType.CreateNewStandaloneKeywordRecordType(null));

            return keywordGroups;
        }

        private DocumentTypeXKeywordGroupList loadDocumentTypeXKeywordGroups(string datasourceName)
        {
            // The rows arrive already sorted from the context, and conversion keeps that order for
            // the cached list.
            return _context.DocumentTypesXKeywordGroupsSorted().ConvertTo<doctypekeyset, DocumentTypeXKeywordGroupList>(_dataSourceName);
        }

        private FolderTypeXKeywordGroupList loadFolderTypeXKeywordGroups(string datasourceName)
        {
            return _context.FolderTypesXKeywordGroupsSorted().ConvertTo<foldertypekeyset, FolderTypeXKeywordGroupList>(_dataSourceName);
        }

        public class KeywordRecordTypeCache
        {
            /// <summary>
            /// Each getter pairs its loader with a distinct CacheKey value, so the three lists are
            /// requested under separate keys for the same data source.
            /// </summary>
            public virtual KeywordRecordTypeList GetKeywordRecordTypes(string dataSourceName, DatasourceLoader<KeywordRecordTypeList> loadKeywordGroups)
            {
                return CoreUtility.GetDatasourceCollection<KeywordRecordTypeList>(
                        dataSourceName, loadKeywordGroups,
                            CacheKey.KeywordRecordTypes);
            }

            public virtual DocumentTypeXKeywordGroupList GetDocumentTypesXKeywordGroupsSorted(string dataSourceName, DatasourceLoader<DocumentTypeXKeywordGroupList> loadDocumentTypeXKeywordGroups)
            {
                return CoreUtility.GetDatasourceCollection<DocumentTypeXKeywordGroupList>(
                        dataSourceName, loadDocumentTypeXKeywordGroups,
                            CacheKey.DocumentTypeXKeywordGroupsSorted);
            }

            public virtual FolderTypeXKeywordGroupList GetFolderTypesXKeywordGroupsSorted(string dataSourceName, DatasourceLoader<FolderTypeXKeywordGroupList> loadFolderTypeXKeywordGroups)
            {
                return CoreUtility.GetDatasourceCollection<FolderTypeXKeywordGroupList>(
                        dataSourceName, loadFolderTypeXKeywordGroups,
                            CacheKey.FolderTypeXKeywordGroupsSorted);
            }
        }
    }
}
