/*
 * Supplies keyword record types, and the pairing of document types with keyword groups, from the
 * offline data context. The record type list is loaded from every KeywordRecordTypeDataObject in
 * the context. The sorted pairing is built from the context's KeywordRecordTypes, skipping IKF
 * ones, and converted into DocumentTypeXKeywordGroup items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using FenteLor;
using KeywordRecordType = Meldanix.Common.Core.Keywords.KeywordRecordType;
using KeywordRecordTypeList = Meldanix.Common.Core.Keywords.KeywordRecordTypeList;

namespace Meldanix.Disconnected.Core.Providers
{
    /// <summary>
    /// Use this class to get keyword record types.
    /// </summary>
    internal sealed class DisconnectedKeywordRecordTypeProvider : IKeywordRecordTypeProvider
    {
        private readonly IDataSource _dataSource;

        public DisconnectedKeywordRecordTypeProvider(IDataSource dataSource)
        {
            _dataSource = dataSource;
        }
        
        /// <summary>
        /// Gets a list of KeywordRecordType objects for each keyword record type in the system.
        /// </summary>
        public ICoreObjectList<Meldanix.Keywords.IKeywordRecordType> KeywordRecordTypes
        {
            get
            {
                // A new list is built and loaded on every read, so nothing is cached between
                // calls.
                KeywordRecordTypeList list = new KeywordRecordTypeList();
                list.Load(new DataObjectLoader(OnBaseDataContext.GetCollection<KeywordRecordTypeDataObject>()));
                return list;
            }
        }

        public IEnumerable<KeywordRecordType> GetKeywordRecordTypesForDocumentType(IDocumentType documentType)
        {
            return Enumerable.Empty<KeywordRecordType>();
        }

        public KeywordTypeList GetKeywordTypesForKeywordRecordType(KeywordRecordType keywordRecordType)
        {
            throw new NotImplementedException();
        }

        public IDocumentTypeXKeywordGroupList DocumentTypesXKeywordGroupsSorted
        {
            get
            {
                // Each non-IKF record type becomes one row holding its document type ID as
                // itemtypenum and its own ID as keysettablenum, with iskeytypegroup 0. Ordering by
                // document type gives the sorted result: record type 5 on document type 2 and
                // record type 3 on document type 1 yield rows (1, 3) then (2, 5).
                var krts = (from krt in OnBaseDataContext.Current.KeywordRecordTypes
                            where krt.RecordType != KeywordRecordTypeID.IKF
                            orderby krt.DocumentTypeID
                            select new doctypekeyset { itemtypenum = krt.DocumentTypeID, keysettablenum = krt.ID, iskeytypegroup = 0 })
                            .AsEnumerable();
                var doctypexkeygroups = new DataObjectList<doctypekeyset>();
                doctypexkeygroups.AddRange(krts);

                var list = new DocumentTypeXKeywordGroupList();
                // Each doctypekeyset row is mapped to a DocumentTypeXKeywordGroup before being
                // returned.
                list.AddRange(doctypexkeygroups.As<doctypekeyset, DocumentTypeXKeywordGroup>());
                return list;
            }
        }

        public IFolderTypeXKeywordGroupList FolderTypesXKeywordGroupsSorted
        {
            get { throw new NotSupportedException("Foldering is not yet supported offline."); }
        }
    }
}
