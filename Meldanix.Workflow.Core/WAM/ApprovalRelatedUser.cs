using Meldanix.Common.Core;
using FenteLor;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.WAM;
using System;

#pragma warning disable 1591

namespace Meldanix.Workflow.Core.WAM
{
	/// <summary>Approval Process related user object used when evaluating approval process on behalf of another user.</summary>
	class ApprovalRelatedUser : Meldanix.Data.Legacy.CoreDataObjectContainerDataSourceBased<approvalrelateduser>, IApprovalRelatedUser
	{
		public ApprovalRelatedUser(approvalrelateduser dbObject)
		{

			// The wrapped record is the only state, and every getter reads it without a null
			// check.
			Guard.VerifyArgumentNotNull(dbObject, "dbObject");
			base.dataObject = dbObject;

		}

		/// <summary>Gets a Boolean indicating whether or not to use an end-date.</summary>
		public bool UseDateRange
		{
			get
			{
				// StartDate and EndDate are meant to apply only when this flag is set; the getters
				// return the stored values either way.
				return FlagUtility.IsFlagSet(dataObject.flags, ApprovalRelatedUserFlags.UseDateRange);
			}
		}

		/// <summary>Gets the StartDate</summary>
		public DateTime StartDate
		{
			get
			{
				return dataObject.startdate;
			}
		}

		/// <summary>Gets the EndDate</summary>
		public DateTime EndDate
		{
			get
			{
				return dataObject.enddate;
			}
		}

		/// <summary>Gets the Approval Process ID</summary>
		public Int64 ApprovalProcessID
		{
			get
			{
				return dataObject.approvalprocnum;
			}
		}
		/// <summary>Gets the User ID</summary>
		public Int64 UserID
		{
			get
			{
				return dataObject.usernum;
			}
		}

		/// <summary>Gets the Related User ID</summary>
		public Int64 RelatedUserID
		{
			get
			{
				return dataObject.relatedusernum;
			}
		}
	}
}
