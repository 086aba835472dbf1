using Meldanix.Common.Core.UnityForms;
using Meldanix.Common.Core.UnityForms.Attachments;
using Meldanix.Common.Core.UnityForms.CustomActions;
using Meldanix.Common.Core.UnityForms.Translations;
using Meldanix.Common.Forms;
using Meldanix.Common.Forms.Security;
using Meldanix.Common.Forms.Services;
using Meldanix.Configuration;
using Meldanix.Configuration.ChangeRecorder;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Forms.Data
{
    /// <summary>
    /// Provides DB methods for Unity Form
    /// </summary>
    public interface IUnityFormDataAccess
    {
        /// <summary>
        /// Gets all the available form templates that were configured by the db installers in ufform/ufformrev format
        /// </summary>
        /// <returns></returns>
        IList<Tuple<ufform, ufformrev>> GetAvailableForms(params FormType[] formTypes);

        /// <summary>
        /// Gets all the available form revisions for a specific template
        /// </summary>
        /// <param name="formNum"></param>
        /// <returns></returns>
        IList<Tuple<ufformrev, useraccount>> GetRevisionsOfSpecificTemplate(long formNum);

        /// <summary>
        /// Gets all available forms that use a particular data source type
        /// </summary>
        /// <param name="dataSourceTypes"></param>
        /// <returns></returns>
        IList<FormTemplateData> GetAvailableFormsForDataSourceType(params DataSourceType[] dataSourceTypes);

        /// <summary>
        /// Gets all available forms that use a particular data source type with a given form type
        /// </summary>
        /// <param name="dataSourceTypes">Possible Datasource types</param>
        /// <param name="formTypes">Possible type of form ex: Datasource->UnityForms</param>
        /// <returns></returns>
        IList<FormTemplateData> GetFormsForFormType(IEnumerable<DataSourceType> dataSourceTypes, IEnumerable<FormType> formTypes, params FormStatus[] statuses);

        /// <summary>
        /// Gets all the available forms that use the existing data source type and item type combination
        /// </summary>
        /// <param name="itemTypeID"></param>
        /// <returns></returns>
        IList<FormTemplateData> GetFormsForDataSourceTypeAndItemType(long itemTypeID, params DataSourceType[] dataSourceTypes);
        
        /// <summary>
        /// Gets all the available forms that use the existing data source type and item type combination with the given form type
        /// </summary>
        /// <param name="itemTypeID"></param>
        /// <param name="dataSourceTypes">The types of datasource to check for. Ex UF->Unity, Client->StandardClient</param>
        /// <param name="formTypes">The types of form to check for. Ex UF->Unity, Client->StandardClient</param>
        /// <returns></returns>
        IList<FormTemplateData> GetFormsForDataSourceTypeAndItemTypeAndFormType(long itemTypeID, IEnumerable<DataSourceType> dataSourceTypes, IEnumerable<FormType> formTypes);

        /// <summary>
        /// Fetches the set of forms that are restricted for a given user. Users get restricted from forms by having the form secured,
        /// assigning the user's group to the form as a restricted group, and then turning off the ability to 'View' from the form
        /// </summary>
        /// <param name="userId">The current user's ID</param>
        /// <returns>A set of formNums for forms the user is restricted from</returns>
        HashSet<long> GetRestrictedTemplatesByUserID(long userId);

        /// <summary>
        /// Gets all the signature fields for a form.  Be sure to set the blob to something if you want it
        /// </summary>
        /// <param name="ufFormNum"></param>
        /// <param name="formRevNum"></param>
        /// <returns></returns>
        /// <remarks>This table will not be in Schema Editor</remarks>
        IList<ufsigfields> GetSignatureFieldsByForm(long ufFormNum, long formRevNum);

        /// <summary>
        /// Gets the available signature fields for a form
        /// </summary>
        /// <param name="ufFormNum">Form Number (FormNum)</param>
        /// <param name="formRevNum">Revision Number (FormRevNum)</param>
        /// <returns>A list of the signature fields</returns>
        IEnumerable<AggregateDataObject> GetSignatureDefinitions(long ufFormNum, long formRevNum);

        /// <summary>
        /// Get a signature definition
        /// </summary>
        /// <param name="definitionId"></param>
        /// <returns></returns>
        signaturedefinition GetSignatureDefinition(long definitionId);

        /// <summary>
        /// Gets all the signature fields for a form <i><b>including</b></i> the blob
        /// </summary>
        /// <param name="ufFormNum"></param>
        /// <param name="formRevNum"></param>
        /// <returns></returns>
        DataObjectList<ufsigfields> GetSignatureFields(long ufFormNum, long formRevNum);

        /// <summary>
        /// Gets the Unity form security for a form
        /// using the FormNum and RevNum
        /// </summary>
        /// <param name="formNum"></param>
        /// <param name="revNum"></param>
        /// <returns></returns>
        DataObjectList<ufsecurity> GetFormSecurityFormIDandFormRev(long formNum, long revNum);

        /// <summary>
        /// Gets all security entries for the given user, form number, and form revision number
        /// </summary>
        /// <param name="userID">User id user</param>
        /// <param name="formNum">Form ID</param>
        /// <param name="formRevNum">Form Revision Number</param>
        /// <returns>Security entries for given form and user</returns>
        IEnumerable<AggregateDataObject> GetSecurityEntriesByFormAndUser(long userID, long formNum, long formRevNum);

        /// <summary>
        /// Returns a collection of <see cref="uffieldvisual"/> and <see cref="ufsecurity"/> pairs corresponding to the fields ordered by FormNum, RevNum, and row.
        /// </summary>
        /// <param name="formNum"></param>
        /// <param name="revNum"></param>
        /// <returns></returns>
        /// <remarks>
        /// Includes inactive fields that the form may apply. Filter the result if you only want active fields.
        /// </remarks>
        IList<Tuple<uffieldvisual, ufsecurity>> GetFormSecurity(long formNum, long revNum);

        /// <summary>
        /// Gets the field visuals for a fomr
        /// using the FormNum and RevNum
        /// sorted by sortOrder
        /// </summary>
        /// <param name="formNum"></param>
        /// <param name="revNum"></param>
        /// <returns></returns>
        DataObjectList<uffieldvisual> GetFieldVisuals(long formNum, long revNum);

        /// <summary>
        /// Gets the configured attachment document types for a form
        /// using the FormNum and RevNum
        /// </summary>
        /// <param name="formNum"></param>
        /// <param name="revNum"></param>
        /// <returns></returns>
        DataObjectList<ufattachxdoctype> GetConfiguredAttachedDocuments(long formNum, long revNum);

        /// <summary>
        /// Gets the mapped attachment keywords for a form
        /// using the FormNum and RevNum
        /// </summary>
        /// <param name="formNum"></param>
        /// <param name="revNum"></param>
        /// <returns></returns>
        DataObjectList<ufattachmapping> GetMappedAttachmentKeywords(long formNum, long revNum);

        /// <summary>
        /// Gets the Unity Form and the requested revision
        /// using the FormNum and RevNum
        /// </summary>
        /// <param name="formNum"></param>
        /// <param name="revNum"></param>
        /// <returns></returns>
        /// <see cref="ufformrev"/>
        Tuple<ufform, ufformrev> GetFormRevision(long formNum, long revNum);

        /// <summary>
        /// Given the form number gets the header for the form. Has the option to include inactive forms.
        /// </summary>
        /// <param name="formNum"></param>
        /// <param name="includeInactive"></param>
        /// <returns></returns>
        /// <see cref="ufform"/>
        ufform GetForm(long formNum, bool includeInactive = false);

        /// <summary>
        /// Get the DataSourceType for the specified form.
        /// </summary>
        /// <param name="formId"></param>
        /// <returns></returns>
        DataSourceType GetDataSourceType(long formId);

        /// <summary>
        /// Get the form type which should be used for checking CoreSystem license.
        /// Recall, that UF access license is checked when the form is created, rather than when users launch them,
        /// and it is checked using both form type and datasource type as the restrictions.
        /// </summary>
        /// <param name="formId"></param>
        /// <returns></returns>
        FormType GetFormTypeForLicenseCheck(long formId);

        /// <summary>
        /// Gets form type and datasource type for the specified form.
        /// </summary>
        /// <param name="templateId"></param>
        /// <returns></returns>
        (FormType FormType, DataSourceType DataSourceType) GetFormTypeAndDataSourceType(long templateId);

        /// <summary>
        /// Gets all the form ids and data source type
        /// for the provided forms
        /// </summary>
        /// <param name="formIds"></param>
        /// <returns>The key value pairs of form ids to queuenums</returns>
        Dictionary<long, ufform> GetFormIDsAndDataSourceTypes(IEnumerable<long> formIds);

        /// <summary>
        /// Gets the ItemTypeID
        /// </summary>
        /// <param name="templateId"></param>
        /// <returns></returns>
        long GetTemplateObjectTypeID(long templateId);

        /// <summary>
        /// Gets the DataSourceType
        /// </summary>
        /// <param name="templateId"></param>
        /// <returns></returns>
        ufform GetTemplateObjectTypeIDAndDataSourceType(long templateId);

        /// <summary>
        /// Gets the header and latest revision for a template
        /// </summary>
        /// <param name="formNum"></param>
        /// <returns></returns>
        FormTemplateData GetLatestFormRevision(long formNum);

        /// <summary>
        /// Gets all of the fields for the given form
        /// </summary>
        /// <param name="formNum"></param>
        /// <param name="revNum"></param>
        /// <returns></returns>
        IEnumerable<AggregateDataObject> GetFormFieldsByFormIDandFormRev(long formNum, long revNum);

        /// <summary>
        /// Fetches all the form fields for the given form and rev num including all rows
        /// that are part of an apps enabler form regardless if they are marked inactive.
        /// </summary>
        /// <param name="formNum">The form number to look for fields on</param>
        /// <param name="revNum">The revision number on the form to look for fields on</param>
        /// <returns>The list of all the form fields</returns> 
        DataObjectList<uffield> GetApplicationEnablerFormFieldsByFormIDandFormRev(long formNum, long revNum);

        /// <summary>
        /// Gets a Single Form Field
        /// </summary>
        /// <param name="formNum"></param>
        /// <param name="revNum"></param>
        /// <param name="fieldId"></param>
        /// <returns></returns>
        uffield GetFormField(long formNum, long revNum, string fieldId);

        /// <summary>
        /// Gets the most recent version of fields for the given key and formnum
        /// </summary>
        /// <param name="formNum"></param>
        /// <param name="fieldId"></param>
        /// <returns></returns>
        IEnumerable<uffield> GetFormFieldsByKey(long formNum, string fieldId);

        /// <summary>
        /// Gets all of the actions for the given form
        /// Sorted By Sequence/firstreseq
        /// </summary>
        /// <param name="formNum"></param>
        /// <param name="revNum"></param>
        /// <returns></returns>
        DataObjectList<ufaction> GetFormActionsByFormIDandFormRev(long formNum, long revNum);

        /// <summary>
        /// Returns all ufactionlookup records with the given formnum and revnum along with their source field id.
        /// </summary>
        /// <param name="formnum"></param>
        /// <param name="revnum"></param>
        /// <returns></returns>
        IEnumerable<ufactionlookup> GetFieldsForReverseLookups(long formnum, long revnum);

        /// <summary>
        /// Gets the dataset values for a given form
        /// </summary>
        /// <param name="formnum">Form to fetch values for</param>
        /// <param name="formrevnum">Form rev to fetch values for</param>
        /// <returns></returns>
        IEnumerable<AggregateDataObject> GetDatasetValuesByForm(long formnum, long formrevnum);

        /// <summary>
        /// Gets all the keywords that use the external dataset filter from the doc/otype fields
        /// </summary>
        /// <param name="documentTypeID"></param>
        /// <returns></returns>
        IList<long> GetKeywordsUsingExternalDatasetFilter(long documentTypeID);

        /// <summary>
        /// Gets all of the queues that are setup to use the given data source type
        /// </summary>
        /// <param name="identifier">The data source type, (ie DataSourceTypeFormIDGenerationDataAccess.CORESYSTEM_QUEUE)</param>
        /// <returns>A collection of all of the queues that use the given data source type</returns>
        IList<long> GetWorkflowQueuesForForm(DataSourceIdentifier identifier);

        /// <summary>
        /// Inserts a form instance that points to a given document item number
        /// </summary>
        /// <param name="itemnum">The item number that points to the doc instance</param>
        /// <param name="formnum">The form template that the doc instance was published from</param>
        /// <param name="formrevnum">The revision number of the form template used to create the doc</param> 
        /// <param name="lang">The language used to display the form</param>
        void InsertDocumentFormInstance(long itemnum, long formnum, long formrevnum, string lang);

        /// <summary>
        /// Inserts a form instance that points to a given entity
        /// </summary>
        /// <param name="objectnum"></param>
        /// <param name="formnum"></param>
        /// <param name="formrevnum"></param>
        /// <param name="instanceType">The entity type that created the instance</param>
        /// <param name="itemType">The form's item type</param>
        void InsertEntityFormInstance(long objectnum, long formnum, long formrevnum, long instanceType, long itemType);
        
        /// <summary>
        /// Inserts a form instance that points to a given agenda item
        /// </summary>
        /// <param name="itemnum">The item number that points to the agenda item owning the doc instance</param>
        /// <param name="formnum">The form template that the agenda doc instance was published from</param>
        /// <param name="formrevnum">The revision number of the form template used to create the agenda doc</param>
        void InsertAgendaFormInstance(long itemnum, long formnum, long formrevnum);

        /// <summary>
        /// Logs ut a field alteration for the specified document. This
        /// also attributes the changes to the user
        /// </summary>
        /// <param name="logEntry">The specific change detaisl</param>
        void InsertFieldLogEntry(FormFieldLogEntry logEntry);

        /// <summary>
        /// Given an item number, finds the ufform instance table row that is a match
        /// </summary>
        /// <param name="itemnum"></param>
        /// <returns></returns>
        ufforminstance GetFormInstanceByDocumentID(long itemnum);

        /// <summary>
        /// Given an entity obj number fins the ufforminstance table row that is a match
        /// </summary>
        /// <param name="objectnum"></param>
        /// <param name="instanceType"></param>
        /// <param name="itemType"></param>
        /// <returns></returns>
        ufforminstance GetFormInstanceByEntityID(long objectnum, long instanceType, long itemType);

        /// <summary>
        /// Gets back the header information of the form along with a previous instance of the form template (previous revision)
        /// </summary>
        /// <param name="instanceData"></param>
        /// <returns></returns>
        Tuple<ufforminstance, ufform, ufformrev> GetFormInstanceAndTemplateHeader(FormInstanceData instanceData);

        /// <summary>
        /// Inserts the autofill actions into the database for a form
        /// </summary>
        /// <param name="form">The form that is being inserted</param>
        void InsertAutoFillActions(UnityForm form);

        /// <summary>
        /// Inserts reverse lookup actions into the database for a given form.
        /// </summary>
        /// <param name="form"></param>
        void InsertReverseLookupActions(UnityForm form);

        /// <summary>
        /// Inserts reverse barcode action into the database for a given form.
        /// </summary>
        /// <param name="form"></param>
        void InsertReadBarcodeActions(UnityForm form);

        /// <summary>
        /// Gets all the of the available datasets that were created by the user
        /// along with an ordered list of the values
        /// </summary>
        /// <returns>The available user created datasets</returns>
        IList<UFUserDataset> GetAvailableCustomDatasets();

        /// <summary>
        /// Gets all user values from an available user dataset
        /// </summary>
        /// <param name="dataSetNum"></param>
        /// <returns></returns>
        IEnumerable<ufdatasetvalues> GetValuesFromAvailableUfDatasetID(long dataSetNum);

        /// <summary>
        /// Inserts a list of new values into the ufstringtable
        /// to create a new dataset.
        /// </summary>
        /// <param name="newDatasetName"></param>
        /// <param name="values"></param>
        /// <returns>Dataset ID of newly created dataset</returns>
        long CreateNewDataset(string newDatasetName, IList<string> values);

        /// <summary>
        /// Will remove any records in the ufform and its children tables
        /// that are in a draft status.
        /// </summary>
        /// <param name="formNum"></param>
        void DiscardDraft(long formNum);

        /// <summary>
        /// Return a ufaction by its id.
        /// </summary>
        /// <param name="actionId"></param>
        /// <returns></returns>
        ufaction GetSystemAction(long actionId);

        /// <summary>
        /// Gets the form fields for a specific form and revision,
        /// that are keyword and not corresponding to an attachment.
        /// </summary>
        /// <param name="formTemplateId"></param>
        /// <param name="revisionNum"></param>
        /// <returns></returns>
        IEnumerable<uffield> GetKeywordFormFields(long formTemplateId, long revisionNum);

        /// <summary>
        /// Gets the FileType.ID of the 'first page only' native rendition for the given document
        /// </summary>
        /// <param name="documentId">The Document's Item Number</param>
        /// <param name="revisionId">The Document's Revision Number</param>
        /// <returns>A FileType.ID, or 0</returns>
        long GetFileTypeIdForDocument(long documentId, long revisionId);

        /// <summary>
        /// Gets the latest revision number for a Unity Form
        /// </summary>
        /// <param name="formNum"></param>
        /// <returns></returns>
        long GetMaxRevisionNum(long formNum);

        /// <summary>
        /// Deletes the form header and all its revisions by setting the header's OBStatus to -3 and
        /// its revisions IsActive fields to 0
        /// </summary>
        /// <param name="formNum"></param>
        /// <returns></returns>
        IEnumerable<long> DeleteFormTemplate(long formNum);

        /// <summary>
        /// Undeletes the form header and all its revisions by setting the header's OBStatus back to 1 and
        /// its revisions IsActive fields back to 1
        /// </summary>
        /// <param name="formNum"></param>
        void UndeleteFormTemplate(long formNum);

        /// <summary>
        /// Inserts the form header and form revision
        /// </summary>
        /// <param name="formModel">The UnityForm object representing the form to be inserted</param>
        /// <param name="session">The Session</param>
        /// <param name="saveForm">Whether the form status is draft or should be something else.  
        /// This only applies to new forms.  Modifying existing forms are always saved as is and
        /// must be explicitly saved as draft using the DiscardDraft method.
        /// </param>
        void InsertFormHeaderAndRevision(UnityForm formModel, Session session, bool saveForm=false);

        /// <summary>
        /// Gets the current draft's revision number for a Unity Form
        /// </summary>
        /// <param name="formNum"></param>
        /// <returns></returns>
        long GetDraftRevisionNumber(long formNum);

        /// <summary>
        /// Inserts the field visuals (visibility, order, column) of all fields.
        /// </summary>
        /// <param name="form">The Unity Form object</param>
        void InsertFormFieldVisuals(UnityForm form, Template template);

        /// <summary>
        /// Inserts the security visuals (visibility, enabled) of all fields.
        /// and inserts a ufsecurity record for the all group.
        /// </summary>
        /// <param name="form">The Unity Form object</param>
        void InsertFormSecurityRecords(UnityForm form, Template template, FormSecurityManager formSecurityManager);

        /// <summary>
        /// Inserts calculated fields where the provided expression will be processed using the ExpressionType provided.
        /// </summary>
        /// <param name="fieldsAndExpressions">The pairs of field to its expression.</param>
        void InsertCalculatedFieldsAndExpressions(IList<Tuple<uffield, uffieldexp>> fieldsAndExpressions);

        /// <summary>
        /// Inserts the form fields (SAVE option only).
        /// To be used when configuration on the form or keyword dialog exists
        /// but no attribute or query configuration is done by the user.
        /// </summary>
        /// <param name="fields">A list of fields to insert.</param>
        void InsertFormFields(IList<uffield> fields);

        /// <summary>
        /// Updates the Dataset with the new list of values
        /// </summary>
        /// <param name="datasetNum">ID of the dataset being modified</param>
        /// <param name="values">List of new values/sort keys</param>
        void UpdateExistingDatasetValues(long datasetNum, IList<string> values);

        /// <summary>
        /// Updates the name of a dataset
        /// </summary>
        /// <param name="datasetNum">ID of the dataset being modified</param>
        /// <param name="datasetName">The name of the dataset</param>
        void UpdateExistingDatasetName(long datasetNum, string datasetName);

        /// <summary>
        /// Get a list of groups for the given form
        /// </summary>
        /// <param name="formnum"></param>
        IList<long> GetFormGroups(long formnum);

        /// <summary>
        /// Updates the security and usergroup mappings for a form
        /// </summary>
        /// <param name="formnum"></param>
        /// <param name="secured"></param>
        /// <param name="usergroupnums"></param>
        /// <param name="changeSet"></param>
        void UpdateFormAndGroups(long formnum, bool secured, IList<long> usergroupnums, ChangeEvent changeSet);

        /// <summary>
        /// Gets all of the form templates that where created in the designer but haven't
        /// been published yet.  The templates are based on the data source type, ex:
        /// UF/Unity, CA/CSA
        /// </summary>
        /// <param name="dataSourceTypes"> The set of data source types to filter by</param>
        /// <returns></returns>
        IList<FormTemplateData> GetSavedUnpublishedTemplates(params DataSourceType[] dataSourceTypes);

        /// <summary>
        /// Gets all of the form templates that where created in the designer but haven't
        /// been published yet.  The templates are based on the data source type, ex:
        /// UF/Unity, CA/CSA and the form types
        /// </summary>
        /// <param name="dataSourceTypes"> The set of data source types to filter by</param>
        /// <param name="formTypes">The list of form types to filter by </param>
        /// <returns></returns>
        IList<FormTemplateData> GetSavedUnpublishedTemplates(IEnumerable<DataSourceType> dataSourceTypes, IEnumerable<FormType> formTypes, params FormStatus[] statuses);

        /// <summary>
        /// Gets all of the translation data for the form in the given language
        /// </summary>
        /// <param name="formId">The unique id of the form</param>
        /// <param name="languageId">The unique id of the language</param>
        /// <returns></returns>
        IList<Tuple<ufstring, IList<ufstringref>>> GetTranslationTableByFormAndLanguage(long formId, long languageId);

        /// <summary>
        /// Gets all of the translation data for the given form and revision in the given language
        /// </summary>
        /// <param name="formId">The unique id of the form to pull translations for</param>
        /// <param name="revisionNum">The revision number of the form to pull translations for</param>
        /// <param name="languageId">The unique id of the language to get strings for</param>
        /// <returns>List of translation and references for a form,revision in a specific language</returns>
        IList<Tuple<ufstring, IList<ufstringref>>> GetTranslationTableByFormRevisionAndLanguage(long formId, long revisionNum, long languageId);

        /// <summary>
        /// Gets all of the translation table data for all revisions up to the max revision
        /// </summary>
        /// <param name="formId">The unique id of the form to pull translations for</param>
        /// <param name="maxRevNum">The max revision to pull strings for</param>
        /// <param name="languageId">The unique id of the language to find translations for</param>
        /// <returns>List of translation and references for the specified revision set in a certain language</returns>
        IList<Tuple<ufstring, IList<ufstringref>>> GetTranslationTableByFormRevisionSetAndLanguage(long formId, long maxRevNum, long languageId);

        /// <summary>
        /// Get all the revisions that have at least one translated string for the specified form and language
        /// </summary>
        /// <param name="formId">The id of the form to all translations for</param>
        /// <param name="languageId">The id of the language to retrieve translations for</param>
        /// <returns>A list of all the revisions for the specified form in a specific language</returns>
        IList<long> GetRevisionsForFormAndLanguage(long formId, long languageId);

        /// <summary>
        /// Iterates the changeset and either updates or inserts strings and references
        /// </summary>
        /// <param name="changeSet"></param>
        void UpdateTranslationsAndReferences(FormTranslationChangeSet changeSet);

        /// <summary>
        /// Upserts all settings in the dictionary to the database and then updates the values in AppServer's GlobalSettings
        /// </summary>
        /// <param name="settings">The settings to be updated/inserted</param>
        /// <param name="user">The user making the modification</param>
        void StoreSettingsInDB(IEnumerable<GlobalSettingData> settings, IUser user);

        /// <summary>
        /// Applies a set of translation setting changes
        /// </summary>
        /// <param name="changes"></param>
        void UpdateTranslationSettings(IEnumerable<TranslationSettingsChange> changes);

        /// <summary>
        /// Retrieves the user id and timestamps for the beginning and ending times of the form's revisions lifecycle
        /// </summary>
        /// <param name="formnum"></param>
        /// <param name="firstRevisionNum"></param>
        /// <param name="lastRevisionNum"></param>
        IEnumerable<AggregateDataObject> GetCreatedAndModifiedInformation(long formnum, long firstRevisionNum, long lastRevisionNum);

        /// <summary>
        /// Gets the number of times the specified form has been '<see cref="DataSourceIdentifier.CORESYSTEM_DOCUMENT"/>'-backed
        /// </summary>
        /// <param name="formnum"></param>
        /// <returns></returns>
        long GetFormInstanceCount(long formnum);

        /// <summary>
        /// Gets the number of times the specified form has been involved in an integration, either in an External Datasets or UFCustomQuery context
        /// </summary>
        /// <param name="formnum"></param>
        /// <returns>The number of integrations for the specified form</returns>
        long GetFormIntegrationsCount(long formnum);

        /// <summary>
        /// Gets the user group names that have been restricted from accessing the form
        /// </summary>
        /// <param name="formnum"></param>
        /// <returns>A list of RESTRICTED user group names</returns>
        DataObjectList<usergroup> GetRestrictedUserGroupsName(long formnum);

        /// <summary>
        /// Gets the languages have the expected number of translations for a form
        /// </summary>
        /// <param name="formNum">The form to check  translations for</param>
        /// <param name="revNum">The form revision to check  translations for</param>
        /// <param name="localeIDs">An enumerable of locale ids of the languages to filter by</param>
        /// <returns>A list of languages that have been translated for a specfic form and revision</returns>
        IList<TranslationLocale> GetTranslatedLanguagesForForm(long formNum, long revNum, IEnumerable<long> localeIDs);

        /// <summary>
        /// Gets all of the strings with the same Form Num/Rev Num, string id key, and part mapping -1
        /// </summary>
        /// <param name="formNum">The form to retrieve translations for</param>
        /// <param name="revNum">The form revision to retrieve translations for</param> 
        /// <param name="localeIDs">An enumerable of locale ids of the languages to filter by</param>
        /// <returns>A table of translations filtered by formnum, revnum, localeIDs, and stored with the string id key converted to its model field id</returns>
        IList<Tuple<ufstring, ufstringref>> GetTranslatedStringsForFormLocale(long formNum, long revNum, IEnumerable<long> localeIDs);

        /// <summary>
        /// Gets all of the strings with the same Form Num/Rev Num, string id key, and part mapping -1 but includes ONLY string transations that are for ufattachment
        /// </summary>
        /// <param name="formNum">The form to retrieve translations for</param>
        /// <param name="formRevNum">The form revision to retrieve translations for</param> 
        /// <param name="localeIDs">An enumerable of locale ids of the languages to filter by</param>
        /// <returns>A table of translations filtered by formnum, revnum, localeIDs, and stored with the string id key converted to its model field id</returns>
        IList<Tuple<ufstring, ufstringref>> GetTranslatedAttachmentStringsForFormLocale(long formNum, long formRevNum, IEnumerable<long> localeIDs, long attachmentType);

        /// <summary>
        /// Gets the the translations that exist in the DB for a revision
        /// </summary>
        /// <param name="formNum">The form to check  translations for</param>
        /// <param name="revNum">The form revision to check  translations for</param>
        /// <returns>A list of languages that have been translated for a specfic form and revision</returns>
        IList<TranslationLocale> GetTranslatedLocalesForRevision(long formNum, long revNum);

        /// <summary>
        /// Gets the translation table for a given from and revision(s), formatted with the string id key converted to its model field id
        /// </summary>
        /// <param name="formNum">The form id to filter by</param>
        /// <param name="revNum">Optional - The form's revision number. If not provided, revNum will be the form's LastReviseNum</param>
        /// <returns></returns>
        IList<Tuple<ufstring, IList<ufstringref>>> GetTranslationTableByFormIDAndRevision(long formNum, long revNum);

        /// <summary>
        /// Insert a document into the ufattachcontrol table.
        /// </summary>
        /// <param name="attachmentDocTypeNum">The Document Type of the attached document</param>
        /// <param name="itemNum">The ItemNum (passed to DocInfo.FlexID) of the parent Document</param>
        /// <param name="attachmentItemNum">The ItemNum (passed to DocInfo.FlexID) of the attached Document</param>
        /// <param name="attachmentSequenceNumber">The sequence number of the attached Document</param>
        void InsertDocumentAttachmentControl(long attachmentDocTypeNum, long itemNum, long attachmentItemNum, long attachmentSequenceNumber);
        
        /// <summary>
        /// Inserts an entity attachment
        /// </summary>
        /// <param name="attachmentDocTypeNum"></param>
        /// <param name="attachmentItemNum"></param>
        /// <param name="instanceType"></param>
        /// <param name="itemType"></param>
        /// <param name="objectNum"></param>
        /// <param name="seqNum"></param>
        void InsertEntityAttachmentControl(long attachmentDocTypeNum, long attachmentItemNum, long instanceType, long itemType, long objectNum, long seqNum);

        /// <summary>
        /// Gets the user conditions for a formnum and formrevnum
        /// </summary>
        /// <param name="formNum"></param>
        /// <param name="revNum"></param>
        /// <returns></returns>
        DataObjectList<ufusercondition> GetConditions(long formNum, long revNum);

        /// <summary>
        /// Inserts condition records for a given form and revision.
        /// </summary>
        /// <param name="customAction"></param>
        void InsertConditions(IFormCustomAction customAction);

        /// <summary>
        /// Gets the condition options records for a given form and revision.
        /// </summary>
        /// <param name="formnum"></param>
        /// <param name="revnum"></param>
        /// <returns></returns>
        DataObjectList<ufuserconditionoption> GetConditionOptions(long formnum, long revnum);

        /// <summary>
        /// Creates a list of UnityScript references that the UnityForm instantiation should load into the Javascript engine
        /// </summary>
        /// <returns>A list of <see cref="UnityScriptReference"/> key/values</returns>
        IEnumerable<UnityScriptReference> GetUnityFormUnityScripts();

        /// <summary>
        /// Returns all of the existing UnityForms GlobalSettings from teh database merged with their default values
        /// </summary>
        /// <returns>All the current UnityForms GlobalSettings</returns>
        Dictionary<GlobalSetting, GlobalSettingData> GetExistingGlobalSettings();

        /// <summary>
        /// Adds or updates the form revision comment in ufformrevision
        /// </summary>
        /// <param name="formNum">The form number</param>
        /// <param name="formRevNum">The form rev number</param>
        /// <param name="comment">The new comment</param>
        void AddCommentToFormRevision(long formNum, long formRevNum, string comment);

        /// <summary>
        /// Sets the specified attachments archived state to inactive.
        /// This also sets the isinprocess flag to 0.
        /// </summary>
        /// <param name="document">The document with the attachments</param>
        /// <param name="attachedFiles">The attachments to set to inactive</param>
        void SetAttachmentsToInactive(Document document, IEnumerable<AttachedFile> attachedFiles);

        /// <summary>
        /// Set the attachments sequence state
        /// </summary>
        /// <param name="itemNum"></param>
        /// <param name="attachmentTypeId"></param>
        /// <param name="attachmentItemNum"></param>
        /// <param name="attachmentSequenceNumber"></param>
        void SetAttachmentsSequence(long itemNum, long attachmentTypeId, long attachmentItemNum, long attachmentSequenceNumber);

        /// <summary>
        /// Update the attachment information to database based on the form model instance.
        /// </summary>
        /// <param name="form"></param>
        void InsertAttachmentConfiguration(UnityForm form);

        /// <summary>
        /// Insert the attachment keyword mapping information to database
        /// </summary>
        /// <param name="form"></param>
        /// <param name="doc"></param>
        /// <param name="attachedNum"></param>
        void InsertAttachmentKeywordMapping(UnityForm form, AttachmentType doc, long attachedNum);

        /// <summary>
        /// Retrieves all the AttachmentCollections associated with the current document for the given form.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="form"></param>
        /// <param name="itemnum"></param>
        /// <returns></returns>
        /// <see cref="Meldanix.Common.Core.UnityForms.Attachments.AttachmentCollection"/>
        Dictionary<string, AttachmentCollection> GetAttachments(Session session, UnityForm form, long itemnum);

        /// <summary>
        /// Gets the form's custom action headers for the specific revision of the form
        /// </summary>
        /// <param name="formnum">The form number</param>
        /// <param name="revnum">The revision number of the form to query</param>
        /// <returns>An list of customaction objects.</returns>
        /// <see cref="ufcustomaction"/>
        DataObjectList<ufcustomaction> GetCustomActions(long formnum, long revnum);

        /// <summary>
        /// Gets the form's actions within a form's custom action for the specific instance of the form.
        /// </summary>
        /// <param name="formnum">The form num</param>
        /// <param name="revnum">The revision number of the form to query</param>
        /// <returns>An list of action objects.</returns>
        ///  <see cref="ufuseraction"/>
        DataObjectList<ufuseraction> GetActions(long formnum, long revnum);

        /// <summary>
        /// Inserts custom action records for a given form and revision.
        /// </summary>
        /// <param name="customAction"></param>
        void InsertActions(IFormCustomAction customAction);

        /// <summary>
        /// Gets the action options records for a given form and revision.
        /// </summary>
        /// <param name="formnum"></param>
        /// <param name="revnum"></param>
        /// <returns></returns>
        DataObjectList<ufuseractionoption> GetActionOptions(long formnum, long revnum);

        /// <summary>
        /// Inserts custom action records for a given form and revision.
        /// </summary>
        /// <param name="action"></param>
        void InsertActionOptions(IFormAction action);
    }
}
