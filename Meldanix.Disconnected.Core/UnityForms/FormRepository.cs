using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.UnityForms;
using Meldanix.Common.Forms;
using Meldanix.Common.Forms.Services;
using Meldanix.Core;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.Data.Extensions;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.UnityForms.DatasetValueProviders;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Meldanix.Disconnected.Core.UnityForms
{
    /// <summary>
    /// Repository for Forms and Form Instances
    /// </summary>
    public class FormRepository : UnityFormRepositoryBase, IUnityFormRepository
    {
        /// <summary>
        /// Precompiled per-form, per-revision queries used when hydrating a full template. Each
        /// takes the current context plus the form and revision rows.
        /// </summary>
        private static readonly Func<OnBaseDataContext, ufform, ufformrev, IEnumerable<ufaction>> GetActionsQuery;
        private static readonly Func<OnBaseDataContext, ufform, ufformrev, IEnumerable<uffieldvisual>> GetVisualsQuery;
        private static readonly Func<OnBaseDataContext, ufform, ufformrev, IEnumerable<signaturedefinition>> GetSignatureDefinitionsQuery;
        private static readonly Func<OnBaseDataContext, ufform, ufformrev, IEnumerable<ufsigfields>> GetSignedFieldsQuery;
        private static readonly Func<OnBaseDataContext, ufform, ufformrev, IEnumerable<ufcustomaction>> GetCustomActionsQuery;
        private static readonly Func<OnBaseDataContext, ufform, ufformrev, IEnumerable<ufuseraction>> GetUserActionsQuery;
        private static readonly Func<OnBaseDataContext, ufform, ufformrev, IEnumerable<ufuseractionoption>> GetUserActionOptionsQuery;
        private static readonly Func<OnBaseDataContext, ufform, ufformrev, IEnumerable<ufusercondition>> GetUserConditionsQuery;
        private static readonly Func<OnBaseDataContext, ufform, ufformrev, IEnumerable<ufuserconditionoption>> GetUserConditionOptionsQuery;
        private static readonly Func<OnBaseDataContext, ufform, ufformrev, IEnumerable<FieldDataObjects>> GetFieldsQuery;

        /// <summary>
        /// Each query reads the rows of the form revision from the local tables and hands them on
        /// as the schema objects the mapper takes. Actions, conditions and their options are
        /// ordered by their custom action's sequence, then by their own.
        /// </summary>
        static FormRepository()
        {
            GetFieldsQuery = (context, form, revision) =>
            {
                var expressions = context.UnityFormFieldExpressions
                    .Where(e => e.ufformnum == form.ufformnum && e.formrevnum == revision.formrevnum).ToList();
                return context.UnityFormFields
                    .Where(f => f.ufformnum == form.ufformnum && f.formrevnum == revision.formrevnum).ToList()
                    .Select(f => new FieldDataObjects
                    {
                        Field = f.As<UnityFormFieldDataObject, uffield>(),
                        Expression = expressions.Where(e => e.uffieldkey == f.uffieldkey)
                            .Select(e => e.As<UnityFormFieldExpressionDataObject, uffieldexp>()).FirstOrDefault()
                    }).ToList();
            };
            GetActionsQuery = (context, form, revision) => context.UnityFormActions
                .Where(a => a.ufformnum == form.ufformnum && a.formrevnum == revision.formrevnum)
                .OrderBy(a => a.seqnum).ToList()
                .Select(a => a.As<UnityFormActionDataObject, ufaction>()).ToList();
            GetVisualsQuery = (context, form, revision) => context.UnityFormFieldVisuals
                .Where(v => v.ufformnum == form.ufformnum && v.formrevnum == revision.formrevnum).ToList()
                .Select(v => v.As<UnityFormFieldVisualDataObject, uffieldvisual>()).ToList();
            GetSignedFieldsQuery = (context, form, revision) => context.UnityFormSignatureFields
                .Where(f => f.ufformnum == form.ufformnum && f.formrevnum == revision.formrevnum)
                .OrderBy(f => f.seqnum).ToList()
                .Select(f => f.As<UnityFormSignatureFieldDataObject, ufsigfields>()).ToList();
            GetSignatureDefinitionsQuery = (context, form, revision) =>
            {
                // The definitions the revision's fields and signed fields name.
                var sigdefnums = new HashSet<long>(context.UnityFormFields
                    .Where(f => f.ufformnum == form.ufformnum && f.formrevnum == revision.formrevnum && f.sigdefnum > 0)
                    .Select(f => f.sigdefnum).ToList());
                sigdefnums.UnionWith(context.UnityFormSignatureFields
                    .Where(f => f.ufformnum == form.ufformnum && f.formrevnum == revision.formrevnum)
                    .Select(f => f.sigdefnum).ToList());
                return context.SignatureDefinitions.ToList()
                    .Where(d => sigdefnums.Contains(d.sigdefnum))
                    .Select(d => d.As<Meldanix.Disconnected.Core.Signature.SignatureDefinitionDataObject, signaturedefinition>()).ToList();
            };
            GetCustomActionsQuery = (context, form, revision) => context.UnityFormCustomActions
                .Where(c => c.ufformnum == form.ufformnum && c.formrevnum == revision.formrevnum)
                .OrderBy(c => c.seqnum).ToList()
                .Select(c => c.As<UnityFormCustomActionDataObject, ufcustomaction>()).ToList();
            GetUserActionsQuery = (context, form, revision) =>
                (from c in context.UnityFormCustomActions
                 join a in context.UnityFormUserActions on c.ufcustomactionnum equals a.ufcustomactionnum
                 where c.ufformnum == form.ufformnum && c.formrevnum == revision.formrevnum
                 orderby c.seqnum, a.seqnum
                 select a).ToList()
                .Select(a => a.As<UnityFormUserActionDataObject, ufuseraction>()).ToList();
            GetUserActionOptionsQuery = (context, form, revision) =>
                (from c in context.UnityFormCustomActions
                 join a in context.UnityFormUserActions on c.ufcustomactionnum equals a.ufcustomactionnum
                 join o in context.UnityFormUserActionOptions on a.ufuseractionnum equals o.ufuseractionnum
                 where c.ufformnum == form.ufformnum && c.formrevnum == revision.formrevnum
                 orderby c.seqnum, a.seqnum
                 select o).ToList()
                .Select(o => o.As<UnityFormUserActionOptionDataObject, ufuseractionoption>()).ToList();
            GetUserConditionsQuery = (context, form, revision) =>
                (from c in context.UnityFormCustomActions
                 join u in context.UnityFormUserConditions on c.ufcustomactionnum equals u.ufcustomactionnum
                 where c.ufformnum == form.ufformnum && c.formrevnum == revision.formrevnum
                 orderby c.seqnum, u.seqnum
                 select u).ToList()
                .Select(u => u.As<UnityFormUserConditionDataObject, ufusercondition>()).ToList();
            GetUserConditionOptionsQuery = (context, form, revision) =>
                (from c in context.UnityFormCustomActions
                 join u in context.UnityFormUserConditions on c.ufcustomactionnum equals u.ufcustomactionnum
                 join o in context.UnityFormUserConditionOptions on u.ufusercondnum equals o.ufusercondnum
                 where c.ufformnum == form.ufformnum && c.formrevnum == revision.formrevnum
                 orderby c.seqnum, u.seqnum
                 select o).ToList()
                .Select(o => o.As<UnityFormUserConditionOptionDataObject, ufuserconditionoption>()).ToList();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public FormRepository()
            : base(DisconnectedSession.Current)
        {
        }

        #region DatasetValueProvider

        /// <summary>
        /// Creates a datasetValueProvider for a <see cref="DestinationType.CascadingKeyword"/> <see cref="FormField"/>
        /// </summary>
        /// <param name="field">field to set dataset on</param>
        /// <param name="keywordType">associated kwType Id</param>
        /// <param name="documentTypeID">Selected Document Type</param>
        /// <param name="parentValues">values to cascade to</param>
        /// <param name="retrieveChildrenAtLevel">Indicates whether to retrieve the children values at the level specified or further down the tree</param>
        /// <returns> A <see cref="DatasetValueProvider"/> </returns>
        protected override DatasetValueProvider CreateCascadingDatasetValueProvider(FormField field, KeywordType keywordType, long documentTypeID, List<string> parentValues, bool retrieveChildrenAtLevel)
        {
            return new CascadingDatasetValueProvider(field, keywordType, parentValues);
        }

        /// <summary>
        /// Creates a datasetvalue provider for Entity <see cref="FormField"/>
        /// </summary>
        /// <param name="field">field to set dataset value provider on</param>
        /// <returns><see cref="DatasetValueProvider"/> </returns>
        protected override DatasetValueProvider CreateEntityDatasetValueProvider(FormField field)
        {
            // Entity-backed fields cannot be given a dataset here, and callers receive
            // NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Creates a datasetvalue provider for Agenda Item <see cref="FormField"/>
        /// </summary>
        /// <param name="field">field to set dataset value provider on</param>
        /// <returns><see cref="DatasetValueProvider"/> </returns>
        protected override DatasetValueProvider CreateAgendaItemDataSetValueProvider(FormField field, List<string> parentValues)
        {
            // Agenda item fields are likewise unsupported and throw.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Creates a datasetvalue provider for Keyword <see cref="FormField"/>
        /// </summary>
        /// <param name="field">field to set dataset value provider on</param>
        /// <param name="keywordType">associated kwType Id</param>
        /// <returns><see cref="DatasetValueProvider"/> </returns>
        protected override DatasetValueProvider CreateKeywordDatasetValueProvider(FormField field, KeywordType keywordType, long documentTypeID, string datasetFilterList = "")
        {
            return new KeywordDatasetValueProvider(field, keywordType);
        }

        /// <summary>
        /// Creates a DatasetValueProvider for Keyword dropdowns <see cref="FormField"/>
        /// </summary>
        /// <param name="field">field to set dataset value provider on</param>
        /// <param name="keywordType">Keywordtype provided for query</param>
        /// <returns><see cref="DatasetValueProvider"/> </returns>
        protected override DatasetValueProvider CreateKeywordDropDownDatasetValueProvider(FormField field, KeywordType keywordType)
        {
            return new KeywordDropDownDatasetValueProvider(field, keywordType);
        }

        /// <summary>
        /// Creates a datasetValue provider and executes a form inside a form <see cref="FormField"/>
        /// </summary>
        /// <param name="field">inner form that executes inside thier parent form</param>
        /// <returns><see cref="DatasetValueProvider"/> </returns>
        protected override DatasetValueProvider CreateUnityFormDatasetValueProvider(FormField field)
        {
            return new UnityFormDatasetValueProvider(field);
        }

        #endregion DatasetValueProvider

        #region Keysets

        /// <summary>
        /// Finds the <see cref="KeysetResult">keyset</see> values.
        /// </summary>
        /// <param name="keysetID">The keyset ID.</param>
        /// <param name="primaryValue">Primary keyword's value for which to search.</param>
        /// <param name="documentTypeId">Document type ID to use as the target value.</param>
        /// <returns><see cref="KeysetResult"/></returns>
        public IList<KeysetResult> FindKeysetData(long keysetID, string primaryValue,
            long documentTypeId, out string primaryKeywordTypeID)
        {
            KeySet keyset = OnBaseDataContext.GetItemByID<KeySet>(keysetID);

            // The out parameter is assigned before any early return so that every exit path leaves
            // it set. It stays empty unless the no-match branch below finds the primary keyword
            // type among kwTypes.
            primaryKeywordTypeID = string.Empty;

            // A missing keyset yields an empty list without touching the document type. A missing
            // document type, checked next, throws instead.
            if (keyset == null)
            {
                return new List<KeysetResult>();
            }

            IDocumentType doctype = DocumentType.FromID(documentTypeId);
            if (doctype == null)
            {
                throw new ArgumentOutOfRangeException("A valid target DocumentTypeID is required");
            }

            KeywordTypeList kwTypes = GetKeywordTypesForExpansion(doctype, keyset);

            if (kwTypes == null)
            {
                return new List<KeysetResult>();
            }

            KeySetDataResults keySetDataObjects = keyset.FindData(primaryValue);

            List<KeysetResult> keysetResults = new List<KeysetResult>();
            // Each keyset data row produces exactly one result. A row whose values all fall
            // outside kwTypes still adds an empty result, so keysetResults.Count counts rows, not
            // values.
            foreach (KeySetData keysetData in keySetDataObjects)
            {
                KeysetResult tResult = new KeysetResult();

                foreach (Common.Core.KeysetValueSkeleton kwValue in keysetData.KeysetValues)
                {
                    string formattedValue;
                    //mask the value where appropriate
                    if (kwValue.KeywordType.Masked)
                    {
                        Common.Core.MaskedString ms = kwValue.KeywordType.MaskedString;
                        // The raw localized value is loaded as unmasked input and then read back
                        // in the formatted form. Only keyword types flagged Masked go through this
                        // round trip.
                        ms.SetValue(kwValue.GetLocalizedString(), Common.Core.MaskedString.Format.NotMasked);
                        formattedValue = ms.GetString(Common.Core.MaskedString.Format.Formatted);
                    }
                    else
                    {
                        formattedValue = kwValue.GetLocalizedString();
                    }
                    //only add keyword values for valid keywords
                    if (kwTypes.Find(kwValue.KeywordType.ID) != null)
                    {
                        tResult.AddValue(kwValue.KeywordType.ID.ToString(), formattedValue);
                    }
                }
                keysetResults.Add(tResult);
            }

            // This branch runs only when the keyset found no rows. It returns a single result that
            // maps every expandable keyword type except the keyset's primary type to an empty
            // string, so callers blank those fields and keep the primary value. For example, with
            // kwTypes {10, 11, 12} and primary type 10, the result is {"11": "", "12": ""} and
            // primaryKeywordTypeID becomes "10".
            if (keysetResults.Count == 0)
            {
                KeysetResult result = new KeysetResult();
                //return all empty values for each keyword to leave the values in place and blank the rest
                foreach (Meldanix.Common.Core.Keywords.KeywordType keywordType in kwTypes)
                {
                    if (keywordType.ID != keyset.PrimaryKeywordTypeID)
                    {
                        result.AddValue(keywordType.ID.ToString(), "");
                    }
                    else
                    {
                        //get the keywordID of the primarykeyword for the expand return to select it and expand on it after the expand is done.
                        primaryKeywordTypeID = keywordType.ID.ToString();
                    }
                }
                keysetResults.Add(result);
            }
            return keysetResults;
        }

        /// <summary>
        /// Gets the dummy keyset data if keyset configured in the Briefcase is not valid
        /// </summary>
        /// <param name="keysetID">The keyset ID.</param>
        /// <param name="primaryValue">Primary keyword's value for which to search.</param>
        /// <param name="targetDocumentTypeID">Document type ID to use as the target value.</param>
        /// <returns><see cref="KeysetResult"/></returns>
        public IList<KeysetResult> CheckandSetKeySetData(long keysetID, string primaryValue, long targetDocumentTypeID)
        {
            throw new NotSupportedException("GetDummyKeysetData in the Briefcase is not supported.");
        }

        /// <summary>
        /// Finds the reverse lookup data.
        /// Not supported for Briefcase.
        /// </summary>
        /// <param name="documentTypeID">Document type ID to use as the target value.</param>
        /// <param name="keysetID">The keyset ID.</param>
        /// <param name="searchConstraints">Reverse lookup refresh search value list.</param>
        /// <param name="isTestDriveInitiated">designates if the request is from testdrive or not</param>
        public IList<IDictionary<long, string>> FindReverseLookupData(long documentTypeID, long keysetID, IList<KeyedValue> searchConstraints, bool isTestDriveInitiated = false)
        {
            throw new NotSupportedException("Reverse lookups searching in the Briefcase is not supported.");
        }

        /// <summary>
        /// Gets the keyword types for keyset expansion.
        /// </summary>
        private static KeywordTypeList GetKeywordTypesForExpansion(IDocumentType doctype, KeySet keyset)
        {
            KeywordTypeList kwTypeList = null;

            // Keyset will only allow expand on single instance kws if there isn't a multi kws set for the destination doctype,
            // but it will expand on multi instance kws if they don't exist
            foreach (KeywordRecordType recordType in (KeywordRecordTypeList)doctype.KeywordRecordTypes)
            {
                // We found a keyword recordtype that has the primary keyword type of the keyset we are expanding
                if (recordType.KeywordTypes.Find(keyset.PrimaryKeywordTypeID) != null)
                {
                    // When the record type holding the primary keyword is single-instance, the
                    // expansion targets every non-multi-instance keyword type of the document
                    // type. When it is multi-instance, the expansion is limited to that record
                    // type's own keyword types.
                    if (recordType.Type != Meldanix.Keywords.KeywordStorageType.MultipleInstance)
                    {
                        kwTypeList = AddAllNonMultiInstanceKeywordTypes(doctype);
                    }
                    else
                    {
                        kwTypeList = recordType.KeywordTypes;
                    }
                    // Only the first record type that contains the primary keyword type is used.
                    // The method returns null when no record type of the document type contains
                    // it, and FindKeysetData then returns an empty list.
                    break;
                }
            }

            return kwTypeList;
        }

        /// <summary>
        /// The keyword types of every record type of the document type that is not multi-instance.
        /// </summary>
        private static KeywordTypeList AddAllNonMultiInstanceKeywordTypes(IDocumentType doctype)
        {
            var keywordTypes = new KeywordTypeList();
            foreach (KeywordRecordType recordType in (KeywordRecordTypeList)doctype.KeywordRecordTypes)
            {
                if (recordType.Type != Meldanix.Keywords.KeywordStorageType.MultipleInstance)
                {
                    foreach (KeywordType keywordType in recordType.KeywordTypes)
                    {
                        keywordTypes.Add(keywordType);
                    }
                }
            }
            return keywordTypes;
        }

        #endregion Keysets

        #region GetFormTemplates

        /// <summary>
        /// Gets all accessible form templates for a given document type.
        /// Returns a list of Unity Forms without cascading data.
        /// </summary>
        /// <returns>A list of Unity Forms</returns>
        public IList<UnityForm> GetAccessibleFormTemplates()
        {
            return GetAllFormTemplates();
        }

        /// <summary>
        /// Gets all accessible form templates for a given document type.
        /// Returns a list of Unity Forms without cascading data.
        /// </summary>
        /// <returns>A list of Unity Forms</returns>
        public IList<UnityForm> GetAccessibleFormTemplates(long docTypeId)
        {
            List<UnityForm> accessibleForms = new List<UnityForm>();

            foreach (UnityForm form in GetAllFormTemplates())
            {
                if (form.ObjectTypeID == docTypeId)
                {
                    accessibleForms.Add(form);
                }
            }

            return accessibleForms;
        }

        /// <summary>
        /// Gets all accessible form templates for a given document type.
        /// Returns a list of Unity Forms without cascading data.
        /// </summary>
        /// <returns>A list of Unity Forms</returns>
        public IList<UnityForm> GetAccessibleFormTemplatesForFormType(params FormType[] formTypes)
        {
            return GetAccessibleFormTemplatesForFormType(0, formTypes);
        }

        /// <summary>
        /// Gets all accessible form templates for a given document type.
        /// Returns a list of Unity Forms without cascading data.
        /// </summary>
        /// <returns>A list of Unity Forms</returns>
        public IList<UnityForm> GetAccessibleFormTemplatesForFormType(long docTypeId, params FormType[] formTypes)
        {
            List<UnityForm> accessibleForms = new List<UnityForm>();

            foreach (UnityForm form in GetAllFormTemplates())
            {
                // A docTypeId of 0 means "any document type". The overload with no doc type relies
                // on this. An empty formTypes array always yields an empty list.
                if (docTypeId == 0 || form.ObjectTypeID == docTypeId)
                {
                    if (formTypes.Contains(form.Type))
                    {
                        accessibleForms.Add(form);
                    }
                }
            }

            return accessibleForms;
        }

        /// <summary>
        /// Gets the unity form that matches the requested template ID and revision number
        /// </summary>
        /// <param name="form">UnityForm Data Object</param>
        /// <param name="revision">UnityFormRevision Data Object</param>
        /// <param name="getCustomActions">Include actions in form</param>
        /// <returns>Unity Form Template</returns>
        private UnityForm GetFormTemplateCore(ufform form, ufformrev revision, bool getCustomActions = true, bool getKeywordMappings = true)
        {
            IEnumerable<FieldDataObjects> queryResults = GetFieldsQuery(OnBaseDataContext.Current, form, revision);
            IEnumerable<ufaction> ufactions = GetActionsQuery(OnBaseDataContext.Current, form, revision);
            // Integrated templates and action lookup data are passed to the mapper as empty lists.
            // Templates built here therefore never carry them.
            IEnumerable<IntegratedTemplateInfo> integratedTemplates = new List<IntegratedTemplateInfo>();
            IEnumerable<ufactionlookup> paDataList = new List<ufactionlookup>();
            IEnumerable<uffieldvisual> ufuffieldvisuals = GetVisualsQuery(OnBaseDataContext.Current, form, revision);
            IEnumerable<signaturedefinition> sigDefinitions = GetSignatureDefinitionsQuery(OnBaseDataContext.Current, form, revision);
            // Signed fields are materialized here, while the field, action, visual and
            // signature-definition sequences are passed to the mapper as they come back from their
            // queries.
            IEnumerable<ufsigfields> sigFields = GetSignedFieldsQuery(OnBaseDataContext.Current, form, revision).ToList();

            FormDataMapper mapper = new FormDataMapper(DisconnectedSession.Current, this);
            UnityForm mappedForm = mapper.CreateForm(form, revision, queryResults, ufactions, paDataList, ufuffieldvisuals,
                sigDefinitions, sigFields, integratedTemplates);

            if (getCustomActions)
            {
                GetAndMapCustomActions(mapper, mappedForm, form, revision);
            }

            // A ufthemenum of zero or less skips the theme lookup, so the form keeps whatever
            // theme the mapper assigned.
            if (revision.ufthemenum > 0)
                mappedForm.Theme = GetTheme(revision.ufthemenum);

            return mappedForm;
        }

        private void GetAndMapCustomActions(FormDataMapper mapper, UnityForm mappedForm, ufform form, ufformrev revision)
        {
            // Each related set is enumerated with ToList before mapping, so every query runs
            // against the current context now rather than inside the mapper.
            IEnumerable<ufcustomaction> ufcustomactions = GetCustomActionsQuery(OnBaseDataContext.Current, form, revision).ToList();
            IEnumerable<ufusercondition> ufconditions = GetUserConditionsQuery(OnBaseDataContext.Current, form, revision).ToList();
            IEnumerable<ufuserconditionoption> ufconditionoptions = GetUserConditionOptionsQuery(OnBaseDataContext.Current, form, revision).ToList();
            IEnumerable<ufuseraction> ufuseractions = GetUserActionsQuery(OnBaseDataContext.Current, form, revision).ToList();
            IEnumerable<ufuseractionoption> ufuseractionoptions = GetUserActionOptionsQuery(OnBaseDataContext.Current, form, revision).ToList();

            mapper.AddCustomActions(mappedForm, ufcustomactions, ufuseractions, ufuseractionoptions, ufconditions, ufconditionoptions);
        }

        /// <summary>
        /// Gets all form templates.
        /// Returns a list of Unity Forms without any cascading data, ie no FormFields or actions.
        /// </summary>
        /// <returns>List of Unity Forms</returns>
        public IList<UnityForm> GetAllFormTemplates()
        {
            // The join matches each form's maxrevnum to a revision's formrevnum, so only the
            // latest revision of each form is returned. A form with no revision row for its
            // maxrevnum is left out entirely.
            var results =
                OnBaseDataContext.Current.UnityForms.Join(OnBaseDataContext.Current.UnityFormRevisions,
                form => new
                {
                    id = form.ufformnum,
                    rev = form.maxrevnum
                },
                revision => new
                {
                    id = revision.ufformnum,
                    rev = revision.formrevnum
                },
                (form, revision) => new
                {
                    Form = form.As<UnityFormDataObject, ufform>(),
                    Revision = revision.As<UnityFormRevisionDataObject, ufformrev>()
                });

            List<UnityForm> forms = new List<UnityForm>();

            FormDataMapper mapper = new FormDataMapper(DisconnectedSession.Current, this);

            foreach (var formRevision in results)
            {
                forms.Add(mapper.CreateFormHeader(formRevision.Form, formRevision.Revision));
            }

            return forms;
        }

        /// <summary>
        /// Gets all form templates for a given form type.
        /// Returns a list of Unity Forms without any cascading data, ie no FormFields or actions.
        /// </summary>
        /// <returns>A list of Unity Forms</returns>
        public IList<UnityForm> GetAllFormTemplatesForFormType(params FormType[] formTypes)
        {
            // All form headers are loaded first and then filtered by type in memory.
            return GetAllFormTemplates().Where(f => formTypes.Contains(f.Type)).ToList();
        }

        #endregion

        #region GetFormData

        /// <summary>
        /// Gets a data adapter for a given Unity Form.
        /// </summary>
        /// <returns>A UnityFormDataAdapter</returns>
        public UnityFormDataAdapter GetFormDataAdapter(UnityForm form, bool overrideModifyRights)
        {
            // The adapter carries no document, only the form.
            return new DocumentDataAdapter(form);
        }

        /// <summary>
        /// Gets a data adapter for a given Unity Form.
        /// </summary>
        /// <param name="form">WorkDoc form template (hydrated)</param>
        /// <param name="documentID">document identifier</param>
        /// <returns>A UnityFormDataAdapter</returns>
        public UnityFormDataAdapter GetFormDataAdapterForDocument(UnityForm form, long documentID, bool overrideModifyRights)
        {
            Document d = Document.FromID(documentID);
            // The adapter is built for the document regardless of revision.
            return new DocumentDataAdapter(form, d);
        }

        /// <summary>
        /// Gets a data adapter for a given Unity Form.
        /// </summary>
        /// <param name="form">WorkDoc form template (hydrated)</param>
        /// <param name="documentID">document identifier</param>
        /// <param name="documentRevisionID">document revision identifier (value less than zero will use latest)</param>
        /// <returns>A UnityFormDataAdapter</returns>
        public UnityFormDataAdapter GetFormDataAdapterForDocument(UnityForm form, long documentID, long documentRevisionID, bool overrideModifyRights)
        {
            Document d = Document.FromID(documentID);
            //only return a dataAdapter if it is the same revision as the latest document revision
            return (documentRevisionID >= 0 && d.LatestRevisionID != documentRevisionID) ? null : new DocumentDataAdapter(form, d);
        }

        /// <summary>
        /// Gets a data adapter for a given Unity Form.
        /// </summary>
        /// <param name="form">WorkDoc form template (hydrated)</param>
        /// <param name="documentID">document identifier</param>
        /// <param name="documentRevisionID">document revision identifier (value less than zero will use latest)</param>
        /// <param name="documentRenditionID">document rendition identifier.</param>
        /// <returns>A UnityFormDataAdapter</returns>
        public UnityFormDataAdapter GetFormDataAdapterForDocument(UnityForm form, long documentID, long documentRevisionID, long documentRenditionID, bool overrideModifyRights)
        {
            // The rendition ID is ignored; the lookup is the same as the revision-only overload.
            return this.GetFormDataAdapterForDocument(form, documentID, documentRevisionID, overrideModifyRights);
        }

        /// <summary>
        /// Gets a data adapter for the given Unity Form and Document
        /// </summary>
        /// <param name="form">WorkDoc form template (hydrated)</param>
        /// <param name="documentObject">Document data object</param>
        /// <param name="documentRevisionId">Document revision identifier (value less than zero will use latest)</param>
        /// <param name="overrideModifyRights">whether or not DA should override modify rights</param>
        /// <returns>A UnityFormDataAdapter</returns>
        public UnityFormDataAdapter GetFormDataAdapterForDocument(UnityForm form, object documentObject, long documentRevisionId, bool overrideModifyRights)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets a data adapter for the given Unity Form and Document
        /// </summary>
        /// <param name="form">WorkDoc form template (hydrated)</param>
        /// <param name="documentObject">Document data object</param>
        /// <param name="documentRevisionId">Document revision identifier (value less than zero will use latest)</param>
        /// <param name="documentRenditionId">Document rendition identifier</param>
        /// <param name="overrideModifyRights">whether or not DA should override modify rights</param>
        /// <returns>A UnityFormDataAdapter</returns>
        public UnityFormDataAdapter GetFormDataAdapterForDocument(UnityForm form, object documentObject, long documentRevisionId, long documentRenditionId, bool overrideModifyRights)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets a data adapter intended for use when retrieving inherited keywords from a particular document ID.
        /// NOT IMPLEMENTED
        /// </summary>
        public UnityFormDataAdapter GetFormDataAdapterForInheritedKeywords(UnityForm form, long sourceDocumentId)
        {
            throw new NotImplementedException();
        }

        public FormField GetFormField(long formnum, long revisionNum, string fieldID)
        {
            // SingleOrDefault throws when the same field key appears more than once in one form
            // revision. The method returns null when the key is not present.
            UnityFormFieldDataObject uffield = OnBaseDataContext.Current.UnityFormFields.Where(
                f => f.ufformnum == formnum &&
                    f.formrevnum == revisionNum &&
                    f.uffieldkey == fieldID).SingleOrDefault();

            if (uffield != null)
            {
                FormDataMapper mapper = new FormDataMapper(DisconnectedSession.Current, this);

                uffield ouffield = uffield.As<UnityFormFieldDataObject, uffield>();

                return mapper.CreateFormField(ouffield);
            }

            return null;
        }

        /// <summary>
        /// Whether or not modify privileges should be overriden for the given form and document.
        /// This implementation always returns false for all inputs.
        /// </summary>
        public bool GetOverrideModifyRights(UnityForm form, long documentID)
        {
            // Always false, whatever form and document are passed.
            return false;
        }

        /// <summary>
        /// Whether or not view privileges should be overriden for the given form and document.
        /// This implementation always returns false for all inputs.
        /// </summary>
        public bool GetOverrideViewRights(UnityForm form, long documentID)
        {
            return false;
        }

        /// <summary>
        /// Whether or not the current authenticated user has the permissions to retrieve the given document.
        /// </summary>
        public bool GetHasRetrievalRights()
        {
            // Always false in this repository, for every caller.
            return false;
        }

        protected override PageData GetResourceDocumentPageData(long resourceDocumentID)
        {
            DocumentDataObject documentDataObject = OnBaseDataContext.Current.Documents.Where(doc => doc.LocalID == resourceDocumentID).SingleOrDefault();
            // Only documents of type 8 return page data, and only their first page. Any other
            // type, or a missing document, returns null.
            if (documentDataObject != null && documentDataObject.DocumentTypeID == 8)
            {
                //for Image only support page 1
                return new PageData(documentDataObject.GetPage(0).Stream, documentDataObject.GetPage(0).Extension);
            }
            return null;
        }

        #endregion GetFormData

        #region GetFormTemplatesByID

        private Tuple<UnityFormDataObject, UnityFormRevisionDataObject> getFormAndRevision(long templateId, long revisionNum)
        {
            // NOTE: This function queries the UnityForm and UnityFormRevision directly.
            // This was to avoid having to retrieve all revisions, only to filter them
            // out after the fact.
            var query =
                (from form in OnBaseDataContext.Current.UnityForms
                 join revision in OnBaseDataContext.Current.UnityFormRevisions on form.ufformnum equals revision.ufformnum
                 where form.ufformnum == templateId && revision.formrevnum == revisionNum
                 select new
                 {
                     form,
                     revision
                 });

            // FirstOrDefault returns the first matching pair, or null when the form or that
            // revision number is absent.
            return query.Select(h => new Tuple<UnityFormDataObject, UnityFormRevisionDataObject>(h.form, h.revision)).FirstOrDefault();
        }

        private Tuple<UnityFormDataObject, UnityFormRevisionDataObject> getFormAndRevision(long templateId)
        {
            // NOTE: This function queries the UnityForm and UnityFormRevision directly.
            // This was to avoid having to retrieve all revisions, only to filter them
            // out after the fact.
            var query =
                (from form in OnBaseDataContext.Current.UnityForms
                 join revision in OnBaseDataContext.Current.UnityFormRevisions on new
                 {
                     id = form.ufformnum,
                     rev = form.maxrevnum
                 } equals new
                 {
                     id = revision.ufformnum,
                     rev = revision.formrevnum
                 }
                 where form.ufformnum == templateId
                 select new
                 {
                     form,
                     revision
                 });

            // SingleOrDefault throws when more than one revision row matches the form's maxrevnum,
            // and returns null when none does. The overload that takes an explicit revision number
            // uses FirstOrDefault instead, which never throws on duplicates.
            return query.Select(h => new Tuple<UnityFormDataObject, UnityFormRevisionDataObject>(h.form, h.revision)).SingleOrDefault();
        }

        /// <summary>
        /// Gets the workflow data object type for the template
        /// </summary>
        /// <param name="templateId">The template identifier.</param>
        public long GetTemplateObjectTypeID(long templateId)
        {
            Tuple<UnityFormDataObject, UnityFormRevisionDataObject> formRevData = getFormAndRevision(templateId);
            
            FormDataMapper mapper = new FormDataMapper(DisconnectedSession.Current, this);
            // Reads the object type straight from the form row. The template must have a revision
            // row matching its maxrevnum for this lookup to return a pair.
            return formRevData.Item1.itemtypenum;
        }

        public UnityForm GetAccessibleFormTemplateByID(long templateID)
        {
            return GetFormTemplateByID(templateID);
        }

        public UnityForm GetAccessibleFormTemplateByID(long templateID, long revID, bool getCustomActions = true, bool getKeywordMappings = true)
        {
            return GetFormTemplateByID(templateID, revID, getCustomActions, getKeywordMappings);
        }

        public UnityForm GetFormTemplateByID(long templateId, long revisionNum, bool getCustomActions = true, bool getKeywordMappings = true)
        {
            UnityForm formTemplate = null;
            Tuple<UnityFormDataObject, UnityFormRevisionDataObject> formRevData = getFormAndRevision(templateId, revisionNum);

            if (formRevData != null)
            {
                // Returns null when the template or the requested revision is not in the local
                // cache.
                formTemplate = GetFormTemplateCore(formRevData.Item1.As<UnityFormDataObject,ufform>(), formRevData.Item2.As<UnityFormRevisionDataObject, ufformrev>(), getCustomActions);
            }

            return formTemplate;
        }

        public UnityForm GetFormTemplateByID(long templateId)
        {
            UnityForm formTemplate = null;
            Tuple<UnityFormDataObject, UnityFormRevisionDataObject> formRevData = getFormAndRevision(templateId);

            if (formRevData != null)
            {
                // Uses the form's latest revision, as defined by maxrevnum.
                formTemplate = GetFormTemplateCore(formRevData.Item1.As<UnityFormDataObject,ufform>(), formRevData.Item2.As<UnityFormRevisionDataObject,ufformrev>());
            }

            return formTemplate;
        }

        #endregion GetFormTemplatesByID

        #region GetSecurity

        /// <summary>
        /// Gets the template page data.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <returns>A <see cref="PageData"/> object containing the template of the given form</returns>
        public PageData GetTemplatePageData(UnityForm form)
        {
            // The template document must exist in the local Documents table, otherwise an
            // ArgumentException is thrown. Only its first page is returned.
            var doc = OnBaseDataContext.Current.Documents.Where(d => d.LocalID == form.TemplateDocumentID).SingleOrDefault();

            if (doc == null)
            {
                throw new ArgumentException("Failed to locate Template for the specified Form.");
            }

            return new PageData(doc.GetPage(0).Stream, doc.GetPage(0).Extension);
        }

        public FormPermissionsList GetFormSecurityByUser(long usernum, long formnum, long revnum)
        {
            IEnumerable<UnityFormFieldVisualDataObject> query =
                OnBaseDataContext.Current.UnityFormFieldVisuals.Where(
                    visual => visual.ufformnum == formnum && visual.formrevnum == revnum);

            IEnumerable<UnityFormSecurityDataObject> secQuery =
                OnBaseDataContext.Current.UnityFormSecurityEntries.Where(
                    sec => sec.ufformnum == formnum && sec.formrevnum == revnum);

            FormPermissionsList permissions = new FormPermissionsList();

            /*
             * NOTE: Requirement of this method is to return a list of field visual keys which the user CANNOT view.
             * This is the opposite of the normal security rights method.
             *
             * This method also only works on the Active Flow. It's assumed that applicable revision number based
             * information has already been loaded.
             */
            //append all secured items
            foreach (var field in query)
            {
                if (field.secured != 0)
                    permissions.AppendPermissions(field.uffieldvisualkey, Permissions.None);
            }

            //append specific security entries
            foreach (UnityFormSecurityDataObject securityEntry in secQuery)
            {
                // The stored flags value is cast directly to Permissions with no range check.
                permissions.AppendPermissions(securityEntry.uffieldvisualkey, (Permissions)securityEntry.flags);
            }

            return permissions;
        }

        public bool GetDocumentLock(long documentID, bool overrideModifyPrivileges, string docGuid)
        {
            // Always reports the lock as acquired and creates no lock record.
            return true;
        }

        #endregion GetSecurity

        #region GetTheme

        public Common.Forms.Themes.Theme GetTheme(long themeid)
        {
            // NOTE The two tables below are accessed directly to avoid getting all 
            // UnityFormThemes from WFLive to find the one with the specified ID.
            var query = (
                            from header in OnBaseDataContext.Current.UnityFormThemes
                            join parts in OnBaseDataContext.Current.UnityFormThemeParts on header.ufthemenum equals parts.ufthemenum
                            where header.ufthemenum == themeid
                            select new
                            {
                                header,
                                parts
                            }
                         );

            bool first = true;
            UnityFormThemeDataObject rthisvar = null;
            List<ufthemepart> partsList = new List<ufthemepart>();

            // Every row carries the same header because the query filters on a single ufthemenum.
            // The header is taken once, from the first row, and each row contributes one part.
            foreach (var v in query)
            {
                if (first)
                {
                    rthisvar = v.header;
                    first = false;
                }

                partsList.Add(v.parts.As<UnityFormThemePartDataObject, ufthemepart>());
            }

            // The inner join returns no rows for a theme header without parts, as well as for an
            // unknown ID. In both cases the lookup falls back to the built-in system themes by ID.
            if (rthisvar != null)
            {
                ThemeDataMapper mapper = new ThemeDataMapper();
                return mapper.CreateTheme(rthisvar.As<UnityFormThemeDataObject, uftheme>(), partsList);
            }
            else
                return Common.Forms.Themes.Theme.SystemThemes.Find(t => t.ID == themeid);
        }
        #endregion GetTheme

        #region Document Queues

        /// <summary>
        /// Retrieves whether or not there any queues set on the given form.
        /// This is a customized implementation that always returns false for all inputs.
        /// </summary>
        public bool TryGetQueuesForForm(DataSourceIdentifier formIdentifier, out IList<long> queues)
        {
            // As of 16.x, Briefcase and Unity Client do not support Document Queues settings on the document type form
            bool hasQueues = false;
            // queues is null rather than empty, so callers must check the return value before
            // using it.
            queues = null;
            return hasQueues;
        }

        #endregion Document Queues

        #region External Datasets

        /// <summary>
        /// Gets the keywords using dataset filter.
        /// This is an extra method added as part of WorkDoc 3.x
        /// This method is overriden here to return an empty list as Briefcase does not support external datasets and doesn't need them.
        /// </summary>
        /// <param name="documentTypeID">ID of the target doctype</param>
        /// <returns>an empty list</returns>
        public IList<long> GetKeywordsUsingExternalDatasetFilter(long documentTypeID)
        {
            // External dataset filters are never applied here, so no keyword types are returned.
            return new List<long>();
        }

        #endregion External Datasets

        #region Save

        /// <summary>
        /// Adds the given form instance to the form cache
        /// </summary>
        /// <param name="identifier">Unique Unity Forms data source identifier</param>
        /// <param name="instance">A valid FormInstance</param>
        public void AddFormInstance(string identifier, FormInstance instance)
        {
            // Do not implement as BW doesn't support form link integrations.
        }

        /// <summary>
        /// Removes the given form instance from the form cache
        /// </summary>
        /// <param name="identifier">Unique Unity Forms data source identifier</param>
        public void RemoveFormInstance(string identifier)
        {
            // Do not implement as BW doesn't support form link integrations.
        }

        /// <summary>
        /// Checks the form instance cache for a form instance marked with the given identifier
        /// </summary>
        /// <param name="identifier">Unique Unity Forms data source identifier</param>
        /// <param name="instance">A valid FormInstance</param>
        public bool TryGetFormInstance(string identifier, out FormInstance instance)
        {
            // Nothing is ever cached here, so lookups always miss and return a null instance.
            instance = null;
            return false;
        }

        /// <summary>
        /// NOT IMPLEMENTED
        /// </summary>
        public UnityFormInstance GetFormInstance(FormInstanceData instanceData)
        {
            throw new NotImplementedException();
        }

        #endregion Save

        #region Document

        /// <summary>
        /// Gets the value for the given property token retrieved from the given document
        /// </summary>
        /// <param name="prop">Property for which to get the document's property value</param>
        /// <returns>Document property's value as a string</returns>
        public string GetCurrentUserDocumentPropertyValue(DocumentProperty prop)
        {
            var value = string.Empty;
            // Properties not listed here return an empty string.
            switch (prop)
            {
                case DocumentProperty.CurrentUserDisplayName:
                    value = OnBaseDataContext.Current.CurrentUser.DisplayName;
                    break;

                case DocumentProperty.CurrentUserID:
                    value = OnBaseDataContext.Current.CurrentUser.LocalID.ToString();
                    break;

                case DocumentProperty.CurrentUserLocale:
                    // The locale comes from the current thread culture, not from the cached user
                    // record.
                    value = System.Globalization.CultureInfo.CurrentCulture.Name;
                    break;

                case DocumentProperty.CurrentUserName:
                    value = OnBaseDataContext.Current.CurrentUser.Name;
                    break;

                case DocumentProperty.CurrentUserRealName:
                    value = OnBaseDataContext.Current.CurrentUser.RealName;
                    break;

                case DocumentProperty.CurrentUserEmail:
                    value = OnBaseDataContext.Current.CurrentUser.EmailAddress;
                    break;
            }

            return value;
        }

        #endregion Document

        #region Misc

        /// <summary>
        /// Logs an event in the Document History indicating that the given document was printed
        /// </summary>
        /// <param name="documentID">ID of the document to print</param>
        public void LogPrintEvent(long documentID)
        {
            // A document ID of zero is rejected with ArgumentException. Any other value is logged
            // without checking that the document exists.
            if (documentID != 0)
            {
                UpdateEvent ue = new UpdateEvent(UpdateEventType.PrintedDocument, documentID, null, null);
                // The history event is inserted and submitted in one call, so the print is
                // persisted immediately rather than with a later submit.
                OnBaseDataContext.Current.DoInsertUpdateEvent(ue);
                OnBaseDataContext.Current.SubmitChanges();
            }
            else
            {
                throw new ArgumentException("Invalid document ID");
            }
        }

        /// <summary>
        /// Executes Unity script logic kicked off through custom actions
        /// This is an extra method added as part of WorkDoc 3.x
        /// </summary>
        /// <param name="templateID">ID of the selected form template</param>
        /// <param name="revisionNum">Revision number of the selected form</param>
        /// <param name="operationID">Operation id of the custom action selected</param>
        /// <param name="formInstanceData">Data as part of the form submitted.</param>
        public string ExecuteUnityScriptForCustomAction(long templateID, long revisionNum, long operationID, string formInstanceData)
        {
            // Do not implement as BW doesn't support form link integrations.
            return string.Empty;
        }

        /// <summary>
        /// Specifies whether or not the system uses Unicode.
        /// </summary>
        public bool UseUnicode
        {
            get
            {
                // Callers always get false from this repository.
                return false;
            }
        }

        #endregion

        #region Translations

        /// <summary>
        /// Gets the translation object for a given language.
        /// </summary>
        public ITranslation GetTranslations(UnityForm template, long languageID)
        {
            //Briefcase only supports single form language at a time - so we can't use the flow data.
            //Instead returning a placeholder ITranslation object for now, since this isn't terribly critical for our customers.
            return new Common.Forms.Translations.TranslationProviderPlaceholder();
        }
        #endregion

        #region Integrations

        /// <summary>
        /// Validation of HTTP encoded values such as a shared secret.
        /// Not supported for Briefcase; always returns null.
        /// </summary>
        public bool? ValidateHashedValues(long integrationID, string hashValue, string URLString)
        {
            // Returns null, not false, so callers can tell "not evaluated" apart from a failed
            // validation.
            return null;
        }

        public HashSet<string> GetConfiguredIntegrationFieldsForTemplate(long integrationID, long templateID)
        {
            // Always a new empty set, so callers can add to it without affecting later calls.
            return new HashSet<string>();
        }

        public void AddFormIntegration(string identifier, IntegrationReference integration)
        {
            // Do not implement as BW doesn't support form link integrations.
        }

        public bool TryGetFormIntegration(string identifier, out IntegrationReference integration)
        {
            integration = null;
            // Across the board, BW doesn't support form link integrations.
            return false;
        }

        /// <summary>
        /// Retrieves a collection of the attachment files that have been stored for the specified form identifier.
        /// </summary>
        public AttachmentFileCollection GetAttachmentFileCollection(string identifier)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Retrieves the UnityForms_CaptchaSiteKey from OnBaseApplication.config on the Briefcase Web backend.
        /// </summary>
        public string GetCaptchaSiteKey()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Retrieves the UnityForms_CaptchaSecretKey from OnBaseApplication.config on the Briefcase Web backend.
        /// </summary>
        public string GetCaptchaSecret()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Execute the document queries for attachment fields
        /// </summary>
        public void RunDocumentQueryForAttachments(FormInstance instance, UnityFormDataAdapter da)
        {
            // document queries for attachment fields are not supporteed by the briefcase
        }

        #endregion

        /// <summary>
        /// Finds the type of form that matches the ID
        /// </summary>
        public FormType GetFormTypeForLicenseCheck(long templateID)
        {
            // Throws a plain Exception when no form has this ID. The stored ufformtype is cast to
            // FormType without validation.
            IQueryable<ufform> forms = OnBaseDataContext.Current.UnityForms.Where(form => form.ufformnum == templateID)
                .Select<UnityFormDataObject, ufform>(form => form.As<UnityFormDataObject, ufform>());
            var form1 = forms.FirstOrDefault();

            if (form1 == null)
            {
                throw new Exception(string.Format("Form template with ID {0} was not found.", templateID));
            }

            return (FormType)form1.ufformtype;
        }

        /// <summary>
        /// NOT IMPLEMENTED
        /// </summary>
        public IList<UnityForm> GetFormTemplatesForDataSourceType(params DataSourceType[] dataSourceTypes)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// NOT IMPLEMENTED
        /// </summary>
        public IList<UnityForm> GetFormTemplatesForDataSourceType(GetTemplateFlags flags, params DataSourceType[] dataSourceTypes)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// NOT IMPLEMENTED
        /// </summary>
        public IList<UnityForm> GetFormTemplatesForFormType(DataSourceType dataSourceType, IEnumerable<FormType> formTypes)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// NOT IMPLEMENTED
        /// </summary>
        public IList<UnityForm> GetFormTemplatesForFormType(GetTemplateFlags flags, DataSourceType dataSourceType, IEnumerable<FormType> formTypes)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// NOT IMPLEMENTED
        /// </summary>
        public IList<UnityForm> GetFormTemplatesForFormType(GetTemplateFlags flags, IEnumerable<DataSourceType> dataSourceTypes, IEnumerable<FormType> formTypes)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// NOT IMPLEMENTED
        /// </summary>
        public IList<FormRevisionInfo> GetFormRevisions(long formNum)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// NOT IMPLEMENTED
        /// </summary>
        public IList<UnityForm> GetCreatableFormTemplatesForDocumentType(long documentTypeID)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// NOT IMPLEMENTED
        /// </summary>
        public IList<UnityForm> GetCreatableFormTemplatesForDocumentType(long documentTypeID, GetTemplateFlags flags)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// NOT IMPLEMENTED
        /// </summary>
        public IList<UnityForm> GetCreatableFormTemplatesForDocumentType(long documentTypeID, params FormType[] formTypes)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// NOT IMPLEMENTED
        /// </summary>
        public IList<UnityForm> GetCreatableFormTemplatesForDocumentType(long documentTypeID, GetTemplateFlags flags, params FormType[] formTypes)
        {
            throw new NotImplementedException();
        }

        public IList<UnityForm> GetCreatableFormTemplates()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// NOT IMPLEMENTED
        /// </summary>
        public IList<UnityForm> GetCreatableFormTemplates(GetTemplateFlags flags)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// NOT IMPLEMENTED
        /// </summary>
        public IList<UnityForm> GetCreatableFormTemplatesForFormType(params FormType[] formTypes)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// NOT IMPLEMENTED
        /// </summary>
        public IList<UnityForm> GetCreatableFormTemplatesForFormType(GetTemplateFlags flags, params FormType[] formTypes)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Retrieve an autofill system action from the database and all its underlying data.
        /// </summary>
        public ExpandAutofillSystemAction GetAutofillAction(long actionId)
        {
            // First throws InvalidOperationException when no action has this ID. The action is
            // validated before its form and fields are read.
            var action = OnBaseDataContext.Current.UnityFormActions.Where(a => a.ufactionnum == actionId).First().As<UnityFormActionDataObject, ufaction>();
            ValidateAutofillAction(action);

            var form = OnBaseDataContext.Current.UnityForms.Where(uf => uf.ufformnum == action.ufformnum).First();
            // The target document type comes from the form row's itemtypenum, not from the action.
            var doctypeId = form.itemtypenum;

            // Only keyword-sourced fields from the action's own form and revision are included.
            // The query is deferred and runs when the mapper enumerates it.
            var fields = OnBaseDataContext.Current.UnityFormFields
                .Where(field => field.fieldsource == (long)FormFieldSource.Keyword
                    && field.ufformnum == action.ufformnum && field.formrevnum == action.formrevnum)
                .Select(field => field.As<UnityFormFieldDataObject, uffield>());
            var mapper = new FormDataMapper(DisconnectedSession.Current, this);

            return MapAutofillAction(action, doctypeId, fields, mapper, (DataSourceType)form.dstype);
        }

        public SignatureFieldValue GetSignatureImage(long documentID, long docrevnum, long formnum, long revisionNum, string fieldID)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The explicit interface members below forward unchanged to the base implementation.
        /// </summary>
        GetDatasetValuesResult IUnityFormRepository.GetDatasetValues(FormField field, string searchTerm, long docTypeID, List<string> parentValues, string datasetFilterList)
        {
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
