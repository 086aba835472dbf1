#region Using Directives

using Meldanix.Data.Legacy;
using FenteLor;

#endregion

namespace Meldanix.Core.Distribution
{
	/// <summary>
	/// Source of an email attachment. Values follow declaration order starting at zero.
	/// </summary>
	public enum EmailAttachmentType
	{
		ItemNum,
		WorkItemFromLifecycle,
		NonOnBaseDocument
	};

	public enum EmailRecipientType
	{
		Sender,
		To,
		CC,
		BCC,
        ReplyTo,
        // Another name callers give the recipient type above.
        TO = To,
        // The workflow notification message's name for the To line.
        ToLine = To,

        // The workflow notification's names of the copy lines.
        Bcc = BCC,
        Cc = CC,
	};	

	/// <summary>
	/// Error is negative, so "less than Success" and "equals Error" mean the same thing.
	/// </summary>
	public enum RequestStatus
	{
		Error=-1,
			Success=0,

			InProgress=1,
		Available = 2,
		Complete = 3,
	}

	public enum RecipientStatus
	{
		PendingSend=0,
			Sent=1,
			FailedToSend=2,
		Completed = 3,
		NotCompleted = 4,
	}

	/// <summary>
	/// Zero is Undefined, so a request left at its default type is never taken as Email.
	/// </summary>
	public enum RequestType
	{
		Undefined = 0, 
			Email=1,
			Fax = 2,
			OutlookMeeting = 3,
			EmailV2 = 4
	}

	public enum ServerType
	{
		SMTP,
		Exchange
	}
}
