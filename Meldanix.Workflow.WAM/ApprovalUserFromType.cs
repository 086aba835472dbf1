namespace Meldanix.Workflow.WAM
{
	/// <summary>
	/// Specifies where an approval user is taken from.
	/// </summary>
	public enum ApprovalUserFromType : long
	{
		/// <summary>
		/// The current user.
		/// </summary>
		Current = 1,
		/// <summary>
		/// A keyword value.
		/// </summary>
		Keyword = 2,
		/// <summary>
		/// A property value.
		/// </summary>
		Property = 3,
		// An unset configuration reads as 0; the rule then takes the current user.
		NotConfigured = 0,
		CurrentUser = Current,
		// The names workflow's approval actions use: the session (resuming) user, the property
		// bag value, and the unset configuration.
		SessionUserID = Current,
		ResumeUser = Current,
		PropertyBag = Property,
		Unknown = NotConfigured
	}
}
