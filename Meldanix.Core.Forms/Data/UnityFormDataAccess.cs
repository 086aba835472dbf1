using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Configuration;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Impersonation;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Configuration.ChangeRecorder;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Forms;
using System.Data.Common;

namespace Meldanix.Core.Forms.Data
{
	/// <summary>
	/// Data access for Core Forms templates, fields, security, workflow queues and form instances.
	/// </summary>
	public partial class UnityFormDataAccess : DataAccessBase, IUnityFormDataAccess
	{
		#region Member Variables
		private DatabaseContext _databaseContext;
		#endregion

		#region GetAvailableForms
		/// <summary>
		/// This query is built once per instance and reused by GetFieldsForReverseLookups. It takes
		/// two values in this order: form number, then revision number.
		/// </summary>
		private IQuery GetFieldsForReverseLookupByFormNumAndRevisionQuery =
		   Select.From<ufactionlookup>()
			   .InnerJoin<ufaction>().On.Column(ufaction.Columns.UFACTIONNUM).Equals.Column(ufactionlookup.Columns.UFACTIONNUM)
			   .Where.Column(ufaction.Columns.UFFORMNUM).Equals.Value.And.Column(ufaction.Columns.FORMREVNUM).Equals.Value
		   .EndQuery;
		#endregion

		#region Constructors
		/// <summary>
		/// Public Constructor
		/// </summary>
		/// <param name="datasource">The database to use</param>
		public UnityFormDataAccess(string datasource)
			: base(datasource)
		{
			// The context is built from the same datasource string that the base class receives,
			// so both talk to one database.
			_databaseContext = new DatabaseContext(datasource);
		}
		#endregion

		#region GetAvailableForms
		/// <summary>
		/// Gets available forms that are of the specified form types
		/// </summary>
		/// <param name="formTypes">types of forms we want to limit to</param>
		/// <returns></returns>
		public IList<Tuple<ufform, ufformrev>> GetAvailableForms(params FormType[] formTypes)
		{
			// Form types are cast to int for the IN clause. Each returned row holds both the form
			// and its latest revision.
			IEnumerable<AggregateDataObject> results = GetLatestRevisionOfAvailableFormsQuery.ExecuteList(NewDataOperation(), new InClauseList(formTypes.Cast<int>()));

			List<Tuple<ufform, ufformrev>> tupleList = new List<Tuple<ufform, ufformrev>>();
			foreach (AggregateDataObject ado in results)
			{
				// Pairs are kept in the order the query returns them.
				var tuple = new Tuple<ufform, ufformrev>(ado.GetDataObject<ufform>(), ado.GetDataObject<ufformrev>());
				tupleList.Add(tuple);
			}

			return tupleList;
		}

		/// <summary>
		/// Gets all form revisions of a given template
		/// </summary>
		/// <param name="formNum">The form ID to limit by</param>
		/// <returns></returns>
		public IList<Tuple<ufformrev, useraccount>> GetRevisionsOfSpecificTemplate(long formNum)
		{
			IEnumerable<AggregateDataObject> results = GetRevisionsOfSpecificTemplateQuery.ExecuteList(NewDataOperation(), formNum);

			List<Tuple<ufformrev, useraccount>> tupleList = new List<Tuple<ufformrev, useraccount>>();
			foreach (AggregateDataObject ado in results)
			{
				// Each revision is paired with the user account row joined to it in the same
				// result.
				var tuple = new Tuple<ufformrev, useraccount>(ado.GetDataObject<ufformrev>(), ado.GetDataObject<useraccount>());
				tupleList.Add(tuple);
			}

			return tupleList;
		}

		/// <summary>
		/// Gets available forms that are of the specified DataSourceType
		/// </summary>
		/// <param name="dataSourceTypes">Collection of different dataSourceTypes we want to limit to</param>
		/// <returns>List of FormTemplateData items</returns>
		public IList<FormTemplateData> GetAvailableFormsForDataSourceType(params DataSourceType[] dataSourceTypes)
		{
			// Data source types are cast to int for the IN clause. Each row becomes one
			// FormTemplateData of form plus latest revision.
			IEnumerable<AggregateDataObject> result = GetLatestRevisionOfAvailableFormsWithDataSourceTypeQuery.ExecuteList(NewDataOperation(), new InClauseList(dataSourceTypes.Cast<int>()));

			return result.Select(ado => new FormTemplateData(ado.GetDataObject<ufform>(), ado.GetDataObject<ufformrev>())).ToList();
		}

		/// <summary>
		/// Returns all available forms for a specific DataSourceType and of the given statuses.
		/// </summary>
		/// <param name="dataSourceTypes">Collection of different dataSourceTypes we want to limit to</param>
		/// <param name="formTypes">Form types we want to limit to</param>
		/// <param name="statuses">Statuses we want to limit to</param>
		/// <returns>List of FormTemplateData items</returns>
		public IList<FormTemplateData> GetFormsForFormType(IEnumerable<DataSourceType> dataSourceTypes, IEnumerable<FormType> formTypes, params FormStatus[] statuses)
		{
			// Arguments are bound in the order the query expects: statuses first, then data source
			// types, then form types. This is not the order of this method's own parameters.
			IEnumerable<AggregateDataObject> result = GetLatestRevisionOfFormsWithDataSourceTypeAndFormTypeQuery.ExecuteList(NewDataOperation(), new InClauseList(statuses.Cast<int>()), new InClauseList(dataSourceTypes.Cast<int>()), new InClauseList(formTypes.Cast<int>()));

			return result.Select(ado => new FormTemplateData(ado.GetDataObject<ufform>(), ado.GetDataObject<ufformrev>())).ToList();
		}

		/// <summary>
		/// Gets available forms that are of the specified DataSourceType and for the given item type
		/// </summary>
		/// <param name="itemTypeID"></param>
		/// <param name="dataSourceTypes">Collection of different dataSourceTypes we want to limit to</param>
		/// <returns>List of FormTemplateData items</returns>
		public IList<FormTemplateData> GetFormsForDataSourceTypeAndItemType(long itemTypeID, params DataSourceType[] dataSourceTypes)
		{
			// The item type ID is bound before the data source list, matching the query's
			// placeholder order.
			IEnumerable<AggregateDataObject> result = GetLatestRevisionOfAvailableFormsWithDataSourceTypeAndItemTypeQuery.ExecuteList(NewDataOperation(), itemTypeID, new InClauseList(dataSourceTypes.Cast<int>()));

			return result.Select(ado => new FormTemplateData(ado.GetDataObject<ufform>(), ado.GetDataObject<ufformrev>())).ToList();
		}

		/// <summary>
		/// Gets available forms that are of the specified DataSourceType and for the given item type
		/// </summary>
		/// <param name="itemTypeID"></param>
		/// <param name="dataSourceTypes">Collection of different dataSourceTypes we want to limit to</param>
		/// <param name="formTypes">Form types we want to limit to</param>
		/// <returns></returns>
		public IList<FormTemplateData> GetFormsForDataSourceTypeAndItemTypeAndFormType(long itemTypeID, IEnumerable<DataSourceType> dataSourceTypes, IEnumerable<FormType> formTypes)
		{
			// Binding order is item type, then data source types, then form types.
			IEnumerable<AggregateDataObject> result = GetLatestRevisionOfAvailableFormsWithDataSourceTypeAndItemTypeAndFormTypeQuery.ExecuteList(NewDataOperation(), itemTypeID, new InClauseList(dataSourceTypes.Cast<int>()), new InClauseList(formTypes.Cast<int>()));

			return result.Select(ado => new FormTemplateData(ado.GetDataObject<ufform>(), ado.GetDataObject<ufformrev>())).ToList();
		}
		#endregion

		#region Form Security
		#region Restricted Forms

		/// <summary>
		/// Returns a list of FormIDs that the user has access to
		/// </summary>
		/// <param name="userid"></param>
		/// <returns></returns>
		public HashSet<long> GetRestrictedTemplatesByUserID(long userid)
		{
			var result = GetListofFormsUserhasAccessToQuery.ExecuteList(NewDataOperation(), (object)userid);
			// Several rows can name the same form, and the HashSet collapses them to one ID each.
			return new HashSet<long>(result.Select(ado => ado.GetDataObject<ufform>().ufformnum));
		}
		#endregion

		#region Signature FormFields

		/// <summary>
		/// Returns a list of field tuples that a form has marked as signed fields
		/// </summary>
		/// <param name="ufformnum"></param>
		/// <param name="formrevnum"></param>
		/// <returns></returns>
		public IList<ufsigfields> GetSignatureFieldsByForm(long ufformnum, long formrevnum)
		{
			// This shares its query with GetSignatureFields. Only the declared return type
			// differs.
			return GetSignedFieldsByRevisionQuery.ExecuteList<ufsigfields>(NewDataOperation(), ufformnum, formrevnum);
		}

		public IEnumerable<AggregateDataObject> GetSignatureDefinitions(long ufformnum, long formrevnum)
		{
			return GetSignatureDefinitionQuery.ExecuteList(NewDataOperation(), ufformnum, formrevnum);
		}

		public signaturedefinition GetSignatureDefinition(long definitionId)
		{
			return GetSignatureDefinitionByIdQuery.Execute<signaturedefinition>(NewDataOperation(), definitionId);
		}

		/// <summary>
		/// Returns a list of all ufsigfields perform calling this method
		/// </summary>
		/// <param name="ufformnum"></param>
		/// <param name="formrevnum"></param>
		/// <returns></returns>
		public DataObjectList<ufsigfields> GetSignatureFields(long ufformnum, long formrevnum)
		{
			return GetSignedFieldsByRevisionQuery.ExecuteList<ufsigfields>(NewDataOperation(), ufformnum, formrevnum);
		}
		#endregion

		/// <summary>
		/// Returns a list of all security rules performed by calling this method
		/// </summary>
		/// <param name="formnum"></param>
		/// <param name="revnum"></param>
		/// <returns></returns>
		public DataObjectList<ufsecurity> GetFormSecurityFormIDandFormRev(long formnum, long revnum)
		{
			return GetAllFieldsSecurityRightByFormIDandFormRevQuery.ExecuteList<ufsecurity>(NewDataOperation(), formnum, revnum);
		}

		/// <summary>
		/// Performs a query like GetAllFieldsDetailsSecurityRight except that it only pulls the rows that exist when the userID is set to the one given
		/// </summary>
		/// <param name="userID"></param>
		/// <param name="formnum"></param>
		/// <param name="formrevnum"></param>
		/// <returns>AggregateDataObject</returns>
		public IEnumerable<AggregateDataObject> GetSecurityEntriesByFormAndUser(long userID, long formnum, long formrevnum)
		{
			// The user ID is bound first, ahead of form and revision.
			return GetAllFieldsSecurityByFormAndUserQuery.ExecuteList(NewDataOperation(), userID, formnum, formrevnum);
		}

		/// <summary>
		/// Gets all the form security objects with the field visuals for a specified form revision
		/// </summary>
		/// <returns></returns>
		public IList<Tuple<uffieldvisual, ufsecurity>> GetFormSecurity(long formnum, long revnum)
		{
			IList<Tuple<uffieldvisual, ufsecurity>> securityVisuals = new List<Tuple<uffieldvisual, ufsecurity>>();
			// The leading 1L is a fixed argument that comes ahead of the form and revision
			// numbers. The order must match the query's placeholders.
			IEnumerable<AggregateDataObject> results = GetVisualAndSecurityQuery.ExecuteList(NewDataOperation(), 1L, formnum, revnum);
			foreach (AggregateDataObject ado in results)
			{
				uffieldvisual visual = ado.GetDataObject<uffieldvisual>();
				ufsecurity securityOvverride = ado.GetDataObject<ufsecurity>();

				Tuple<uffieldvisual, ufsecurity> tuple = new Tuple<uffieldvisual, ufsecurity>(visual, securityOvverride);
				securityVisuals.Add(tuple);
			}

			return securityVisuals;
		}

		/// <summary>
		/// Gets all field visuals for a form
		/// </summary>
		/// <param name="formnum"></param>
		/// <param name="revnum"></param>
		/// <returns></returns>
		public DataObjectList<uffieldvisual> GetFieldVisuals(long formnum, long revnum)
		{
			return GetFieldVisualsByFormQuery.ExecuteList<uffieldvisual>(NewDataOperation(), formnum, revnum);
		}

		#endregion

		#region Attached Document

		/// <summary>
		/// Gets all the document types configured for a form revision
		/// </summary>
		/// <param name="formnum"></param>
		/// <param name="revnum"></param>
		/// <returns></returns>
		public DataObjectList<ufattachxdoctype> GetConfiguredAttachedDocuments(long formnum, long revnum)
		{
			return GetConfiguredAttachedDocumentsByFormQuery.ExecuteList<ufattachxdoctype>(NewDataOperation(), formnum, revnum);
		}

		/// <summary>
		/// Gets all keyword mappings for a attachment
		/// </summary>
		public DataObjectList<ufattachmapping> GetMappedAttachmentKeywords(long formnum, long revnum)
		{
			return GetAttachmentKeywordMappingByFormQuery.ExecuteList<ufattachmapping>(NewDataOperation(), formnum, revnum);
		}
		#endregion

		#region Forms

		/// <summary>
		/// Gets a specific ufform and ufformrev by ufform number and ufformrev number
		/// </summary>
		/// <param name="formnum"></param>
		/// <param name="revnum"></param>
		/// <returns>Tuple<ufform, ufformrev></returns>
		public Tuple<ufform, ufformrev> GetFormRevision(long formnum, long revnum)
		{
			// The result is used without a null check, so a form/revision pair that returns no row
			// throws NullReferenceException here.
			AggregateDataObject result = GetFormByFormIDandFormRevQuery.Execute(NewDataOperation(), formnum, revnum);

			var tuple = new Tuple<ufform, ufformrev>(result.GetDataObject<ufform>(), result.GetDataObject<ufformrev>());

			return tuple;
		}

		/// <summary>
		/// Gets a form by the ufformnum
		/// </summary>
		/// <param name="formnum">The ufformnum of the form to retrieve</param>
		/// <param name="includeInactive">Determines if inactive forms are to be included (default false)</param>
		/// <returns>Returns the queried ufform (or null if not found)</returns>
		public ufform GetForm(long formnum, bool includeInactive = false)
		{
			if (includeInactive)
			{
				return GetFormByFormIDQuery.Execute<ufform>(NewDataOperation(), formnum);
			}
			return GetActiveFormByFormIDQuery.Execute<ufform>(NewDataOperation(), formnum);
		}

		/// <summary>
		/// Gets the data source type for a form
		/// </summary>
		/// <param name="formID">The form to retrieve the data source type for</param>
		/// <returns>Returns the data source type for the form</returns>
		public DataSourceType GetDataSourceType(long formID)
		{
			// The single ID is wrapped in a one-item IN list so the multi-form query can be
			// reused. If no form comes back, reading dstype throws.
			return (DataSourceType)GetDataSourceTypesByFormIDsQuery.Execute<ufform>(NewDataOperation(), new InClauseList(new List<long>() { formID })).dstype;
		}

		/// <summary>
		/// Gets the form type for a given form all while ignoring status (needed for some license checks)
		/// </summary>
		/// <param name="formID">The form to retrieve the form type for</param>
		/// <returns>Returns the form type for an inactive form</returns>
		public FormType GetFormTypeForLicenseCheck(long formID)
		{
			// This mirrors GetDataSourceType but uses the query that ignores status, so inactive
			// forms still resolve. A missing form throws on the dereference.
			return (FormType)GetFormTypeByFormIDsIgnoreStatusQuery.Execute<ufform>(NewDataOperation(), new InClauseList(new List<long>() { formID })).ufformtype;
		}

		/// <summary>
		/// Given a template id, returns its form type and data source type
		/// </summary>
		/// <param name="templateID">The form template id to get the form type and data source type for</param>
		/// <returns>Returns a tuple containing the form type and data source type for the given form template id</returns>
		public (FormType, DataSourceType) GetFormTypeAndDataSourceType(long templateID)
		{
			ufform form = GetFormTypeAndDataSourceTypeByFormIDQuery.Execute<ufform>(NewDataOperation(), templateID);
			// A missing template is reported as InvalidOperationException rather than returned as
			// a default pair of enum values.
			if (form == null)
			{
				throw new System.InvalidOperationException($"Form template with ID '{templateID}' could not be found.");
			}
			return ((FormType)form.ufformtype, (DataSourceType)form.dstype);
		}

		public Dictionary<long, ufform> GetFormIDsAndDataSourceTypes(IEnumerable<long> formIDs)
		{
			// ToDictionary throws ArgumentException if the query returns two rows with the same
			// ufformnum. It also throws if formIDs contains a repeated ID and that repeat yields
			// two rows.
			return GetDataSourceTypesByFormIDsQuery.ExecuteList<ufform>(NewDataOperation(), new InClauseList(formIDs)).ToDictionary(form => form.ufformnum);
		}

		/// <summary>
		/// Gets the item type ID for a given form template ID
		/// </summary>
		/// <param name="templateId">Form Template ID</param>
		/// <returns>Item Type ID</returns>
		public long GetTemplateObjectTypeID(long templateId)
		{
			// 0 is returned when no template row exists, so callers cannot tell "not found" apart
			// from a form whose itemtypenum is 0.
			long returnVal = 0;
			ufform record = GetItemTypeIDForFormTemplateQuery.Execute<ufform>(NewDataOperation(), templateId);
			if (record != null)
			{
				returnVal = record.itemtypenum;
			}
			return returnVal;
		}

		/// <summary>
		/// Gets the item type ID for a given form template ID
		/// </summary>
		/// <param name="templateId">Form Template ID</param>
		/// <returns>Item Type ID</returns>
		public ufform GetTemplateObjectTypeIDAndDataSourceType(long templateId)
		{
			return GetItemTypeIDAndDataSourceTypeForFormTemplateQuery.Execute<ufform>(NewDataOperation(), templateId);
		}

		/// <summary>
		/// Gets the latest revision of a form
		/// </summary>
		/// <param name="formnum"></param>
		/// <returns></returns>
		public FormTemplateData GetLatestFormRevision(long formnum)
		{
			// Null is returned when the form has no revision row, instead of throwing.
			FormTemplateData tuple = null;
			AggregateDataObject result = GetLatestRevisionOfFormQuery.Execute(NewDataOperation(), formnum);
			if (result != null)
			{
				tuple = new FormTemplateData(result.GetDataObject<ufform>(), result.GetDataObject<ufformrev>());
			}
			return tuple;
		}
		#endregion

		#region Form Fields

		/// <summary>
		/// Returns the list of all form fields based on formID and revision
		/// </summary>
		/// <param name="formnum"></param>
		/// <param name="revnum"></param>
		/// <returns></returns>
		public IEnumerable<AggregateDataObject> GetFormFieldsByFormIDandFormRev(long formnum, long revnum)
		{
			return GetAllFormFieldsQuery.ExecuteList(NewDataOperation(), formnum, revnum);
		}

		/// <summary>
		/// Returns the list of all Application Enabler form fields based on formID and revision
		/// </summary>
		/// <param name="formnum"></param>
		/// <param name="revnum"></param>
		/// <returns></returns>
		public DataObjectList<uffield> GetApplicationEnablerFormFieldsByFormIDandFormRev(long formnum, long revnum)
		{
			// The literal 2 is passed as a third query value after form and revision, narrowing
			// the field list.
			return GetApplicationEnblerFormFieldsQuery.ExecuteList<uffield>(NewDataOperation(), formnum, revnum, 2);
		}

		/// <summary>
		/// Returns a form field for a specific fieldId
		/// </summary>
		/// <param name="formnum"></param>
		/// <param name="revnum"></param>
		/// <param name="fieldid"></param>
		/// <returns></returns>
		public uffield GetFormField(long formnum, long revnum, string fieldid)
		{
			// The field ID is matched as a string alongside form and revision.
			return GetFormFieldQuery.Execute<uffield>(NewDataOperation(), formnum, revnum, fieldid);
		}

		/// <summary>
		/// Returns a form fields for a specific form and fieldId
		/// </summary>
		/// <param name="formnum"></param>
		/// <param name="fieldid"></param>
		/// <returns></returns>
		public IEnumerable<uffield> GetFormFieldsByKey(long formnum, string fieldid)
		{
			// No revision is given, so every revision's field with this key can be returned.
			return GetFormFieldByKeyQuery.ExecuteList<uffield>(NewDataOperation(), formnum, fieldid);
		}
		#endregion

		#region Form Actions

		/// <summary>
		/// Returns all Functionalities for a specific formnum and formrev number
		/// </summary>
		/// <param name="formnum"></param>
		/// <param name="revnum"></param>
		/// <returns></returns>
		public DataObjectList<ufaction> GetFormActionsByFormIDandFormRev(long formnum, long revnum)
		{
			return GetAllFormActionsQuery.ExecuteList<ufaction>(NewDataOperation(), formnum, revnum);
		}

		/// <summary>
		/// The list of reverse lookup keyword mappings for a specific formnum and formrev
		/// </summary>
		/// <param name="formnum"></param>
		/// <param name="revnum"></param>
		/// <returns></returns>
		public IEnumerable<ufactionlookup> GetFieldsForReverseLookups(long formnum, long revnum)
		{
			// The join to ufaction exists only to filter by form and revision. Just the
			// ufactionlookup part of each row is kept.
			var result = GetFieldsForReverseLookupByFormNumAndRevisionQuery.ExecuteList(NewDataOperation(), formnum, revnum);
			List<ufactionlookup> keywordMappings = new List<ufactionlookup>();
			foreach (AggregateDataObject ado in result)
			{
				keywordMappings.Add(ado.GetDataObject<ufactionlookup>());
			}
			return keywordMappings;
		}

		#endregion

		#region Datasets

		/// <summary>
		/// Gets the datasets for a form
		/// </summary>
		/// <param name="formnum"></param>
		/// <param name="formrevnum"></param>
		/// <returns></returns>
		public IEnumerable<AggregateDataObject> GetDatasetValuesByForm(long formnum, long formrevnum)
		{
			return GetValuesInAllDatasetsForFormQuery.ExecuteList(NewDataOperation(), formnum, formrevnum);
		}

		/// <summary>
		/// Gets keywords using the external filter for a specific Document Type
		/// </summary>
		/// <param name="documentTypeID"></param>
		public IList<long> GetKeywordsUsingExternalDatasetFilter(long documentTypeID)
		{
			// Order follows the query rows.
			List<long> ExternalKeywordsUsedInFilter = new List<long>();
			foreach (AggregateDataObject ado in GetKeywordsUsingExternalDatasetFilterQuery.ExecuteList(NewDataOperation(), documentTypeID))
			{
				keyworddataset kds = ado.GetDataObject<keyworddataset>();
				// Only datasets flagged to allow external data sources are reported. A keyword
				// type is added once per qualifying row, so it may repeat.
				if (kds.flags.IsFlagSet(KeywordDataSetFlags.AllowExternalDataSources))
				{
					ExternalKeywordsUsedInFilter.Add(kds.keytypenum);
				}
			}
			return ExternalKeywordsUsedInFilter;
		}
		#endregion

		#region Work Item Management
		private DataObjectList<itemlc> GetLegacyWorkItemInLifecycleCollection(long documentID)
		{
			// The second query value is always 0L.
			return _getLegacyWorkItemsQuery.ExecuteList<itemlc>(NewDataOperation(), documentID, 0L);
		}

		private DataObjectList<workitemlc> GetWorkItemInLifecycleCollection(long contentid, long classid, WorkItemType contenttype)
		{
			DataOperation db = NewDataOperation();
			return _getGenericWorkItemsByUniqueContentNumQuery.ExecuteList<workitemlc>(db, contentid, (long)contenttype);
		}

		#region Documentation

		/// <summary>
		/// Get the Work Queue identifiers associated with the given identifier
		/// </summary>
		/// <param name="identifier"></param>
		/// <returns></returns>
		public IList<long> GetWorkflowQueuesForForm(DataSourceIdentifier identifier)
		{
			List<long> result = new List<long>();
			// An empty identifier is rejected before any query is run.
			if (identifier == DataSourceIdentifier.Empty)
			{
				throw new ArgumentException("Invalid form datasource to check queues.");
			}
			DataObjectList<workitemlc> wiCollection = null;
			DataObjectList<itemlc> itemWiCollection = null;
			// Only the three identifier kinds below are handled. Any other kind passes the empty
			// check and falls through with both collections null, so the result is an empty list.
			if (identifier is EntityItemDataSourceIdentifier)
			{
				EntityItemDataSourceIdentifier entityIdentifier = (EntityItemDataSourceIdentifier)identifier;
				// Entity items always go through the content-number-and-class query. The entity
				// type ID fills the class slot and the literal 5L is passed as the content type.
				wiCollection = _getGenericWorkItemsByContentNumAndClassQuery.ExecuteList<workitemlc>(NewDataOperation(), entityIdentifier.ID, entityIdentifier.EntityTypeID, 5L);
			}
			else if (identifier is DocumentDataSourceIdentifier)
			{
				// For documents both sources are read: generic work items with the fixed content
				// type 1L, and the legacy item lifecycle rows.
				wiCollection = _getGenericWorkItemsByUniqueContentNumQuery.ExecuteList<workitemlc>(NewDataOperation(), identifier.ID, 1L);
				itemWiCollection = GetLegacyWorkItemInLifecycleCollection(identifier.ID);
			}
			else if (identifier is WorkItemDataSourceIdentifier)
			{
				WorkItemDataSourceIdentifier workItemDataSourceIdentifier = (WorkItemDataSourceIdentifier)identifier;
				// Legacy lifecycle rows are read only for core documents, whatever the content
				// type.
				if (workItemDataSourceIdentifier.IsCoreDocument)
				{
					itemWiCollection = GetLegacyWorkItemInLifecycleCollection(workItemDataSourceIdentifier.ID);
				}
				// The generic query is skipped only for a Document content type that is not a core
				// document. Such an identifier reads nothing and returns an empty list.
				if (workItemDataSourceIdentifier.ContentType != WorkItemType.Document || workItemDataSourceIdentifier.IsCoreDocument)
				{
					// Some identifiers need the class ID to pick out one work item uniquely. For
					// those, the class-aware query is used instead of the unique-content one.
					if (workItemDataSourceIdentifier.UniqueWorkItemIDRequiresClassID)
					{
						wiCollection = _getGenericWorkItemsByContentNumAndClassQuery.ExecuteList<workitemlc>(NewDataOperation(), workItemDataSourceIdentifier.ID, workItemDataSourceIdentifier.ClassID, (long)workItemDataSourceIdentifier.ContentType);
					}
					else
					{
						wiCollection = _getGenericWorkItemsByUniqueContentNumQuery.ExecuteList<workitemlc>(NewDataOperation(), identifier.ID, (long)workItemDataSourceIdentifier.ContentType);
					}
				}
			}
			// Legacy queue numbers are added before generic ones. Duplicates are kept, so a queue
			// found in both sources appears twice.
			if (itemWiCollection != null)
			{
				foreach (itemlc record in itemWiCollection)
				{
					result.Add(record.statenum);
				}
			}
			if (wiCollection != null)
			{
				foreach (workitemlc record2 in wiCollection)
				{
					result.Add(record2.statenum);
				}
			}
			return result;
		}

		#endregion

		#endregion

		#region Form Instance
		public void InsertDocumentFormInstance(long itemnum, long formnum, long formrevnum, string lang)
		{
			// A zero document ID is rejected before the insert. The entity variant below has no
			// such check.
			if (itemnum == 0)
			{
				throw new ArgumentException("Zero is an invalid value for Document ID");
			}
			// Document instances record 0 for instance type, item type and object number, and
			// carry the language.
			InsertFormInstanceRecordCore(itemnum, formnum, formrevnum, 0L, 0L, 0L, lang);
		}
		public void InsertEntityFormInstance(long objectnum, long formnum, long formrevnum, long instanceType, long itemType)
		{
			// Entity instances store 0 as the item number and the object number in its own slot.
			// The language is always null.
			InsertFormInstanceRecordCore(0L, formnum, formrevnum, instanceType, itemType, objectnum, null);
		}

		public void InsertAgendaFormInstance(long itemnum, long formnum, long formrevnum)
		{
			if (itemnum == 0)
			{
				throw new ArgumentException("Zero is an invalid value for Document ID");
			}
			// Agenda instances use the fixed item type value 3L and no language. They require a
			// nonzero item number, like documents.
			InsertFormInstanceRecordCore(itemnum, formnum, formrevnum, 0L, 3L, 0L, null);
		}
		#endregion
	}
}
