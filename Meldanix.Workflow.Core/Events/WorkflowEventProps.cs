using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using System;

namespace Meldanix.Workflow.Core.Events
{
	/// <summary>
	/// Represents workflow event properties.
	/// </summary>
	internal class WorkflowEventProps : CoreDataObjectContainerDataSourceBased<wfeventprops>, IDataIndexedById
	{
		/// <summary>
		/// Constructor for the <see cref="WorkflowEventProps"/> class.
		/// </summary>
		/// <remarks>
		/// This parameterless constructor is to be used only by Meldanix.Data.
		/// It must be present to support existing database object getters and setters.
		/// </remarks>
		[Obsolete("The parameterless constructor is to be used only by Meldanix.Data", error: true)]
		public WorkflowEventProps() { }

		/// <summary>
		/// Constructor for the <see cref="WorkflowEventProps"/> class.
		/// </summary>
		public WorkflowEventProps(wfeventprops dataObject)
		{
			// A null row is rejected here, so every property below can read the data object
			// without its own null check.
			Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
			// The properties read this object on each access rather than copying values, so edits
			// to the row show through.
			this.dataObject = dataObject;
		}

		#region IDataIndexedById Implementation

		/// <summary>
		/// Gets the number of the workflow event.
		/// </summary>
		public long ID => this.dataObject.wfeventnum;
		#endregion

		/// <summary>
		/// Gets the event property name.
		/// </summary>
		public string EventPropertyName => this.dataObject.propertyname;

		/// <summary>
		/// Gets the workflow property name.
		/// </summary>
		public string WorkflowPropertyName => this.dataObject.propertyvalue;
	}
}
