namespace Meldanix.Core.PhysicalRecords {
	/// <summary>
	/// Physical Record's type 
	/// </summary>
	public enum RecordType : long {
		/// <summary>
		/// Undefined record type
		/// </summary>
		Undefined = 0,
		/// <summary>
		/// Original physical document
		/// </summary>
		Original = 1,
		/// <summary>
		/// Copy of a physical document
		/// </summary>
		Copy = 2
  }
}
