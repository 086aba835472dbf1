namespace Meldanix.Common.Forms
{
	/// <summary>
	/// The action a UnityForms field log entry records (uflog.action). The field logger's names
	/// stand for the same actions as the log's display names: a field value change is logged as
	/// Modified, an attach as Attached, a detach as Detached, a failure as Error.
	/// </summary>
	public enum Actions : long
	{
		Added = 1,
		Deleted = 2,
		Modified = 3,
		Attached = 4,
		Detached = 5,
		Error = 6,
		RevisionChanged = 7,

		FormDocumentFieldValueChanged = Modified,
		AttachDocument = Attached,
		DetachDocument = Detached,
		ActionFailed = Error
	}
}
