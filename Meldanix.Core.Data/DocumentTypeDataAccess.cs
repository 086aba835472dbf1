using System;
using System.Collections.Generic;
using Meldanix.Core.Text;
using Meldanix.Core.Workflow;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Data access class for document types
    /// </summary>
    public class DocumentTypeDataAccess : DataAccessBase
    {
        private Session _session;
        private string _dataSourceName;

        /// <summary>
        /// Creates a new instance of the DocumentTypeDataAccess class
        /// </summary>
        /// <param name="dataSourceName">The data source name</param>
        public DocumentTypeDataAccess(string dataSourceName)
            : base(dataSourceName)
        {
            // Without a session, OnSessionAttach attaches null to each data operation.
            _session = null;
            _dataSourceName = dataSourceName;
        }

        /// <summary>
        /// Creates a new instance of the DocumentTypeDataAccess class
        /// </summary>
        /// <param name="session">The session</param>
        public DocumentTypeDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
            _dataSourceName = session.DataSourceName;
        }

        /// <summary>
        /// Attaches the session to the data operation.
        /// </summary>
        /// <param name="obj">the session state</param>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // This runs for each data operation, so every query from this instance carries the
            // session given at construction.
            obj.SessionObject = _session;
        }

        #region Document Types
        /// <summary>
        /// The user number is the only parameter. A user who belongs to several user groups can
        /// produce one row per group.
        /// </summary>
        private static IQuery _getDocumentTypeGroupAccessForUserQuery = Select
            .From<useritemtypegrp>()
            .InnerJoin<userxusergroup>().On
            .Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(useritemtypegrp.Columns.USERGROUPNUM)
            .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Gets a list of document type groups
        /// </summary>
        /// <returns>A list of document type groups</returns>
        public DocumentTypeGroupList GetDocumentTypeGroups()
        {
            OrderClause order = new OrderClause();
            order.Add(itemtypegroup.Columns.ITEMTYPEGROUPNAME);
            return NewDataOperation().SelectList<DocumentTypeGroupList>(null, order);
        }

        /// <summary>
        /// Gets a list of document type group access for a given user
        /// </summary>
        /// <param name="userID">The user ID for which to retrieve access</param>
        /// <returns> A list of document type group access</returns>
        internal IEnumerable<AggregateDataObject> GetDocumentTypeGroupAccessForUser(long userID)
        {
            return _getDocumentTypeGroupAccessForUserQuery.ExecuteList(NewDataOperation(), userID);
        }

        /// <summary>
        /// Gets a list of document types
        /// </summary>
        /// <returns>A list of document types</returns>
        public DocumentTypeList GetDocumentTypes()
        {
            OrderClause order = new OrderClause();
            order.Add(doctype.Columns.ITEMTYPENAME);
            return NewDataOperation().SelectList<DocumentTypeList>(null, order);
        }

        private static IQuery _getDocumentTypeAccessForUserQuery = Select
            .From<usergroupconfig>()
            .InnerJoin<userxusergroup>().On
            .Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergroupconfig.Columns.USERGROUPNUM)
            .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Gets a list of document type access for a given user
        /// </summary>
        /// <param name="userID">The user ID for which to retrieve access</param>
        /// <returns> A list of document type access</returns>
        internal IEnumerable<AggregateDataObject> GetDocumentTypeAccessForUser(long userID)
        {
            return _getDocumentTypeAccessForUserQuery.ExecuteList(NewDataOperation(), userID);
        }

        /// <summary>
        /// Load the given document type extension data
        /// </summary>
        /// <typeparam name="T">Type of the DataObjectList to load</typeparam>
        /// <param name="type">Document type extension type to load</param>
        internal DataObjectList<T> LoadExtension<T>(DocumentTypeExtensionHandler.ExtensionType type) where T : class, new()
        {
            // Only overlays and the two style sheet kinds have a defined order. The other
            // extension types come back in whatever order the database returns.
            OrderClause order = null;
            if (type == DocumentTypeExtensionHandler.ExtensionType.Overlay)
            {
                order = new OrderClause();
                order.Add(doctypeoverlay.Columns.ITREVNUM);
            }
            else if (type == DocumentTypeExtensionHandler.ExtensionType.StyleSheetDT)
            {
                order = new OrderClause();
                order.Add(doctypexmlstyle.Columns.SEQNUM);
            }
            else if (type == DocumentTypeExtensionHandler.ExtensionType.StyleSheetKT)
            {
                order = new OrderClause();
                order.Add(doctypekeywordxml.Columns.XMLSTYLENUM);
            }

            return NewDataOperation().SelectList<DataObjectList<T>>(null, order);
        }

        /// <summary>
        /// Load the given document type extension data by document type ID
        /// </summary>
        /// <typeparam name="T">Type of the DataObjectList to load</typeparam>
        /// <param name="type">Document type extension type to load</param>
        /// <param name="DocumentTypeID">Document Type ID</param>
        internal DataObjectList<T> LoadExtensionForDocumentType<T>(
            DocumentTypeExtensionHandler.ExtensionType type,
            long DocumentTypeID) where T : class, new()
        {

            WhereClause w = new WhereClause();
            // An extension type with no case here leaves the where clause empty, so the select
            // returns every row of that table rather than none.
            switch (type)
            {
                case DocumentTypeExtensionHandler.ExtensionType.KeySet:
                    w.Add(doctypekeyset.Columns.ITEMTYPENUM, DocumentTypeID);
                    // Rows stored under item type number -100 are returned alongside the requested
                    // type's own rows, so callers receive both sets and must tell them apart by
                    // ITEMTYPENUM. Every case below follows the same pattern.
                    w.Add(doctypekeyset.Columns.ITEMTYPENUM, -100, Connector.Or);
                    break;
                case DocumentTypeExtensionHandler.ExtensionType.RevReport:
                    w.Add(doctyperevision.Columns.ITEMTYPENUM, DocumentTypeID);
                    w.Add(doctyperevision.Columns.ITEMTYPENUM, -100, Connector.Or);
                    break;
                case DocumentTypeExtensionHandler.ExtensionType.UserExtension:
                    w.Add(doctypeext.Columns.ITEMTYPENUM, DocumentTypeID);
                    w.Add(doctypeext.Columns.ITEMTYPENUM, -100, Connector.Or);
                    break;
                case DocumentTypeExtensionHandler.ExtensionType.Overlay:
                    w.Add(doctypeoverlay.Columns.ITEMTYPENUM, DocumentTypeID);
                    w.Add(doctypeoverlay.Columns.ITEMTYPENUM, -100, Connector.Or);
                    break;
                case DocumentTypeExtensionHandler.ExtensionType.ElectronicForm:
                    w.Add(dtelectronicform.Columns.ITEMTYPENUM, DocumentTypeID);
                    w.Add(dtelectronicform.Columns.ITEMTYPENUM, -100, Connector.Or);
                    break;
                case DocumentTypeExtensionHandler.ExtensionType.DataMining:
                    w.Add(dtdatamining.Columns.ITEMTYPENUM, DocumentTypeID);
                    w.Add(dtdatamining.Columns.ITEMTYPENUM, -100, Connector.Or);
                    break;
                case DocumentTypeExtensionHandler.ExtensionType.StyleSheetDT:
                    w.Add(doctypexmlstyle.Columns.ITEMTYPENUM, DocumentTypeID);
                    w.Add(doctypexmlstyle.Columns.ITEMTYPENUM, -100, Connector.Or);
                    break;
                case DocumentTypeExtensionHandler.ExtensionType.StyleSheetKT:
                    w.Add(doctypekeywordxml.Columns.ITEMTYPENUM, DocumentTypeID);
                    w.Add(doctypekeywordxml.Columns.ITEMTYPENUM, -100, Connector.Or);
                    break;
                case DocumentTypeExtensionHandler.ExtensionType.BlockAttribute:
                    w.Add(doctypexblockattr.Columns.ITEMTYPENUM, DocumentTypeID);
                    w.Add(doctypexblockattr.Columns.ITEMTYPENUM, -100, Connector.Or);
                    break;
                case DocumentTypeExtensionHandler.ExtensionType.PropertyIndexing:
                    w.Add(itemtypexprop.Columns.ITEMTYPENUM, DocumentTypeID);
                    w.Add(itemtypexprop.Columns.ITEMTYPENUM, -100, Connector.Or);
                    break;
            }


            // This ordering must stay in step with the one in LoadExtension, so that both loaders
            // return rows in the same sequence.
            OrderClause order = null;
            if (type == DocumentTypeExtensionHandler.ExtensionType.Overlay)
            {
                order = new OrderClause();
                order.Add(doctypeoverlay.Columns.ITREVNUM);
            }
            else if (type == DocumentTypeExtensionHandler.ExtensionType.StyleSheetDT)
            {
                order = new OrderClause();
                order.Add(doctypexmlstyle.Columns.SEQNUM);
            }
            else if (type == DocumentTypeExtensionHandler.ExtensionType.StyleSheetKT)
            {
                order = new OrderClause();
                order.Add(doctypekeywordxml.Columns.XMLSTYLENUM);
            }

            return NewDataOperation().SelectList<DataObjectList<T>>(w, order);
        }

        private static IQuery _getDocumentTypeUsagesBySearchCriteriaQuery = Select
            .From<doctypeinfo>()
            .Where.Column(doctypeinfo.Columns.BUSINESSAPP).Like.Value
            .Or.Column(doctypeinfo.Columns.DEPARTMENTUSE).Like.Value
            .Or.Column(doctypeinfo.Columns.DOCUMENTSOURCE).Like.Value
            .Or.Column(doctypeinfo.Columns.WORKFLOWUSE).Like.Value
            .OrderAscendingBy.Column(doctypeinfo.Columns.ITEMTYPENUM)
            .EndQuery;

        /// <summary>
        /// Get the document type usages that match the search text
        /// within a filtered list of document types
        /// </summary>
        /// <param name="searchText">Text to search</param>
        /// <param name="userDocumentTypes">Document types to search by</param>
        /// <returns>List of document type usages</returns>
        internal DocumentTypeUsageList GetDocumentTypeUsages(string searchText, DocumentTypeList userDocumentTypes)
        {
            // The search text is wrapped in asterisks so it matches anywhere within each of the
            // four usage columns. An empty search text becomes "**" and matches every row that the
            // Like operator accepts.
            string matchingText = String.Format("*{0}*", searchText);
            // The same pattern is passed four times because the query has one parameter per Like
            // column, in the order BUSINESSAPP, DEPARTMENTUSE, DOCUMENTSOURCE, WORKFLOWUSE. Adding
            // or removing a column means changing this argument count.
            DataObjectList<doctypeinfo> usages = _getDocumentTypeUsagesBySearchCriteriaQuery.ExecuteList<doctypeinfo>(NewDataOperation(), matchingText, matchingText, matchingText, matchingText);
            DocumentTypeUsageList ret = new DocumentTypeUsageList();
            // Usages for document types that are not in userDocumentTypes are dropped, so the
            // result only contains types the caller passed in. The ascending ITEMTYPENUM order of
            // the query is kept.
            foreach (doctypeinfo usage in usages)
            {
                DocumentType dt = userDocumentTypes.Find(usage.itemtypenum);
                if (dt != null)
                    ret.Add(new DocumentTypeUsage(dt, usage));
            }

            return ret;
        }

        /// <summary>
        /// Gets the redaction document types for the data source.
        /// </summary>
        /// <returns>list of redaction document types</returns>
        internal DocumentType.DocTypeRedactionList GetRedactionDocumentTypes()
        {
            return NewDataOperation().SelectList<DocumentType.DocTypeRedactionList>();
        }

        /// <summary>
        /// Get list of objects representing the mappings of Document Type IDs to their
        /// revision report IDs.
        /// </summary>
        /// <returns>List of DocTypeRevByInst objects.</returns>
        internal DocumentType.DocTypeRevByInstList GetDocTypeRevByInstMapEntries()
        {
            return NewDataOperation().SelectList<DocumentType.DocTypeRevByInstList>();
        }

        /// <summary>
        /// Get list of TextMasks for a document type
        /// </summary>
        /// <returns>List of text masks</returns>
        internal TextMaskList GetTextMasks(DocumentType dt)
        {
            WhereClause w = new WhereClause();
            w.Add(itemtypemask.Columns.ITEMTYPENUM, dt.ID);
            return NewDataOperation().SelectList<TextMaskList>(w);
        }

        /// <summary>
        /// Gets the mapping of form type numbers to system document types.
        /// </summary>
        /// <returns>A list of sysdoctype IDOSDataObjects.</returns>
        internal DataObjectList<sysdoctype> GetSysDocTypes()
        {
            return NewDataOperation().SelectList<DataObjectList<sysdoctype>>();
        }

        /// <summary>
        /// Create a new document type for the specific form type number
        /// </summary>
        /// <param name="documentTypeName">Name of the new document type</param>
        /// <param name="fileTypeNum">Form type number to store the type against</param>
        /// <param name="fieldNum">SysDocTypeEnum as an Int64</param>
        /// <returns>Newly created document type</returns>
        internal DocumentType CreateSystemDocumentType(string documentTypeName, long fileTypeNum, long fieldNum)
        {
            DocumentType ret = null;

            // A new system type is created at revision 1, in group 1, marked in use, with the
            // auto-name string "%N - %D2".
            doctype dt = new doctype();
            dt.itemtypename = documentTypeName;
            dt.itrevnum = 1;
            dt.itemtypegroupnum = 1;
            dt.filetypenum = fileTypeNum;
            dt.autonamestring = "%N - %D2";
            dt.inuse = 1;
            bool success = NewDataOperation().Insert<doctype>(dt);

            if (success)
            {
                // The type is read back from the database so the returned DocumentType reflects
                // the stored row, using the itemtypenum that Insert filled into dt.
                DocumentTypeList dtl = StaticQueryExt.ExecuteListAs<DocumentTypeList>(
                    Select.From<doctype>().Where.Column(doctype.Columns.ITEMTYPENUM).Equals.Value.EndQuery,
                    NewDataOperation(),
                    dt.itemtypenum);

                // If the mapping insert fails, the doctype row stays in the database, but the
                // method still returns null.
                if (dtl.Count > 0 && AddSysDocTypeMapping(dtl[0], fieldNum))
                    ret = dtl[0];
            }

            // The result is null whenever the insert, the read-back or the mapping fails, so
            // callers must check for null.
            return ret;
        }

        private bool AddSysDocTypeMapping(DocumentType dt, long fieldNum)
        {
            // The mapping row is written with flags set to 0.
            sysdoctype sysdt = new sysdoctype();
            sysdt.fieldnum = fieldNum;
            sysdt.itemtypenum = dt.ID;
            sysdt.flags = 0;
            return NewDataOperation().Insert<sysdoctype>(sysdt);
        }

        private static IQuery _getSysDocTypeByFieldNumQuery = Select
            .From<sysdoctype>()
            .Where.Column(sysdoctype.Columns.FIELDNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Finds the mapped document type for a given system document type.
        /// </summary>
        /// <param name="type">The system document type.</param>
        /// <param name="documentTypeName">The name of the document type that should exist in the database.</param>
        /// <param name="docType">On exit contains the document type.</param>
        /// <param name="nameIsUsed">On exit contains a flag indicating if the name is used for another system type.</param>
        /// <returns>true if the document type exists, false otherwise.</returns>
        internal bool TryGetSysDocType(SystemDocumentTypes type, string documentTypeName, out DocumentType docType, out bool nameIsUsed)
        {
            // Both out values are reset first, so every return path leaves them defined. When
            // there is no mapping for the type, the result is false and nameIsUsed is false.
            docType = null;
            nameIsUsed = false;

            // The enum value is used as the FIELDNUM that the mapping is keyed on.
            sysdoctype sysdt = _getSysDocTypeByFieldNumQuery.Execute<sysdoctype>(NewDataOperation(), (long)type);
            if (sysdt != null)
            {
                // A single query fetches both the mapped type (by number) and any type with the
                // requested name. This lets the method tell a missing mapping target apart from a
                // name that is already taken.
                DocumentTypeList dtl = StaticQueryExt.ExecuteListAs<DocumentTypeList>(
                    Select.From<doctype>().
                    Where.Column(doctype.Columns.ITEMTYPENUM).Equals.Value.
                    Or.Column(doctype.Columns.ITEMTYPENAME).Equals.Value.
                    EndQuery,
                    NewDataOperation(),
                    sysdt.itemtypenum, documentTypeName);

                // A match by the mapped number takes precedence. The name is only checked when the
                // mapped type no longer exists.
                DocumentType dt = dtl.Find(sysdt.itemtypenum);
                if (dt != null)
                {
                    docType = dt;
                }
                else
                {
                    // nameIsUsed is only set when the mapping exists but its target is gone. In
                    // that case the method returns false even though a type with that name was
                    // found.
                    dt = dtl.Find(documentTypeName);
                    if (dt != null)
                        nameIsUsed = true;
                }
            }

            return docType != null;
        }
        #endregion

        #region Image Mask
        internal ImageMaskList GetImageMasks()
        {
            return StaticQueryExt.ExecuteListAs<ImageMaskList>(
                Select.From<imagemask>()
                .OrderAscendingBy.Column(imagemask.Columns.ITEMTYPENUM)
                .OrderAscendingBy.Column(imagemask.Columns.PAGENUM)
                .EndQuery,
                NewDataOperation());
        }
        #endregion

        #region GeoLocation

        private static IQuery _getGeoLocationKeywordTypes = Select
            .From<keytypetable>()
            .InnerJoin<geoadditemtypekeys>().On.Column(keytypetable.Columns.KEYTYPENUM).Equals.Column(geoadditemtypekeys.Columns.KEYTYPENUM)
            .Where.Column(geoadditemtypekeys.Columns.ITEMTYPENUM).Equals.Value
            .OrderAscendingBy.Column(geoadditemtypekeys.Columns.SEQNUM)
            .EndQuery;

        internal Meldanix.Common.Core.Keywords.KeywordTypeList GetGeoLocationKeywordTypes(long DocTypeID)
        {
            IEnumerable<AggregateDataObject> list = _getGeoLocationKeywordTypes.ExecuteList(NewDataOperation(), DocTypeID);
            Meldanix.Common.Core.Keywords.KeywordTypeList ret = new Meldanix.Common.Core.Keywords.KeywordTypeList();
            foreach (AggregateDataObject ado in list)
            {
                keytypetable kt = ado.GetDataObject<keytypetable>();
                // Each keyword type is resolved through KeywordType.FromID by number. The join row
                // is used only for its keytypenum, and the order follows the SEQNUM of the
                // geolocation configuration.
                KeywordType kWord = KeywordType.FromID(this._dataSourceName, kt.keytypenum);
                ret.Add(kWord);
            }
            return ret;
        }

        #endregion

        #region Scripting

        /// <summary>
        /// Gets a list of ScriptHook objects corresponding to a given doc type.
        /// </summary>
        /// <param name="docTypeID">The ID of the doc type.</param>
        /// <returns>ScriptHook object corresponding to a doc type.</returns>
        internal ScriptHookList GetUnityScriptIDsFromDocTypeID(long docTypeID)
        {
            WhereClause docTypeWhere = new WhereClause();
            WhereClause docTypeOrDefaultValue = new WhereClause();
            // The inner clause is added as a single group, so the test reads (KEYVALUE = docTypeID
            // OR KEYVALUE = -1) AND UNITYOPERNUM > 0. Adding the OR conditions directly to the
            // outer clause would change that precedence.
            docTypeOrDefaultValue.Add(vbscripthooks.Columns.KEYVALUE, docTypeID);
            docTypeOrDefaultValue.Add(vbscripthooks.Columns.KEYVALUE, -1, Connector.Or);
            docTypeWhere.Add(docTypeOrDefaultValue);
            // Only hooks with a positive UNITYOPERNUM are returned.
            docTypeWhere.Add(vbscripthooks.Columns.UNITYOPERNUM, 0, Operator.GreaterThan);

            ScriptHookList unityScripts = NewDataOperation().SelectList<ScriptHookList>(docTypeWhere);

            return unityScripts;
        }

        /// <summary>
        /// Gets a list of ScriptHook objects corresponding to a given doc type and ScriptHooks type enum value.
        /// </summary>
        /// <param name="docTypeID">The ID of the doc type.</param>
        /// <param name="scriptType">The enum value of the ScriptHooks type.</param>
        /// <returns>ScriptHook object corresponding to a doc type.</returns>
        internal ScriptHookList GetUnityScriptIDsFromDocTypeIDAndScriptType(long docTypeID, ScriptHooks scriptType)
        {
            WhereClause docTypeWhere = new WhereClause();
            WhereClause docTypeOrDefaultValue = new WhereClause();

            docTypeWhere.Add(vbscripthooks.Columns.KEYKEYTYPE, scriptType);
            // Connector.None marks the first condition of the grouped OR. The group is then ANDed
            // with the script type filter and the UNITYOPERNUM test.
            docTypeOrDefaultValue.Add(vbscripthooks.Columns.KEYVALUE, docTypeID, Connector.None);
            docTypeOrDefaultValue.Add(vbscripthooks.Columns.KEYVALUE, -1, Connector.Or);
            docTypeWhere.Add(docTypeOrDefaultValue);
            docTypeWhere.Add(vbscripthooks.Columns.UNITYOPERNUM, 0, Operator.GreaterThan);

            ScriptHookList unityScripts = NewDataOperation().SelectList<ScriptHookList>(docTypeWhere);

            return unityScripts;
        }

        #endregion

        private static IQuery _getKeySetKeywords = Select
            .From<keysetxkeytype>()
            .Where.Column(keysetxkeytype.Columns.KEYSETTABLENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Gets the keyword types within a keyword set
        /// </summary>
        /// <param name="keysettablenum">The keyset number of the keyword set.</param>
        /// <returns>List of keyword types within the keyword set</returns>
        public DataObjectList<keysetxkeytype> GetKeysetKeywordsList(long keysettablenum)
        {
            return _getKeySetKeywords.ExecuteList<keysetxkeytype>(NewDataOperation(), keysettablenum);
        }

        #region Miscellaneous
        /// <summary>
        /// Inserts a new record of itemtypexkeyword in the database
        /// </summary>
        /// <param name="keySetType">the keywordSetType object instance of the keyword type to be inserted</param>
        /// <param name="itemtypenum">the itemtype number</param>
        /// <returns> true if the item is inserted in the table correctly</returns>
        public bool InsertNewItemTypeXKeyword(keysetxkeytype keySetType, long itemtypenum)
        {
            itemtypexkeyword instance = new itemtypexkeyword();
            instance.keytypenum = keySetType.keytypenum;
            instance.itemtypenum = itemtypenum;
            // The configured sequence number of the keyword set entry becomes the sequence number
            // of the new item type keyword row.
            instance.seqnum = keySetType.configseqnum;
            return NewDataOperation().Insert(instance);
        }

        /// <summary>
        /// Creates an Index on the itemdata15 table, if it does not already exist
        /// </summary>
        public void CreateItemdata15Index()
        {
            // The index columns are ITEMTYPEGROUPNUM, then ITEMDATE descending, then STATUS.
            // Changing the column order or the sort direction defines a different index.
            ColumnDefinition[] columnDefArrayItemDate15 = new ColumnDefinition[3];
            columnDefArrayItemDate15[0] = new ColumnDefinition(itemdata.Columns.ITEMTYPEGROUPNUM, DataType.Integer);
            columnDefArrayItemDate15[0].Property = "_itemtypegroupnum";
            columnDefArrayItemDate15[1] = new ColumnDefinition(itemdata.Columns.ITEMDATE, DataType.DateTime);
            columnDefArrayItemDate15[1].Property = "_itemdate";
            columnDefArrayItemDate15[1].IndexSortDirection = Meldanix.Data.OrderType.Descending;
            columnDefArrayItemDate15[2] = new ColumnDefinition(itemdata.Columns.STATUS, DataType.Integer);
            columnDefArrayItemDate15[2].Property = "_status";
            columnDefArrayItemDate15[2].MaxNumKey = 0;
            IndexDefinition index = new IndexDefinition("itemdata15", columnDefArrayItemDate15, DbSpace.itemdata15);

            // Without a table definition, no index is created and only a warning is written, so
            // the method never throws for that case.
            TableDefinition itemData15TableDef = TableDefinitionManager.GetTableDefinition(itemdata.TableName, false);
            if (itemData15TableDef != null)
            {
                index.ParentTable = itemData15TableDef;
                DatabaseContext dbContext = new DatabaseContext(this.DataSourceName);
                // The existence check makes repeated calls leave a single index in place.
                if (!Meldanix.Data.DatabaseTableFactory.TableFactory.DoesIndexExist(dbContext, index))
                {
                    Meldanix.Data.DatabaseTableFactory.TableFactory.CreateIndex(dbContext, index);
                }
            }
            else
            {
                DiagnosticsLogger.WriteWarning("Table Definition not found for dranerel.itemdata table");
            }
        }

        /// <summary>
        /// Indicates whether a dynamic SysDoctype record already exists for the given field number.
        /// </summary>
        /// <param name="fieldNum">FieldNum of the SysDoctype record.</param>
        /// <returns>True if a dynamic SysDoctype record already exists, false otherwise.</returns>
        public bool DynamicSysDoctypeExists(long fieldNum)
        {
            // Any row returned for the field number counts as existing. The row's contents are not
            // inspected.
            object sVal = _getSysDocTypeByFieldNumQuery.Execute(NewDataOperation(), fieldNum);
            return (sVal != null);
        }

        /// <summary>
        /// Store retention specific settings for a document type
        /// </summary>
        /// <param name="itemtypenum">Document type number being set.</param>
        /// <param name="flags">Document type flag.</param>
        /// <param name="flags2">Document type additional flag.</param>
        /// <param name="delafter">Retention period after native date.</param>
        /// <param name="delkeytypenum">Keyword keytype number to use as the native date.</param>
        internal void StoreRetentionSettings(long itemtypenum, long flags, long flags2, long delafter, long delkeytypenum)
        {
            DataOperation dop = NewDataOperation();
            WhereClause where = new WhereClause();
            where.Add(doctype.Columns.ITEMTYPENUM, itemtypenum);

            doctype dt = new doctype();
            dt.itemtypeflags = flags;
            dt.itemtypeflags2 = flags2;
            // Only the two flag columns are updated. Other doctype columns keep their stored
            // values, even though dt leaves them unset.
            dop.Update(dt, where, doctype.Columns.ITEMTYPEFLAGS, doctype.Columns.ITEMTYPEFLAGS2);

            // The extension row is inserted if none exists and otherwise updated in place, so
            // repeated calls do not create duplicates. The same operation instance is used for the
            // update, the count and the write.
            if (dop.SelectCount<doctypeext>(where) == 0)
            {
                doctypeext dtext = new doctypeext();
                dtext.itemtypenum = itemtypenum;
                dtext.delafter = delafter;
                dtext.delkeytypenum = delkeytypenum;
                dop.Insert(dtext);
            }
            else
            {
                doctypeext dtext = new doctypeext();
                dtext.delafter = delafter;
                dtext.delkeytypenum = delkeytypenum;
                // Only DELAFTER and DELKEYTYPENUM are written, which preserves any other extension
                // settings on the existing row.
                dop.Update(dtext, where, doctypeext.Columns.DELAFTER, doctypeext.Columns.DELKEYTYPENUM);
            }
        }
        #endregion
    }
}
