namespace Meldanix.Core.PhysicalRecords {
	/// <summary>
	/// Determines how records can be checked out and for how long.
	/// </summary>
	public enum CheckOutDuration : long {
		/// <summary>
		/// Checkout is not possible, not even a temporary check out
		/// </summary>
		None = 0,
		/// <summary>
		/// Check out is possible, checkout duration is set by the user and limited by maximum duration given in repository definition
		/// </summary>
		UserSet = 1,
		/// <summary>
		/// Checkout duration can't be modified and is set to maximuim duration given in repository definition
		/// </summary>
		MaxAsDefault = 2
	}
}
