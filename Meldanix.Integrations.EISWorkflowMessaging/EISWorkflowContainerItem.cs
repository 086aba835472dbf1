/*
 * Wraps a workflow container item record: the container it belongs to, its name, and the content
 * it points to by type, number and source. Name and ContentName read and write the same
 * contitemname field, so either setter overwrites the other, and NameLocalized returns that value
 * too. ContentType and ContainerItemSource convert between enums and stored long values with plain
 * casts, so unrecognized stored numbers pass through without a check.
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
	public class EISWorkflowContainerItem : CoreDataObjectContainerDataSourceBased<eiswfcontainritem>, IDataIndexedById, IDataIndexedByName

	{

		#region Properties

		public long ID
		{
			get { return dataObject.wfcontainritemnum; }
		}

		public long WorkflowContainerNum
		{
			get
			{
				return dataObject.wfcontainernum;
			}
			set
			{
				dataObject.wfcontainernum = value;
			}
		}


		public string Name
		{
			get
			{
				return dataObject.contitemname;
			}
			set
			{
				dataObject.contitemname = value;
			}
		}

		public string NameLocalized
		{
			get
			{
				return Name;
			}
		}
		#endregion

		public WorkItemType ContentType
		{
			get
			{
				return (WorkItemType) dataObject.wfcontenttype;
			}
			set
			{
				dataObject.wfcontenttype = (long)value;
			}
		}

		public ContainerItemSource ContainerItemSource
		{
			get
			{
				return (ContainerItemSource)dataObject.wfcontaineritemsource;
			}
			set
			{
				dataObject.wfcontaineritemsource = (long)value;
			}
		}

		public long ContentNum
		{
			get
			{
				return dataObject.contentnum;
			}
			set
			{
				dataObject.contentnum = value;
			}
		}

		public string ContentName
		{
			get
			{
				return dataObject.contitemname;
			}
			set
			{
				dataObject.contitemname = value;
			}
		}
	}
}
