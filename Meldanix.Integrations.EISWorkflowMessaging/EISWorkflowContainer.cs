/*
 * Wraps a workflow container record so it can appear as a WC_EISWORKFLOWCONTAINER work item with a
 * localized name. Name and NameLocalized both resolve to WFContName, so setting WFContName changes
 * all three. WFContainerItemID and WFContainerCurrentItemTypeID write through to the record.
 * CurrentItem is a plain in-memory property with no link to those fields.
 */
using Meldanix;
using Meldanix.Core;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.Integrations.Server;
using FenteLor;
using Meldanix.Workflow;


namespace Meldanix.Integrations.EISWorkflowMessaging
{
	public class EISWorkflowContainer : CoreDataObjectContainerDataSourceBased<eiswfcontainer>, IDataIndexedById, IWorkItemTypeClass, INameLocalized

	{

		#region Properties
		/// <summary>
		/// Empty method, needed because WorkflowTreeControl expects an IconID property.
		/// No icon supported for this element yet 
		/// </summary>
		public long IconID
		{
			get
			{
				return 0; ;
			}
		}


		public long ID
		{
			get 
			{ 
				return dataObject.wfcontainernum; 
			}
		}

		public WorkItemType WorkItemType
		{
			get
			{
				return WorkItemType.WC_EISWORKFLOWCONTAINER;
			}
		}

		public EISWorkflowContainerItem CurrentItem
		{
			get;set;
		}

		public long WFContainerItemID
		{
			get
			{
				return dataObject.wfcontainritemnum;;
			}
			set
			{
				dataObject.wfcontainritemnum = value;
			}
		}

		public long WFContainerCurrentItemTypeID
		{
			get
			{
				return dataObject.contitemtypenum;
			}
			set
			{
				dataObject.contitemtypenum = value;
			}
		}

		public string WFContName
		{
			get
			{
				return dataObject.contname;
			}
			set
			{
				dataObject.contname = value;
			}
		}

		public string Name
		{
			get 
			{
				return this.WFContName;
			}
		}

		public string NameLocalized
		{
			get
			{
				return this.Name;
			}
		}
		#endregion

		/// <summary>
		/// Set the container ID
		/// </summary>
		internal void SetID(long containerID)
		{
			// Writes the key straight into the record, and ID reads it back from this same field.
			dataObject.wfcontainernum = containerID;
		}

	}

}
