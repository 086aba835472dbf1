namespace Meldanix.Core.MedicalRecords {
	/// <summary>
	/// A keyword type that is blacklisted, together with its keyset type.
	/// </summary>
	public interface IKeywordTypeBlacklistItem {
		/// <summary>
		/// A keyword type is blacklisted within a keyset type, so compare both ids together.
		/// </summary>
		long KeysetTypeID { get; }
		long KeywordTypeID { get; }
	}
}
