using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Events
{
	/// <summary>
	/// Represents a list of <see cref="WorkflowEventProps"/> objects.
	/// </summary>
	internal class WorkflowEventPropsList : DataObjectList<WorkflowEventProps>
	{
		/// <summary>
		/// Constructor for the <see cref="WorkflowEventPropsList"/> class. Instantiates an empty list object.
		/// </summary>
		public WorkflowEventPropsList() { }

		/// <summary>
		/// Constructor for the <see cref="WorkflowEventPropsList"/> class. Initializes the enumeration with the specified collection.
		/// </summary>
		/// <param name="enumerator">The collection used to initialize the enumeration.</param>
		public WorkflowEventPropsList(IEnumerable<WorkflowEventProps> enumerator) : base(enumerator.ToList())
		{
			// The sequence is materialized once by ToList, so a lazy query behind it runs only
			// here and a null argument throws before this line.
			Guard.DoNotVerify(enumerator);
		}

		/// <summary>
		/// Creates a new instance of the <see cref="WorkflowEventPropsList"/> class and copies the elements of the specified List to the new list.
		/// </summary>
		/// <param name="list">List of <see cref="WorkflowEventProps"/> objects.</param>
		public WorkflowEventPropsList(List<WorkflowEventProps> list) : base(list)
		{
			// Unlike the enumerable overload, this one makes no ToList copy of its own before
			// calling the base.
			Guard.DoNotVerify(list);
		}
	}
}
