using System;
using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Workflow.WAM
{
	/// <summary>
	/// An object representing an approval audit log entry.
	/// </summary>
	public interface IApprovalLogEntry
	{
		/// <summary>
		/// The event name description.
		/// </summary>
		string EventNameDisplayText { get; }
		/// <summary>
		/// The message description.
		/// </summary>
		string MessageDisplayText { get; }
		/// <summary>
		/// Date all this approval audit log entry was logged.
		/// </summary>
		DateTime DateTime { get; }
		/// <summary>
		/// The user identifier of the user logging the combined process event.
		/// </summary>
		long UserID { get; }
		/// <summary>
		/// The object identifier of the object.
		/// </summary>
		long ContentID { get; }
		/// <summary>
		/// The sub action ID.
		/// </summary>
		long SubAction { get; }
		/// <summary>
		/// The process id.
		/// </summary>
		long ProcessID { get; set; }
		/// <summary>
		/// The path id.
		/// </summary>
		long PathID { get; set; }
		/// <summary>
		/// The level id.
		/// </summary>
		long LevelID { get; set; }
		/// <summary>
		/// The extra information 1, describes additional information for
		/// the subaction in a general way, i.e. for this subaction this
		/// info is...
		/// </summary>
		long ExtraInfo1 { get; set; }
		/// <summary>
		/// The extra information 2, describes additional information for
		/// the subaction in a general way, i.e. for this subaction this
		/// info is...
		/// </summary>
		long ExtraInfo2 { get; set; }
		/// <summary>
		/// The extra information 3, describes additional information for
		/// the subaction in a general way, i.e. for this subaction this
		/// info is...
		/// </summary>
		long ExtraInfo3 { get; set; }
		/// <summary>
		/// The rule id.
		/// </summary>
		long RuleID { get; set; }
		/// <summary>
		/// The user provided custom message. 
		/// </summary>
		string CustomMessage { get; set; }
		/// <summary>
		/// Sets the work item.
		/// </summary>
		/// <param name="workitem">The work item.</param>
		void SetWorkItem(IWorkItem workitem);
		/// <summary>
		/// Writes the entry to the audit log. ProcessID, PathID, LevelID, RuleID, the ExtraInfo
		/// fields and CustomMessage must all be set before this call, because a value set
		/// afterwards is not part of the saved entry. What each ExtraInfo field holds depends on
		/// the SubAction.
		/// </summary>
		void Save();
	}
}
