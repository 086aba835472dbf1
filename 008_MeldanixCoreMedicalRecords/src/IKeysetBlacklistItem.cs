namespace Meldanix.Core.MedicalRecords {
	/// <summary>
	/// A keyset that is blacklisted, identified by its keyset type.
	/// </summary>
	public interface IKeysetBlacklistItem {
		/// <summary>
		/// The only key for a blacklisted keyset.
		/// </summary>
		long KeysetTypeID { get; }
	}
}
