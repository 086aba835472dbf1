using System;

namespace Meldanix.Core.PhysicalRecords {
	/// <summary>
	/// Type of check out status
	/// </summary>
	public enum CheckOutStatusType : long {
		/// <summary>
		/// Record is checked in to repository and thus has no current possession user
		/// </summary>
		CheckedIn = 0, 
        /// <summary>
        /// Record is checked out to a possession user
        /// </summary>
		CheckedOut = 1,
		Available = 2,
	}
}
