using System;

namespace Meldanix.Workflow.WAM
{
	/// <summary>
	/// Provides the allows a user to specify another user when the user will be
	/// away and delegate approval work to. They can also allow another user to
	/// just have the ability to approve and reject for that user. This object
	/// is associated with an approval process. If the user interface permits
	/// user delegation, this object should be used.
	/// </summary>
	public interface IApprovalRelatedUser
	{
		/// <summary>
		/// Is the user delegation a date range, and
		/// should the startDate, and endDate values be
		/// checked for evaluation.
		/// </summary>
		bool UseDateRange { get; }
		/// <summary>
		/// The start date if a date range is to be used.
		/// If the UseDateRange property is false, this
		/// value should be ignored for approval delegation.
		/// </summary>
		DateTime StartDate { get; }
		/// <summary>
		/// The end date if a date range is to be used.
		/// If the UseDateRange property is false, this
		/// value should be ignored for approval delegation.
		/// </summary>
		DateTime EndDate { get; }
		/// <summary>
		/// The unique object identifier of the approval process
		/// this object was created for.
		/// </summary>
		long ApprovalProcessID { get; }
		/// <summary>
		/// The userID of the user this instance was created for.
		/// </summary>
		long UserID { get; }
		/// <summary>
		/// The unique object identifier of the user who can be
		/// allowed to approve work for the user this instance was
		/// created for.
		/// </summary>
		long RelatedUserID { get; }
	}
}
