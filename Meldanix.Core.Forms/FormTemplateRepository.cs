using System;
using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core.ExtensionMethods;
using Meldanix.Common.Core.UnityForms;
using Meldanix.Common.Forms;
using Meldanix.Common.Forms.Services;
using Meldanix.Core.Forms.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Keywords;
using FenteLor;
using Microsoft.Extensions.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Forms
{
    using KeywordTypeList = Meldanix.Common.Core.Keywords.KeywordTypeList;
    using KeywordRecordType = Meldanix.Common.Core.Keywords.KeywordRecordType;
    using MaskedString = Meldanix.Common.Core.MaskedString;
    using Theme = Meldanix.Common.Forms.Themes.Theme;
    using Template = Meldanix.Common.Forms.Security.Template;

    /// <summary>
    /// Supplies the concrete providers, adapters and lookups that UnityFormRepositoryBase asks for.
    /// One instance is bound to one Session, and the explicit IUnityFormRepository members at the
    /// end forward straight to the base implementations.
    /// </summary>
    public class FormTemplateRepository : UnityFormRepositoryBase, IUnityFormRepository
    {
        /// <summary>
        /// GetResourceDocumentPageData serves a document only when its document type ID equals this
        /// value; a document of any other type yields null.
        /// </summary>
        private const long ResourceDocumentTypeID = 8;
        /// <summary>
        /// SignatureFieldsExist compares each field row's fieldtype with this value to decide
        /// whether signature definitions and signature fields are loaded for a template.
        /// </summary>
        private const int SignatureFieldType = 2;
        /// <summary>
        /// GetDocumentLock treats a form GUID registered against this document ID as a removed
        /// lock: it unregisters the GUID and refuses the lock.
        /// </summary>
        private const long RemovedLockDocumentID = -2;

        /// <summary>
        /// Supplies the data source name, security overrides, current user and cache that every
        /// lookup below uses.
        /// </summary>
        private readonly Session _session;
        /// <summary>
        /// Set to true by GetDummyKeysetData and FindReverseLookupDummyData and read back by
        /// IsThereDummyDataInKeysetData. No code in this class sets it back to false, so once
        /// either path has run it stays true for the life of the instance.
        /// </summary>
        private bool isDummyKeySetData;
        /// <summary>
        /// Loaded on the first read of UseUnicode and reused after that. GetCaptchaSiteKey and
        /// GetCaptchaSecret do not use it and fetch system properties on every call.
        /// </summary>
        private SystemProperties _systemProperties;
        /// <summary>
        /// Together with _queuesFormIdentifier, forms a one-entry cache for TryGetQueuesForForm:
        /// the last fetched queue list and the form identifier it belongs to.
        /// </summary>
        private IList<long> _queues;
        private DataSourceIdentifier _queuesFormIdentifier;

        /// <summary>
        /// The same session goes to the base class and is also kept here for the overrides and
        /// lookups.
        /// </summary>
        public FormTemplateRepository(Session session) : base(session)
        {
            _session = session;
        }

        /// <summary>
        /// Cascading lists pass the parent field values and the retrieveChildrenAtLevel switch
        /// through to the provider unchanged.
        /// </summary>
        protected override DatasetValueProvider CreateCascadingDatasetValueProvider(FormField field, KeywordType keywordType, long documentTypeID, List<string> parentValues, bool retrieveChildrenAtLevel)
        {
            return new CascadingDatasetValueProvider(_session, field, keywordType, documentTypeID, parentValues, retrieveChildrenAtLevel);
        }

        protected override DatasetValueProvider CreateEntityDatasetValueProvider(FormField field)
        {
            // The provider type is resolved by assembly name and type name at run time and built
            // with its (session, field) constructor. A missing assembly, or a type without a
            // matching constructor, surfaces as an exception from CreateInstance here. Unwrap
            // turns the returned handle into the object that is then cast.
            return (DatasetValueProvider)Activator.CreateInstance("Meldanix.Entity", "Meldanix.Core.Forms.RelatedEntityTypeDataSetProvider", false, BindingFlags.CreateInstance, null, new object[] { _session, field }, null, null).Unwrap();
        }

        protected override DatasetValueProvider CreateAgendaItemDataSetValueProvider(FormField field, List<string> parentValues)
        {
            // Uses the same run-time construction as the entity provider, but with the argument
            // array (session, field, parentValues), so the target type needs a constructor that
            // takes those three values in that order.
            return (DatasetValueProvider)Activator.CreateInstance("Meldanix.Core.Applications", "Meldanix.Core.Applications.AgendaMinutes.UnityForms.AgendaItemDatasetValueProvider", false, BindingFlags.CreateInstance, null, new object[] { _session, field, parentValues }, null, null).Unwrap();
        }

        protected override DatasetValueProvider CreateKeywordDatasetValueProvider(FormField field, KeywordType keywordType, long documentTypeID, string datasetFilterList = "")
        {
            // datasetFilterList defaults to an empty string and reaches the provider unchanged.
            return new KeywordDatasetValueProvider(_session, field, keywordType, documentTypeID, datasetFilterList);
        }

        protected override DatasetValueProvider CreateKeywordDropDownDatasetValueProvider(FormField field, KeywordType keywordType)
        {
            return new KeywordDropDownDatasetValueProvider(_session, field, keywordType);
        }

        protected override DatasetValueProvider CreateUnityFormDatasetValueProvider(FormField field)
        {
            return new UnityFormDatasetValueProvider(_session, field);
        }

        protected override PageData GetResourceDocumentPageData(long resourceDocumentID)
        {
            // Query security checks are suspended only for the FromID call. The using block
            // restores them before the type check and the page fetch.
            Document document = null;
            using (_session.Security.OverrideDocumentQuerySecurityChecks())
            {
                document = Document.FromID(_session, resourceDocumentID);
            }

            // A missing document, or one of another document type, falls through to the null
            // return rather than throwing.
            if (document != null && document.DocumentType.ID == ResourceDocumentTypeID)
            {
                var dataProvider = new DocumentDataProvider(_session);
                var pageProperties = new GetPageProperties();
                // Page 0 of the default rendition of the latest revision is requested in native
                // format, and the raw image is asked for where the provider can return one.
                pageProperties.GeneralProperties.ContentType = ContentType.NativeFormat;
                pageProperties.ImageProperties.ReturnRawImageIfPossible = true;
                // Only the Retrieve and ViewNative document-type privileges are overridden, and
                // only while GetPage runs.
                using (_session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.Retrieve, DocumentPrivilege.ViewNative }))
                {
                    return dataProvider.GetPage(document.DefaultRenditionOfLatestRevision, 0, pageProperties);
                }
            }
            return null;
        }

        public IList<KeysetResult> FindKeysetData(long keysetID, string primaryValue, long targetDocumentTypeID, out string primaryKeywordTypeID)
        {
            // primaryKeywordTypeID is set to empty before any validation. It therefore stays empty
            // on every path except the no-row case further down.
            Keyset keyset = Keyset.GetKeysets(_session.DataSourceName).Find(keysetID);
            primaryKeywordTypeID = string.Empty;
            if (keyset == null)
            {
                throw new ArgumentException(string.Format("Invalid keyset specified: '{0}'.", keysetID));
            }

            // An unknown target document type throws ArgumentOutOfRangeException, while an unknown
            // keyset above throws ArgumentException.
            DocumentType documentType = DocumentType.FromID(_session.DataSourceName, targetDocumentTypeID);
            if (documentType == null)
            {
                throw new ArgumentOutOfRangeException("A valid TargetDocumentID is required");
            }

            // Null means the keyset's primary keyword type belongs to no record type of the
            // document type. That case is logged and answered with an empty list, not an
            // exception.
            KeywordTypeList expansionKeywordTypes = GetKeywordTypesForExpansion(documentType, keyset);
            if (expansionKeywordTypes == null)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(0, string.Format("Failed to expand Keyset '{0}', could not find record for KeywordType '{1}'.", keyset.ID, keyset.PrimaryKeywordTypeID), LogLevel.Error);
                return new List<KeysetResult>();
            }

            var results = new List<KeysetResult>();
            // Rows are read inside the using block, so the result set is disposed even if
            // formatting a value throws.
            using (KeysetDataResults keysetData = keyset.FindData(_session, primaryValue))
            {
            foreach (KeysetData data in keysetData)
            {
                var result = new KeysetResult();
                foreach (KeysetValue keysetValue in data.KeysetValues)
                {
                    string value;
                    // Masked keyword types are returned in masked form: the raw localized value is
                    // loaded into the keyword type's MaskedString and read back with
                    // Format.Masked. All other values are the plain localized string.
                    if (keysetValue.KeywordType.Masked)
                    {
                        MaskedString maskedString = keysetValue.KeywordType.MaskedString;
                        maskedString.SetValue(keysetValue.GetLocalizedString(), MaskedString.Format.Raw);
                        value = maskedString.GetString(MaskedString.Format.Masked);
                    }
                    else
                    {
                        value = keysetValue.GetLocalizedString();
                    }

                    // Values whose keyword type is outside the expansion list are dropped, so each
                    // result holds only keyword types the target document type can take. A row
                    // left with no such values is still added, empty.
                    if (expansionKeywordTypes.Find(keysetValue.KeywordType.ID) != null)
                    {
                        result.AddValue(keysetValue.KeywordType.ID.ToString(), value);
                    }
                }
                results.Add(result);
            }
            }

            // When nothing matches the primary value, one row is still returned. Every keyword
            // type in both the expansion list and the keyset gets an empty string, except the
            // primary keyword type, whose ID goes to primaryKeywordTypeID instead. Example:
            // expansion {10, 11, 12}, keyset {10, 11, 13}, primary 10 gives the row {"11": ""} and
            // primaryKeywordTypeID "10".
            if (results.Count == 0)
            {
                var emptyResult = new KeysetResult();
                foreach (KeywordType keywordType in expansionKeywordTypes.ToArray().Intersect(keyset.KeywordTypes))
                {
                    if (keywordType.ID != keyset.PrimaryKeywordTypeID)
                    {
                        emptyResult.AddValue(keywordType.ID.ToString(), "");
                    }
                    else
                    {
                        primaryKeywordTypeID = keywordType.ID.ToString();
                    }
                }
                results.Add(emptyResult);
            }
            return results;
        }

        /// <summary>
        /// The keyword types of every record type of the document type that is not multi-instance.
        /// </summary>
        private static KeywordTypeList AddAllNonMultiInstanceKeywordTypes(DocumentType doctype)
        {
            // Record types are walked in the document type's order, and keyword types are appended
            // as found.
            var keywordTypes = new KeywordTypeList();
            foreach (KeywordRecordType recordType in doctype.KeywordRecordTypes)
            {
                if (recordType.Type != KeywordStorageType.MultiInstance)
                {
                    foreach (KeywordType keywordType in recordType.KeywordTypes)
                    {
                        keywordTypes.Add(keywordType);
                    }
                }
            }
            return keywordTypes;
        }

        private static KeywordTypeList GetKeywordTypesForExpansion(DocumentType doctype, Keyset ks)
        {
            KeywordTypeList keywordTypes = null;
            KeywordRecordType recordType;
            // Returns null when the primary keyword type is in no record type of doctype. If that
            // record type is multi-instance, only its own keyword types are returned. Otherwise
            // the keyword types of every non-multi-instance record type are returned, so the
            // expansion can span single-instance record types but stays inside one multi-instance
            // record.
            if (doctype.GetKeywordRecordTypeForKeywordType(ks.PrimaryKeywordTypeID, out recordType))
            {
                if (recordType.Type != KeywordStorageType.MultiInstance)
                {
                    keywordTypes = AddAllNonMultiInstanceKeywordTypes(doctype);
                }
                else
                {
                    keywordTypes = recordType.KeywordTypes;
                }
            }
            return keywordTypes;
        }

        public IList<IDictionary<long, string>> FindReverseLookupData(long documentTypeID, long keysetID, IList<KeyedValue> searchConstraints, bool isTestDriveInitiated = false)
        {
            // With the test-drive flag set and a document type that the session cannot load,
            // generated rows are returned and the keyset is not queried.
            if (isTestDriveInitiated && DocumentType.FromID(_session, documentTypeID) == null)
            {
                return FindReverseLookupDummyData(documentTypeID, keysetID, searchConstraints);
            }

            Keyset keyset = Keyset.GetKeysets(_session.DataSourceName).Find(keysetID);
            if (keyset != null)
            {
                // Each search constraint becomes a keyword with its value set, and these keywords
                // are passed to FindData as the search criteria.
                KeywordList keywords = GetKeywordListFromSearchConstraints(searchConstraints);
                // Keyset data is fetched before the document type is checked. If the document type
                // ID is unknown, the using block still disposes the results before the
                // ArgumentException leaves.
                using (KeysetDataResults keysetData = keyset.FindData(_session, keywords, true))
                {
                    DocumentType documentType = DocumentType.FromID(_session.DataSourceName, documentTypeID);
                    if (documentType != null)
                    {
                        // Only values for keyword types assigned to the document type are copied
                        // into the returned rows.
                        KeywordTypeList keywordTypes = documentType.KeywordTypes;
                        return ConvertCoreKeysetDataResultsToGenericType(keysetData, keywordTypes);
                    }
                    throw new ArgumentException(string.Format("Invalid Document Type specified: '{0}'.", documentTypeID));
                }
            }
            // Reached only when the keyset ID is not found in the data source's keysets.
            throw new ArgumentException(string.Format("Invalid keyset specified: '{0}'.", keysetID));
        }

        private KeywordList GetKeywordListFromSearchConstraints(IList<KeyedValue> searchConstraints)
        {
            var keywords = new KeywordList();
            foreach (KeyedValue constraint in searchConstraints)
            {
                // Each constraint key is converted to a long and used as a keyword type ID, so it
                // must hold a numeric ID. The constraint value is set on a new keyword for this
                // session in its localized string form.
                var keyword = KeywordType.FromID(_session.DataSourceName, Convert.ToInt64(constraint.Key)).CreateKeyword(_session);
                keyword.SetLocalizedString(constraint.Value);
                keywords.Add(keyword);
            }
            return keywords;
        }

        private IList<IDictionary<long, string>> ConvertCoreKeysetDataResultsToGenericType(KeysetDataResults coreKeysetData, KeywordTypeList targetKeywordTypeList)
        {
            IList<IDictionary<long, string>> results = new List<IDictionary<long, string>>();
            foreach (KeysetData data in coreKeysetData)
            {
                // Builds one dictionary per keyset row, keyed by keyword type ID. Dictionary.Add
                // throws ArgumentException if a row carries the same keyword type twice. A row
                // with no matching keyword type is still added as an empty dictionary.
                IDictionary<long, string> row = new Dictionary<long, string>();
                foreach (KeysetValue keysetValue in data.KeysetValues)
                {
                    string value;
                    // Masked keyword types are rendered in masked form, the same way as in
                    // FindKeysetData.
                    if (keysetValue.KeywordType.Masked)
                    {
                        MaskedString maskedString = keysetValue.KeywordType.MaskedString;
                        maskedString.SetValue(keysetValue.GetLocalizedString(), MaskedString.Format.Raw);
                        value = maskedString.GetString(MaskedString.Format.Masked);
                    }
                    else
                    {
                        value = keysetValue.GetLocalizedString();
                    }

                    if (targetKeywordTypeList.ContainsID(keysetValue.KeywordType.ID))
                    {
                        row.Add(keysetValue.KeywordType.ID, value);
                    }
                }
                results.Add(row);
            }
            return results;
        }

        public IList<long> GetKeywordsUsingExternalDatasetFilter(long documentTypeID)
        {
            var dao = new UnityFormDataAccess(_session.DataSourceName);
            // The data access layer returns candidate keyword type IDs for the document type. Each
            // is looked up in the data source's full keyword type list, and only those with
            // ExternalDataSet set are kept, in the order they were returned.
            IList<long> filteredKeywordTypeIDs = dao.GetKeywordsUsingExternalDatasetFilter(documentTypeID);
            IList<long> results = new List<long>();
            KeywordTypeList keywordTypes = KeywordType.GetKeywordTypes(_session.DataSourceName);
            foreach (long keywordTypeID in filteredKeywordTypeIDs)
            {
                if (keywordTypes.Find(keywordTypeID).ExternalDataSet)
                {
                    results.Add(keywordTypeID);
                }
            }
            return results;
        }

        public UnityFormDataAdapter GetFormDataAdapter(UnityForm form, bool overrideModifyRights)
        {
            UnityFormDataAdapter adapter;
            DataSourceType dataSourceType = form.DataSourceType;
            // The adapter is chosen by data source type. Types that can create documents get the
            // agenda item adapter when they also support agenda HTML forms, and the document
            // adapter otherwise. Entity-backed types get the entity adapter, and any other type
            // throws. Each GetFormDataAdapterForDocument overload repeats this dispatch and
            // differs only in the arguments it passes on.
            if (DataSourceTypeTraits.CanCreateDocuments(dataSourceType, FormType.UnityForm))
            {
                if (DataSourceTypeTraits.CanCreateAgendaHtmlForms(dataSourceType, FormType.UnityForm))
                {
                    adapter = CreateAgendaItemDataAdapter(_session, form, overrideModifyRights);
                }
                else
                {
                    adapter = new UnityFormDocumentDataAdapter(_session, form, overrideModifyRights);
                }
            }
            else if (DataSourceTypeTraits.IsBackedByEntityItem(dataSourceType, FormType.UnityForm))
            {
                // The entity adapter receives item ID 0 here and in the document-object overload,
                // but objectTypeId in the overloads that take one.
                adapter = CreateEntityItemDataAdapter(form, 0);
            }
            else
            {
                throw new Exception(string.Format("Form Type is not supported by Unity Forms {0}", dataSourceType));
            }
            return adapter;
        }

        public UnityFormDataAdapter GetFormDataAdapterForDocument(UnityForm form, long objectTypeId, bool overrideModifyRights = false)
        {
            UnityFormDataAdapter adapter;
            DataSourceType dataSourceType = form.DataSourceType;
            if (DataSourceTypeTraits.CanCreateDocuments(dataSourceType, FormType.UnityForm))
            {
                if (DataSourceTypeTraits.CanCreateAgendaHtmlForms(dataSourceType, FormType.UnityForm))
                {
                    adapter = CreateAgendaItemDataAdapter(_session, form, objectTypeId, overrideModifyRights);
                }
                else
                {
                    adapter = new UnityFormDocumentDataAdapter(_session, form, objectTypeId, overrideModifyRights);
                }
            }
            else if (DataSourceTypeTraits.IsBackedByEntityItem(dataSourceType, FormType.UnityForm))
            {
                adapter = CreateEntityItemDataAdapter(form, objectTypeId);
            }
            else
            {
                throw new Exception(string.Format("Form Type is not supported by Unity Forms {0}", dataSourceType));
            }
            return adapter;
        }

        public UnityFormDataAdapter GetFormDataAdapterForDocument(UnityForm form, long objectTypeId, long documentRevisionId, bool overrideModifyRights)
        {
            // Passes -1 as documentRenditionId, and the five-argument overload hands that value to
            // whichever adapter it builds.
            return GetFormDataAdapterForDocument(form, objectTypeId, documentRevisionId, -1, overrideModifyRights);
        }

        public UnityFormDataAdapter GetFormDataAdapterForDocument(UnityForm form, long objectTypeId, long documentRevisionId, long documentRenditionId, bool overrideModifyRights)
        {
            UnityFormDataAdapter adapter;
            DataSourceType dataSourceType = form.DataSourceType;
            if (DataSourceTypeTraits.CanCreateDocuments(dataSourceType, FormType.UnityForm))
            {
                if (DataSourceTypeTraits.CanCreateAgendaHtmlForms(dataSourceType, FormType.UnityForm))
                {
                    adapter = CreateAgendaItemDataAdapter(_session, form, objectTypeId, documentRevisionId, documentRenditionId, overrideModifyRights);
                }
                else
                {
                    adapter = new UnityFormDocumentDataAdapter(_session, form, objectTypeId, documentRevisionId, documentRenditionId, overrideModifyRights);
                }
            }
            else if (DataSourceTypeTraits.IsBackedByEntityItem(dataSourceType, FormType.UnityForm))
            {
                adapter = CreateEntityItemDataAdapter(form, objectTypeId);
            }
            else
            {
                throw new Exception(string.Format("Form Type is not supported by Unity Forms {0}", dataSourceType));
            }
            return adapter;
        }

        public UnityFormDataAdapter GetFormDataAdapterForDocument(UnityForm form, object documentObject, long documentRevisionId, bool overrideModifyRights)
        {
            // Passes -1 as documentRenditionId in the same way as the ID-based overload.
            return GetFormDataAdapterForDocument(form, documentObject, documentRevisionId, -1, overrideModifyRights);
        }

        public UnityFormDataAdapter GetFormDataAdapterForDocument(UnityForm form, object documentObject, long documentRevisionId, long documentRenditionId, bool overrideModifyRights)
        {
            UnityFormDataAdapter adapter;
            DataSourceType dataSourceType = form.DataSourceType;
            if (DataSourceTypeTraits.CanCreateDocuments(dataSourceType, FormType.UnityForm))
            {
                if (DataSourceTypeTraits.CanCreateAgendaHtmlForms(dataSourceType, FormType.UnityForm))
                {
                    // documentObject is cast with as, so any object that is not a Document reaches
                    // the adapter as null.
                    adapter = CreateAgendaItemDataAdapter(_session, form, documentObject as Document, documentRevisionId, documentRenditionId, overrideModifyRights);
                }
                else
                {
                    adapter = new UnityFormDocumentDataAdapter(_session, form, documentObject as Document, documentRevisionId, documentRenditionId, overrideModifyRights);
                }
            }
            else if (DataSourceTypeTraits.IsBackedByEntityItem(dataSourceType, FormType.UnityForm))
            {
                adapter = CreateEntityItemDataAdapter(form, 0);
            }
            else
            {
                throw new Exception(string.Format("Form Type is not supported by Unity Forms {0}", dataSourceType));
            }
            return adapter;
        }

        public UnityFormDataAdapter GetFormDataAdapterForInheritedKeywords(UnityForm form, long sourceDocumentId)
        {
            // Only document-backed forms are accepted; any other form throws ArgumentException
            // naming the form parameter.
            if (!DataSourceTypeTraits.CanCreateDocuments(form.DataSourceType, FormType.UnityForm))
            {
                throw new ArgumentException("GetFormDataAdapterForInheritedKeywords requires a document-backed form.", "form");
            }

            // The form's object type must load as a document type for this session, and the source
            // document must load too; either failure throws ArgumentException naming the failing
            // argument.
            DocumentType documentType = DocumentType.FromID(_session, form.ObjectTypeID);
            if (documentType == null)
            {
                throw new ArgumentException(string.Format("Unable to access form {0}-{1} document type {2}.", form.ID, form.RevisionNum, form.ObjectTypeID), "form");
            }

            Document sourceDocument = Document.FromID(_session, sourceDocumentId);
            if (sourceDocument == null)
            {
                throw new ArgumentException(string.Format("Unable to access document {0}.", sourceDocumentId), "sourceDocumentId");
            }

            // Keyword records are transferred from the source document into the shape of the
            // form's document type, and both out values are discarded. ClearAutoIncrementKeys then
            // runs on the copies before they seed a new document adapter with the modify-rights
            // override off.
            var keywordRecords = KeywordRecordUtility.TransferKeywordRecords(_session, documentType, sourceDocument, out _, out _);
            UnityFormUtility.ClearAutoIncrementKeys(keywordRecords);
            return new UnityFormDocumentDataAdapter(_session, form, keywordRecords, false);
        }

        private UnityFormDataAdapter CreateEntityItemDataAdapter(UnityForm form, long entityItemID)
        {
            // Built at run time from the named assembly through a (session, form, entityItemID)
            // constructor.
            return (UnityFormDataAdapter)Activator.CreateInstance("Meldanix.Entity", "Meldanix.Core.Forms.UnityFormEntityDataAdaptor", false, BindingFlags.CreateInstance, null, new object[] { _session, form, entityItemID }, null, null).Unwrap();
        }

        private UnityFormDataAdapter CreateAgendaItemDataAdapter(params object[] args)
        {
            // args becomes the constructor argument list as given. Callers above pass three, four
            // or six values, and each combination must match a constructor of the agenda adapter
            // type in count and order.
            return (UnityFormDataAdapter)Activator.CreateInstance("Meldanix.Core.Applications", "Meldanix.Core.Applications.AgendaMinutes.UnityForms.AgendaItemUnityFormDataAdapter", false, BindingFlags.CreateInstance, null, args, null, null).Unwrap();
        }

        public FormField GetFormField(long formnum, long revisionNum, string fieldID)
        {
            var dao = new UnityFormDataAccess(_session.DataSourceName);
            // Returns null when no field row exists for the form, revision and field ID. Otherwise
            // the row is mapped by a FormDataMapper bound to this repository.
            uffield fieldData = dao.GetFormField(formnum, revisionNum, fieldID);
            FormField field = null;
            if (fieldData != null)
            {
                field = new FormDataMapper(_session, this).CreateFormField(fieldData);
            }
            return field;
        }

        public bool GetOverrideModifyRights(UnityForm form, long documentID)
        {
            // The two privilege getters differ only in the privilege checked: Modify here, View in
            // GetOverrideViewRights.
            return UnityFormUtility.HasDocumentPrivilege(form, documentID, _session, DocumentPrivilege.Modify);
        }

        public bool GetOverrideViewRights(UnityForm form, long documentID)
        {
            return UnityFormUtility.HasDocumentPrivilege(form, documentID, _session, DocumentPrivilege.View);
        }

        public bool GetHasRetrievalRights()
        {
            // Checks the Retrieval client privilege for the session user, taking overrides into
            // account.
            return User.AccessPermissionsWithOverrides(_session, ClientPrivilege.Retrieval);
        }

        public PageData GetTemplatePageData(UnityForm form)
        {
            Document templateDocument = null;
            using (_session.Security.OverrideDocumentQuerySecurityChecks())
            {
                // Query security is suspended only for the template lookup, as in
                // GetResourceDocumentPageData. Here, however, a missing template throws
                // ArgumentException and no document type check is made.
                templateDocument = Document.FromID(_session, form.TemplateDocumentID);
            }

            if (templateDocument == null)
            {
                throw new ArgumentException("Failed to locate Template for the specified Form.");
            }

            var dataProvider = new DocumentDataProvider(_session);
            var pageProperties = new GetPageProperties();
            pageProperties.GeneralProperties.ContentType = ContentType.NativeFormat;
            PageData pageData;
            // Page 0 is requested in native format; unlike resource pages,
            // ReturnRawImageIfPossible keeps its default.
            using (_session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.Retrieve, DocumentPrivilege.ViewNative }))
            {
                pageData = dataProvider.GetPage(templateDocument.DefaultRenditionOfLatestRevision, 0, pageProperties);
            }
            return pageData;
        }

        public UnityFormInstance GetFormInstance(FormInstanceData instanceData)
        {
            var dao = new UnityFormDataAccess(_session.DataSourceName);
            // The data access layer returns the instance row together with its template header and
            // revision row. Null is returned when it finds no instance.
            Tuple<ufforminstance, ufform, ufformrev> instanceAndHeader = dao.GetFormInstanceAndTemplateHeader(instanceData);
            if (instanceAndHeader != null)
            {
                return new FormDataMapper(_session, this).CreateFormInstance(instanceAndHeader.Item1, instanceAndHeader.Item2, instanceAndHeader.Item3);
            }
            return null;
        }

        public IList<UnityForm> GetAccessibleFormTemplates()
        {
            // Document type ID 0 means no document type filter.
            return GetAccessibleFormTemplates(0);
        }

        public IList<UnityForm> GetAccessibleFormTemplates(long docTypeID)
        {
            // Limited to the form types the session is licensed for.
            return GetAccessibleFormTemplatesForFormType(docTypeID, GetFormTypeByLicense().ToArray());
        }

        public IList<UnityForm> GetAccessibleFormTemplatesForFormType(params FormType[] formTypes)
        {
            return GetAccessibleFormTemplatesForFormType(0, formTypes);
        }

        public IList<UnityForm> GetAccessibleFormTemplatesForFormType(long docTypeId, params FormType[] formTypes)
        {
            IList<UnityForm> templates;
            // Positive IDs go through the per-document-type query. Zero and negative IDs return
            // creatable templates of the given form types across every data source type that can
            // create documents.
            if (docTypeId > 0)
            {
                templates = GetCreatableFormTemplatesForDocumentType(docTypeId, formTypes);
            }
            else
            {
                templates = GetCreatableFormTemplatesForFormType(formTypes);
            }
            return templates;
        }

        public IList<UnityForm> GetAllFormTemplates()
        {
            // Only licensing is applied here, with no visibility or privilege filtering. When no
            // form type is licensed, an empty list is returned without a query.
            IEnumerable<FormType> licensedFormTypes = GetFormTypeByLicense();
            var templates = new List<UnityForm>();
            if (licensedFormTypes.Any())
            {
                var dao = new UnityFormDataAccess(_session.DataSourceName);
                IList<Tuple<ufform, ufformrev>> availableForms = dao.GetAvailableForms(licensedFormTypes.ToArray());
                templates = GetFormHeaders(availableForms);
            }
            return templates;
        }

        public IList<UnityForm> GetAllPublishedFormTemplates()
        {
            IList<UnityForm> templates = new List<UnityForm>();
            // Keeps the templates that CheckPermissionsOnDataSourceType accepts: entity-backed
            // ones, and document-type-backed ones whose document type loads for the session.
            foreach (UnityForm template in GetAllFormTemplates())
            {
                if (CheckPermissionsOnDataSourceType(template))
                {
                    templates.Add(template);
                }
            }
            return templates;
        }

        public IList<UnityForm> GetAllFormTemplatesForFormType(params FormType[] formTypes)
        {
            // Requested form types are narrowed to licensed ones, and an empty request means every
            // licensed type.
            IEnumerable<FormType> licensedFormTypes = GetFormTypeByLicense(formTypes);
            var templates = new List<UnityForm>();
            if (licensedFormTypes.Any())
            {
                var dao = new UnityFormDataAccess(_session.DataSourceName);
                IList<Tuple<ufform, ufformrev>> availableForms = dao.GetAvailableForms(licensedFormTypes.ToArray());
                templates = GetFormHeaders(availableForms);
            }
            return templates;
        }

        public long GetTemplateObjectTypeID(long templateId)
        {
            var dao = new UnityFormDataAccess(_session.DataSourceName);
            return dao.GetTemplateObjectTypeID(templateId);
        }

        public UnityForm GetAccessibleFormTemplateByID(long templateID)
        {
            return GetAccessibleFormTemplateByID(templateID, 0, true, true);
        }

        public UnityForm GetAccessibleFormTemplateByID(long templateID, long revisionID, bool getCustomActions = true, bool getKeywordMappings = true)
        {
            var dao = new UnityFormDataAccess(_session.DataSourceName);
            FormTemplateData templateData = null;
            // Revision 0 selects the latest revision. An unknown template, or an unknown revision
            // of it, throws FormAccessibilityException with the requested template ID.
            if (revisionID == 0)
            {
                templateData = dao.GetLatestFormRevision(templateID);
            }
            else
            {
                Tuple<ufform, ufformrev> revision = dao.GetFormRevision(templateID, revisionID);
                if (revision != null)
                {
                    templateData = new FormTemplateData(revision.Item1, revision.Item2);
                }
                else
                {
                    throw new FormAccessibilityException(templateID);
                }
            }

            if (templateData == null)
            {
                throw new FormAccessibilityException(templateID);
            }

            // Access first depends on document-type privileges. For data source types that support
            // visibility and templates flagged RestrictVisibility, the user must also share at
            // least one group with the form. Example: form groups {4, 9} and user groups {9, 12}
            // give access; user groups {12} alone do not.
            bool isAccessible = VerifyDocumentTypeAccessibleIfDocumentTypeBacked(templateData);
            if (isAccessible
                && DataSourceTypeTraits.SupportsFormVisibility((DataSourceType)(int)templateData.FormHeader.dstype, FormType.UnityForm)
                && FlagUtility.IsFlagSet<UnityFormFlags>(templateData.FormHeader.flags, UnityFormFlags.RestrictVisibility))
            {
                IList<long> formGroups = dao.GetFormGroups(templateData.FormHeader.ufformnum);
                IEnumerable<long> userGroupIDs = _session.User.GetUserGroups().Select(ug => ug.ID);
                isAccessible = formGroups.Intersect(userGroupIDs).Any();
            }

            if (isAccessible)
            {
                return GetFormTemplateCore(templateData.FormHeader, templateData.FormRevision, getCustomActions, getKeywordMappings);
            }
            // An inaccessible template throws with the form number taken from the header.
            throw new FormAccessibilityException(templateData.FormHeader.ufformnum);
        }

        public UnityForm GetFormTemplateByID(long formnum, long revnum, bool getCustomActions = true, bool getKeywordMappings = true)
        {
            // No accessibility or visibility check is made here. A missing revision yields null,
            // while an unlicensed form type still throws from GetFormTemplateCore.
            UnityForm template = null;
            var dao = new UnityFormDataAccess(_session.DataSourceName);
            Tuple<ufform, ufformrev> revision = dao.GetFormRevision(formnum, revnum);
            if (revision != null)
            {
                template = GetFormTemplateCore(revision.Item1, revision.Item2, getCustomActions, getKeywordMappings);
            }
            return template;
        }

        public UnityForm GetFormTemplateByID(long templateID)
        {
            UnityForm template = null;
            var dao = new UnityFormDataAccess(_session.DataSourceName);
            // Loads the latest revision, always including custom actions and attachment mappings.
            FormTemplateData templateData = dao.GetLatestFormRevision(templateID);
            if (templateData != null)
            {
                template = GetFormTemplateCore(templateData.FormHeader, templateData.FormRevision, true, true);
            }
            return template;
        }

        private UnityForm GetFormTemplateCore(ufform form, ufformrev revision, bool getCustomActions = true, bool getKeywordMappings = true)
        {
            // The licence check runs first, so an unknown or unlicensed form type throws before
            // any field data is read.
            CheckLicenseByFormType((FormType)(int)form.ufformtype);

            var dao = new UnityFormDataAccess(_session.DataSourceName);
            var integrationDao = new IntegrationDataAccess(_session.DataSourceName);
            // Integrations are read by form number only, while fields, actions, reverse lookups
            // and visuals are read by form number and revision.
            IEnumerable<IntegratedTemplateInfo> integrations = integrationDao.GetIntegrationDefinitionAndFieldsByFormId(form.ufformnum);
            IEnumerable<AggregateDataObject> fields = dao.GetFormFieldsByFormIDandFormRev(form.ufformnum, revision.formrevnum);
            var fieldObjects = new List<FieldDataObjects>();
            foreach (AggregateDataObject field in fields)
            {
                // Each aggregate row is split into its field object and its expression object
                // before mapping.
                fieldObjects.Add(new FieldDataObjects
                {
                    Field = field.GetDataObject<uffield>(null),
                    Expression = field.GetDataObject<uffieldexp>(null)
                });
            }

            DataObjectList<ufaction> actions = dao.GetFormActionsByFormIDandFormRev(form.ufformnum, revision.formrevnum);
            IEnumerable<ufactionlookup> reverseLookups = dao.GetFieldsForReverseLookups(form.ufformnum, revision.formrevnum);
            DataObjectList<uffieldvisual> fieldVisuals = dao.GetFieldVisuals(form.ufformnum, revision.formrevnum);
            var signatureDefinitions = new List<signaturedefinition>();
            DataObjectList<ufsigfields> signatureFields = null;
            // Signature definitions and signature fields are queried only when some field has the
            // signature field type. Otherwise the mapper receives an empty definition list and
            // null signature fields.
            if (SignatureFieldsExist(fields))
            {
                foreach (AggregateDataObject definition in dao.GetSignatureDefinitions(form.ufformnum, revision.formrevnum))
                {
                    signatureDefinitions.Add(definition.GetDataObject<signaturedefinition>(null));
                }
                signatureFields = dao.GetSignatureFields(form.ufformnum, revision.formrevnum);
            }

            var mapper = new FormDataMapper(_session, this);
            UnityForm template = mapper.CreateForm(form, revision, fieldObjects, actions, reverseLookups, fieldVisuals, signatureDefinitions, signatureFields, integrations);
            // Attachment configuration is loaded under the getKeywordMappings switch. Both
            // optional steps read ID and RevisionNum from the mapped template, so they must follow
            // CreateForm.
            if (getKeywordMappings)
            {
                GetAndMapAttachments(dao, mapper, template);
            }
            if (getCustomActions)
            {
                GetAndMapCustomActions(dao, mapper, template);
            }
            // A theme number of 0 or less leaves Theme unset. A positive number is looked up
            // through the registered theme data access service.
            if (revision.ufthemenum > 0)
            {
                IThemeDataAccess themeDao = ThemeDataAccessRegistry.Instance.GetService().Create(_session.DataSourceName);
                template.Theme = themeDao.GetThemeByID(revision.ufthemenum);
            }
            return template;
        }

        private void GetAndMapAttachments(UnityFormDataAccess dao, FormDataMapper mapper, UnityForm form)
        {
            // Both attachment lists are read by the template's ID and revision and handed to the
            // mapper together.
            DataObjectList<ufattachxdoctype> attachedDocuments = dao.GetConfiguredAttachedDocuments(form.ID, form.RevisionNum);
            DataObjectList<ufattachmapping> attachmentMappings = dao.GetMappedAttachmentKeywords(form.ID, form.RevisionNum);
            mapper.AddConfiguredAttachments(form, attachedDocuments, attachmentMappings);
        }

        private void GetAndMapCustomActions(UnityFormDataAccess dao, FormDataMapper mapper, UnityForm form)
        {
            DataObjectList<ufcustomaction> customActions = dao.GetCustomActions(form.ID, form.RevisionNum);
            DataObjectList<ufuseraction> userActions = dao.GetActions(form.ID, form.RevisionNum);
            DataObjectList<ufuseractionoption> actionOptions = dao.GetActionOptions(form.ID, form.RevisionNum);
            DataObjectList<ufusercondition> conditions = dao.GetConditions(form.ID, form.RevisionNum);
            DataObjectList<ufuserconditionoption> conditionOptions = dao.GetConditionOptions(form.ID, form.RevisionNum);
            // Five lists read for the same template revision are handed to the mapper in one call.
            mapper.AddCustomActions(form, customActions, userActions, actionOptions, conditions, conditionOptions);
        }

        private bool SignatureFieldsExist(IEnumerable<AggregateDataObject> fieldsAdo)
        {
            bool exists = false;
            foreach (AggregateDataObject field in fieldsAdo)
            {
                // Stops at the first field whose type matches; an empty field list returns false.
                if ((int)field.GetDataObject<uffield>(null).fieldtype == SignatureFieldType)
                {
                    exists = true;
                    break;
                }
            }
            return exists;
        }

        public FormPermissionsList GetFormSecurityByUser(long usernum, long formnum, long revnum)
        {
            var dao = new UnityFormDataAccess(_session.DataSourceName);
            // The user's group IDs are collected once and checked against every security row
            // below.
            var userGroups = User.FromID(_session.DataSourceName, usernum).GetUserGroups();
            var permissions = new FormPermissionsList();
            var userGroupIDs = new List<long>(userGroups.Count);
            foreach (UserGroup userGroup in userGroups)
            {
                userGroupIDs.Add(userGroup.ID);
            }

            IList<Tuple<uffieldvisual, ufsecurity>> formSecurity = dao.GetFormSecurity(formnum, revnum);
            var grantedKeys = new List<string>();
            var deniedKeys = new List<string>();
            foreach (Tuple<uffieldvisual, ufsecurity> entry in formSecurity)
            {
                string visualKey = entry.Item1.uffieldvisualkey;
                Permissions flags = (Permissions)(int)entry.Item2.flags;
                long userGroupNum = entry.Item2.usergroupnum;
                // A security row for user group 0 applies to every user. Rows for groups the user
                // belongs to append their flags to the visual key, while rows for other groups
                // only record the key as denied.
                if (userGroupNum == 0 || userGroupIDs.Contains(userGroupNum))
                {
                    permissions.AppendPermissions(visualKey, flags);
                    if (!grantedKeys.Contains(visualKey))
                    {
                        grantedKeys.Add(visualKey);
                    }
                }
                else if (!deniedKeys.Contains(visualKey))
                {
                    deniedKeys.Add(visualKey);
                }
            }

            // Keys seen only in rows for other groups get an explicit Permissions.None entry. A
            // key with at least one matching row keeps what was appended above. Example: key A
            // with rows (group 0, flags F) and (group 7), for a user outside group 7, gets F; key
            // B with only a group 7 row gets None.
            foreach (string visualKey in deniedKeys)
            {
                if (!grantedKeys.Contains(visualKey))
                {
                    permissions.AppendPermissions(visualKey, Permissions.None);
                }
            }
            return permissions;
        }

        public string GetCurrentUserDocumentPropertyValue(DocumentProperty prop)
        {
            return Utility.GetCurrentUserDocumentPropertyValue(prop, _session);
        }

        public bool GetDocumentLock(long documentID, bool overrideModifyPrivileges, string docGuid)
        {
            // hasModifyRights starts true, so overrideModifyPrivileges skips the document-type
            // Modify check. Without that right no lock is attempted and false is returned.
            bool hasModifyRights = true;
            bool isLocked = false;
            Document document = Document.FromID(_session, documentID);
            if (!overrideModifyPrivileges)
            {
                hasModifyRights = User.GetDocumentTypePrivileges(_session, DocumentPrivilege.Modify, document);
            }

            if (hasModifyRights)
            {
                DocumentLockStatus lockStatus;
                if (string.IsNullOrEmpty(docGuid))
                {
                    // The document counts as locked when TryLock succeeds or the lock is already
                    // held by this session. It also counts when the current user holds a
                    // persistent lock on it.
                    isLocked = document.TryLock(LockTypes.UnityForm, out lockStatus) || lockStatus.Status == DocumentLock.AlreadyLockedBySession;
                    if (!isLocked && lockStatus.UserWithLock != null && lockStatus.PersistentLock != null && lockStatus.UserWithLock.ID == _session.User.ID)
                    {
                        isLocked = true;
                    }
                }
                else
                {
                    long registeredDocumentID;
                    // A GUID registered against RemovedLockDocumentID is unregistered, and false
                    // is returned without trying to lock.
                    if (FormLockManager.TryGetRegisteredLock(_session, docGuid, out registeredDocumentID) && registeredDocumentID == RemovedLockDocumentID)
                    {
                        FormLockManager.UnregisterLock(_session, docGuid);
                        return false;
                    }

                    // The GUID path uses the same rule without the persistent-lock case. On
                    // success the GUID is registered against the document ID, which the check
                    // above reads on later calls.
                    isLocked = document.TryLock(LockTypes.UnityForm, out lockStatus) || lockStatus.Status == DocumentLock.AlreadyLockedBySession;
                    if (isLocked)
                    {
                        FormLockManager.RegisterLock(_session, docGuid, documentID);
                    }
                }
            }
            return isLocked;
        }

        public Theme GetTheme(long themeid)
        {
            // Creates a new theme data access object on every call; nothing is cached here.
            return ThemeDataAccessRegistry.Instance.GetService().Create(_session.DataSourceName).GetThemeByID(themeid);
        }

        /// <summary>
        /// The queue list is fetched on the first call and reused while the same form is requested.
        /// A different form fetches its own list, and the method always reports true.
        /// </summary>
        public bool TryGetQueuesForForm(DataSourceIdentifier formIdentifier, out IList<long> queues)
        {
            bool found = true;
            // Only one entry is held, so alternating forms refetch each time. Example: requests
            // for A, A, B, A reach the data access three times. object.Equals treats two null
            // identifiers as equal, and a null list from the data access causes a refetch on the
            // next call.
            if (_queues == null || !object.Equals(_queuesFormIdentifier, formIdentifier))
            {
                var dao = new UnityFormDataAccess(_session.DataSourceName);
                _queues = dao.GetWorkflowQueuesForForm(formIdentifier);
                _queuesFormIdentifier = formIdentifier;
            }
            queues = _queues;
            return found;
        }

        private CacheMap GetFormInstanceMap()
        {
            CacheMap map;
            // On first use the map is stored in the session cache under UnityFormInstances, so
            // repositories sharing the session share it.
            if (!_session.Cache.TryGetItem<CacheMap>(CacheKey.UnityFormInstances, out map))
            {
                map = new CacheMap();
                _session.Cache.AddItem(CacheKey.UnityFormInstances, map);
            }
            return map;
        }

        public void AddFormInstance(string identifier, FormInstance instance)
        {
            // Add and Remove create the map when missing. TryGetFormInstance below does not, so a
            // lookup on a fresh session returns false without adding anything.
            GetFormInstanceMap().Add(identifier, instance);
        }

        public void RemoveFormInstance(string identifier)
        {
            GetFormInstanceMap().Remove(identifier);
        }

        public bool TryGetFormInstance(string identifier, out FormInstance instance)
        {
            CacheMap map;
            if (!_session.Cache.TryGetItem<CacheMap>(CacheKey.UnityFormInstances, out map))
            {
                instance = null;
                return false;
            }
            return map.TryGetValue<FormInstance>(identifier, out instance);
        }

        public void LogPrintEvent(long documentID)
        {
            // Document ID 0 and IDs that resolve to no document both throw ArgumentException. The
            // audit entry is created before the lookup but saved only after its document and print
            // name are set.
            if (documentID != 0)
            {
                var auditEntry = Audit.AuditEntry.NewEntry<Audit.LogTransactionItem.DocModPrinted>(_session);
                Document document = Document.FromID(_session, documentID);
                if (document == null)
                {
                    throw new ArgumentException("Invalid document ID");
                }
                auditEntry.Document = document;
                // The print name is the localized string resource for the local printer.
                auditEntry.PrintName = Meldanix.Localization.Strings.GetString("STR_RC_LOCAL_PRINTER");
                auditEntry.Save();
                return;
            }
            throw new ArgumentException("Invalid document ID");
        }

        public bool UseUnicode
        {
            get
            {
                // System properties are fetched on the first read and reused for later reads on
                // this instance.
                if (_systemProperties == null)
                {
                    _systemProperties = SystemProperties.GetSystemProperties(_session.DataSourceName);
                }
                return _systemProperties.UseUnicode;
            }
        }

        public string ExecuteUnityScriptForCustomAction(long templateID, long revisionNum, long operationID, string formInstanceData)
        {
            // The revision is loaded with custom actions but without attachment mappings. A
            // missing revision, or an operation the template does not contain, throws
            // InvalidOperationException.
            UnityForm template = GetFormTemplateByID(templateID, revisionNum, true, false);
            if (template == null)
            {
                throw new InvalidOperationException("The specified form template and revision is not valid.");
            }
            if (!template.ContainsUnityScript(operationID))
            {
                throw new InvalidOperationException("The specified Unity Script is not valid for the defined form template.");
            }

            // A secured template is built for the session user. Its editable and visible field
            // sets go to the script along with the raw instance data.
            SecuredTemplate securedTemplate = Template.CreateSecuredTemplateFromPageData(this, Utility.GetIUser(_session), template);
            var customActionArguments = new Meldanix.Core.UnityAPI.UnityFormCustomActionArguments(template, UnityFormUtility.GetEditableFieldsForAPI(securedTemplate), UnityFormUtility.GetVisibleFieldsForAPI(securedTemplate), formInstanceData);
            var eventArguments = new Meldanix.Core.UnityAPI.UnityClientEventArguments(operationID, customActionArguments);
            // The event handler is called directly, and the result is the FormModifications value
            // of the arguments object after it returns.
            Meldanix.Core.UnityAPI.UnityClientEventHandler.Instance.ExecuteUnityFormEvent(_session, eventArguments);
            return customActionArguments.FormModifications;
        }

        public ITranslation GetTranslations(UnityForm template, long languageID)
        {
            // A null template throws through Guard; otherwise the provider is built with
            // languageID and false.
            Guard.VerifyArgumentNotNull<UnityForm>(template, "template", null);
            return new Translations.TranslationProvider(_session, template, languageID, false);
        }

        public bool? ValidateHashedValues(long integrationID, string hashValue, string URLString)
        {
            // A zero integration ID or an empty hash throws before the URL string is looked at.
            Guard.VerifyArgumentNotZero(integrationID, "integrationID");
            Guard.StringIsNotNullOrEmpty(hashValue, "hashValue");
            string token = null;
            // Starts false and is only ever assigned true or false, so the nullable return never
            // carries null. An empty URL string, or an integration without a token, returns false
            // without hashing.
            bool? isValid = false;
            byte[] computedHash = null;
            byte[] submittedHash = null;
            if (StringUtils.IsNotNullOrEmpty(URLString))
            {
                var integrationDao = new IntegrationDataAccess(_session.DataSourceName);
                token = integrationDao.GetTokenForIntegration(integrationID);
                if (StringUtils.IsNotNullOrEmpty(token))
                {
                    try
                    {
                        // A hash that is not valid Base64 is logged and leaves submittedHash null,
                        // which fails the length test below.
                        submittedHash = Convert.FromBase64String(hashValue);
                    }
                    catch (FormatException ex)
                    {
                        Meldanix.Logging.ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                    }

                    // The integration token, decoded from Base64, is the HMAC key, and the URL
                    // string in UTF-8 bytes is the message, giving a 32-byte SHA-256 MAC.
                    using (var hmac = new global::Security.Cryptography.HMACSHA256Cng(Meldanix.Types.Security.Cryptography.Legacy.Key.FromBase64String(token).Bytes))
                    {
                        computedHash = hmac.ComputeHash(Encoding.UTF8.GetBytes(URLString));
                    }

                    // A length mismatch, an empty computed hash or an undecodable submission keeps
                    // false, with no byte comparison and no log message.
                    if (submittedHash != null && computedHash != null && EnumerableUtils.HasItems(computedHash) && computedHash.Length == submittedHash.Length)
                    {
                        isValid = true;
                        // Assumes a match, compares every byte, then clears it if any byte differs
                        // and logs the submitted URL string.
                        int difference = 0;
                        for (int i = 0; i < computedHash.Length; i++)
                        {
                            // The OR of the XORs is nonzero exactly when some byte pair differs,
                            // and the loop always runs over every byte. Example: 0x3A against 0x3B
                            // gives 0x01, so difference stays nonzero.
                            difference |= computedHash[i] ^ submittedHash[i];
                        }
                        if (difference != 0)
                        {
                            isValid = false;
                            Meldanix.Logging.ErrorViewerWriter.WriteMessage("Form failed integration validation. The submitted values (\"" + URLString + "\") do not match the original, pre-populated values that the form started with.");
                        }
                    }
                }
            }
            return isValid;
        }

        public HashSet<string> GetConfiguredIntegrationFieldsForTemplate(long integrationID, long templateID)
        {
            var integrationDao = new IntegrationDataAccess(_session.DataSourceName);
            // Returns whatever field set the integration data access yields for this integration
            // and template.
            return integrationDao.GetIntegrationFieldsForTemplateAndIntegration(integrationID, templateID);
        }

        private CacheMap GetFormIntegrationMap()
        {
            CacheMap map;
            // Uses the same lazy get-or-create as the form instance map, under the
            // UnityFormIntegrations key.
            if (!_session.Cache.TryGetItem<CacheMap>(CacheKey.UnityFormIntegrations, out map))
            {
                map = new CacheMap();
                _session.Cache.AddItem(CacheKey.UnityFormIntegrations, map);
            }
            return map;
        }

        public void AddFormIntegration(string identifier, IntegrationReference integration)
        {
            GetFormIntegrationMap().Add(identifier, integration);
        }

        public bool TryGetFormIntegration(string identifier, out IntegrationReference integration)
        {
            bool found = false;
            CacheMap map;
            // When the map is absent, integration is null and false is returned; the map is not
            // created.
            if (_session.Cache.TryGetItem<CacheMap>(CacheKey.UnityFormIntegrations, out map))
            {
                found = map.TryGetValue<IntegrationReference>(identifier, out integration);
            }
            else
            {
                integration = null;
            }
            return found;
        }

        public AttachmentFileCollection GetAttachmentFileCollection(string identifier)
        {
            CacheMap map;
            // Get-or-create at two levels, the map and then the entry. The same identifier returns
            // the same collection object on this session, so files added by one caller are seen by
            // the next.
            if (!_session.Cache.TryGetItem<CacheMap>(CacheKey.UnityFormsAttachments, out map))
            {
                map = new CacheMap();
                _session.Cache.AddItem(CacheKey.UnityFormsAttachments, map);
            }

            AttachmentFileCollection files;
            if (!map.TryGetValue<AttachmentFileCollection>(identifier, out files))
            {
                files = new AttachmentFileCollection();
                map.Add(identifier, files);
            }
            return files;
        }

        public string GetCaptchaSiteKey()
        {
            return SystemProperties.GetSystemProperties(_session.DataSourceName).CaptchaSiteKey;
        }

        public string GetCaptchaSecret()
        {
            string secret = SystemProperties.GetSystemProperties(_session.DataSourceName).CaptchaSecret;
            // A null, empty or whitespace secret is returned unchanged. Anything else is treated
            // as stored encrypted and decrypted before return.
            if (!string.IsNullOrWhiteSpace(secret))
            {
                secret = Meldanix.Security.EncryptionHelper.Decrypt(secret);
            }
            return secret;
        }

        public void RunDocumentQueryForAttachments(FormInstance instance, UnityFormDataAdapter da)
        {
            UnityForm form = instance.Form;
            Meldanix.Common.Core.UnityForms.Attachments.AttachmentCollection attachments = null;
            // Does nothing unless session security requires a document query for retrieval.
            if (_session.Security.IsDocumentQueryRequiredForRetrieval())
            {
                var query = new DocumentQuery(_session);
                int attachmentCount = 0;
                foreach (AttachmentFormField attachmentField in form.AttachmentFields)
                {
                    // The attachments reference is reused from field to field. Each attachment
                    // adds a one-document ID range whose start and end are both its DocumentID.
                    if (instance.TryGetAttachments(attachmentField, ref attachments))
                    {
                        foreach (AttachmentFieldValue attachment in attachments)
                        {
                            query.AddIDRange(attachment.DocumentID, attachment.DocumentID);
                            attachmentCount++;
                        }
                    }
                }

                // No query runs when no attachment was found. Otherwise the results are advanced
                // by attachmentCount and disposed, and then TryFetchMissingAttachments runs with
                // the given adapter.
                if (attachmentCount > 0)
                {
                    using (DocumentResults results = query.Execute())
                    {
                        if (results != null)
                        {
                            results.MoveNext(attachmentCount);
                        }
                    }
                    instance.TryFetchMissingAttachments(da);
                }
            }
        }

        public FormType GetFormTypeForLicenseCheck(long templateID)
        {
            var dao = new UnityFormDataAccess(_session.DataSourceName);
            return dao.GetFormTypeForLicenseCheck(templateID);
        }

        public IList<UnityForm> GetFormTemplatesForDataSourceType(params DataSourceType[] dataSourceTypes)
        {
            // GetTemplateFlags.None returns published templates only, with public and visibility
            // filtering left to GetFormTemplatesCore.
            return GetFormTemplatesForDataSourceType(GetTemplateFlags.None, dataSourceTypes);
        }

        public IList<UnityForm> GetFormTemplatesForDataSourceType(GetTemplateFlags flags, params DataSourceType[] dataSourceTypes)
        {
            return GetFormTemplatesForFormType(flags, dataSourceTypes, GetFormTypeByLicense());
        }

        public IList<UnityForm> GetFormTemplatesForFormType(DataSourceType dataSourceType, IEnumerable<FormType> formTypes)
        {
            return GetFormTemplatesForFormType(GetTemplateFlags.None, dataSourceType, formTypes);
        }

        public IList<UnityForm> GetFormTemplatesForFormType(GetTemplateFlags flags, DataSourceType dataSourceType, IEnumerable<FormType> formTypes)
        {
            return GetFormTemplatesForFormType(flags, new DataSourceType[] { dataSourceType }, formTypes);
        }

        public IList<UnityForm> GetFormTemplatesForFormType(GetTemplateFlags flags, IEnumerable<DataSourceType> dataSourceTypes, IEnumerable<FormType> formTypes)
        {
            IList<UnityForm> templates = new List<UnityForm>();
            DataSourceType[] dataSourceTypeArray = dataSourceTypes.ToArray();
            IEnumerable<FormType> licensedFormTypes = GetFormTypeByLicense(formTypes.ToArray());
            // An empty data source type array throws ArgumentException. A non-empty array with no
            // licensed form type returns an empty list without a query.
            if (dataSourceTypeArray.Length != 0)
            {
                if (licensedFormTypes.Any())
                {
                    var dao = new UnityFormDataAccess(_session.DataSourceName);
                    // Published is always included, and Retired is added under IncludeRetired.
                    // Under IncludeSavedUnpublished, saved-but-unpublished templates for the same
                    // statuses are appended, and then everything passes through
                    // GetFormTemplatesCore.
                    var statuses = new List<FormStatus> { FormStatus.Published };
                    if (flags.HasFlag(GetTemplateFlags.IncludeRetired))
                    {
                        statuses.Add(FormStatus.Retired);
                    }
                    FormStatus[] statusArray = statuses.ToArray();
                    IList<FormTemplateData> formTemplates = dao.GetFormsForFormType(dataSourceTypeArray, licensedFormTypes, statusArray);
                    if (FlagUtility.IsFlagSet<GetTemplateFlags>(flags, GetTemplateFlags.IncludeSavedUnpublished))
                    {
                        CollectionUtils.AddRange<FormTemplateData>(formTemplates, dao.GetSavedUnpublishedTemplates(dataSourceTypeArray, licensedFormTypes, statusArray));
                    }
                    templates = GetFormTemplatesCore(formTemplates, flags, dao);
                }
            }
            else if (dataSourceTypeArray.None())
            {
                throw new ArgumentException("At least one data source type must be passed in.", "dataSourceTypes");
            }
            return templates;
        }

        public IList<FormRevisionInfo> GetFormRevisions(long templateID)
        {
            var dao = new UnityFormDataAccess(_session.DataSourceName);
            // Each revision row is converted, and the result is materialized into a list.
            return dao.GetRevisionsOfSpecificTemplate(templateID)
                .Select(revision => FormRevisionInfo.ConvertToFormRevisionInfo(revision))
                .ToList();
        }

        public IList<UnityForm> GetCreatableFormTemplatesForDocumentType(long documentTypeID)
        {
            return GetCreatableFormTemplatesForDocumentType(documentTypeID, GetTemplateFlags.None);
        }

        public IList<UnityForm> GetCreatableFormTemplatesForDocumentType(long documentTypeID, GetTemplateFlags flags)
        {
            return GetCreatableFormTemplatesForDocumentType(documentTypeID, flags, GetFormTypeByLicense().ToArray());
        }

        public IList<UnityForm> GetCreatableFormTemplatesForDocumentType(long documentTypeID, params FormType[] formTypes)
        {
            return GetCreatableFormTemplatesForDocumentType(documentTypeID, GetTemplateFlags.None, formTypes);
        }

        public IList<UnityForm> GetCreatableFormTemplatesForDocumentType(long documentTypeID, GetTemplateFlags flags, params FormType[] formTypes)
        {
            var templates = new List<UnityForm>();
            // Licensing is evaluated before the ID check, and an ID of 0 or less throws
            // ArgumentException. The query covers the data source types that can create documents,
            // and saved unpublished templates are appended with an empty status array.
            IEnumerable<FormType> licensedFormTypes = GetFormTypeByLicense(formTypes);
            if (documentTypeID > 0)
            {
                if (licensedFormTypes.Any())
                {
                    var dao = new UnityFormDataAccess(_session.DataSourceName);
                    IEnumerable<DataSourceType> dataSourceTypes = DataSourceTypeTraits.GetDataSourceTypesThatCanCreateDocuments(FormType.UnityForm);
                    IList<FormTemplateData> formTemplates = dao.GetFormsForDataSourceTypeAndItemTypeAndFormType(documentTypeID, dataSourceTypes, licensedFormTypes);
                    if (FlagUtility.IsFlagSet<GetTemplateFlags>(flags, GetTemplateFlags.IncludeSavedUnpublished))
                    {
                        CollectionUtils.AddRange<FormTemplateData>(formTemplates, dao.GetSavedUnpublishedTemplates(dataSourceTypes, licensedFormTypes, Array.Empty<FormStatus>()));
                    }
                    templates = GetFormTemplatesCore(formTemplates, flags, dao);
                }
            }
            else
            {
                throw new ArgumentException("The document type ID must be greater than 0", "documentTypeID");
            }
            return templates;
        }

        public IList<UnityForm> GetCreatableFormTemplates()
        {
            return GetCreatableFormTemplates(GetTemplateFlags.None);
        }

        public IList<UnityForm> GetCreatableFormTemplates(GetTemplateFlags flags)
        {
            // Limited to the data source types that can create documents, with the licensed form
            // types.
            return GetFormTemplatesForDataSourceType(flags, DataSourceTypeTraits.GetDataSourceTypesThatCanCreateDocuments(FormType.UnityForm).ToArray());
        }

        public IList<UnityForm> GetCreatableFormTemplatesForFormType(params FormType[] formTypes)
        {
            return GetCreatableFormTemplatesForFormType(GetTemplateFlags.None, formTypes);
        }

        public IList<UnityForm> GetCreatableFormTemplatesForFormType(GetTemplateFlags flags, params FormType[] formTypes)
        {
            return GetFormTemplatesForFormType(flags, DataSourceTypeTraits.GetDataSourceTypesThatCanCreateDocuments(FormType.UnityForm), formTypes);
        }

        public ExpandAutofillSystemAction GetAutofillAction(long actionId)
        {
            var dao = new UnityFormDataAccess(_session.DataSourceName);
            ufaction action = dao.GetSystemAction(actionId);
            // The action is validated by the base class before its form number and revision are
            // read. The form header supplies the object type and data source type, and the
            // revision's keyword fields are mapped with them.
            base.ValidateAutofillAction(action);
            ufform formHeader = dao.GetTemplateObjectTypeIDAndDataSourceType(action.ufformnum);
            long objectTypeID = formHeader.itemtypenum;
            DataSourceType dataSourceType = (DataSourceType)(int)formHeader.dstype;
            IEnumerable<uffield> keywordFields = dao.GetKeywordFormFields(action.ufformnum, action.formrevnum);
            var mapper = new FormDataMapper(_session, this);
            return base.MapAutofillAction(action, objectTypeID, keywordFields, mapper, dataSourceType);
        }

        public SignatureFieldValue GetSignatureImage(long documentID, long docrevnum, long formnum, long revisionNum, string fieldID)
        {
            SignatureFieldValue signatureValue = null;
            var dao = new UnityFormDataAccess(_session.DataSourceName);
            // Null comes back when the field row, its signature definition or the stored signature
            // is missing.
            uffield fieldData = dao.GetFormField(formnum, revisionNum, fieldID);
            if (fieldData != null)
            {
                signaturedefinition definitionData = dao.GetSignatureDefinition(fieldData.sigdefnum);
                if (definitionData != null)
                {
                    var mapper = new FormDataMapper(_session, this);
                    var signatureDefinition = mapper.CreateSignatureDefinition(definitionData);
                    var signatureField = mapper.CreateSignatureFormField(fieldData, signatureDefinition);
                    // The revision's file type ID, together with the document ID, revision and
                    // definition ID, keys the archive lookup.
                    long fileTypeID = dao.GetFileTypeIdForDocument(documentID, docrevnum);
                    Signatures.ISignatureArchiver archiver = new Signatures.CoreSignatureArchiver(_session);
                    var signature = archiver.GetSignature(documentID, docrevnum, fileTypeID, signatureDefinition.ID);
                    if (signature != null)
                    {
                        // The stored hash and signature image document ID are copied onto the
                        // value, and the hash algorithm is set to
                        // SelectFieldsSignatureHashAlgorithm.
                        signatureValue = new Signatures.PageDataSignatureFieldValue(documentID, docrevnum, fileTypeID, signatureField, archiver);
                        signatureValue.Hash = signature.Hash;
                        signatureValue.HashAlgorithm = new Meldanix.Common.Forms.Signatures.SelectFieldsSignatureHashAlgorithm();
                        signatureValue.SignatureImageDocumentID = signature.SignatureImageDocumentID;
                    }
                }
            }
            return signatureValue;
        }

        private List<UnityForm> GetFormTemplatesCore(IList<FormTemplateData> formTemplates, GetTemplateFlags flags, UnityFormDataAccess da)
        {
            var templates = new List<UnityForm>();
            var mapper = new FormDataMapper(_session, this);
            // PublicOnly keeps only templates flagged Public. IgnoreVisibility skips the whole
            // visibility test, including the document-type check. The restricted template set is
            // fetched once per call for the session user.
            bool publicOnly = FlagUtility.IsFlagSet<GetTemplateFlags>(flags, GetTemplateFlags.PublicOnly);
            bool ignoreVisibility = FlagUtility.IsFlagSet<GetTemplateFlags>(flags, GetTemplateFlags.IgnoreVisibility);
            HashSet<long> restrictedTemplates = da.GetRestrictedTemplatesByUserID(_session.User.ID);
            foreach (FormTemplateData formTemplate in formTemplates)
            {
                if (!publicOnly || FlagUtility.IsFlagSet<UnityFormFlags>(formTemplate.FormHeader.flags, UnityFormFlags.Public))
                {
                    if (ignoreVisibility || IsFormTemplateVisibleToUser(formTemplate, restrictedTemplates))
                    {
                        templates.Add(mapper.CreateFormHeader(formTemplate.FormHeader, formTemplate.FormRevision));
                    }
                }
            }
            return templates;
        }

        private bool IsFormTemplateVisibleToUser(FormTemplateData formTemplate, HashSet<long> restrictedFormsUserHasAccessTo)
        {
            // Applies the same rule as GetAccessibleFormTemplateByID, but answers group membership
            // from the precomputed set of restricted templates instead of intersecting groups.
            bool isVisible = VerifyDocumentTypeAccessibleIfDocumentTypeBacked(formTemplate);
            if (isVisible
                && DataSourceTypeTraits.SupportsFormVisibility((DataSourceType)(int)formTemplate.FormHeader.dstype, FormType.UnityForm)
                && FlagUtility.IsFlagSet<UnityFormFlags>(formTemplate.FormHeader.flags, UnityFormFlags.RestrictVisibility))
            {
                isVisible = restrictedFormsUserHasAccessTo.Contains(formTemplate.FormHeader.ufformnum);
            }
            return isVisible;
        }

        private bool VerifyDocumentTypeAccessibleIfDocumentTypeBacked(FormTemplateData formTemplate)
        {
            bool isAccessible = true;
            // Templates that are not backed by a document type are accepted. Document-backed ones
            // need the Access privilege on the item type and a document type that loads; a
            // document type that fails to load is traced.
            if (DataSourceTypeTraits.IsBackedByDocumentType((DataSourceType)(int)formTemplate.FormHeader.dstype, FormType.UnityForm))
            {
                if (User.GetDocumentTypePrivileges(_session, DocumentPrivilege.Access, formTemplate.FormHeader.itemtypenum))
                {
                    if (DocumentType.FromID(_session, formTemplate.FormHeader.itemtypenum) == null)
                    {
                        isAccessible = false;
                        Meldanix.Logging.TraceLogWriter.Write("Form template '{0} ({1})' could not be accessed since the associated Document Type with ID '{2}' could not be found.", formTemplate.FormHeader.formname, formTemplate.FormHeader.ufformnum, formTemplate.FormHeader.itemtypenum);
                    }
                }
                else
                {
                    isAccessible = false;
                }
            }
            return isAccessible;
        }

        private List<UnityForm> GetFormHeaders(IList<Tuple<ufform, ufformrev>> availableforms)
        {
            var templates = new List<UnityForm>();
            var mapper = new FormDataMapper(_session, this);
            foreach (Tuple<ufform, ufformrev> availableForm in availableforms)
            {
                // Maps header and revision rows only, with no fields, actions or theme.
                templates.Add(mapper.CreateFormHeader(availableForm.Item1, availableForm.Item2));
            }
            return templates;
        }

        private IEnumerable<FormType> GetFormTypeByLicense(params FormType[] requestedFormTypes)
        {
            var formTypes = new List<FormType>();
            License.LicenseManager licenseManager = License.LicenseManager.GetLicenseManager(_session.DataSourceName);
            // Licences are checked for this session. If neither product is accessible a warning is
            // logged and the list stays empty.
            bool unityFormsLicensed = licenseManager.IsProductLicenseAccessible(_session, ProductType.UnityForms);
            bool imageFormsLicensed = licenseManager.IsProductLicenseAccessible(_session, ProductType.ImageForms);
            if (!unityFormsLicensed && !imageFormsLicensed)
            {
                Meldanix.Logging.DiagnosticsLogger.WriteWarning("Unity Forms or Image Forms is not licensed for the user.");
            }

            if (unityFormsLicensed)
            {
                // An empty request means every licensed type. Example: with both products
                // licensed, a request for {ImageForm} gives {ImageForm}; with only Unity Forms
                // licensed, the same request gives an empty list.
                if (requestedFormTypes.None() || requestedFormTypes.Contains(FormType.UnityForm))
                {
                    formTypes.Add(FormType.UnityForm);
                }
            }

            if (imageFormsLicensed)
            {
                if (requestedFormTypes.None() || requestedFormTypes.Contains(FormType.ImageForm))
                {
                    formTypes.Add(FormType.ImageForm);
                }
            }
            return formTypes;
        }

        private void CheckLicenseByFormType(FormType formType)
        {
            ProductType productType;
            // Maps the form type to its product; any other value throws
            // ArgumentOutOfRangeException. Unlike GetFormTypeByLicense, this checks
            // IsProductLicensePresent rather than session accessibility.
            switch (formType)
            {
                case FormType.UnityForm:
                    productType = ProductType.UnityForms;
                    break;
                case FormType.ImageForm:
                    productType = ProductType.ImageForms;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("formType", formType, "Invalid Form Type specified: " + formType.ToString());
            }

            if (!License.LicenseManager.GetLicenseManager(_session.DataSourceName).IsProductLicensePresent(productType))
            {
                throw new InvalidLicensingException(productType.ToString() + " is not licensed");
            }
        }

        private bool DoesUserHaveAccessOnBackedDocumentType(UnityForm form)
        {
            // True only for a nonzero object type ID that loads as a document type for the
            // session.
            if (form.ObjectTypeID != 0 && DocumentType.FromID(_session, form.ObjectTypeID) != null)
            {
                return true;
            }
            return false;
        }

        public bool CheckPermissionsOnDataSourceType(UnityForm formTemplate)
        {
            if (formTemplate == null)
            {
                throw new ArgumentNullException("formTemplate");
            }
            // && binds tighter than ||: entity-backed templates always pass, document-backed ones
            // need an accessible document type, and any other data source type fails.
            return DataSourceTypeTraits.IsBackedByEntityItem(formTemplate.DataSourceType, FormType.UnityForm)
                || DataSourceTypeTraits.IsBackedByDocumentType(formTemplate.DataSourceType, FormType.UnityForm) && DoesUserHaveAccessOnBackedDocumentType(formTemplate);
        }

        public bool IsThereDummyDataInKeysetData()
        {
            return isDummyKeySetData;
        }

        public IList<KeysetResult> CheckandSetKeySetData(long keysetID, string primaryValue, long targetDocumentTypeID)
        {
            // Uses the session-level FromID. When it fails the generated path runs; otherwise the
            // real lookup runs and its primary keyword type ID is discarded.
            if (DocumentType.FromID(_session, targetDocumentTypeID) == null)
            {
                return GetDummyKeysetData(keysetID, primaryValue, targetDocumentTypeID);
            }
            string primaryKeywordTypeID;
            return FindKeysetData(keysetID, primaryValue, targetDocumentTypeID, out primaryKeywordTypeID);
        }

        private IList<KeysetResult> GetDummyKeysetData(long keysetID, string primaryValue, long targetDocumentTypeID)
        {
            var results = new List<KeysetResult>();
            var result = new KeysetResult();
            // The generated path still resolves the keyset and the document type, looking the
            // latter up by data source name and throwing ArgumentOutOfRangeException if it is not
            // found. A null expansion list is logged and answered with an empty list.
            Keyset keyset = getKeySetsVerificatio(keysetID);
            KeywordTypeList expansionKeywordTypes = GetKeywordTypesForExpansion(getDocTypeVerificatio(targetDocumentTypeID), keyset);
            if (expansionKeywordTypes == null)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(0, string.Format("Failed to expand Keyset '{0}', could not find record for KeywordType '{1}'.", keyset.ID, keyset.PrimaryKeywordTypeID), LogLevel.Error);
                return new List<KeysetResult>();
            }

            foreach (KeywordType keywordType in keyset.KeywordTypes)
            {
                // Each non-primary keyset keyword type that is also in the expansion list gets one
                // generated value in a single row.
                if (keywordType.ID != keyset.PrimaryKeywordTypeID && expansionKeywordTypes.ContainsID(keywordType.ID))
                {
                    string value = getKeysetValue(keywordType);
                    result.AddValue(keywordType.ID.ToString(), value);
                }
            }
            // Marks that generated values were returned, which IsThereDummyDataInKeysetData
            // reports.
            isDummyKeySetData = true;
            results.Add(result);
            return results;
        }

        private IList<IDictionary<long, string>> FindReverseLookupDummyData(long documentTypeID, long keysetID, IList<KeyedValue> searchConstraints)
        {
            // Keyword types that already carry a constraint are left out. The remaining keyset
            // keyword types that the document type has get generated values, all in one row.
            IEnumerable<long> constrainedKeywordTypeIDs = searchConstraints.Select(x => Convert.ToInt64(x.Key));
            IList<IDictionary<long, string>> results = new List<IDictionary<long, string>>();
            IDictionary<long, string> row = new Dictionary<long, string>();
            Keyset keyset = getKeySetsVerificatio(keysetID);
            KeywordTypeList documentKeywordTypes = getDocTypeVerificatio(documentTypeID).KeywordTypes;
            foreach (KeywordType keywordType in keyset.KeywordTypes)
            {
                if (!constrainedKeywordTypeIDs.Contains(keywordType.ID) && documentKeywordTypes.ContainsID(keywordType.ID))
                {
                    string value = getKeysetValue(keywordType);
                    row.Add(keywordType.ID, value);
                }
            }
            isDummyKeySetData = true;
            results.Add(row);
            return results;
        }

        private Keyset getKeySetsVerificatio(long keysetID)
        {
            Keyset keyset = Keyset.GetKeysets(_session.DataSourceName).Find(keysetID);
            if (keyset == null)
            {
                throw new ArgumentException(string.Format("Invalid keyset specified: '{0}'.", keysetID));
            }
            return keyset;
        }

        private DocumentType getDocTypeVerificatio(long targetDocumentTypeID)
        {
            DocumentType documentType = DocumentType.FromID(_session.DataSourceName, targetDocumentTypeID);
            if (documentType == null)
            {
                throw new ArgumentOutOfRangeException("A valid TargetDocumentID is required");
            }
            return documentType;
        }

        private string getKeysetValue(KeywordType keywordType)
        {
            string value;
            // The value is chosen by the data type's name. Date and DateTime use today's date and
            // the current time in the current culture's default formats. Types without a case fall
            // to the default branch.
            switch (keywordType.DataType.ToString())
            {
                case "Float":
                    value = "1.23456";
                    break;
                case "Date":
                    value = DateTime.Today.Date.ToString("d");
                    break;
                case "DateTime":
                    value = DateTime.Now.ToString();
                    break;
                case "LargeNumeric":
                    value = "123456789123456789";
                    break;
                case "SmallNumeric":
                    value = "123456789";
                    break;
                case "Currency":
                case "SpecificCurrency":
                    string decimalSymbol = keywordType.CurrencyFormat.DecimalSymbol;
                    long decimalPlaces = keywordType.CurrencyFormat.DecimalPlaces;
                    // Currency builds "1", the decimal symbol, then the first DecimalPlaces digits
                    // of "23456789". Example: "," with 2 places gives "1,23". Substring needs
                    // DecimalPlaces between 0 and 8.
                    value = "1" + decimalSymbol + "23456789".Substring(0, Convert.ToInt32(decimalPlaces));
                    break;
                default:
                    // Builds DataLength X characters, for example 5 gives "XXXXX". For masked
                    // keyword types this is replaced by the mask with every "S" removed.
                    value = new string('X', (int)keywordType.DataLength);
                    if (keywordType.Masked)
                    {
                        value = keywordType.Mask.Replace("S", string.Empty);
                    }
                    break;
            }
            return value;
        }

        GetDatasetValuesResult IUnityFormRepository.GetDatasetValues(FormField field, string searchTerm, long docTypeID, List<string> parentValues, string datasetFilterList)
        {
            // The explicit interface members forward to the base implementations unchanged.
            return base.GetDatasetValues(field, searchTerm, docTypeID, parentValues, datasetFilterList);
        }

        UnityFormResource IUnityFormRepository.GetResource(string resourceIdentifier)
        {
            return base.GetResource(resourceIdentifier);
        }

        IList<FormPrivilege> IUnityFormRepository.GetFormPrivileges(UnityForm form, FormInstance instance)
        {
            return base.GetFormPrivileges(form, instance);
        }
    }
}
