using System;

namespace Meldanix.Core.PhysicalRecords {
	/// <summary>
	/// Various Privilege types
	/// </summary>
	[Flags]
	public enum PrivilegeType {
		/// <summary>
		/// User is a basic user and can make requests for physical records
		/// </summary>
		User = 0x00,
		/// <summary>
		/// User is an administrator and can perform all tasks pertaining to 
		/// physical records
		/// </summary>
		Admin = 0x01,
		/// <summary>
		/// User is a manager and can either create a request for a physical record or
		/// check out requested records
		/// </summary>
		Manager = 0x02,
		/// <summary>
		/// User is an agent and can either create a request for a physical record or
		/// check out requested records
		/// </summary>
		Agent = 0x04
	}
}
