using Meldanix.Common.Forms.Security;
using MeldanixConvert = Meldanix.Common.Utility.Convert;
namespace Meldanix.Core.DataAccessAdapter
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.Common;
    using Meldanix.Common.Core.ChangeControl;
    using Meldanix.Common.Core.UnityForms;
    using Meldanix.Common.Core.UnityForms.Attachments;
    using Meldanix.Common.Core.UnityForms.CustomActions;
    using Meldanix.Common.Core.UnityForms.Translations;
    using Meldanix.Common.Forms;
    using Meldanix.Common.Forms.Services;
    using Meldanix.Configuration.ChangeRecorder;
    using Meldanix.Core.Forms;
    using Meldanix.Core.Forms.Data;
    using Meldanix.Core.Infrastructure;
    using Meldanix.Core.UnityForms.Data;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using Meldanix.Data.Legacy.Extensions;
    using Meldanix.Data.StaticQuery;
    using Meldanix.Logging;
    using FenteLor;
    using Meldanix.Workflow;
    using Guard = Meldanix.Common.Guard;

    /// <summary>
    /// Defines a common interface for accessing Unity Form data.
    /// </summary>
    public class UnityFormDataAccessAdapter : IUnityFormDataAccess
    {
        private string _dataSourceName;
        private IUnityFormContext _context;
        private FormMapperWrapper _formMapperWrapper;
        private ChangeRecorderWrapper _changeRecorderWrapper;

        /// <summary>
        ///  Initializes a new instance of the <see cref="UnityFormDataAccessAdapter"/> class.
        /// </summary>
        /// <param name="dataSource">The name of the data source to use when retrieving data objects.</param>
        /// <param name="context">The unity form data access context that calls to the data layer will be routed through. </param>
        /// <param name="formMapperWrapper">The mapper used to convert form models into data rows.</param>
        /// <param name="changeRecorderWrapper">The recorder used to persist tracked changes.</param>
        public UnityFormDataAccessAdapter(string dataSource, IUnityFormContext context, FormMapperWrapper formMapperWrapper, ChangeRecorderWrapper changeRecorderWrapper)
        {
            this._dataSourceName = dataSource;
            this._context = context;
            this._formMapperWrapper = formMapperWrapper;
            this._changeRecorderWrapper = changeRecorderWrapper;
        }

        /// <summary>
        /// Gets available <see cref="FormStatus.Active"/> forms.
        /// </summary>
        /// <returns>List of current revision for forms with <paramref name="formTypes"/> form types.</returns>
        public IList<Tuple<ufform, ufformrev>> GetAvailableForms(params FormType[] formTypes)
        {
            ////query will grab revisions where the max revision in the ufform table match the ufform revision table and the form status matches default
            IEnumerable<AggregateDataObject> result = this._context.GetLatestRevisionByFormStatusAndFormTypes(
                (long)FormStatus.Active,
                new InClauseList(formTypes.Cast<int>()));
            List<Tuple<ufform, ufformrev>> resultsList = new List<Tuple<ufform, ufformrev>>();

            foreach (AggregateDataObject aggregateDataObject in result)
            {
                Tuple<ufform, ufformrev> tuple = new Tuple<ufform, ufformrev>(
                    aggregateDataObject.GetDataObject<ufform>(),
                    aggregateDataObject.GetDataObject<ufformrev>());
                resultsList.Add(tuple);
            }

            return resultsList;
        }

        /// <summary>
        /// Gets all the available revisions of a specific form.
        /// </summary>
        /// <param name="formNum">Id for the form whom revisions need to be fetched.</param>
        /// <returns>List of ufform and ufformrev joined tables.</returns>
        public IList<Tuple<ufformrev, useraccount>> GetRevisionsOfSpecificTemplate(long formNum)
        {
            IEnumerable<AggregateDataObject> result = this._context.GetRevisionsByFormNum(formNum);

            List<Tuple<ufformrev, useraccount>> resultsList = new List<Tuple<ufformrev, useraccount>>();

            foreach (AggregateDataObject aggregateDataObject in result)
            {
                Tuple<ufformrev, useraccount> tuple = new Tuple<ufformrev, useraccount>(
                    aggregateDataObject.GetDataObject<ufformrev>(),
                    aggregateDataObject.GetDataObject<useraccount>());
                resultsList.Add(tuple);
            }

            return resultsList;
        }

        /// <summary>
        /// Gets available <see cref="FormStatus.Active"/> forms for the given <see cref="DataSourceType"/> 's.
        /// </summary>
        /// <param name="dataSourceTypes">List of data source types to find templates for.</param>
        /// <returns>List of current revision for forms with <paramref name="dataSourceTypes"/> data source type.</returns>
        public IList<FormTemplateData> GetAvailableFormsForDataSourceType(params DataSourceType[] dataSourceTypes)
        {
            return this._context.GetLatestRevisionByFormStatusAndDataSourceType(
                (long)FormStatus.Active,
                new InClauseList(dataSourceTypes.Cast<int>()))
                .Select(ado => new FormTemplateData(
                    ado.GetDataObject<ufform>(),
                    ado.GetDataObject<ufformrev>()))
                .ToList();
        }

        /// <summary>
        /// Gets an available template that matches the given criteria.
        /// </summary>
        /// <param name="dataSourceTypes">The data source types that are to be checked.</param>
        /// <param name="formTypes">The form types that are to be checked.</param>
        /// <param name="statuses">The statutes that are to be checked.</param>
        /// <returns>A list of form meta data about which forms match the given criteria.</returns>
        public IList<FormTemplateData> GetFormsForFormType(IEnumerable<DataSourceType> dataSourceTypes, IEnumerable<FormType> formTypes, params FormStatus[] statuses)
        {
            return this._context.GetLatestRevisionByFormStatusAndDataSourceTypeAndFormType(
                new InClauseList(statuses.Cast<int>()), new InClauseList(dataSourceTypes.Cast<int>()), new InClauseList(formTypes.Cast<int>()))
                .Select(ado => new FormTemplateData(
                    ado.GetDataObject<ufform>(),
                    ado.GetDataObject<ufformrev>()))
                .ToList();
        }

        /// <summary>
        /// Gets available <see cref="FormStatus.Active"/> forms for the given object type and the given <see cref="DataSourceType"/> 's.
        /// </summary>
        /// <param name="itemTypeID">The id of the item type that the form is supposed to be associated with.</param>
        /// <param name="dataSourceTypes">List of data source types to find templates for.</param>
        /// <returns>List of form template revisions.</returns>
        public IList<FormTemplateData> GetFormsForDataSourceTypeAndItemType(
            long itemTypeID, params DataSourceType[] dataSourceTypes)
        {
            return this._context.GetLatestRevisionByFormStatusAndItemTypeAndDataSourceType(
                (long)FormStatus.Active,
                itemTypeID,
                new InClauseList(dataSourceTypes.Cast<int>()))
                .Select(ado => new FormTemplateData(
                    ado.GetDataObject<ufform>(),
                    ado.GetDataObject<ufformrev>())).ToList();
        }

        /// <summary>
        /// Gets available <see cref="FormStatus.Active"/> forms for the given object type and the given <see cref="DataSourceTypeTraits"/> and <see cref="FormType"/> 's.
        /// </summary>
        /// <param name="itemTypeID">The id of the item type that the form is supposed to be associated with.</param>
        /// <param name="dataSourceTypes">List of data source types to find templates for.</param>
        /// <param name="formTypes">The list of form types.</param>
        /// <returns>List of form template revisions.</returns>
        public IList<FormTemplateData> GetFormsForDataSourceTypeAndItemTypeAndFormType(
            long itemTypeID, IEnumerable<DataSourceType> dataSourceTypes, IEnumerable<FormType> formTypes)
        {
            return this
                ._context
                .GetLatestRevisionByFormStatustAndItemTypeAndDataSourceTypeAndFormType(
                (long)FormStatus.Active,
                itemTypeID,
                new InClauseList(dataSourceTypes.Cast<int>()),
                new InClauseList(formTypes.Cast<int>()))
                .Select(ado => new FormTemplateData(
                    ado.GetDataObject<ufform>(),
                    ado.GetDataObject<ufformrev>())).ToList();
        }

        /// <summary>
        /// Gets forms that the user does not have visibility to.
        /// </summary>
        /// <param name="userId">User's id.</param>
        /// <returns>Hashset of form id's the user does not have visibility to.</returns>
        public HashSet<long> GetRestrictedTemplatesByUserID(long userId)
        {
            // Only active forms are considered.
            return new HashSet<long>(this._context.GetListOfFormByUserIdAndFormStatus(userId, (long)FormStatus.Active).Select(x => x.ufformnum));
        }

        /// <summary>
        /// Gets form signature fields based on a form and revision.
        /// </summary>
        /// <remarks>This method pulls the information from the database and returns it based on a form's existing signature fields.</remarks>
        /// <param name="ufFormNum">The number or identifier of the form.</param>
        /// <param name="formRevNum">The revision number of the form.</param>
        /// <returns>List of the given form-revision's ufsigfields.</returns>
        public IList<ufsigfields> GetSignatureFieldsByForm(long ufFormNum, long formRevNum)
        {
            IEnumerable<ufsigfields> aggregateDOList = this._context.GetSignatureFieldsByFormNumAndRevisionNum(ufFormNum, formRevNum);
            DataObjectList<ufsigfields> dataObjectList = aggregateDOList.ConvertTo<ufsigfields, DataObjectList<ufsigfields>>(this._dataSourceName);
            return dataObjectList;
        }

        /// <summary>
        /// Gets signature fields based on a form and revision.
        /// </summary>
        /// <param name="ufFormNum">The number or identifier of the form.</param>
        /// <param name="formRevNum">The revision number of the form.</param>
        /// <returns>Signature definitions of the given form-revision.</returns>
        public IEnumerable<AggregateDataObject> GetSignatureDefinitions(long ufFormNum, long formRevNum)
        {
            return this._context.GetSignatureDefinitionByFormNumAndRevisionNum(ufFormNum, formRevNum);
        }

        /// <summary>
        /// Gets signature defintion based on it's id.
        /// </summary>
        /// <param name="definitionId">Signature definition's id.</param>
        /// <returns>Provides a signature definition.</returns>
        public signaturedefinition GetSignatureDefinition(long definitionId)
        {
            return this._context.GetSignatureDefinitionBySigDefNum(definitionId);
        }

        /// <summary>
        /// Gets signature fields based on a form and revision.
        /// </summary>
        /// <param name="ufFormNum">The number or identifier of the form.</param>
        /// <param name="formRevNum">The revision number of the form.</param>
        /// <returns>List of the given form-revision's ufsigfields.</returns>
        public DataObjectList<ufsigfields> GetSignatureFields(long ufFormNum, long formRevNum)
        {
            IEnumerable<ufsigfields> aggregateDOList = this._context.GetSignatureFieldsByFormNumAndRevisionNum(ufFormNum, formRevNum);
            return aggregateDOList.ConvertTo<ufsigfields, DataObjectList<ufsigfields>>(this._dataSourceName);
        }

        /// <summary>
        /// Gets templates locked down permissions based on the the form ID and revised ID.
        /// </summary>
        /// <param name="formNum">The number or identifier of the form.</param>
        /// <param name="revNum">The revision number of the form.</param>
        /// <returns>List of form security.</returns>
        public DataObjectList<ufsecurity> GetFormSecurityFormIDandFormRev(long formNum, long revNum)
        {
            var aggregateDOList = this._context.GetAllFieldsSecurityRightByFormNumAndRevisionNum(formNum, revNum);
            return aggregateDOList.ConvertTo<ufsecurity, DataObjectList<ufsecurity>>(this._dataSourceName);
        }

        /// <summary>
        /// Gets security permissions based on the user ID and that the fields are secured.
        /// </summary>
        /// <param name="userID">The id of the user whom the security belongs to.</param>
        /// <param name="formNum">The num or identifier of the form.</param>
        /// <param name="formRevNum">The revision number of the form.</param>
        /// <returns>Security entries of the user for the given form revision.</returns>
        public IEnumerable<AggregateDataObject> GetSecurityEntriesByFormAndUser(long userID, long formNum, long formRevNum)
        {
            return this._context.GetAllFieldsSecurityRightByUserAndFormNumAndRevisionNum(userID, formNum, formRevNum);
        }

        /// <summary>
        /// Gets template field visuals and security.
        /// </summary>
        /// <param name="formNum">The number or identifier of the form.</param>
        /// <param name="revNum">The revision number of the form.</param>
        /// <returns>List of form field visuals and security.</returns>
        public IList<Tuple<uffieldvisual, ufsecurity>> GetFormSecurity(long formNum, long revNum)
        {
            IList<Tuple<uffieldvisual, ufsecurity>> resultsList = new List<Tuple<uffieldvisual, ufsecurity>>();

            // 1 selects only secured field visuals. The join may have no security row, so Item2
            // can be null.
            foreach (AggregateDataObject aggregateDataObject in this._context.GetFieldVisualsAndSecurityBySecuredAndFormNumAndRevisionNum(1, formNum, revNum))
            {
                ufsecurity security = aggregateDataObject.GetDataObject<ufsecurity>(); // this will be null if it doesn't have ufsecurity info.
                Tuple<uffieldvisual, ufsecurity> tuple = new Tuple<uffieldvisual, ufsecurity>(
                    aggregateDataObject.GetDataObject<uffieldvisual>(),
                    security);
                resultsList.Add(tuple);
            }

            return resultsList;
        }

        /// <summary>
        /// Gets template field visuals based on the form number and revision number.
        /// </summary>
        /// <param name="formNum">The number or identifier of the form.</param>
        /// <param name="revNum">The revision number of the form.</param>
        /// <returns>List of form field visuals.</returns>
        public DataObjectList<uffieldvisual> GetFieldVisuals(long formNum, long revNum)
        {
            var aggregateDOList = this._context.GetFieldVisualsByFormNumAndRevisionNum(formNum, revNum);
            return aggregateDOList.ConvertTo<uffieldvisual, DataObjectList<uffieldvisual>>(this._dataSourceName);
        }

        /// <summary>
        /// Gets attachment configuration based on the form and the revision.
        /// </summary>
        /// <param name="formNum">Form number ID.</param>
        /// <param name="revNum">Form revision ID.</param>
        /// <returns>List of attachment configurations.</returns>
        public DataObjectList<ufattachxdoctype> GetConfiguredAttachedDocuments(long formNum, long revNum)
        {
            var aggregateDOList = this._context.GetConfiguredAttachedDocumentsByFormNumAndRevisionNum(formNum, revNum);
            return aggregateDOList.ConvertTo<ufattachxdoctype, DataObjectList<ufattachxdoctype>>(this._dataSourceName);
        }

        /// <summary>
        /// Gets attachment configurations key mappings.
        /// </summary>
        /// <param name="formNum">Form ID.</param>
        /// <param name="revNum">Form revision ID.</param>
        /// <returns>List of attachment man key mapping to specific attachments.</returns>
        public DataObjectList<ufattachmapping> GetMappedAttachmentKeywords(long formNum, long revNum)
        {
            var aggregateDOList = this._context.GetAttachmentKeywordMappingByFormNumAndRevisionNum(formNum, revNum);
            return aggregateDOList.ConvertTo<ufattachmapping, DataObjectList<ufattachmapping>>(this._dataSourceName);
        }

        /// <summary>
        /// Gets the ufform header and ufformrev row tied to a template combo.
        /// </summary>
        /// <param name="formNum">The form template numeric identifier.</param>
        /// <param name="revNum">The template revision number.</param>
        /// <returns>A tuple representing the form header and revision.</returns>
        public Tuple<ufform, ufformrev> GetFormRevision(long formNum, long revNum)
        {
            AggregateDataObject aggregateDataObject = this._context.GetFormsByFormNumAndRevisionNum(formNum, revNum);
            return new Tuple<ufform, ufformrev>(
                    aggregateDataObject.GetDataObject<ufform>(),
                    aggregateDataObject.GetDataObject<ufformrev>());
        }

        /// <summary>
        /// Gets a ufform row based on a form template numeric identifier.
        /// </summary>
        /// <param name="formNum">The form template numeric identifier.</param>
        /// <param name="includeInactive">Indicates if inactive forms should be included in the result.</param>
        /// <returns>A ufform row.</returns>
        public ufform GetForm(long formNum, bool includeInactive = false)
        {
            return includeInactive ? this._context.GetFormByFormNum(formNum) : this._context.GetFormByFormNumAndFormStatus(formNum, (long)FormStatus.Active);
        }

        /// <summary>
        /// Gets the data source type for the form.
        /// </summary>
        /// <param name="formId">The form ID.</param>
        /// <returns>The data source type for the form.</returns>
        public DataSourceType GetDataSourceType(long formId)
        {
            // This throws when no active form matches, because result is dereferenced without a
            // check.
            ufform result = this._context.GetDataSourceTypeByFormIdsAndFormStatus(new InClauseList(new List<long>() { formId }), (long)FormStatus.Active);
            return (DataSourceType)result.dstype;
        }

        /// <summary>
        /// Gets the form type for the form.
        /// </summary>
        /// <param name="formId">The form ID.</param>
        /// <returns>The form type for the form.</returns>
        public FormType GetFormTypeForLicenseCheck(long formId)
        {
            ufform result = this._context.GetFormTypeByFormIds(new InClauseList(new List<long>() { formId }));
            return (FormType)result.ufformtype;
        }

        /// <summary>
        /// Gets the form type and data source type for the form, of the given ID. Throws an exception if the row could not be found.
        /// </summary>
        /// <param name="templateId">The form ID.</param>
        /// <returns>The form type and data source type for the form.</returns>
        public (FormType FormType, DataSourceType DataSourceType) GetFormTypeAndDataSourceType(long templateId)
        {
            ufform result = this._context.GetFormTypeAndDataSourceTypeByFormId(templateId);
            if (result == null)
            {
                throw new InvalidOperationException(string.Format("Form template with ID '{0}' could not be found.", templateId));
            }

            return ((FormType)result.ufformtype, (DataSourceType)result.dstype);
        }

        /// <summary>
        /// Gets all forms for the form ID's and organizes them into a key-value pair collection by their form's ID and data source type.
        /// Note: Will not include Rollover forms.
        /// </summary>
        /// <param name="formIds">All the form's ID's that need to be looked up.</param>
        /// <returns>A collection organized by form ID and form's existing data source type.</returns>
        public Dictionary<long, ufform> GetFormIDsAndDataSourceTypes(IEnumerable<long> formIds)
        {
            // ToDictionary throws if the query returns the same form number twice.
            return this._context.GetAllDataSourceTypeByFormIdsAndFormStatus(new InClauseList(formIds), (long)FormStatus.Active).ToDictionary(form => form.ufformnum);
        }

        /// <summary>
        /// Gets the object type id of the form template.
        /// </summary>
        /// <param name="templateId">Form ID.</param>
        /// <returns>Returns the id of the form template's object type or zero if there isn't one.</returns>
        public long GetTemplateObjectTypeID(long templateId)
        {
            long itemTypeId = 0;

            ufform result = this._context.GetItemTypeIdForFormTemplateByFormNum(templateId);
            if (result != null)
            {
                itemTypeId = result.itemtypenum;
            }

            return itemTypeId;
        }

        /// <summary>
        /// Gets the object type id and the data source type for a given form template.
        /// </summary>
        /// <param name="templateId">Form ID.</param>
        /// <returns>Provides the ufform that will include the item type and the data source type.</returns>
        public ufform GetTemplateObjectTypeIDAndDataSourceType(long templateId)
        {
            return this._context.GetItemTypeIdAndDataSourceTypeForFormTemplateByFormNum(templateId);
        }

        /// <summary>
        /// Gets the latest revision for the given form number.
        /// </summary>
        /// <param name="formNum">Number or identifier of the form that will be returned with the highest revision.</param>
        /// <returns>Latest form template revision by form number.</returns>
        public FormTemplateData GetLatestFormRevision(long formNum)
        {
            FormTemplateData formInformation = null;
            AggregateDataObject dataSet = this._context.GetLatestRevisionOfFormByFormNumAndFormStatus(formNum, (long)FormStatus.Active);
            if (dataSet != null)
            {
                formInformation = new FormTemplateData(dataSet.GetDataObject<ufform>(), dataSet.GetDataObject<ufformrev>());
            }

            return formInformation;
        }

        /// <summary>
        /// Retrieves a ufform field given the template ID, revision number and value.
        /// </summary>
        /// <param name="formNum">Form's ID.</param>
        /// <param name="revNum">Form revision ID.</param>
        /// <returns>Associated form fields.</returns>
        public IEnumerable<AggregateDataObject> GetFormFieldsByFormIDandFormRev(long formNum, long revNum)
        {
            return this._context.GetAllFormFieldsByFormNumAndRevisionNum(formNum, revNum);
        }

        /// <summary>
        /// Retrieves a ufform field given the template ID, revision number and value from the AppEnablr source.
        /// </summary>
        /// <param name="formNum">Form's ID.</param>
        /// <param name="revNum">Form revision ID.</param>
        /// <returns>Associated form fields.</returns>
        public DataObjectList<uffield> GetApplicationEnablerFormFieldsByFormIDandFormRev(long formNum, long revNum)
        {
            var aggregateDOList = this._context.GetFormFieldsByFormNumAndRevisionNumAndFieldSource(formNum, revNum, (long)FieldSource.Application);
            return aggregateDOList.ConvertTo<uffield, DataObjectList<uffield>>(this._dataSourceName);
        }

        /// <summary>
        /// Gets a form field with the specified key.
        /// </summary>
        /// <param name="formNum">Form ID number.</param>
        /// <param name="revNum">Form revision ID.</param>
        /// <param name="fieldId">ID of the field stored on the form itself.</param>
        /// <returns>Provides a specified form's field.</returns>
        public uffield GetFormField(long formNum, long revNum, string fieldId)
        {
            return this._context.GetFormFieldByFormNumAndRevisionNumAndFieldKey(formNum, revNum, fieldId);
        }

        /// <summary>
        /// Gets matching form fields for the form id and field keys given. This checks all form fields regardless of revision.
        /// </summary>
        /// <param name="formNum">Form ID number.</param>
        /// <param name="fieldId">ID of the field stored on the form itself.</param>
        /// <returns>Provides form fields from all revisions for the form.</returns>
        public IEnumerable<uffield> GetFormFieldsByKey(long formNum, string fieldId)
        {
            return this._context.GetFormFieldsByFormNumAndFieldKey(formNum, fieldId);
        }

        /// <summary>
        /// Gets a form's actions based on the form number and the form's revision.
        /// </summary>
        /// <param name="formNum">The number or identifier of the form.</param>
        /// <param name="revNum">The revision number of the form.</param>
        /// <returns>The form's actions.</returns>
        public DataObjectList<ufaction> GetFormActionsByFormIDandFormRev(long formNum, long revNum)
        {
            var aggregateDOList = this._context.GetFormActionsByFormNumAndRevisionNum(formNum, revNum);
            return aggregateDOList.ConvertTo<ufaction, DataObjectList<ufaction>>(this._dataSourceName);
        }

        /// <summary>
        /// Gets a form's reverse lookups and custom lookups based on the form number and the form's revision.
        /// </summary>
        /// <param name="formNum">The number or identifier of the form.</param>
        /// <param name="revNum">The revision number of the form.</param>
        /// <returns>Enumerable list of rows in the ufActionLookup table.</returns>
        public IEnumerable<ufactionlookup> GetFieldsForReverseLookups(long formNum, long revNum)
        {
            return this._context.GetFieldsForReverseLookupByFormNumAndRevision(formNum, revNum);
        }

        /// <summary>
        /// Gets all the dataset values in all the datasets for a given form.
        /// </summary>
        /// <param name="formNum">The form id.</param>
        /// <param name="formRevNum">The form rev num.</param>
        /// <returns>Collection of dataset values used within the form.</returns>
        public IEnumerable<AggregateDataObject> GetDatasetValuesByForm(long formNum, long formRevNum)
        {
            return this._context.GetValuesInAllDatasetsForForm(formNum, formRevNum);
        }

        /// <summary>
        /// Gets all the keywords that uses external datasets for a given keyword type.
        /// </summary>
        /// <param name="documentTypeID">Document type ID.</param>
        /// <returns>List of keywords that uses external datasets.</returns>
        public IList<long> GetKeywordsUsingExternalDatasetFilter(long documentTypeID)
        {
            List<long> keywordIDsThatHaveFilters = new List<long>();
            IEnumerable<keyworddataset> keywordDatasetRecords = this._context.GetKeywordsUsingExternalDatasetFilter(documentTypeID);
            foreach (keyworddataset keyworddataset in keywordDatasetRecords)
            {
                // Only dataset rows flagged as external are returned.
                if (keyworddataset.flags.IsFlagSet(Common.Core.KeywordDataSetFlags.UsesExternalDataSet))
                {
                    keywordIDsThatHaveFilters.Add(keyworddataset.keytypenum);
                }
            }

            return keywordIDsThatHaveFilters;
        }

        private DataObjectList<itemlc> getLegacyWorkItemInLifecycleCollection(long documentID)
        {
            var aggregateDOList = this._context.GetLegacyWorkItems(documentID, (long)LegacyWorkItemStatus.Active);
            return aggregateDOList.ConvertTo<itemlc, DataObjectList<itemlc>>(this._dataSourceName);
        }

        private DataObjectList<workitemlc> getWorkItemInLifecycleCollection(long contentID, long classID, WorkItemType contentType)
        {
            var aggregateDOList = this._context.GetGenericWorkItemsByUniqueContentNum(contentID, (long)contentType);
            return aggregateDOList.ConvertTo<workitemlc, DataObjectList<workitemlc>>(this._dataSourceName);
        }

        /// <summary>
        /// Gets a list of queue ids.
        /// </summary>
        /// <param name="identifier">Provides a data source identifier.</param>
        /// <returns>Provides all the work queue id's for a specified form.</returns>
        public IList<long> GetWorkflowQueuesForForm(DataSourceIdentifier identifier)
        {
            List<long> queueIds = new List<long>();
            // An empty identifier has no content to search for, so it is rejected before any
            // query.
            if (identifier == DataSourceIdentifier.Empty)
            {
                throw new ArgumentException("Invalid form datasource to check queues.");
            }

            IEnumerable<workitemlc> genericWorkItems = null;
            IEnumerable<itemlc> lifecycles = null;

            // The identifier's concrete type decides the lookup. Entity items need the class ID,
            // and documents query both the generic work items and the legacy lifecycle table.
            if (identifier is EntityItemDataSourceIdentifier)
            {
                EntityItemDataSourceIdentifier entityItemIdentifier = (EntityItemDataSourceIdentifier)identifier;
                genericWorkItems = this._context.GetGenericWorkItemsByContentNumAndClass(entityItemIdentifier.ID, entityItemIdentifier.EntityTypeID, (long)WorkItemType.EntityItem);
            }
            else if (identifier is DocumentDataSourceIdentifier)
            {
                genericWorkItems = this._context.GetGenericWorkItemsByUniqueContentNum(identifier.ID, (long)WorkItemType.Document);
                lifecycles = this.getLegacyWorkItemInLifecycleCollection(identifier.ID);
            }
            else if (identifier is WorkItemDataSourceIdentifier)
            {
                WorkItemDataSourceIdentifier workItemIdentifier = (WorkItemDataSourceIdentifier)identifier;
                // Core documents may still sit in legacy lifecycles, so those are read in addition
                // to any generic work items.
                if (workItemIdentifier.IsCoreDocument)
                {
                    lifecycles = this.getLegacyWorkItemInLifecycleCollection(workItemIdentifier.ID);
                }

                // A non-core document item type gets no generic lookup at all; in that case only
                // non-document content, or core documents, reach the generic work item tables.
                if (workItemIdentifier.ContentType != WorkItemType.Document || workItemIdentifier.IsCoreDocument)
                {
                    // Some content types have IDs that are unique only within a class, so the
                    // class ID must join the key.
                    if (workItemIdentifier.UniqueWorkItemIDRequiresClassID)
                    {
                        genericWorkItems = this._context.GetGenericWorkItemsByContentNumAndClass(workItemIdentifier.ID, workItemIdentifier.ClassID, (long)workItemIdentifier.ContentType);
                    }
                    else
                    {
                        genericWorkItems = this._context.GetGenericWorkItemsByUniqueContentNum(identifier.ID, (long)workItemIdentifier.ContentType);
                    }
                }
            }

            // Legacy queues come first, then generic ones. Duplicates are kept when an item sits
            // in both kinds of queue.
            if (lifecycles != null)
            {
                queueIds.AddRange(lifecycles.Select(lc => lc.statenum));
            }

            if (genericWorkItems != null)
            {
                queueIds.AddRange(genericWorkItems.Select(lc => lc.statenum));
            }

            return queueIds;
        }

        /// <summary>
        /// Inserts a ufFormInstance row using the specified data.
        /// </summary>
        /// <param name="itemNum">Document ID that is the item num.</param>
        /// <param name="formNum">The number or identifier of the form.</param>
        /// <param name="formRevNum">The revision number of the form.</param>
        /// <param name="lang">The locale that was saved.</param>
        public void InsertDocumentFormInstance(long itemNum, long formNum, long formRevNum, string lang)
        {
            if (itemNum == 0)
            {
                throw new ArgumentException("Zero is an invalid value for Document ID");
            }

            // Document instances carry the item number with object number 0, and entity instances
            // carry the reverse, so exactly one of the two identifies the row.
            this.InsertFormInstanceRecordCore(itemNum, formNum, formRevNum, (long)DataSourceType.LocalForm, (long)ObjectTypesToUnityOnbase.Document, 0, lang);
        }

        /// <summary>
        /// Inserts a ufFormInstance row using the specified data.
        /// </summary>
        /// <param name="objectNum">Entity ID that is used for the instance records.</param>
        /// <param name="formNum">The number or identifier of the form.</param>
        /// <param name="formRevNum">The revision number of the form.</param>
        /// <param name="instanceType">The data soruce type.</param>
        /// <param name="itemType">The item type of the form.</param>
        public void InsertEntityFormInstance(long objectNum, long formNum, long formRevNum, long instanceType, long itemType)
        {
            // Entity instances store no language; only document instances record the saved locale.
            this.InsertFormInstanceRecordCore(0, formNum, formRevNum, instanceType, itemType, objectNum, null);
        }

        /// <summary>
        /// Inserts a ufFormInstance row using the specified data.
        /// </summary>
        /// <param name="itemNum">Document ID that is the item num.</param>
        /// <param name="formNum">The number or identifier of the form.</param>
        /// <param name="formRevNum">The revision number of the form.</param>
        public void InsertAgendaFormInstance(long itemNum, long formNum, long formRevNum)
        {
            if (itemNum == 0)
            {
                throw new ArgumentException("Zero is an invalid value for Document ID");
            }

            this.InsertFormInstanceRecordCore(itemNum, formNum, formRevNum, (long)DataSourceType.LocalForm, (long)ObjectTypesToUnityOnbase.Agenda, 0, null);
        }

        /// <summary>
        /// Inserts a ufFormInstance row using the specified data.
        /// </summary>
        /// <param name="itemNum">Document ID that is the item num.</param>
        /// <param name="formNum">The number or identifier of the form.</param>
        /// <param name="formRevNum">The revision number of the form.</param>
        /// <param name="instanceType">The data source type (only applicable when an entity).</param>
        /// <param name="itemType">The object type of the object form.</param>
        /// <param name="objectNum">The object ID that is the item num (only applicable when an entity).</param>
        /// <param name="lang">The locale that was saved.</param>
        private void InsertFormInstanceRecordCore(long itemNum, long formNum, long formRevNum, long instanceType, long itemType, long objectNum, string lang)
        {
            // An instance is unique per item, instance type, item type and object; a second insert
            // for the same key only checks it, so repeat calls do nothing.
            ufforminstance instance = this._context.GetUfFormInstanceById(itemNum, instanceType, itemType, objectNum);
            if (instance == null)
            {
                instance = new ufforminstance();
                instance.itemnum = itemNum;
                instance.ufformnum = formNum;
                instance.formrevnum = formRevNum;
                instance.ufinstancetype = instanceType;
                instance.ufitemtype = itemType;
                instance.ufobjectnum = objectNum;
                instance.uflang = lang;
                this._context.InsertUfFormInstance(instance);
            }
            else
            {
                // An item may be bound to only one template revision. Trying to re-bind it to a
                // different form or revision throws instead of silently overwriting.
                if (instance.ufformnum != formNum || instance.formrevnum != formRevNum)
                {
                    throw new Exception($"The FormInstance record inserted has already a record for itenum:{itemNum} but is associated to a different template (formid:{formNum}, formrevnum:{formRevNum}");
                }
            }
        }

        /// <summary>
        /// Inserts a uILog row using the specified data.
        /// </summary>
        /// <param name="logEntry">Field logging data to insert.</param>
        public void InsertFieldLogEntry(FormFieldLogEntry logEntry)
        {
            Guard.VerifyArgumentNotNull(logEntry, nameof(logEntry));
            this._context.InsertUfLog(logEntry.As<uflog>());
        }

        /// <summary>
        /// Gets a ufFormInstance row for the given document.
        /// </summary>
        /// <param name="itemNum">Document ID, which is the item num.</param>
        /// <returns>The ufFormInstance row for the given document.</returns>
        public ufforminstance GetFormInstanceByDocumentID(long itemNum)
        {
            if (itemNum == 0)
            {
                throw new ArgumentException("Zero is an invalid value for Document ID");
            }

            return this._context.GetFormInstanceByDocumentID(itemNum);
        }

        /// <summary>
        /// Gets a ufFormInstance row for the given entity.
        /// </summary>
        /// <param name="objectNum">Entity ID.</param>
        /// <param name="instanceType">Data source type.</param>
        /// <param name="itemType">Object type.</param>
        /// <returns>The ufFormInstance row for the given entity.</returns>
        public ufforminstance GetFormInstanceByEntityID(long objectNum, long instanceType, long itemType)
        {
            return this._context.GetFormInstanceByEntityID(objectNum, instanceType, itemType);
        }

        /// <summary>
        /// Gets the ufform and ufformrev rows associated with the form instance, based on its data source type and primary IDs.
        /// </summary>
        /// <param name="instanceData">Form instance meta data.</param>
        /// <returns>The template header and revision associated with the form instance, or null if none could be found</returns>
        public Tuple<ufforminstance, ufform, ufformrev> GetFormInstanceAndTemplateHeader(FormInstanceData instanceData)
        {
            AggregateDataObject dataObject = null;
            // The data source type picks the lookup key: document-creating types use ItemNum,
            // which must be nonzero, and entity-backed types use ObjectNum with the item type.
            if (DataSourceTypeTraits.CanCreateDocuments(instanceData.DataSourceType))
            {
                if (instanceData.ItemNum == 0)
                {
                    throw new ArgumentException("Zero is an invalid value for Document ID");
                }

                dataObject = this._context.GetFormInstanceAndTemplateHeaderByDocumentID(instanceData.ItemNum);
            }
            else if (DataSourceTypeTraits.IsBackedByEntityItem(instanceData.DataSourceType))
            {
                dataObject = this._context.GetFormInstanceAndTemplateHeaderByEntityID(instanceData.ObjectNum, (long)instanceData.DataSourceType, instanceData.ItemTypeNum);
            }
            else
            {
                // Any type that neither creates documents nor is entity-backed is rejected, not
                // treated as "not found".
                throw new ArgumentException(string.Format("Unexpected form instance type '{0}' for item {1}", (long)instanceData.DataSourceType, instanceData.ItemNum));
            }

            if (dataObject != null)
            {
                return new Tuple<ufforminstance, ufform, ufformrev>(
                    dataObject.GetDataObject<ufforminstance>(),
                    dataObject.GetDataObject<ufform>(),
                    dataObject.GetDataObject<ufformrev>());
            }

            return null;
        }

        /// <summary>
        /// Inserts autofill actions.
        /// </summary>
        /// <param name="form">Unity form template which will contain autofil.</param>
        public void InsertAutoFillActions(UnityForm form)
        {
            Guard.VerifyArgumentNotNull(form, nameof(form));
            List<ufaction> actions = new List<ufaction>();
            // Top-level fields and the fields inside repeaters are gathered into one batch insert.
            foreach (FormField field in form.Fields)
            {
                this.addAutoFillActions(form, actions, field);
            }

            foreach (RepeaterFormField repeater in form.Repeaters)
            {
                foreach (FormField innerField in repeater.Fields)
                {
                    this.addAutoFillActions(form, actions, innerField);
                }
            }

            this._context.InsertActions(actions);
        }

        /// <summary>
        /// Adds all autofill actions to the given list, from the given form field.
        /// </summary>
        /// <param name="form">The form that the autofill will be associated with.</param>
        /// <param name="actions">Collection of actions to add to.</param>
        /// <param name="field">Form field that will contain autofill actions.</param>
        private void addAutoFillActions(UnityForm form, List<ufaction> actions, FormField field)
        {
            foreach (ExpandAutofillSystemAction action in field.AutoFillActions)
            {
                // Each autofill action gets a new key per insert, and the model's ID is
                // overwritten to match the stored row.
                action.ID = this._context.GenerateLegacyKey(LegacyKeys.LEGACY_KEY_FORM_SYS_ACT);
                actions.Add(FormMapper.ConvertToUfAction(action, form, field.ID, FormElementType.AutoFill));
            }
        }

        /// <summary>
        /// Inserts reverse loookup actions.
        /// </summary>
        /// <param name="form">Unity form template which will contain reverse lookups.</param>
        public void InsertReverseLookupActions(UnityForm form)
        {
            List<ufaction> actions = new List<ufaction>();
            List<ufactionlookup> lookups = new List<ufactionlookup>();
            foreach (ReverseLookupAction action in form.ReverseLookupActions)
            {
                action.ID = this._context.GenerateLegacyKey(LegacyKeys.LEGACY_KEY_FORM_SYS_ACT);
                actions.Add(FormMapper.ConvertToUfAction(action, form, action.TargetElementID, FormElementType.ReverseLookup));
                lookups.AddRange(FormMapper.ConvertToUfActionLookupList(action));
            }

            this._context.InsertActions(actions);
            this._context.InsertReverseLookupFields(lookups);
        }

        /// <summary>
        /// Inserts read barcode actions.
        /// </summary>
        /// <param name="form">Unity form template which will contain barcode actions.</param>
        public void InsertReadBarcodeActions(UnityForm form)
        {
            Guard.VerifyArgumentNotNull(form, nameof(form));
            List<ufaction> actions = new List<ufaction>();
            foreach (ReadBarcodeAction action in form.ReadBarcodeActions)
            {
                action.ID = this._context.GenerateLegacyKey(LegacyKeys.LEGACY_KEY_FORM_SYS_ACT);
                // Barcode actions are stored with the ReverseLookup element type.
                actions.Add(FormMapper.ConvertToUfAction(action, form, action.ActionSourceControlId, FormElementType.ReverseLookup));
            }

            this._context.InsertActions(actions);
        }

        /// <summary>
        /// Gets a list of available custom datasets from external sources.
        /// </summary>
        /// <returns>Provides all the avaliable custom datasets which will get translated into a SelectListItem via a service layer.</returns>
        public IList<UFUserDataset> GetAvailableCustomDatasets()
        {
            List<UFUserDataset> results = new List<UFUserDataset>();
            foreach (var ufdataset in this._context.GetAvailableCustomDatasets())
            {
                results.Add(FormMapper.Convert(ufdataset));
            }

            return results;
        }

        /// <summary>
        /// Gets a list of values based on a custom dataset id.
        /// </summary>
        /// <param name="datasetnum">Unique numeric identifier for the custom dataset.</param>
        /// <returns>List of values that will be assigned to the specified dataset.</returns>
        public IEnumerable<ufdatasetvalues> GetValuesFromAvailableUfDatasetID(long datasetnum)
        {
            return this._context.GetValuesFromAvailableUfDatasetID(datasetnum);
        }

        /// <summary>
        /// Create a new dataset where the data set name and values are passed to the method to create it and returns the dataset ID.
        /// </summary>
        /// <param name="newDatasetName">New Dataset name to be represented in lookups and Commandspecific queries.</param>
        /// <param name="values"><para>The actual record data to be placed into the dataset.</para> </param>
        /// <returns>Returns the new dataset ID which is then assigned to elements that utilize the dataset.</returns>
        public long CreateNewDataset(string newDatasetName, IList<string> values)
        {
            long datasetNum = this._context.GenerateLegacyKey(LegacyKeys.LEGACY_KEY_UF_DATASET);

            // Dataset name and the number are stored in the ufdataset table
            ufdataset ufDataset = new ufdataset();
            ufDataset.ufdatasetname = newDatasetName;
            ufDataset.ufdatasetnum = datasetNum;
            ufDataset.ufflag = 0;
            this._context.InsertUfDataSetRow(ufDataset);

            // This becomes another collection object storing records that share a foreign key of the dataset number, each with its own sequence number.
            ufdatasetvalues datasetRow;
            List<ufdatasetvalues> datasetRows = new List<ufdatasetvalues>();
            // Values get sequence numbers 0, 1, 2, and so on in list order; an empty list creates
            // a dataset with no values.
            long seqNum = 0;
            foreach (string value in values)
            {
                datasetRow = new ufdatasetvalues();
                datasetRow.ufdatasetnum = datasetNum;
                datasetRow.ufdatasetvalue = value;
                datasetRow.seqnum = seqNum++;
                datasetRows.Add(datasetRow);
            }

            // The name and number are stored in ufdatasetvalues as well
            this._context.InsertDataSetValues(datasetRows);

            return datasetNum;
        }

        /// <summary>
        /// Discards the current draft revision for form template.
        /// </summary>
        /// <param name="formNum">The template number/id.</param>
        public void DiscardDraft(long formNum)
        {
            ufform form = this._context.GetFormByFormNum(formNum);
            if (form != null)
            {
                // A maxrevnum of 0 means no revision was ever published, so discarding the draft
                // deletes the whole template. Otherwise only the draft flag is cleared and the
                // published revisions stay.
                if (form.maxrevnum == 0)
                {
                    this._context.UpdateFormStatus((long)FormStatus.Deleted, formNum);
                }
                else
                {
                    long flags = form.flags.SetFlag(UnityFormFlags.IsDraft, false);
                    this._context.UpdateFormFlagsByFormNum(flags, formNum);
                }
            }
            else
            {
                throw new Exception("The form template draft does not exist or has already been discarded.");
            }
        }

        /// <summary>
        /// Retrieve a specific system action.
        /// </summary>
        /// <param name="actionId">System Action's id.</param>
        /// <returns>Provides specified system action.</returns>
        public ufaction GetSystemAction(long actionId)
        {
            return this._context.GetUnityFormActionByActionNum(actionId);
        }

        /// <summary>
        /// Gets keyword fields for a given form.
        /// </summary>
        /// <param name="formTemplateId">The template ID.</param>
        /// <param name="revisionNum">The form revision ID.</param>
        /// <returns>A collection of uffield rows that represent form keywords.</returns>
        public IEnumerable<uffield> GetKeywordFormFields(long formTemplateId, long revisionNum)
        {
            return this._context.GetKeywordFormFieldsByFormNumAndRevisionNumAndFieldSource(formTemplateId, revisionNum, (long)FieldSource.Keyword);
        }

        /// <summary>
        /// Retrieve a document's file type based on the document ID and the file type.
        /// </summary>
        /// <param name="documentId">Document's id.</param>
        /// <param name="revisionId">Document revision's id.</param>
        /// <returns>Provides the file type ID of the document revision.</returns>
        public long GetFileTypeIdForDocument(long documentId, long revisionId)
        {
            return this._context.GetFileTypeByItemNumAndDocRevisionNum(documentId, revisionId).filetypenum;
        }

        /// <summary>
        /// Gets the maxrevnum of form given form number (template id).
        /// </summary>
        /// <param name="formNum">The template number/id.</param>
        /// <returns>The maxRevNum value of form.</returns>
        public long GetMaxRevisionNum(long formNum)
        {
            return this._context.GetMaxRevisionNumByFormNum(formNum);
        }

        /// <summary>
        /// Deletes the given form template and its application field links. Returns a list of instanced application enabler external links. If the delete count is 0, returns null (this indicates no delete was performed).
        /// </summary>
        /// <param name="formNum">The template number/id.</param>
        /// <returns>The linked form application ufFieldIDs.</returns>
        public IEnumerable<long> DeleteFormTemplate(long formNum)
        {
            IEnumerable<long> usagesOfTemplate = null;

            // The status update's row count tells whether the template existed. When it is zero,
            // the field application links are left alone and null is returned, not an empty list.
            long deleteCount = this._context.UpdateFormStatus((long)FormStatus.Deleted, formNum);

            if (deleteCount > 0)
            {
                // The usages are read before the delete, because afterwards they can no longer be
                // found. Callers get these IDs to clean up external links.
                usagesOfTemplate = this._context.GetFieldApplicationsByFormNum(formNum);
                this._context.DeleteFieldApplicationsByFormNum(formNum);
            }

            return usagesOfTemplate;
        }

        /// <summary>
        /// Changes the form status to FormStatus.Active.
        /// </summary>
        /// <param name="formNum">The form number.</param>
        public void UndeleteFormTemplate(long formNum)
        {
            this._context.UpdateFormStatus((long)FormStatus.Active, formNum);
        }

        #region Inserts

        /// <summary>
        /// Inserts the ufform header and ufformrev rows that compose the top/root level information.
        /// </summary>
        /// <param name="formModel">The form model to translate and retreive data from to insert.</param>
        /// <param name="session">The current session.</param>
        /// <param name="saveForm">Determines if the form should be saved or published.</param>
        public void InsertFormHeaderAndRevision(UnityForm formModel, Session session, bool saveForm = false)
        {
            // An existing header decides the path: none means a new template with a fresh key and
            // revision 1, otherwise a new revision row is added under the existing header.
            ufform ufForm = this._context.GetFormByFormNum(formModel.ID);

            // Saving targets the maximum revision and publishing targets the draft version; the
            // mapper uses this to decide which revision fields it fills.
            TemplateRevisionType formRevision = saveForm ? TemplateRevisionType.Maximum : TemplateRevisionType.DraftVersion;

            Tuple<ufform, ufformrev> formHeader;

            // Insert if new form.
            if (ufForm == null)
            {
                // The model's ID is overwritten here, so callers that read formModel.ID after this
                // call see the newly generated key, not the one they passed.
                formModel.ID = this._context.GenerateLegacyKey();
                formModel.RevisionNum = 1;
                if (saveForm)
                {
                    // Just save with rev1, since it wont be there yet we set maxrev to 0
                    formModel.MaxRevisionNum = 0;
                }
                else
                {
                    // Publishing a new form makes revision 1 the published one at once, so
                    // maxrevnum matches RevisionNum.
                    formModel.MaxRevisionNum = 1;
                }

                formHeader = this._formMapperWrapper.Convert(formModel, session, formRevision);
                this._context.InsertUFForm(formHeader.Item1);
                this._context.InsertUFFormRev(formHeader.Item2);
            }
            else
            {
                // This is the highest revision row stored, which can be ahead of the header's
                // maxrevnum when unpublished saves exist.
                long maxRevNum = this.GetMaxRevisionNum(formModel.ID);

                if (saveForm)
                {
                    // A save stacks a new revision above all stored ones without moving the
                    // header's maxrevnum, so the published revision stays the same.
                    formModel.RevisionNum = maxRevNum + 1;
                }
                else
                {
                    // Regular publish, so we are adding new rev to top of set so its publish goes to that new rev
                    // Based on reasoning we can support prepublished forms going directly to published so we set the maxrevnum to the rev+1 so
                    // that the previous version of rev1 doesnt get set on acient query for 0 revs
                    if (maxRevNum > ufForm.maxrevnum)
                    {
                        formModel.MaxRevisionNum = maxRevNum + 1;
                    }
                    else
                    {
                        formModel.MaxRevisionNum = ufForm.maxrevnum + 1;
                    }

                    // On publish the new revision and the header's published revision are always
                    // the same number.
                    formModel.RevisionNum = formModel.MaxRevisionNum;
                }

                // any values that are null from form will use the entry on the account
                formHeader = this._formMapperWrapper.Convert(formModel, session, formRevision);
                this._context.UpdateUFForm(formHeader.Item1);
                this._context.InsertUFFormRev(formHeader.Item2);
            }
        }

        /// <summary>
        /// Gets draft revision number for a given form template id.
        /// </summary>
        /// <param name="formNum">The template number/id.</param>
        /// <returns>The draft revision number.</returns>
        public long GetDraftRevisionNumber(long formNum)
        {
            // A draft exists only when a stored revision is above the header's published
            // maxrevnum. For example, stored max 5 with header 4 returns 5, and stored max 4 with
            // header 4 returns 0, which means there is no draft.
            long revNum = this.GetMaxRevisionNum(formNum);

            // This throws a NullReferenceException when the form row does not exist; there is no
            // null check here.
            if (this._context.GetFormByFormNum(formNum).maxrevnum >= revNum)
            {
                revNum = 0;
            }

            return revNum;
        }

        /// <summary>
        /// Inserts Unity Form FieldVisuals.
        /// </summary>
        /// <param name="form">The unity form.</param>
        /// <param name="template">The unity form template.</param>
        public void InsertFormFieldVisuals(UnityForm form, Template template)
        {
            IList<uffieldvisual> fieldVisuals = this._formMapperWrapper.ConvertToUffieldVisual(form, template);
            this._context.InsertUFFieldVisuals(fieldVisuals);
        }

        /// <summary>
        /// Inserts Unity Form Security records.
        /// </summary>
        /// <param name="form">The unity form.</param>
        /// <param name="template">The unity form template.</param>
        /// <param name="formSecurityManager">The form security map.</param>
        public void InsertFormSecurityRecords(UnityForm form, Template template, Meldanix.Common.Forms.Security.FormSecurityManager formSecurityManager)
        {
            IList<ufsecurity> securityRecords = this._formMapperWrapper.ConvertToUfsecurity(form, template, formSecurityManager);

            this._context.InsertUFSecurity(securityRecords);
        }

        /// <summary>
        /// Inserts Calculated FormFields and Expressions.
        /// </summary>
        /// <param name="fieldsAndExpressions">The user-entered data from the form.</param>
        public void InsertCalculatedFieldsAndExpressions(IList<Tuple<uffield, uffieldexp>> fieldsAndExpressions)
        {
            foreach (Tuple<uffield, uffieldexp> fieldAndExpression in fieldsAndExpressions)
            {
                this._context.InsertUFField(fieldAndExpression.Item1);
                this._context.InsertUFFieldExp(fieldAndExpression.Item2);
            }
        }

        /// <summary>
        /// Inserts Unity Form FormFields.
        /// </summary>
        /// <param name="fields">The fields to insert on the form.</param>
        public void InsertFormFields(IList<uffield> fields)
        {
            Guard.VerifyArgumentNotNull(fields, nameof(fields));
            this._context.InsertUFFieldList(fields);
        }
        #endregion

        #region Updates

        /// <summary>
        /// Updates an existing dataset's values.
        /// </summary>
        /// <param name="datasetNum">The dataset number.</param>
        /// <param name="values">The values to insert in the dataset.</param>
        public void UpdateExistingDatasetValues(long datasetNum, IList<string> values)
        {
            // The update is delete-then-insert with no transaction here, so a failed insert leaves
            // the dataset empty. The sequence restarts at 0.
            this._context.DeleteExistingDatasetValues(datasetNum);
            List<ufdatasetvalues> existingValues = new List<ufdatasetvalues>();
            long seqNum = 0;

            foreach (string value in values)
            {
                ufdatasetvalues ufDatasetValue = new ufdatasetvalues();
                ufDatasetValue.ufdatasetnum = datasetNum;
                ufDatasetValue.ufdatasetvalue = value;
                ufDatasetValue.seqnum = seqNum++;
                existingValues.Add(ufDatasetValue);
            }

            this._context.InsertDatasetValues(existingValues);
        }

        /// <summary>
        /// Update's the existing dataset name.
        /// </summary>
        /// <param name="datasetNum">Dataset ID number.</param>
        /// <param name="datasetName">The new dataset name based on what the user modified.</param>
        public void UpdateExistingDatasetName(long datasetNum, string datasetName)
        {
            this._context.UpdateExistingDatasetName(datasetName, datasetNum);
        }

        #endregion

        #region Security

        /// <summary>
        /// Gets the user groups with access to the form.
        /// </summary>
        /// <param name="formnum">Form ID number.</param>
        /// <returns>The form's group's access.</returns>
        public IList<long> GetFormGroups(long formnum)
        {
            List<long> formGroups = new List<long>();
            foreach (var group in this._context.GetFormGroups(formnum))
            {
                formGroups.Add(group.usergroupnum);
            }

            return formGroups;
        }

        /// <summary>
        /// Gets templates that have not been published, which could be prepublished, saved or drafted.
        /// </summary>
        /// <param name="dataSourceTypes">List of data sources to return templates for.</param>
        /// <returns>List of saved unpublished forms for the given data source types.</returns>
        public IList<FormTemplateData> GetSavedUnpublishedTemplates(params DataSourceType[] dataSourceTypes)
        {
            List<FormTemplateData> results = new List<FormTemplateData>();
            foreach (ufform templateFormRow in this._context.GetSavedUnpublishedTemplates((long)FormStatus.Active, new InClauseList(dataSourceTypes.Cast<int>())))
            {
                long? retreivedMaxRevNum = this._context.GetMaxRevisionNum(templateFormRow.ufformnum);
                // A missing max revision falls back to revision 0.
                long maxRevNum = retreivedMaxRevNum.HasValue ? retreivedMaxRevNum.Value : 0;
                ufformrev latestRev = this._context.GetFormRevision(templateFormRow.ufformnum, maxRevNum);
                results.Add(new FormTemplateData(templateFormRow, latestRev));
            }

            return results;
        }

        /// <summary>
        /// Gets templates that have not been published, which could be prepublished, saved or drafted.
        /// </summary>
        /// <param name="dataSourceTypes">List of data sources to return templates for.</param>
        /// <param name="formTypes">The form Types.</param>
        /// <param name="statuses">Form statuses.</param>
        /// <returns>List of saved unpublished forms for the given data source types.</returns>
        public IList<FormTemplateData> GetSavedUnpublishedTemplates(IEnumerable<DataSourceType> dataSourceTypes, IEnumerable<FormType> formTypes, params FormStatus[] statuses)
        {
            List<FormTemplateData> results = new List<FormTemplateData>();
            foreach (ufform templateFormRow in this._context.GetSavedUnpublishedTemplates(
                new InClauseList(statuses.Cast<int>()),
                new InClauseList(dataSourceTypes.Cast<int>()),
                new InClauseList(formTypes.Cast<int>())))
            {
                long? retreivedMaxRevNum = this._context.GetMaxRevisionNum(templateFormRow.ufformnum);
                long maxRevNum = retreivedMaxRevNum.HasValue ? retreivedMaxRevNum.Value : 0;
                ufformrev latestRev = this._context.GetFormRevision(templateFormRow.ufformnum, maxRevNum);
                results.Add(new FormTemplateData(templateFormRow, latestRev));
            }

            return results;
        }

        /// <summary>
        /// Updates the existing header in the ufForm database table with the identification number.
        /// </summary>
        /// <param name="formnum">Form ID number.</param>
        /// <param name="secured">Indicator that determines if this form needs to be secured.</param>
        /// <param name="usergroupnums">Number of users within a group to with access to the ufForm.</param>
        /// <param name="changeSet">Tracks what record was changed.</param>
        public void UpdateFormAndGroups(long formnum, bool secured, IList<long> usergroupnums, ChangeEvent changeSet)
        {
            // The rows are built before the transaction opens so that no database work is held
            // open while the list is prepared.
            List<ufformxusergroup> groups = new List<ufformxusergroup>();
            foreach (long group in usergroupnums)
            {
                groups.Add(new ufformxusergroup()
                {
                    ufformnum = formnum,
                    usergroupnum = group,
                });
            }

            // The flag update, the removal of old group links and the insert of the new ones are
            // committed as one unit, so a failure never leaves a form secured with no groups.
            using (DatabaseTransaction transaction = this._context.ObtainDatabaseTransaction())
            {
                var form = this._context.GetFormByFormNum(formnum);
                // Only data source types that support visibility may change it; others throw and
                // nothing is written.
                if (DataSourceTypeTraits.SupportsFormVisibility((DataSourceType)form.dstype) == false)
                {
                    throw new InvalidOperationException("The form template cannot be saved, because this type of form does not support Changing Visbility settings.");
                }

                form.flags = form.flags.SetFlag(UnityFormFlags.Secured, secured);

                this._context.UpdateFormFlagsByFormNum(form.flags, formnum);
                // The user group rows are replaced wholesale: all existing links for this form are
                // dropped, then exactly the given list is inserted. An empty list leaves the form
                // with no groups.
                this._context.DeleteForm(formnum);
                this._context.InsertUnityFormUserGroup(groups);
                transaction.Commit();

                // The change is queued only after the commit, so a rolled-back transaction never
                // records a tracked modification.
                changeSet.QueueChangeForTracking(new ChangeEventItem(
                    Common.Core.ChangeControl.ChangeType.Modified,
                    form.formname,
                    ufform.TableName,
                    form.ufformnum,
                    Common.Core.ChangeControl.MigrationItemType.UnityForms));
            }
        }

        #endregion

        #region Translations

        /// <summary>
        /// Gets everything required to get a translation version of a form.
        /// </summary>
        /// <param name="formId">The form ID.</param>
        /// <param name="languageId">The language ID.</param>
        /// <returns>Translation data in the form of (Key) Primary Locale String, (Value) Localized String Data.</returns>
        public IList<Tuple<ufstring, IList<ufstringref>>> GetTranslationTableByFormAndLanguage(long formId, long languageId)
        {
            var rows = this
                ._context
                .GetTranslationTableByFormAndLanguage(formId, languageId);

            return groupTranslationData(rows);
        }

        /// <summary>
        /// Gets everything required to gete a translation version of a form, at a specific revision.
        /// This should theoretically only be used for working with drafts, since the revision could actually change out from under you.
        /// </summary>
        /// <param name="formId">The form ID.</param>
        /// <param name="revisionNum">The form revision number.</param>
        /// <param name="languageId">The language ID.</param>
        /// <returns>Translation data in the form of (Key) Primary Locale String, (Value) Localized String Data.</returns>
        public IList<Tuple<ufstring, IList<ufstringref>>> GetTranslationTableByFormRevisionAndLanguage(long formId, long revisionNum, long languageId)
        {
            var rows = this
                ._context
                .GetTranslationTableByFormRevisionAndLanguage(formId, revisionNum, languageId);

            return groupTranslationData(rows);
        }

        /// <summary>
        /// Gets everything required to gete a translation version of the full form revision set, for a given revision.
        /// </summary>
        /// <param name="formId">The form ID.</param>
        /// <param name="maxRevNum">The form maximum revision number.</param>
        /// <param name="languageId">The language ID.</param>
        /// <returns>Translation data in the form of (Key) Primary Locale String, (Value) Localized String Data.</returns>
        public IList<Tuple<ufstring, IList<ufstringref>>> GetTranslationTableByFormRevisionSetAndLanguage(long formId, long maxRevNum, long languageId)
        {
            var rows = this
                ._context
                .GetTranslationTableByFormRevisionSetAndLanguage(formId, maxRevNum, languageId);

            return groupTranslationData(rows);
        }

        /// <summary>
        /// Gets the revisions of the given form that have the given language.
        /// </summary>
        /// <param name="formId">The form ID.</param>
        /// <param name="languageId">The language ID.</param>
        /// <returns>A list of form revision ID numbers.</returns>
        public IList<long> GetRevisionsForFormAndLanguage(long formId, long languageId)
        {
            return this
                ._context
                .GetRevisionsForFormAndLanguage(formId, languageId)
                .Select(r => r.formrevnum)
                .ToList();
        }

        /// <summary>
        /// Updates translations for a given form revision.
        /// </summary>
        /// <param name="changeSet">The change set containing new strings and new and updated references.</param>
        public void UpdateTranslationsAndReferences(FormTranslationChangeSet changeSet)
        {
            using (var transaction = this._context.ObtainDatabaseTransaction())
            {
                // New strings must go first so that their generated IDs exist before their
                // references are written.
                processTranslationChanges(changeSet.NewStrings, true);
                processTranslationChanges(changeSet.ExistingStrings, false);

                foreach (var deleteItem in changeSet.DeleteStrings)
                {
                    this._context.DeleteUFStringById(deleteItem.ufstringnum);
                }

                foreach (var newLocale in changeSet.NewLocales.ToList())
                {
                    this._context.InsertUFLocale(newLocale);
                }

                transaction.Commit();
            }
        }
        #endregion

        #region Settings

        /// <summary>
        /// Stores global unity form settings in the db.
        /// </summary>
        /// <param name="settings">The settings to store in the DB.</param>
        /// <param name="user">The current user, to track changes.</param>
        public void StoreSettingsInDB(IEnumerable<GlobalSettingData> settings, IUser user)
        {
            var settingEnumList = settings.Select(settingData => settingData.Setting);
            // Only the settings that are already stored are looked up, to split the input into
            // inserts and updates.
            var existingSettings = this._context.GetSpecificGlobalSettings(new InClauseList(settingEnumList.Cast<long>())).Select(x => (GlobalSetting)x.ufsettingid);

            IEnumerable<GlobalSettingData> newSettings;
            IEnumerable<GlobalSettingData> updatedSettings;
            // When nothing is stored yet, every setting is an insert, and the per-item split is
            // skipped.
            if (existingSettings.Any())
            {
                List<GlobalSettingData> newSettingsList = new List<GlobalSettingData>();
                List<GlobalSettingData> updatedSettingsList = new List<GlobalSettingData>();

                foreach (GlobalSettingData settingData in settings)
                {
                    // existingSettings is a deferred query, so each Contains call here can re-run
                    // it against the database for every setting.
                    if (existingSettings.Contains(settingData.Setting))
                    {
                        updatedSettingsList.Add(settingData);
                    }
                    else
                    {
                        newSettingsList.Add(settingData);
                    }
                }

                newSettings = newSettingsList;
                updatedSettings = updatedSettingsList;
            }
            else
            {
                newSettings = settings;
                updatedSettings = Enumerable.Empty<GlobalSettingData>();
            }

            using (var transaction = this._context.ObtainDatabaseTransaction())
            {
                // The change event is stamped with the data source time, not the local clock, so
                // the tracked records line up with database times.
                var changes = QuickRetrieveChangeEvent(user, this._context);
                if (newSettings.Any())
                {
                    this.InsertSettings(newSettings, changes);
                }

                if (updatedSettings.Any())
                {
                    this.UpdateSettings(updatedSettings, changes);
                }

                transaction.Commit();
                // Changes are persisted only after the commit, so a failed transaction leaves no
                // change records behind.
                this._changeRecorderWrapper.PersistChanges(this._dataSourceName, changes);
            }
        }

        /// <summary>
        /// Inserts the settings into the ufSettings table.
        /// </summary>
        /// <param name="settings">The settings to insert.</param>
        /// <param name="eventObject">The event object to track changes.</param>
        public void InsertSettings(IEnumerable<GlobalSettingData> settings, ChangeEvent eventObject)
        {
            foreach (var setting in settings)
            {
                var settingNumValue = setting.Value.ToString();
                ufsettings row = new ufsettings()
                {
                    ufsettingid = (long)setting.Setting,
                    ufsettingvalue = settingNumValue,
                };

                this._context.InsertSettings(row);
                // row.ufsettingnum is read after the insert; it is used as the tracked record ID,
                // so the insert is expected to fill it.
                eventObject.QueueChangeForTracking(new ChangeEventItem(
                    ChangeType.Add,
                    MeldanixConvert.ConvertToStringInvariantCulture(setting.Setting),
                    ufsettings.TableName,
                    row.ufsettingnum,
                    Common.Core.ChangeControl.MigrationItemType.UnityFormsSettings));
            }
        }

        /// <summary>
        /// Updates the unity forms settings in the db.
        /// </summary>
        /// <param name="settings">The settings to update.</param>
        /// <param name="eventObject">The event object to track changes.</param>
        public void UpdateSettings(IEnumerable<GlobalSettingData> settings, ChangeEvent eventObject)
        {
            foreach (var setting in settings)
            {
                var settingNumValue = setting.Value.ToString();
                this._context.UpdateSettings(settingNumValue, (long)setting.Setting);
            }

            // Modified rows are read back after the update to get their ufsettingnum for tracking,
            // because the update call does not return them.
            this._context.GetSpecificGlobalSettings(new InClauseList(settings.Select(x => (long)x.Setting))).SafeForEach(z => eventObject.QueueChangeForTracking(new ChangeEventItem(
                ChangeType.Modified,
                MeldanixConvert.ConvertToStringInvariantCulture((GlobalSetting)z.ufsettingid),
                ufsettings.TableName,
                z.ufsettingnum,
                Common.Core.ChangeControl.MigrationItemType.UnityFormsSettings)));
        }

        /// <summary>
        /// Changes the translation settings for the defined forms.
        /// </summary>
        /// <param name="changes">The list of changes that should be applied.</param>
        public void UpdateTranslationSettings(IEnumerable<TranslationSettingsChange> changes)
        {
            using (var transaction = this._context.ObtainDatabaseTransaction())
            {
                foreach (var change in changes)
                {
                    var form = this._context.GetFormByFormNumAndFormStatus(change.TemplateId, (long)FormStatus.Active);

                    // Any missing or inactive template aborts the whole batch; the transaction is
                    // not committed, so earlier changes in the loop are undone too.
                    if (form == null)
                    {
                        throw new UnityFormDataException(string.Format("Failed to retrieve row for form template {0}.", change.TemplateId));
                    }

                    var flags = form.flags.SetFlag(UnityFormFlags.IsTranslated, change.IsTranslated);
                    // Turning translation off writes only the flags and leaves the stored primary
                    // locale as it is.
                    if (!change.IsTranslated)
                    {
                        // if they're turning it off, primary form setting isn't relevant
                        this._context.UpdateFormFlagsByFormNum(flags, change.TemplateId);
                        continue;
                    }

                    this._context.UpdateTranslationSettings(flags, change.PrimaryLocale, change.PrimaryLocaleName, change.TemplateId);
                }

                transaction.Commit();
            }
        }
        #endregion

        #region Utils
        /// <summary>
        /// Gets a list of the localization languages for a specific form.
        /// </summary>
        /// <param name="formNum">Form ID.</param>
        /// <param name="revNum">Revision ID.</param>
        /// <param name="localeIDs">Locale IDs that should be included in the results.</param>
        /// <returns>Form's just the available languages.</returns>
        public IList<TranslationLocale> GetTranslatedLanguagesForForm(long formNum, long revNum, IEnumerable<long> localeIDs)
        {
            IList<TranslationLocale> translationLanguages = new List<TranslationLocale>();
            foreach (uflocale data in this._context.GetTranslatedLanguagesForFormList(formNum, revNum, localeIDs))
            {
                var language = new TranslationLocale(data.ufformnum, data.formrevnum, data.lcid, data.localename);
                translationLanguages.Add(language);
            }

            return translationLanguages;
        }

        /// <summary>
        /// Gets a list of the translated strings for each form element and settings.
        /// </summary>
        /// <param name="formNum">Form ID.</param>
        /// <param name="revNum">Revision ID.</param>
        /// <param name="localeIDs">Locale IDs that should be included in the results.</param>
        /// <returns>Translated strings list.</returns>
        public IList<Tuple<ufstring, ufstringref>> GetTranslatedStringsForFormLocale(long formNum, long revNum, IEnumerable<long> localeIDs)
        {
            IList<Tuple<ufstring, ufstringref>> translatedStrings = new List<Tuple<ufstring, ufstringref>>();

            foreach (AggregateDataObject aggregate in this._context.GetTranslatedStringsForFormLocaleList(formNum, revNum, localeIDs))
            {
                var translatedString = new Tuple<ufstring, ufstringref>(
                    aggregate.GetDataObject<ufstring>(),
                    aggregate.GetDataObject<ufstringref>());

                translatedStrings.Add(translatedString);
            }

            return translatedStrings;
        }

        /// <summary>
        /// Gets a list of the translated attachment strings for the given form via the form number, revision number, and a list of locales. This method will return all English
        /// values (since that's the source row in the ufstring and the default value) for a specific attachment type combined with the translated (non-English) locale rows.
        /// </summary>
        /// <param name="formNum">Form ID number.</param>
        /// <param name="formRevNum">Revision ID.</param>
        /// <param name="localeIDs">Locale IDs that should be included in the results.</param>
        /// <param name="attachmentType">The ufattachxdoctype attachment type ID number to match on.</param>
        /// <returns>List of strings from the ufstring and ufstringref tables.</returns>
        public IList<Tuple<ufstring, ufstringref>> GetTranslatedAttachmentStringsForFormLocale(long formNum, long formRevNum, IEnumerable<long> localeIDs, long attachmentType)
        {
            IList<Tuple<ufstring, ufstringref>> translatedStrings = new List<Tuple<ufstring, ufstringref>>();

            foreach (AggregateDataObject aggregate in this._context.GetTranslatedAttachmentStringsForFormLocaleList(formNum, formRevNum, localeIDs, attachmentType))
            {
                var translatedString = new Tuple<ufstring, ufstringref>(
                    aggregate.GetDataObject<ufstring>(),
                    aggregate.GetDataObject<ufstringref>());

                translatedStrings.Add(translatedString);
            }

            return translatedStrings;
        }

        /// <summary>
        /// Gets a list of translated locales for a form/form revision.
        /// </summary>
        /// <param name="formNum">The form ID.</param>
        /// <param name="revNum">The form revision number.</param>
        /// <returns>A list of translated locales.</returns>
        public IList<TranslationLocale> GetTranslatedLocalesForRevision(long formNum, long revNum)
        {
            IList<TranslationLocale> locales = new List<TranslationLocale>();
            foreach (uflocale row in this._context.GetTranslatedLocalesForRevisionList(formNum, revNum))
            {
                var localeData = new TranslationLocale(row.ufformnum, row.formrevnum, row.lcid, row.localename);
                locales.Add(localeData);
            }

            return locales;
        }

        /// <summary>
        /// Gets everything required to get a default translation version of a form.
        /// </summary>
        /// <param name="formNum">The form numeric ID.</param>
        /// <param name="revNum">The revision numeric ID.</param>
        /// <returns>Translation data in the form of (Key) Primary Locale String, (Value) Localized String Data.</returns>
        public IList<Tuple<ufstring, IList<ufstringref>>> GetTranslationTableByFormIDAndRevision(long formNum, long revNum)
        {
            var data = this._context.GetTranslationTableByFormIDAndRevisionList(formNum, revNum);
            return groupTranslationData(data);
        }
        #endregion

        #region Attachments

        /// <summary>
        /// Inserts the attachment against the given item number.
        /// </summary>
        /// <param name="attachmentDocTypeNum">Attachment type ID.</param>
        /// <param name="itemNum">Document's ID which is the item number.</param>
        /// <param name="attachmentItemNum">Attached document's itemnum/id.</param>
        /// <param name="attachmentSequenceNumber">The sequence number on where an attachment is supposed to go based off the Sequence Number Field. By default, 0.</param>
        public void InsertDocumentAttachmentControl(long attachmentDocTypeNum, long itemNum, long attachmentItemNum, long attachmentSequenceNumber)
        {
            if (itemNum == 0)
            {
                throw new ArgumentException("Zero is an invalid value for Document ID");
            }

            this.insertAttachmentInstance(
                attachmentDocTypeNum, itemNum, attachmentItemNum, 0, 0, 0, attachmentSequenceNumber);
        }

        /// <summary>
        /// Inserts the attachment against the given item number.
        /// </summary>
        /// <param name="attachmentDocTypeNum">Attachment type ID.</param>
        /// <param name="attachmentItemNum">Attached document's itemnum/id.</param>
        /// <param name="instanceType">Data source type Id.</param>
        /// <param name="itemType">Object type Id.</param>
        /// <param name="objectNum">Entity's ID.</param>
        /// <param name="seqNum">The meta data on where the attachment should be located in regards to the form. If attachments are blurred together, use seqnum to keep separate.</param>
        public void InsertEntityAttachmentControl(long attachmentDocTypeNum, long attachmentItemNum, long instanceType, long itemType, long objectNum, long seqNum)
        {
            this.insertAttachmentInstance(attachmentDocTypeNum, 0, attachmentItemNum, instanceType, itemType, objectNum, seqNum);
        }

        /// <summary>
        /// Disables a list of attachments for a form.
        /// </summary>
        /// <param name="document">Document within the system.</param>
        /// <param name="attachedFiles">A collection of attached files to disable.</param>
        public void SetAttachmentsToInactive(Document document, IEnumerable<AttachedFile> attachedFiles)
        {
            this.SetAttachmentsToInactive(document.ID, attachedFiles);
        }

        /// <summary>
        /// Sets the attachment sequence number.
        /// </summary>
        /// <param name="itemNum">Item number.</param>
        /// <param name="attachmentTypeId">The attachment type ID.</param>
        /// <param name="attachmentItemNum">The attachment item number.</param>
        /// <param name="attachmentSequenceNumber">The attachment sequence number.</param>
        public void SetAttachmentsSequence(long itemNum, long attachmentTypeId, long attachmentItemNum, long attachmentSequenceNumber)
        {
            Guard.VerifyArgumentNotZero(itemNum, nameof(itemNum));
            Guard.VerifyArgumentNotZero(attachmentTypeId, nameof(attachmentTypeId));
            Guard.VerifyArgumentNotZero(attachmentItemNum, nameof(attachmentItemNum));
            Guard.VerifyArgumentGreaterThanEqualZero(attachmentSequenceNumber, nameof(attachmentSequenceNumber));

            this._context.UpdateAttachmentSequence(attachmentSequenceNumber, itemNum, attachmentTypeId, attachmentItemNum);
        }

        /// <summary>
        /// Inserts the form's attachment configuration.
        /// </summary>
        /// <param name="form">Unity form which will contain the attachment control fields.</param>
        public void InsertAttachmentConfiguration(UnityForm form)
        {
            foreach (AttachmentFormField attachmentField in form.AttachmentFields)
            {
                // The sequence number restarts at 0 for each attachment field, which gives the
                // order of types within that field.
                long seqNum = 0;
                foreach (AttachmentType doc in attachmentField.AttachmentTypes)
                {
                    ufattachxdoctype attachmentType = this._formMapperWrapper.MapAttachedFieldToConfiguredDocTypes(form, attachmentField, doc);
                    // The key is generated before the insert because the keyword mappings below
                    // reference it.
                    attachmentType.ufattachdtnum = this._context.GenerateLegacyKey(LegacyKeys.ufattachxdoctype);
                    attachmentType.seqnum = seqNum;
                    seqNum++;
                    this._context.InsertUFAttachXDocType(attachmentType);
                    this.InsertAttachmentKeywordMapping(form, doc, attachmentType.ufattachdtnum);
                }
            }
        }

        /// <summary>
        /// Inserts the attachment keyword mapping.
        /// </summary>
        /// <param name="form">Unity form template.</param>
        /// <param name="doc">Unity attachment.</param>
        /// <param name="attachedNum">Attachment number.</param>
        public void InsertAttachmentKeywordMapping(UnityForm form, AttachmentType doc, long attachedNum)
        {
            IList<ufattachmapping> keywordMappings = this._formMapperWrapper.MapAttachmentKeywordMappings(form, doc, attachedNum);
            this._context.InsertUFAttachMappings(keywordMappings);
        }

        /// <summary>
        /// Retrieves instanced attachments from a form's entry by ID and maps to the specific template's attachment type.
        /// </summary>
        /// <param name="session">The user session.</param>
        /// <param name="form">A specific form template.</param>
        /// <param name="itemnum">An itemnum as an object id.</param>
        /// <returns>Populated attachment with properties.</returns>
        public Dictionary<string, AttachmentCollection> GetAttachments(Session session, UnityForm form, long itemnum)
        {
            var attachments = new Dictionary<string, AttachmentCollection>();
            var attachTypesLookup = new Dictionary<long, AttachmentType>();
            foreach (AttachmentFormField attachmentField in form.AttachmentFields)
            {
                foreach (AttachmentType doc in attachmentField.AttachmentTypes)
                {
                    // Dictionary.Add throws if two attachment fields configure the same attached
                    // doc type number.
                    attachTypesLookup.Add(doc.AttachedDocTypeNum, doc);
                }
            }

            foreach (var dataset in this._context.GetActiveAttachmentsByInstance(itemnum, (long)DataSourceType.LocalForm))
            {
                ufformxattach attachInstance = dataset.GetDataObject<ufformxattach>();
                AttachmentType attachType = null;
                // Stored attachments whose type is no longer in this template are skipped, not
                // returned.
                if (attachTypesLookup.TryGetValue(attachInstance.ufattachdoctypenum, out attachType))
                {
                    ufattachxdoctype attachmentConfig = dataset.GetDataObject<ufattachxdoctype>();

                    AttachmentCollection attachmentCollection = null;
                    // Attachments are grouped by the configured field key, so several types on one
                    // field share one collection.
                    if (!attachments.TryGetValue(attachmentConfig.uffieldkey, out attachmentCollection))
                    {
                        attachmentCollection = new AttachmentCollection();
                        attachments.Add(attachmentConfig.uffieldkey, attachmentCollection);
                    }

                    AttachmentFieldValue attachmentFieldValue = CreateAttachmentFieldValue(
                        session,
                        attachType,
                        attachInstance.ufattachmentitemnum,
                        attachInstance.seqnum);
                    attachmentCollection.Add(attachmentFieldValue);
                }
            }

            return attachments;
        }

        /// <summary>
        /// Creates an attachment field value instance by finding the related document.
        /// </summary>
        /// <param name="session">The user session.</param>
        /// <param name="configuration">The form's attachment configuration.</param>
        /// <param name="requestedDocumentID">The requested document ID.</param>
        /// <param name="seqNum">The attachment field values sequence number.</param>
        /// <returns>Instance of the attachment field value object.</returns>
        public static AttachmentFieldValue CreateAttachmentFieldValue(Session session, AttachmentType configuration, long requestedDocumentID, long seqNum)
        {
            Document document = Document.FromID(session, requestedDocumentID);
            long id;
            string name;
            AttachmentDocumentStatus status;
            // A document that cannot be loaded is still returned, with its requested ID, an empty
            // name and status Missing, so the form can show the gap.
            if (document != null)
            {
                id = document.ID;
                name = document.NameLocalized;
                status = document.IsDeleted ? AttachmentDocumentStatus.Deleted : AttachmentDocumentStatus.Active;
            }
            else
            {
                id = requestedDocumentID;
                name = string.Empty;
                status = AttachmentDocumentStatus.Missing;
            }

            return new AttachmentFieldValue(configuration, id, name, status, seqNum, AttachmentSourceType.TABLE, false, false);
        }
        #endregion

        #region Custom Actions
        /// <summary>
        /// Gets a list of custom events for a form.
        /// </summary>
        /// <param name="formnum">Form every associated with the custom action/events.</param>
        /// <param name="revnum">The revision number of the form.</param>
        /// <returns>List of event names.</returns>
        public DataObjectList<ufcustomaction> GetCustomActions(long formnum, long revnum)
        {
            var aggregateDOList = this._context.GetCustomActions(formnum, revnum);
            var dataObjectList = aggregateDOList.ConvertTo<ufcustomaction, DataObjectList<ufcustomaction>>(this._dataSourceName);

            return dataObjectList;
        }

        /// <summary>
        /// Gets a list of the actions within the custom events.
        /// </summary>
        /// <param name="formnum">Form every associated with the custom action/events.</param>
        /// <param name="revnum">The revision number of the form.</param>
        /// <returns>List of action names.</returns>
        public DataObjectList<ufuseraction> GetActions(long formnum, long revnum)
        {
            var useractions = new DataObjectList<ufuseraction>();
            var query = this._context.GetActions(formnum, revnum);
            foreach (ufuseraction row in query)
            {
                useractions.Add(row);
            }

            return useractions;
        }

        /// <summary>
        /// Inserts custom actions.
        /// </summary>
        /// <param name="customAction">Custom action data.</param>
        public void InsertActions(IFormCustomAction customAction)
        {
            int seqNum = 0;
            foreach (IFormAction action in customAction.Actions)
            {
                ufuseraction actionObject = new ufuseraction();
                actionObject.ufuseractionnum = this._context.GenerateLegacyKey(LegacyKeys.ufuseraction);
                actionObject.ufcustomactionnum = customAction.ID;
                actionObject.ufactiontype = (long)action.Type;
                actionObject.flags = 0L;
                // Actions are numbered in list order starting at 0 within this custom action.
                actionObject.seqnum = seqNum++;
                this._context.InsertActionUfUserAction(actionObject);
                // The generated key is written back before the options are inserted, because the
                // option mapping needs the action's ID.
                action.ID = actionObject.ufuseractionnum;
                this.InsertActionOptions(action);
            }
        }

        /// <summary>
        /// Gets custom action option(s).
        /// </summary>
        /// <param name="formnum">Form id number.</param>
        /// <param name="revnum">Revision number number.</param>
        /// <returns>List of options.</returns>
        public DataObjectList<ufuseractionoption> GetActionOptions(long formnum, long revnum)
        {
            var useractionoptions = new DataObjectList<ufuseractionoption>();
            var query = this._context.GetActionOptions(formnum, revnum);
            foreach (ufuseractionoption row in query)
            {
                useractionoptions.Add(row);
            }

            return useractionoptions;
        }

        /// <summary>
        /// Inserts custom action options.
        /// </summary>
        /// <param name="action">Custom action.</param>
        public void InsertActionOptions(IFormAction action)
        {
            var useractionoptions = this._formMapperWrapper.GetActionOptionsDataObjects(action);

            foreach (ufuseractionoption ufops in useractionoptions)
            {
                ufops.ufuseractoptnum = this._context.GenerateLegacyKey(LegacyKeys.ufuseractionoption);
                this._context.InsertUfUserActionOption(ufops);
            }
        }

        /// <summary>
        /// Gets the created and modified information.
        /// </summary>
        /// <param name="formnum">The form ID.</param>
        /// <param name="firstRevisionNum">The first revision number.</param>
        /// <param name="lastRevisionNum">The last revision number.</param>
        /// <returns>Created and Modified data objects.</returns>
        public IEnumerable<AggregateDataObject> GetCreatedAndModifiedInformation(long formnum, long firstRevisionNum, long lastRevisionNum)
        {
            // The first and last revisions are passed as one IN list; when both are equal, only
            // one revision matches.
            return this._context.GetCreatedAndModifiedInformation(formnum, new InClauseList(new List<long>() { firstRevisionNum, lastRevisionNum }));
        }

        /// <summary>
        /// Gets the number of form instances using the form.
        /// </summary>
        /// <param name="formnum">The form.</param>
        /// <returns>Form count.</returns>
        public long GetFormInstanceCount(long formnum)
        {
            return this._context.GetFormInstanceCount(formnum);
        }

        /// <summary>
        /// Gets the number of form integrations using rows in the ufUserConfigRow.
        /// </summary>
        /// <param name="formnum">The form.</param>
        /// <returns>ufUserConfigRow record count.</returns>
        public long GetFormIntegrationsCount(long formnum)
        {
            return this._context.GetFormIntegrationsCount(formnum);
        }

        /// <summary>
        /// Gets the visible user groups.
        /// </summary>
        /// <param name="formnum">The form.</param>
        /// <returns>Map.</returns>
        public DataObjectList<usergroup> GetRestrictedUserGroupsName(long formnum)
        {
            var query = this._context.GetRestrictedUserGroupsName(formnum);
            return query.ConvertTo<usergroup, DataObjectList<usergroup>>(this._dataSourceName);
        }
        #endregion

        #region Utility

        /// <summary>
        /// Extracts the change event from the interim change list.
        /// </summary>
        /// <param name="user">Provides the user.</param>
        /// <param name="context">Provides the dateTime stamp based on the local computer's time or configured data source time.</param>
        /// <returns>Returns a grouping of modifed, created, and deleted records.</returns>
        public static ChangeEvent QuickRetrieveChangeEvent(IUser user, IUnityFormContext context)
        {
            return new ChangeEvent(user, string.Empty, context.GetDataSourceTime().DateTime, Common.Core.ChangeControl.ChangeEventSource.DL);
        }

        /// <summary>
        /// Gets the form conditions based on the form ID number.
        /// </summary>
        /// <param name="formNum">The form Id number.</param>
        /// <param name="revNum">The revision number of the selected form.</param>
        /// <returns>A list of the associated conditions.</returns>
        public DataObjectList<ufusercondition> GetConditions(long formNum, long revNum)
        {
            var query = this._context.GetUfConditionsByFormNumAndRevNum(formNum, revNum);
            var conditions = new DataObjectList<ufusercondition>();
            foreach (ufusercondition row in query)
            {
                conditions.Add(row);
            }

            return conditions;
        }

        /// <summary>
        /// Inserts form conditions.
        /// </summary>
        /// <param name="customAction">The condition based on the form's custom action.</param>
        public void InsertConditions(IFormCustomAction customAction)
        {
            int seqNum = 0;

            foreach (IFormCondition condition in customAction.AllConditions)
            {
                ufusercondition conditionObject = new ufusercondition();
                conditionObject.ufusercondnum = this._context.GenerateLegacyKey(LegacyKeys.ufusercondition);
                conditionObject.ufcustomactionnum = customAction.ID;
                conditionObject.ufuserconditiontype = (long)condition.Type;
                conditionObject.connector = (long)condition.Connector;
                conditionObject.ufparentnum = condition.Parentnum;
                conditionObject.flags = 0L;
                conditionObject.seqnum = seqNum++;

                this._context.InsertUfUserCondition(conditionObject);
                // The ID is written back before the options are inserted and before the children
                // are linked, which both need it.
                condition.ID = conditionObject.ufusercondnum;

                this.InsertConditionOptions(condition);

                if (condition is ConditionGroup)
                {
                    // Children get this group's ID as their parent. AllConditions has to list a
                    // group before its children, otherwise they were already inserted with the old
                    // parent number.
                    this.SetConditionGroupChildren((ConditionGroup)condition);
                }
            }
        }

        /// <summary>
        /// Inserts condition options.
        /// </summary>
        /// <param name="condition">The condition based on the form's custom action.</param>
        public void InsertConditionOptions(IFormCondition condition)
        {
            var conditionOptions = this._formMapperWrapper.GetConditionOptionsDataObjects(condition);
            foreach (ufuserconditionoption ufops in conditionOptions)
            {
                ufops.ufusercondoptnum = this._context.GenerateLegacyKey(LegacyKeys.ufuserconditionoption);
                this._context.InsertConditionOptions(ufops);
            }
        }

        /// <summary>
        /// Gets the conditions options based on the form id and the revision number.
        /// </summary>
        /// <param name="formnum">The form Id number.</param>
        /// <param name="revnum">The revision number of the selected form.</param>
        /// <returns>A list of the associated conditions.</returns>
        public DataObjectList<ufuserconditionoption> GetConditionOptions(long formnum, long revnum)
        {
            var query = this._context.GetConditionOptionsByFormNumAndRevNum(formnum, revnum);
            var options = new DataObjectList<ufuserconditionoption>();
            foreach (ufuserconditionoption row in query)
            {
                options.Add(row);
            }

            return options;
        }

        /// <summary>
        /// Sets the parent property of condition group children (conditions).
        /// </summary>
        /// <param name="group">A conditions for a custom action for a form.</param>
        public void SetConditionGroupChildren(ConditionGroup group)
        {
            foreach (IFormCondition condition in group.Conditions)
            {
                condition.Parentnum = group.ID;
            }
        }
        #endregion

        #region Extra
        /// <summary>
        /// Gets a list of configured unity scripts.
        /// </summary>
        /// <returns>A list of unity scripts.</returns>
        public IEnumerable<UnityScriptReference> GetUnityFormUnityScripts()
        {
            var unityOperations = new List<UnityScriptReference>();

            foreach (var unityOperation in this._context.GetUnityFormUnityScripts())
            {
                var reference = new UnityScriptReference()
                {
                    OperationID = unityOperation.unityopernum,
                    Name = unityOperation.unityopername
                };

                unityOperations.Add(reference);
            }

            return unityOperations;
        }

        /// <summary>
        /// Gets current saved application settings related to unity form.
        /// </summary>
        /// <returns>List of key/value pairs.</returns>
        public Dictionary<GlobalSetting, GlobalSettingData> GetExistingGlobalSettings()
        {
            // ToDictionary throws on duplicate setting IDs.
            return this._context.GetUfSettings().Select(setting => new GlobalSettingData(setting)).ToDictionary(data => data.Setting);
        }

        /// <summary>
        /// Adds a comment to the ufformrev record.
        /// </summary>
        /// <param name="formNum">The form.</param>
        /// <param name="formRevNum">The form revision number.</param>
        /// <param name="comment">The comment used for the insertion.</param>
        public void AddCommentToFormRevision(long formNum, long formRevNum, string comment)
        {
            ufformrev formRevision = this._context.GetUfFormRevByFormNumRevNum(formNum, formRevNum);
            // A revision comment can be written only once. When the revision row is missing, the
            // update still runs and may affect no rows.
            if (formRevision != null && formRevision.ufcomment.IsNotNullOrEmpty())
            {
                throw new FormRevisionCommentExistsException($"Failed to add a comment to the form with ID: {formNum} and Revision Number {formRevNum} because it already has a comment.");
            }

            this._context.UpdateUfFormRevCommentByByFormNumRevNum(comment, formNum, formRevNum);
        }

        /// <summary>
        /// Disables a list of attachments for a form on document.
        /// </summary>
        /// <param name="documentId">Document's id.</param>
        /// <param name="attachedFiles">A collection of attached files to disable.</param>
        public void SetAttachmentsToInactive(long documentId, IEnumerable<AttachedFile> attachedFiles)
        {
            ////When old data is upgraded the flags for the records might be null.  This means the update query would end up not updating the record we want to update.
            ////This query is set up to get any existing null flag records to make sure these entries update correctly.
            if (attachedFiles.Any())
            {
                List<AttachedDocumentData> nullFlagAttachments = this.getAttachmentsWithNullFlags(attachedFiles);

                foreach (AttachedFile attachedFile in attachedFiles)
                {
                    long itemNum = documentId;
                    long ufAttachDocTypeNum = attachedFile.Type.AttachedDocTypeNum;
                    // Attached file IDs must be numeric strings; long.Parse throws FormatException
                    // on anything else.
                    long ufAttachmentItemNum = long.Parse(attachedFile.ID);

                    var foundNullAttachment = nullFlagAttachments.Find(attachedDocument => attachedDocument.Equals(itemNum, ufAttachDocTypeNum, ufAttachmentItemNum));
                    if (foundNullAttachment != null)
                    {
                        this._context.SetAttachmentToInactive(foundNullAttachment.ItemNum, foundNullAttachment.UFAttachDocTypeNum, foundNullAttachment.UFAttachmentItemNum);
                    }
                    else
                    {
                        this._context.UpdateAttachmentToInactive(itemNum, ufAttachDocTypeNum, ufAttachmentItemNum);
                    }
                }
            }
        }
        #endregion

        #region Private Translation Methods

        private void processTranslationChanges(IEnumerable<FormTranslationChange> changes, bool newStrings)
        {
            foreach (var change in changes)
            {
                if (newStrings)
                {
                    // The ID is reset to 0 so that the insert assigns a fresh key; the references
                    // below then copy that key from the row.
                    change.Row.ufstringnum = 0;
                    this._context.InsertUFString(change.Row);
                }

                this.insertStringReferences(change.Row, change.NewReferences, newStrings);
                this.updateStringReferences(change.Row, change.UpdateReferences, newStrings);
            }
        }

        /// <summary>
        /// Updates related ufstringref rows for a given string. For the given insert/update flag, may create new references along with the update reference.
        /// </summary>
        /// <param name="row">The updated string row.</param>
        /// <param name="references">The collection of string references to update.</param>
        /// <param name="newString">Flag to determine if this is a new string log entry.</param>
        private void updateStringReferences(ufstring row, IEnumerable<FormTranslationReferenceUpdate> references, bool newString)
        {
            foreach (var reference in references)
            {
                handleStringId(row, reference.Row, newString);

                var type = (UnityFormStringType)reference.Row.ufstringtype;
                // The string type decides which key column the update matches on; an unknown type
                // throws and rolls back the enclosing transaction.
                switch (type)
                {
                    case UnityFormStringType.FormField:
                    case UnityFormStringType.ReverseLookup:
                        this._context.UpdateStringRefsWithUfFieldKey(reference.Row, reference.OriginalStringId);
                        break;
                    case UnityFormStringType.Attachment:
                    case UnityFormStringType.EventAction:
                        this._context.UpdateStringRefsWithUfAttachdNum(reference.Row, reference.OriginalStringId);
                        break;
                    case UnityFormStringType.EventOption:
                        this._context.UpdateStringRefsWithUfUserActOptNum(reference.Row, reference.OriginalStringId);
                        break;
                    default:
                        throw new UnityFormTranslationException(string.Format("Unknown string type '{0}' when setting where clause.", reference.Row.ufstringtype));
                }
            }
        }

        private void insertStringReferences(ufstring row, IEnumerable<ufstringref> references, bool newString)
        {
            foreach (var reference in references.ToList())
            {
                handleStringId(row, reference, newString);
                this._context.InsertUFStringRef(reference);
            }
        }

        private static void handleStringId(ufstring row, ufstringref reference, bool newString)
        {
            // New strings push their freshly assigned ID into each reference. Existing strings
            // must already match, and a mismatched reference throws instead of being relinked.
            if (newString)
            {
                reference.ufstringnum = row.ufstringnum;
            }
            else
            {
                if (reference.ufstringnum != row.ufstringnum)
                {
                    throw new System.ArgumentException(string.Format("String row ID {0} does not match reference string ID {1}", row.ufstringnum, reference.ufstringnum), "reference");
                }
            }
        }

        private static IList<Tuple<ufstring, IList<ufstringref>>> groupTranslationData(IEnumerable<AggregateDataObject> data)
        {
            // The rows come as one per string and reference pair and are grouped by string ID. For
            // example, string 7 with three locale rows becomes one tuple with three references.
            return data.GroupBy(keyItem => keyItem.GetDataObject<ufstring>().ufstringnum, (unusedKey, groupedItems) =>
            {
                var firstItem = groupedItems.First();
                var stringRow = firstItem.GetDataObject<ufstring>();
                List<ufstringref> references = new List<ufstringref>();
                foreach (var item in groupedItems)
                {
                    references.Add(item.GetDataObject<ufstringref>());
                }

                return new Tuple<ufstring, IList<ufstringref>>(stringRow, references);
            }).ToList();
        }
        #endregion

        #region Private Insert Methods
        /// <summary>
        /// Inserts the specified attachment control inside of the child table to the parent ufForm table.
        /// </summary>
        /// <param name="attachmentDocTypeNum">Attachment type ID.</param>
        /// <param name="itemNum">Document's ID which is the item number.</param>
        /// <param name="attachmentItemNum">Attached document's itemnum/id.</param>
        /// <param name="instanceType">Data source type Id.</param>
        /// <param name="itemType">Object type Id.</param>
        /// <param name="objectNum">Entity's ID.</param>
        /// <param name="seqNum">The meta data on where the attachment should be located in regards to the form. If attachments are blurred together, use seqnum to keep separate.</param>
        private void insertAttachmentInstance(long attachmentDocTypeNum, long itemNum, long attachmentItemNum, long instanceType, long itemType, long objectNum, long seqNum)
        {
            ufformxattach attachment = new ufformxattach();
            attachment.ufattachdoctypenum = attachmentDocTypeNum;
            attachment.itemnum = itemNum;
            attachment.ufattachmentitemnum = attachmentItemNum;
            attachment.ufinstancetype = instanceType;
            attachment.ufitemtype = itemType;
            attachment.ufobjectnum = objectNum;
            attachment.seqnum = seqNum;
            this._context.InsertUFFormXAttach(attachment);
        }

        /// <summary>
        /// Gets a list of attachment with null flags based off attachedFiles parameter.
        /// </summary>
        /// <param name="attachedFiles">Collection of attached files.</param>
        /// <returns>Returns list of attachments.</returns>
        private List<AttachedDocumentData> getAttachmentsWithNullFlags(IEnumerable<AttachedFile> attachedFiles)
        {
            IEnumerable<ufformxattach> rowsWithNullFlags = this._context.GetRowsWithNullFlagsufformxattach(attachedFiles.Select(file => long.Parse(file.ID)));

            var attachedDocuments = new List<AttachedDocumentData>();

            foreach (var row in rowsWithNullFlags)
            {
                attachedDocuments.Add(new AttachedDocumentData { ItemNum = row.itemnum, UFAttachDocTypeNum = row.ufattachdoctypenum, UFAttachmentItemNum = row.ufattachmentitemnum });
            }

            return attachedDocuments;
        }
        #endregion
    }
}
