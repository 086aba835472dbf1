using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// A data context used for OnBase Unity Forms operations.
    /// </summary>
    public interface IUnityFormContext
    {
        // uf.* Query Extensions

        #region GetLatestRevisionByFormStatusAndFormTypes

        /// <summary>
        /// Gets latest form revision including Form Num by Form Status And Form Types.
        /// </summary>
        /// <param name="formStatus">Need to pass value <see cref="FormStatus"/> enumeration</param>
        /// <param name="ufFormTypes">Need to pass value <see cref="UfFormTypes"/> in InClauseList object which converted to IEnumerable.</param>
        /// <returns>IEnumerable<AggregateDataObject></returns>
        IEnumerable<AggregateDataObject> GetLatestRevisionByFormStatusAndFormTypes(long formStatus, InClauseList ufFormTypes);

        #endregion


        #region GetRevisionsByFormNum

        /// <summary>
        /// Gets Revision Information of given form num
        /// </summary>
        /// <param name="formNum">>Need to pass formNum in format of long</param>
        /// <returns>IEnumerable<AggregateDataObject></returns>
        IEnumerable<AggregateDataObject> GetRevisionsByFormNum(long formNum);

        #endregion


        #region GetLatestRevisionByFormStatusAndDataSourceType

        /// <summary>
        /// Gets latest form revision including Form Num by Form Status And DataSource Type.
        /// </summary>
        /// <param name="formStatus">Need to pass value <see cref="FormStatus"/> enumeration</param>
        /// <param name="dataSourceTypes">Need to pass value <see cref="DataSourceTypes"/> in InClauseList object which converted to IEnumerable.</param>
        /// <returns>IEnumerable<AggregateDataObject></returns>
        IEnumerable<AggregateDataObject> GetLatestRevisionByFormStatusAndDataSourceType(long formStatus, InClauseList dataSourceTypes);

        #endregion


        #region GetLatestRevisionByFormStatusAndDataSourceTypeAndFormType

        /// <summary>
        /// Gets latest form revision including Form Num by Form Statuses, Data Source Types and Form Types.
        /// </summary>
        /// <param name="statuses">Need to pass value <see cref="FormStatus"/> enumeration</param>
        /// <param name="dataSourceTypes">Need to pass value <see cref="DataSourceTypes"/> in InClauseList object which converted to IEnumerable.</param>
        /// <param name="formTypes">Need to pass value <see cref="UfFormTypes"/> in InClauseList object which converted to IEnumerable.</param>
        /// <returns>IEnumerable<AggregateDataObject></returns>
        IEnumerable<AggregateDataObject> GetLatestRevisionByFormStatusAndDataSourceTypeAndFormType(
            InClauseList statuses,
            InClauseList dataSourceTypes,
            InClauseList formTypes);

        #endregion


        #region  GetLatestRevisionByFormStatusAndItemTypeAndDataSourceType

        /// <summary>
        /// Gets latest form revision including Form Num by Form Status And ItemTypeId And dataSourceType table values.
        /// </summary>
        /// <param name="formStatus">Need to pass value <see cref="FormStatus"/> enumeration</param>
        /// <param name="itemType">Need to pass default value 1.</param>
        /// <param name="dataSourceTypes">Need to pass value <see cref="DataSourceTypes"/> in InClauseList object which converted to IEnumerable.</param>
        /// <returns>IEnumerable<AggregateDataObject></returns>
        IEnumerable<AggregateDataObject> GetLatestRevisionByFormStatusAndItemTypeAndDataSourceType(
            long formStatus,
            long itemType,
            InClauseList dataSourceTypes);

        #endregion


        #region  GetLatestRevisionByFormStatustAndItemTypeAndDataSourceTypeAndFormType

        /// <summary>
        /// Gets latest form revision including Form Num by Form Statuses, ItemTypeId, Data Source Types and Form Types.
        /// </summary>
        /// <param name="formStatus">Need to pass value <see cref="FormStatus"/> enumeration</param>
        /// <param name="itemType">Need to pass default value 1.</param>
        /// <param name="dataSourceTypes">Need to pass value <see cref="DataSourceTypes"/> in InClauseList object which converted to IEnumerable.</param>
        /// <param name="formTypes">Need to pass value <see cref="UfFormTypes"/> in InClauseList object which converted to IEnumerable.</param>
        /// <returns>IEnumerable<AggregateDataObject></returns>
        IEnumerable<AggregateDataObject> GetLatestRevisionByFormStatustAndItemTypeAndDataSourceTypeAndFormType(
            long formStatus,
            long itemType,
            InClauseList dataSourceTypes,
            InClauseList formTypes);

        #endregion


        #region  GetListOfFormByUserIdAndFormStatus

        /// <summary>
        /// This method checks the list of forms saved by the user if it is WIP or rejected
        /// </summary>
        /// <param name="userId">Need to pass user id in the format of long</param>
        /// <param name="formStatus">Need to pass value <see cref="FormStatus"/> enumeration</param>
        /// <returns>IEnumerable<ufform></returns>
        IEnumerable<ufform> GetListOfFormByUserIdAndFormStatus(long userId, long formStatus);

        #endregion


        #region GetSignatureFieldsByFormNum

        /// <summary>
        /// Get Signature Fields By FormNum and revision.
        /// </summary>
        /// <param name="ufFormNum">need to pass UfFormNum in format long</param>
        /// <param name="formRevNum">need to pass FormRevNum in format long</param>
        /// <returns>IEnumerable<ufsigfields></returns>
        IEnumerable<ufsigfields> GetSignatureFieldsByFormNumAndRevisionNum(long ufFormNum, long formRevNum);

        #endregion


        #region GetSignatureFieldsByFormNum
        /// <summary>
        /// Get Signature Definitions information by Form Num and Form RevisionNum
        /// </summary>
        /// <param name="ufFormNum">need to pass UfFormNum in format long</param>
        /// <param name="formRevNum">need to pass FormRevNum in format long</param>
        /// <returns>IEnumerable<AggregateDataObject></returns>
        IEnumerable<AggregateDataObject> GetSignatureDefinitionByFormNumAndRevisionNum(long ufFormNum, long formRevNum);
        #endregion

        #region GetSignatureDefinitionBySigDefNum

        /// <summary>
        /// Get Signature Definitions information by Signatures Defition Num
        /// </summary>
        /// <param name="sigDefNum">Need to pass signature Def Num</param>        
        /// <returns>IEnumerable signaturedefinition</returns>
        signaturedefinition GetSignatureDefinitionBySigDefNum(long sigDefNum);
        #endregion



        #region GetFieldIDFieldNameByFormNumAndRevisionNum
        /// <summary>
        /// Gets FieldID, Field name for the forms by form num and revision num
        /// </summary>
        /// <param name="ufFormNum">need to pass UfFormNum in format long</param>
        /// <param name="formRevNum">need to pass FormRevNum in format long</param>
        /// <returns>IEnumerable<ufsecurity></returns>
        IEnumerable<ufsecurity> GetAllFieldsSecurityRightByFormNumAndRevisionNum(long ufFormNum, long formRevNum);
        #endregion


        #region GetFieldSecurityRightsByUser
        /// <summary>
        /// Gets security rights of field keys for a user id by form num and revision num
        /// </summary>
        /// <param name="userId">need to pass userId in format long</param>
        /// <param name="ufFormNum">need to pass UfFormNum in format long</param>
        /// <param name="formRevNum">need to pass FormRevNum in format long</param>
        /// <returns>IEnumerable<AggregateDataObject></returns>
        IEnumerable<AggregateDataObject> GetAllFieldsSecurityRightByUserAndFormNumAndRevisionNum(long userId, long ufFormNum, long formRevNum);
        #endregion

         
        #region GetFieldVisualsAndSecurity
        /// <summary>
        /// Gets Field visuals for the forms by form num and revision num
        /// </summary>
        /// <param name="secured">need to pass secured a long value</param>
        /// <param name="ufFormNum">need to pass UfFormNum in format long</param>
        /// <param name="formRevNum">need to pass FormRevNum in format long</param>
        /// <returns>IEnumerable<AggregateDataObject></returns>        
        IEnumerable<AggregateDataObject> GetFieldVisualsAndSecurityBySecuredAndFormNumAndRevisionNum(long secured, long ufFormNum, long formRevNum);
        #endregion


        #region GetFieldVisualsByFormNum
        /// <summary>
        /// Gets Field visuals for the forms by form num and revision num
        /// </summary>
        /// <param name="ufFormNum">need to pass UfFormNum in format long</param>
        /// <param name="formRevNum">need to pass FormRevNum in format long</param>
        /// <returns>IEnumerable<uffieldvisual></returns>        
        IEnumerable<uffieldvisual> GetFieldVisualsByFormNumAndRevisionNum(long ufFormNum, long formRevNum);
        #endregion


        #region GetAttachDocByFormNumAndRevisionNum

        /// <summary>
        /// Gets list of attached documentation doc type info
        /// </summary>
        /// <param name="ufFormNum">Need to pass form number in long format</param>
        /// <param name="formRevNum">Need to pass form Revision number in long format</param>
        /// <returns>IEnumerable ufattachxdoctype</returns>
        IEnumerable<ufattachxdoctype> GetConfiguredAttachedDocumentsByFormNumAndRevisionNum(long ufFormNum, long formRevNum);

        #endregion


        #region GetAttachmentKeywordMappingByFormNumAndRevisionNum

        /// <summary>
        /// Gets list of keyword mapping for attached documents
        /// </summary>
        /// <param name="ufFormNum">Need to pass form number in long format</param>
        /// <param name="formRevNum">Need to pass form Revision number in long format</param>
        /// <returns>IEnumerable ufattachmapping</returns>
        IEnumerable<ufattachmapping> GetAttachmentKeywordMappingByFormNumAndRevisionNum(long ufFormNum, long formRevNum);

        #endregion


        #region GetFormsById

        /// <summary>
        /// Gets the available Forms and their specified form preferences.
        /// </summary>
        /// <param name="ufFormNum">Need to pass form number in long format</param>
        /// <param name="formRevNum">Need to pass form Revision number in long format</param>
        /// <returns>AggregateDataObject</returns>
        AggregateDataObject GetFormsByFormNumAndRevisionNum(long ufFormNum, long formRevNum);

        #endregion


        #region GetFormByFormNum

        /// <summary>
        /// Get form field values by ufForm Num
        /// </summary>
        /// <param name="ufFormNum">Need to pass UfForm number in long format</param>
        /// <returns>ufform</returns>
        ufform GetFormByFormNum(long ufFormNum);

        #endregion



        #region GetFormByFormNumAndFormStatus

        /// <summary>
        /// Gets form by using formnum and status
        /// </summary>
        /// <param name="ufFormNum">Need to pass UfForm number in long format</param>
        /// <param name="formStatus">Need to pass value <see cref="FormStatus"/> enumeration</param>
        /// <returns>ufform</returns>
        ufform GetFormByFormNumAndFormStatus(long ufFormNum, long formStatus);

        #endregion


        #region GetDataSourceTypeByFormIdsAndFormStatus

        /// <summary>
        /// Get Data Source Type By Form Ids And Form Status
        /// </summary>
        /// <param name="formIds">Need to pass FormIds in format of InClauseList</param>
        /// <param name="formStatus">Need to pass value <see cref="FormStatus"/> enumeration</param>
        /// <returns>ufform</returns>
        ufform GetDataSourceTypeByFormIdsAndFormStatus(
            InClauseList formIds,
            long formStatus);

        #endregion


        #region GetFormTypeByFormIds

        /// <summary>
        /// get formtype using formid
        /// </summary>
        /// <param name="formIds">Need to pass list of UfFormIds in InClauseList object </param>
        /// <returns>ufform</returns>
        ufform GetFormTypeByFormIds(InClauseList formIds);

        /// <summary>
        /// get formtype using formid
        /// </summary>
        /// <param name="formNum">Need to pass required form Num </param>
        /// <returns>ufform</returns>
        ufform GetFormTypeAndDataSourceTypeByFormId(long formNum);
        #endregion


        #region GetAllDataSourceTypeByFormIdsAndFormStatus

        /// <summary>
        /// Get Data Source Type By Form Ids And Form Status And Form Types  
        /// </summary>
        /// <param name="formIds">Need to pass FormIds in format of InClauseList</param>
        /// <param name="formStatus">Need to pass value <see cref="FormStatus"/> enumeration</param>
        /// <returns>IEnumerable<ufform></returns>
        IEnumerable<ufform> GetAllDataSourceTypeByFormIdsAndFormStatus(
            InClauseList formIds,
            long formStatus);

        #endregion


        #region GetItemTypeIdByFormNum

        /// <summary>
        /// Gets Item Type Id by Form Number
        /// </summary>
        /// <param name="formNum">Need to pass formNum whose ItemTypeId need to retrieve</param>
        /// <returns>ufform</returns>
        ufform GetItemTypeIdForFormTemplateByFormNum(long formNum);

        /// <summary>
        /// Gets Item Type Id by Form Number
        /// </summary>
        /// <param name="formNum">Need to pass formNum whose ItemTypeId need to retrieve</param>
        /// <returns>ufform</returns>
        ufform GetItemTypeIdAndDataSourceTypeForFormTemplateByFormNum(long formNum);

        #endregion


        #region GetRevisionNumberForForm

        /// <summary>
        /// Gets revision number for the saved form by given revision number.
        /// </summary>
        /// <param name="ufFormNum">Need to pass UfForm number in long format</param>
        /// <param name="formStatus">Need to pass value <see cref="FormStatus"/> enumeration</param>
        /// <returns>didata (AggregateDataObject)</returns>
        AggregateDataObject GetLatestRevisionOfFormByFormNumAndFormStatus(long ufFormNum, long formStatus);

        #endregion


        #region GetAllFormFields

        /// <summary>
        /// Gets all the form fields for the given form number and revision number irrespective of field source.
        /// </summary>
        /// <param name="ufFormNum">Need to pass UfForm number in long format</param>
        /// <param name="formRevNum">Need to pass form Revision number in long format</param>
        /// <returns>didata (AggregateDataObject)</returns>
        IEnumerable<AggregateDataObject> GetAllFormFieldsByFormNumAndRevisionNum(long ufFormNum, long formRevNum);

        #endregion


        #region GetFormFieldsByFieldSource

        /// <summary>
        /// Gets  form fields by field source.
        /// </summary>
        /// <param name="ufFormNum">Need to pass UfForm number in long format</param>
        /// <param name="formRevNum">Need to pass form Revision number in long format</param>
        /// <param name="fieldSource">Need to pass fieldSource in long format</param>
        /// <returns>IEnumerable<uffield></returns>
        IEnumerable<uffield> GetFormFieldsByFormNumAndRevisionNumAndFieldSource(long ufFormNum, long formRevNum, long fieldSource);

        #endregion


        #region GetFormFieldByFieldKey
        /// <summary>
        /// Gets form field info
        /// </summary>
        /// <param name="ufFormNum">need to pass UfFormNum in format long</param>
        /// <param name="formRevNum">need to pass FormRevNum in format long</param>
        /// <param name="fieldKey">need to pass fieldKey in string</param>
        /// <returns>uffield</returns>
        uffield GetFormFieldByFormNumAndRevisionNumAndFieldKey(long ufFormNum, long formRevNum, string fieldKey);
        #endregion



        #region GetFormFieldsByFormNumAndFieldKey
        /// <summary>
        /// Gets form field info having same FieldKey on different revisions
        /// </summary>
        /// <param name="ufFormNum">need to pass UfFormNum in format long</param>
        /// <param name="fieldKey">need to pass fieldKey in string</param>
        /// <returns>IEnumerable<uffield></returns>
        IEnumerable<uffield> GetFormFieldsByFormNumAndFieldKey(long ufFormNum, string fieldKey);
        #endregion

        #region GetUnityFormActionByFormNum
        /// <summary>
        /// Gets form actions associated with given form num
        /// </summary>
        /// <param name="ufFormNum">need to pass UfFormNum in format long</param>
        /// <param name="formRevNum">need to pass FormRevNum in format long</param>
        /// <returns>IEnumerable<ufaction></returns>
        IEnumerable<ufaction> GetFormActionsByFormNumAndRevisionNum(long ufFormNum, long formRevNum);
        #endregion

        #region GetFieldsForReverseLookupByFormNumAndRevision

        /// <summary>
        /// Gets field configured for ReverseLookup out of Unity Script field and Keyword configured for ReverseLookup
        /// </summary>
        /// <param name="formNum">Need to pass Form Number in long Format</param>
        /// <param name="revNum">Need to pass Revision Number in long Format</param>
        /// <returns>IEnumerable<ufactionlookup></returns>
        IEnumerable<ufactionlookup> GetFieldsForReverseLookupByFormNumAndRevision(long formNum, long revNum);

        #endregion

        #region GetValuesInAllDatasetsForForm


        /// <summary>
        /// Get all values configured in datasets
        /// </summary>
        /// <param name="formNum">Need to pass Form Number of form</param>
        /// <param name="formRevNum">Need to pass Revision Number of form</param>
        /// <returns>Aggregate Data object</returns>
        IEnumerable<AggregateDataObject> GetValuesInAllDatasetsForForm(long formNum, long formRevNum);

        #endregion

        #region GetKeywordsUsingExternalDatasetFilter
        /// <summary>
        /// Get Keywords using given Dataset
        /// </summary>
        /// <param name="documentTypeID">Need to pass DocumentTypeID in long format</param>
        /// <returns>IEnumerable<keyworddataset> datasource</returns>
        IEnumerable<keyworddataset> GetKeywordsUsingExternalDatasetFilter(long documentTypeID);
        #endregion


        #region GetLegacyWorkItems

        /// <summary>
        /// Gets the legacy work items for given document and status
        /// </summary>
        /// <param name="documentID">Need to pass documdnt id</param>
        /// <param name="status">Need to pass status</param>
        IEnumerable<itemlc> GetLegacyWorkItems(long documentID, long status);

        #endregion

        /// <summary>
        /// Gets the legacy work items for given document and status
        /// </summary>
        /// <param name="contentID">Content num for document</param>
        /// <param name="contentType">Content type of document always should be document</param>
        IEnumerable<workitemlc> GetGenericWorkItemsByUniqueContentNum(long contentID, long contentType);

        /// <summary>
        /// Gets workitems which are not matching with Content Num but matching with Class Num
        /// </summary>
        /// <param name="contentID">Content id for content Num</param>
        /// <param name="contentClassNum">Content class number</param>
        /// <param name="contentType">Content type</param>
        IEnumerable<workitemlc> GetGenericWorkItemsByContentNumAndClass(
            long contentID,
            long contentClassNum,
            long contentType);

        #region GetUfFormInstanceById

        /// <summary>
        /// Gets UNITY form instance row by item number, instance type and item type
        /// </summary>
        /// <param name="itemNum">Document item number</param>
        /// <param name="instanceType">Instance type is #[G_INSTANCE_DOCUMENT] or #[G_INSTANCE_FOLDER] or #[G_INSTANCE_TABFIELDS]</param>
        /// <param name="itemType">Item type is #[G_IT_DOCUMENT] or #[G_IT_FOLDER]</param>
        /// <param name="objectNum">Content id of Document</param>
        /// <returns>ufforminstance</returns>
        ufforminstance GetUfFormInstanceById(long itemNum, long instanceType, long itemType, long objectNum);

        #endregion

        #region InsertUfFormInstance

        /// <summary>
        /// Inserts form instance
        /// </summary>
        /// <param name="formInstanceItem">uf form instance with required parameters set</param>
        /// <returns>return True if insertion is successful otherwise false</returns>
        bool InsertUfFormInstance(ufforminstance formInstanceItem);

        #endregion 
        #region InsertUfLog
        /// <summary>
        /// Inserts log entry
        /// </summary>
        /// <param name="logEntry">Uf log entry with required parameters set</param>
        /// <returns>True if insertion is successfull; else false</returns>
        bool InsertUfLog(uflog logEntry);

        #endregion

        #region GetFormInstanceById

        /// <summary>
        /// Gets the form instance using the document ID
        /// </summary>
        /// <param name="itemNum">Located in aggregate data object of DidData</param>
        /// <returns>IEnumberable of UfForminstance</returns>
        ufforminstance GetFormInstanceByDocumentID(long itemNum);

        /// <summary>
        /// Gets the form instance using the folder ID
        /// </summary>
        /// <param name="objectNum">Located in aggregate data object of DidData</param>
        /// <param name="instanceType"> Constant Value (G_INSTANCE_DOCUMENT, G_INSTANCE_FOLDER, G_INSTANCE_TABFIELDS)
        ///                             (0, 1, 2)</param>
        /// <param name="itemType"> Constant Value (G_IT_DOCUMENT, G_IT_FOLDER)
        ///                         (1, 11) </param>
        /// <returns>IEnumberable of UfForminstance</returns>
        ufforminstance GetFormInstanceByEntityID(long objectNum, long instanceType, long itemType); //G_INSTANCE_DOCUMENT, G_IT_DOCUMENT (0,1)

        #endregion

        #region GetFormInstanceAndTemplateHeader

        /// <summary>
        /// Get Form Instance and template Header information by document ID
        /// </summary>
        /// <param name="itemNum">Location in aggregate data object of DidData</param>
        /// <returns>IEnumberable of UfForminstance and template header individual information</returns>
        AggregateDataObject GetFormInstanceAndTemplateHeaderByDocumentID(long itemNum);
        /// <summary>
        /// Get Form Instance and template Header information by folder ID
        /// </summary>
        /// <param name="objectNum">Location in aggregate data object of DidData</param>
        /// <param name="dataSourceType">Constant value (G_DST_DIRECT_2_FORM, G_DST_DIRECT_2_GETDOC, G_DST_INDIRECT,
        ///                                             G_DST_READONLY, G_DST_V_R_INDIRECT) (0 to 4).
        ///                              NOTE: Only G_DST_DIRECT_2_FORM, G_DST_DIRECT_2_GETDOC are validated </param>
        /// <param name="itemTypeNum">Constant value (G_IT_DOCUMENT, G_IT_FOLDER) (1, 11)</param>
        /// <returns>IEnumberable of Item Number in ufForminstance and item type in template header</returns>        
        AggregateDataObject GetFormInstanceAndTemplateHeaderByEntityID(long objectNum, long dataSourceType, long itemTypeNum);   //G_DST_DIRECT_2_FORM, G_IT_DOCUMENT (0 to 1)

        #endregion

        #region InsertActions

        /// <summary>
        /// Inserts a list of form actions into the database
        /// </summary>
        /// <param name="actions">Actions with required parameters</param>
        /// <returns bool>True if all actions are successfully inserted; else false</returns>
        bool InsertActions(IEnumerable<ufaction> actions);


        /// <summary>
        /// Generates legacy key out of LegacyType and LegacyRecNum. This one is overloaded method with key identifiers'
        /// </summary>
        /// <param name="legacyKeys">Need to pass valid key identifier</param>
        /// <returns>Generated Legacy key in long format.</returns>
        long GenerateLegacyKey(LegacyKeys legacyKeys);

        #endregion

        #region InsertReverseLookupFields

        /// <summary>
        /// Inserts a list of Reverse Look Up Fields
        /// </summary>
        /// <param name="reverseLookupFields">Reverse Look Up Fields</param>
        /// <returns bool>True if reverse Lookup Fields are successfully inserted; else false</returns>
        bool InsertReverseLookupFields(IEnumerable<ufactionlookup> reverseLookupFields);

        #endregion

        #region GetDatasetInformation

        /// <summary>
        /// Retrieves all available datasets
        /// </summary>
        /// <returns>Retrieves data from uf tables</returns>
        IEnumerable<ufdataset> GetAvailableCustomDatasets();
        #endregion
        #region GetValuesFromAvailableUfDatasetID

        /// <summary>
        /// Get values from UfDataSetValues based on the Uf DataSet inputs.
        /// </summary>
        /// <param name="dataSetNum">dataSetNum from dataSet tables' output</param>
        /// <returns>selected output is assigned to datasource</returns>
        IEnumerable<ufdatasetvalues> GetValuesFromAvailableUfDatasetID(long dataSetNum);

        #endregion
        #region InsertUfDataSetRow

        /// <summary>
        /// Add a row into uf dataset
        /// </summary>
        /// <param name="ud">Takes UfDataSetRecord which holds all attribute for inserting into database</param>
        /// <returns>Insert action indicator returns true on successful insert operation</returns>
        bool InsertUfDataSetRow(ufdataset ud);
        #endregion
        #region InsertDataSetValues
        /// <summary>
        /// Insert data set values
        /// </summary>
        /// <param name="dataSetValuesToInsert">ufdatasetvalues to insert</param>
        /// <returns>bool</returns>
        bool InsertDataSetValues(IEnumerable<ufdatasetvalues> dataSetValuesToInsert);
        #endregion

        #region UpdateFormStatus

        /// <summary>
        /// Updates the form status value
        /// </summary>
        /// <param name="formStatus">Need to pass value <see cref="FormStatus"/> enumeration</param>
        /// <param name="ufFormNum">this is uf form number</param>
        /// <returns>number of rows updated</returns>
        long UpdateFormStatus(long formStatus, long ufFormNum);

        #endregion

        #region UpdateFormFlagsByFormNum

        /// <summary>
        /// Updates set flag value
        /// </summary>
        /// <param name="flags">this is Set flag value</param>
        /// <param name="ufFormNum">this is uf form number</param>
        /// <returns>number of rows updated</returns>
        long UpdateFormFlagsByFormNum(long flags, long ufFormNum);

        #endregion


        #region GetUnityFormActionByActionNum
        /// <summary>
        /// Gets the form action with the given action num
        /// </summary>
        /// <param name="ufActionNum">need to pass UfActionNum in format long</param>
        /// <returns>ufaction</returns>
        ufaction GetUnityFormActionByActionNum(long ufActionNum);
        #endregion
        #region GetDataSourceTypeByFormIdsAndFormStatus

        /// <summary>
        /// Get Keyword Form Fields By FormNum And RevisionNum And FieldSource
        /// </summary>
        /// <param name="ufFormNum">Need to pass UfForm number in long format</param>
        /// <param name="formRevNum">Need to pass form Revision number in long format</param>
        /// <param name="fieldSource">Need to pass fieldSource in long format</param>
        /// <returns>IEnumerable<uffield></returns>
        IEnumerable<uffield> GetKeywordFormFieldsByFormNumAndRevisionNumAndFieldSource(
            long ufFormNum,
            long formRevNum,
            long fieldSource);

        #endregion
        #region GetFileTypeByItemNumAndDocRevisionNum

        /// <summary>
        /// Gets the file type id for the document.
        /// </summary>
        /// <param name="itemNum">Need to pass ItemNum</param>
        /// <param name="docRevNum">Need to pass revision number</param>
        /// <returns>The file type number.</returns>
        itemdatapage GetFileTypeByItemNumAndDocRevisionNum(long itemNum, long docRevNum);

        #endregion

        #region GetMaxRevisionNumOfFormByFormNum

        /// <summary>
        /// Gets the Max revision number of the form by FormNum.
        /// </summary>
        /// <param name="formNum">Need to pass Form number</param>
        /// <returns>Revision Number</returns>
        long GetMaxRevisionNumByFormNum(long formNum);

        #endregion

        #region FieldApplications

        /// <summary>
        /// Gets the field applications of the given form.
        /// </summary>
        /// <param name="formNum">Need to pass Form number</param>
        IEnumerable<long> GetFieldApplicationsByFormNum(long formNum);

        /// <summary>
        /// Deletes the field applications of the given form.
        /// </summary>
        /// <param name="formNum">Need to pass Form number</param>
        /// <returns>number of rows deleted</returns>
        long DeleteFieldApplicationsByFormNum(long formNum);

        #endregion

        #region FormTemplate

        /// <summary>
        /// Generates a new legacy key.
        /// </summary>
        /// <returns>Generated Legacy key in long format.</returns>
        long GenerateLegacyKey();

        /// <summary>
        /// Inserts a form row
        /// </summary>
        /// <param name="ufForm">ufform with required parameters set</param>
        /// <returns>True if insertion is successful; else false</returns>
        bool InsertUFForm(ufform ufForm);

        /// <summary>
        /// Inserts a form revision row
        /// </summary>
        /// <param name="ufFormRev">ufformrev with required parameters set</param>
        /// <returns>True if insertion is successful; else false</returns>
        bool InsertUFFormRev(ufformrev ufFormRev);

        /// <summary>
        /// Updates a form row
        /// </summary>
        /// <param name="ufForm">ufform with updated values</param>
        /// <returns>number of rows updated</returns>
        long UpdateUFForm(ufform ufForm);

        /// <summary>
        /// Inserts field visuals
        /// </summary>
        /// <param name="ufFieldVisuals">field visuals to insert</param>
        /// <returns>True if insertion is successful; else false</returns>
        bool InsertUFFieldVisuals(IEnumerable<uffieldvisual> ufFieldVisuals);

        /// <summary>
        /// Inserts field security rows
        /// </summary>
        /// <param name="ufSecurity">field security rows to insert</param>
        /// <returns>True if insertion is successful; else false</returns>
        bool InsertUFSecurity(IEnumerable<ufsecurity> ufSecurity);

        /// <summary>
        /// Inserts a form field
        /// </summary>
        /// <param name="ufField">uffield with required parameters set</param>
        /// <returns>True if insertion is successful; else false</returns>
        bool InsertUFField(uffield ufField);

        /// <summary>
        /// Inserts a form field expression
        /// </summary>
        /// <param name="ufFieldExp">uffieldexp with required parameters set</param>
        /// <returns>True if insertion is successful; else false</returns>
        bool InsertUFFieldExp(uffieldexp ufFieldExp);

        /// <summary>
        /// Inserts a list of form fields
        /// </summary>
        /// <param name="ufFields">form fields to insert</param>
        /// <returns>True if insertion is successful; else false</returns>
        bool InsertUFFieldList(IEnumerable<uffield> ufFields);

        /// <summary>
        /// Starts a <see cref="DatabaseTransaction" />.
        /// </summary>
        DatabaseTransaction ObtainDatabaseTransaction();

        #endregion

        #region Datasets

        /// <summary>
        /// Deletes the values of the given dataset
        /// </summary>
        /// <param name="datasetNum">dataset number</param>
        /// <returns>number of rows deleted</returns>
        long DeleteExistingDatasetValues(long datasetNum);

        /// <summary>
        /// Inserts dataset values
        /// </summary>
        /// <param name="datasetvalues">dataset values to insert</param>
        /// <returns>True if insertion is successful; else false</returns>
        bool InsertDatasetValues(IEnumerable<ufdatasetvalues> datasetvalues);

        /// <summary>
        /// Updates the name of the given dataset
        /// </summary>
        /// <param name="datasetName">new dataset name</param>
        /// <param name="datasetNum">dataset number</param>
        /// <returns>number of rows updated</returns>
        long UpdateExistingDatasetName(string datasetName, long datasetNum);

        #endregion

        #region FormGroups

        /// <summary>
        /// Gets the user groups assigned to the given form
        /// </summary>
        /// <param name="formNum">Need to pass Form number</param>
        IEnumerable<ufformxusergroup> GetFormGroups(long formNum);

        /// <summary>
        /// Deletes the given form
        /// </summary>
        /// <param name="formNum">Need to pass Form number</param>
        /// <returns>number of rows deleted</returns>
        long DeleteForm(long formNum);

        /// <summary>
        /// Inserts user group assignments of forms
        /// </summary>
        /// <param name="formxusergroups">assignments to insert</param>
        /// <returns>True if insertion is successful; else false</returns>
        bool InsertUnityFormUserGroup(IEnumerable<ufformxusergroup> formxusergroups);

        #endregion

        #region Revisions

        /// <summary>
        /// Gets saved templates that are not published by form status and data source types
        /// </summary>
        /// <param name="formSataus">Need to pass value <see cref="FormStatus"/> enumeration</param>
        /// <param name="dataSourceTypes">data source types in InClauseList object</param>
        IEnumerable<ufform> GetSavedUnpublishedTemplates(long formSataus, InClauseList dataSourceTypes);

        /// <summary>
        /// Gets saved templates that are not published by form statuses, data source types and form types
        /// </summary>
        /// <param name="statuses">form statuses in InClauseList object</param>
        /// <param name="dataSourceTypes">data source types in InClauseList object</param>
        /// <param name="formTypes">form types in InClauseList object</param>
        IEnumerable<ufform> GetSavedUnpublishedTemplates(InClauseList statuses, InClauseList dataSourceTypes, InClauseList formTypes);

        /// <summary>
        /// Gets the form revision row
        /// </summary>
        /// <param name="ufFormNum">Need to pass UfForm number in long format</param>
        /// <param name="maxSavedRevNum">revision number</param>
        ufformrev GetFormRevision(long ufFormNum, long maxSavedRevNum);

        /// <summary>
        /// Gets the max revision number of the form, if any
        /// </summary>
        /// <param name="formNum">Need to pass Form number</param>
        long? GetMaxRevisionNum(long formNum);

        #endregion

        #region Translations

        /// <summary>
        /// Gets the translation table of a form for a language
        /// </summary>
        /// <param name="formId">form id</param>
        /// <param name="languageId">language id</param>
        IEnumerable<AggregateDataObject> GetTranslationTableByFormAndLanguage(long formId, long languageId);

        /// <summary>
        /// Gets the translation table of a form revision for a language
        /// </summary>
        /// <param name="formId">form id</param>
        /// <param name="revisionNum">revision number</param>
        /// <param name="languageId">language id</param>
        IEnumerable<AggregateDataObject> GetTranslationTableByFormRevisionAndLanguage(long formId, long revisionNum, long languageId);

        /// <summary>
        /// Gets the translation table of a form up to a revision for a language
        /// </summary>
        /// <param name="formId">form id</param>
        /// <param name="maxRevNum">max revision number</param>
        /// <param name="languageId">language id</param>
        IEnumerable<AggregateDataObject> GetTranslationTableByFormRevisionSetAndLanguage(long formId, long maxRevNum, long languageId);

        /// <summary>
        /// Gets the revisions of a form translated into a language
        /// </summary>
        /// <param name="formId">form id</param>
        /// <param name="languageId">language id</param>
        IEnumerable<uflocale> GetRevisionsForFormAndLanguage(long formId, long languageId);

        /// <summary>
        /// Deletes a string by id
        /// </summary>
        /// <param name="ufStringNum">string number</param>
        /// <returns>number of rows deleted</returns>
        long DeleteUFStringById(long ufStringNum);

        /// <summary>
        /// Inserts a locale row
        /// </summary>
        /// <param name="ufLocale">uflocale with required parameters set</param>
        bool InsertUFLocale(uflocale ufLocale);

        /// <summary>
        /// Inserts a string reference row
        /// </summary>
        /// <param name="ufStringRef">ufstringref with required parameters set</param>
        bool InsertUFStringRef(ufstringref ufStringRef);

        /// <summary>
        /// Inserts a string row
        /// </summary>
        /// <param name="ufString">ufstring with required parameters set</param>
        bool InsertUFString(ufstring ufString);

        /// <summary>
        /// Updates string references by field key
        /// </summary>
        /// <param name="ufStringRef">string reference with new values</param>
        /// <param name="originalStringId">original string id</param>
        long UpdateStringRefsWithUfFieldKey(ufstringref ufStringRef, long originalStringId);

        /// <summary>
        /// Updates string references by attachment num
        /// </summary>
        /// <param name="ufStringRef">string reference with new values</param>
        /// <param name="originalStringId">original string id</param>
        long UpdateStringRefsWithUfAttachdNum(ufstringref ufStringRef, long originalStringId);

        /// <summary>
        /// Updates string references by user action option num
        /// </summary>
        /// <param name="ufStringRef">string reference with new values</param>
        /// <param name="originalStringId">original string id</param>
        long UpdateStringRefsWithUfUserActOptNum(ufstringref ufStringRef, long originalStringId);

        #endregion

        #region Settings

        /// <summary>
        /// Inserts a settings row
        /// </summary>
        /// <param name="ufSettings">ufsettings with required parameters set</param>
        bool InsertSettings(ufsettings ufSettings);

        /// <summary>
        /// Updates a setting value
        /// </summary>
        /// <param name="settingsValue">new value</param>
        /// <param name="settingID">setting id</param>
        long UpdateSettings(string settingsValue, long settingID);

        /// <summary>
        /// Gets the given global settings
        /// </summary>
        /// <param name="settings">settings in InClauseList object</param>
        IEnumerable<ufsettings> GetSpecificGlobalSettings(InClauseList settings);

        /// <summary>
        /// Updates the translation settings of a template
        /// </summary>
        /// <param name="setFlags">flags</param>
        /// <param name="primaryLocale">primary locale</param>
        /// <param name="primaryLocaleName">primary locale name</param>
        /// <param name="templateId">template id</param>
        long UpdateTranslationSettings(long setFlags, long primaryLocale, string primaryLocaleName, long templateId);

        #endregion

        #region FormInformation

        /// <summary>
        /// Gets created and modified information of form revisions
        /// </summary>
        /// <param name="formNum">Need to pass Form number</param>
        /// <param name="revisionNum">revision numbers in InClauseList object</param>
        IEnumerable<AggregateDataObject> GetCreatedAndModifiedInformation(long formNum, InClauseList revisionNum);

        /// <summary>
        /// Gets the number of instances of the form
        /// </summary>
        /// <param name="formNum">Need to pass Form number</param>
        long GetFormInstanceCount(long formNum);

        /// <summary>
        /// Gets the number of integrations of the form
        /// </summary>
        /// <param name="formNum">Need to pass Form number</param>
        long GetFormIntegrationsCount(long formNum);

        /// <summary>
        /// Gets the user groups the form is restricted to
        /// </summary>
        /// <param name="formNum">Need to pass Form number</param>
        IEnumerable<usergroup> GetRestrictedUserGroupsName(long formNum);

        /// <summary>
        /// Gets the current time of the data source
        /// </summary>
        DateTimeOffset GetDataSourceTime();

        /// <summary>
        /// Gets the translated languages of a form revision for the given locales
        /// </summary>
        /// <param name="formNum">Need to pass Form number</param>
        /// <param name="revNum">revision number</param>
        /// <param name="localeIDs">locale ids</param>
        IEnumerable<uflocale> GetTranslatedLanguagesForFormList(long formNum, long revNum, IEnumerable<long> localeIDs);

        /// <summary>
        /// Gets the translated strings of a form revision for the given locales
        /// </summary>
        /// <param name="formNum">Need to pass Form number</param>
        /// <param name="revNum">revision number</param>
        /// <param name="localeIDs">locale ids</param>
        IEnumerable<AggregateDataObject> GetTranslatedStringsForFormLocaleList(long formNum, long revNum, IEnumerable<long> localeIDs);

        /// <summary>
        /// Gets the translated attachment strings of a form revision for the given locales
        /// </summary>
        /// <param name="formNum">Need to pass Form number</param>
        /// <param name="formRevNum">revision number</param>
        /// <param name="localeIDs">locale ids</param>
        /// <param name="attachmentType">attachment type</param>
        IEnumerable<AggregateDataObject> GetTranslatedAttachmentStringsForFormLocaleList(long formNum, long formRevNum, IEnumerable<long> localeIDs, long attachmentType);

        /// <summary>
        /// Gets the translated locales of a form revision
        /// </summary>
        /// <param name="formNum">Need to pass Form number</param>
        /// <param name="revNum">revision number</param>
        IEnumerable<uflocale> GetTranslatedLocalesForRevisionList(long formNum, long revNum);

        /// <summary>
        /// Gets the translation table of a form revision
        /// </summary>
        /// <param name="formNum">Need to pass Form number</param>
        /// <param name="revNum">revision number</param>
        IEnumerable<AggregateDataObject> GetTranslationTableByFormIDAndRevisionList(long formNum, long revNum);

        #endregion

        #region Attachments

        /// <summary>
        /// Inserts a form attachment row
        /// </summary>
        /// <param name="ufFormXAttach">ufformxattach with required parameters set</param>
        bool InsertUFFormXAttach(ufformxattach ufFormXAttach);

        /// <summary>
        /// Sets an attachment to inactive
        /// </summary>
        /// <param name="itemNum">item number</param>
        /// <param name="ufAttachDocTypeNum">attachment doc type number</param>
        /// <param name="ufAttachmentItemNum">attachment item number</param>
        long SetAttachmentToInactive(long itemNum, long ufAttachDocTypeNum, long ufAttachmentItemNum);

        /// <summary>
        /// Updates an attachment to inactive
        /// </summary>
        /// <param name="itemNum">item number</param>
        /// <param name="ufAttachDocTypeNum">attachment doc type number</param>
        /// <param name="ufAttachmentItemNum">attachment item number</param>
        long UpdateAttachmentToInactive(long itemNum, long ufAttachDocTypeNum, long ufAttachmentItemNum);

        /// <summary>
        /// Gets form attachment rows without flags
        /// </summary>
        /// <param name="IDs">ids</param>
        IEnumerable<ufformxattach> GetRowsWithNullFlagsufformxattach(IEnumerable<long> IDs);

        /// <summary>
        /// Updates the sequence of an attachment
        /// </summary>
        /// <param name="itemNum">item number</param>
        /// <param name="attachmentTypeId">attachment type id</param>
        /// <param name="attachmentItemNum">attachment item number</param>
        /// <param name="attachmentSequenceNumber">sequence number</param>
        long UpdateAttachmentSequence(long itemNum, long attachmentTypeId, long attachmentItemNum, long attachmentSequenceNumber);

        /// <summary>
        /// Inserts an attachment doc type row
        /// </summary>
        /// <param name="ufAttachXDocType">ufattachxdoctype with required parameters set</param>
        bool InsertUFAttachXDocType(ufattachxdoctype ufAttachXDocType);

        /// <summary>
        /// Inserts attachment keyword mappings
        /// </summary>
        /// <param name="ufAttachMappings">mappings to insert</param>
        bool InsertUFAttachMappings(IEnumerable<ufattachmapping> ufAttachMappings);

        /// <summary>
        /// Gets the active attachments of an instance
        /// </summary>
        /// <param name="itemnum">item number</param>
        /// <param name="document">document</param>
        IEnumerable<AggregateDataObject> GetActiveAttachmentsByInstance(long itemnum, long document);

        #endregion

        #region Conditions

        /// <summary>
        /// Gets user conditions of a form revision
        /// </summary>
        /// <param name="formNum">Need to pass Form number</param>
        /// <param name="revNum">revision number</param>
        IEnumerable<ufusercondition> GetUfConditionsByFormNumAndRevNum(long formNum, long revNum);

        /// <summary>
        /// Inserts a user condition
        /// </summary>
        /// <param name="ufUserCondition">ufusercondition with required parameters set</param>
        bool InsertUfUserCondition(ufusercondition ufUserCondition);

        /// <summary>
        /// Inserts a user condition option
        /// </summary>
        /// <param name="ufUserConditionOption">ufuserconditionoption with required parameters set</param>
        bool InsertConditionOptions(ufuserconditionoption ufUserConditionOption);

        /// <summary>
        /// Gets user condition options of a form revision
        /// </summary>
        /// <param name="formNum">Need to pass Form number</param>
        /// <param name="revNum">revision number</param>
        IEnumerable<ufuserconditionoption> GetConditionOptionsByFormNumAndRevNum(long formNum, long revNum);

        #endregion

        #region Miscellaneous

        /// <summary>
        /// Gets the Unity Scripts available to forms
        /// </summary>
        IEnumerable<unityscriptedoper> GetUnityFormUnityScripts();

        /// <summary>
        /// Gets all settings
        /// </summary>
        IEnumerable<ufsettings> GetUfSettings();

        /// <summary>
        /// Gets a form revision row
        /// </summary>
        /// <param name="formNum">Need to pass Form number</param>
        /// <param name="revNum">revision number</param>
        ufformrev GetUfFormRevByFormNumRevNum(long formNum, long revNum);

        /// <summary>
        /// Updates the comment of a form revision
        /// </summary>
        /// <param name="comment">comment</param>
        /// <param name="formNum">Need to pass Form number</param>
        /// <param name="formRevNum">revision number</param>
        long UpdateUfFormRevCommentByByFormNumRevNum(string comment, long formNum, long formRevNum);

        #endregion

        #region Actions

        /// <summary>
        /// Gets custom actions of a form revision
        /// </summary>
        /// <param name="formnum">form number</param>
        /// <param name="revnum">revision number</param>
        IEnumerable<ufcustomaction> GetCustomActions(long formnum, long revnum);

        /// <summary>
        /// Inserts a custom action
        /// </summary>
        /// <param name="ufCustomeAction">ufcustomaction with required parameters set</param>
        bool InsertUfcustomAction(ufcustomaction ufCustomeAction);

        /// <summary>
        /// Gets user actions of a form revision
        /// </summary>
        /// <param name="formnum">form number</param>
        /// <param name="revnum">revision number</param>
        IEnumerable<ufuseraction> GetActions(long formnum, long revnum);

        /// <summary>
        /// Inserts a user action
        /// </summary>
        /// <param name="ufUserAction">ufuseraction with required parameters set</param>
        bool InsertActionUfUserAction(ufuseraction ufUserAction);

        /// <summary>
        /// Gets user action options of a form revision
        /// </summary>
        /// <param name="formnum">form number</param>
        /// <param name="revnum">revision number</param>
        IEnumerable<ufuseractionoption> GetActionOptions(long formnum, long revnum);

        /// <summary>
        /// Inserts a user action option
        /// </summary>
        /// <param name="ufUserActionOpstion">ufuseractionoption with required parameters set</param>
        bool InsertUfUserActionOption(ufuseractionoption ufUserActionOpstion);

        #endregion
    }
}
