using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Events
{
	/// <summary>
	/// Represents a list of <see cref="WorkflowEvent"/> objects.
	/// </summary>
	internal class WorkflowEventList : DataObjectList<WorkflowEvent>
	{
		/// <summary>
		/// Constructor for the <see cref="WorkflowEventList"/> class. Instantiates an empty list object.
		/// </summary>
		public WorkflowEventList() { }

		/// <summary>
		/// Constructor for the <see cref="WorkflowEventList"/> class. Initializes the enumeration with the specified collection.
		/// </summary>
		/// <param name="enumerator">The collection used to initialize the enumeration.</param>
		public WorkflowEventList(IEnumerable<WorkflowEvent> enumerator) : base(enumerator.ToList())
		{
			// The list is built from a materialized copy, so a null collection fails in ToList
			// before this line, and later changes to the source sequence are not seen.
			Guard.DoNotVerify(enumerator);
		}

		/// <summary>
		/// Creates a new instance of the <see cref="WorkflowEventList"/> class and copies the elements of the specified List to the new list.
		/// </summary>
		/// <param name="list">List of <see cref="WorkflowEvent"/> objects.</param>
		public WorkflowEventList(List<WorkflowEvent> list) : base(list)
		{
			// This overload passes the list itself to the base, skipping the extra copy made by
			// the enumerable overload.
			Guard.DoNotVerify(list);
		}
	}
}
