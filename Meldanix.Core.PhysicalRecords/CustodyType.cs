namespace Meldanix.Core.PhysicalRecords {
	/// <summary>
	/// Physical Records Repository's custody type
	/// </summary>
	public enum CustodyType : long {
		/// <summary>
		/// Undefined custody type
		/// </summary>
		None = 0, 
		/// <summary>
		/// Physical records are held by self and are inhouse
		/// </summary>
		Self = 1,
		/// <summary>
		/// Physical records belong to a third party and these records are sometimes offsite
		/// </summary>
		Other = 2,
		Restricted = 3,
		Unowned = 4,
	}
}
