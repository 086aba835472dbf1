using System.Linq;

namespace Meldanix.Core.PhysicalRecords {
	public enum RequestStatus : long {
		/// <summary>
		/// No status information is known
		/// </summary>
		None = 0,
		/// <summary>
		/// Request is still pending, final review from approving parties are still not complete
		/// </summary>
		Pending = 1, 
		/// <summary>
		/// Request has been approved by all parties and is ready to be reviewed by a request manager.
		/// </summary>
		ReadyForCheckout = 2
	}
}
