using Meldanix.Core;
using FenteLor;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// Deleted Item
    /// </summary>
    internal class WFDeletedItem : WFCoreDataObjectContainer<wfdeleted>, IWFDeletedItem
    {
		/// <summary>
		/// Constructor for a Workflow Deleted Item.
		/// </summary>		
		public WFDeletedItem( string dataSourceName, wfdeleted dataObject ) : base( dataSourceName, dataObject )
        {
			// These checks repeat the ones in the base constructor, which has already run by the
			// time they are reached.
			Guard.StringIsNotNullOrWhitespace( dataSourceName, "dataSourceName" );
			Guard.VerifyArgumentNotNull( dataObject, "dataObject" );
		}

		#region Properties

		/// <summary>
		/// The ID of the deleted workitem
		/// </summary>
		public long ID { get => dataObject.wfitemid; }

		/// <summary>
		/// The Name of the deleted workitem
		/// </summary>
		public string Name { get => dataObject.wfitemname; }

		/// <summary>
		/// The Deleted WorkItem type
		/// </summary>
		public WFDeletedItemType ItemType { get => (WFDeletedItemType)dataObject.wfitemtype; }

		#endregion
    }
}
