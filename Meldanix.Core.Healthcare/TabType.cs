using System;

namespace Meldanix.Core.Healthcare
{
	/// <summary>
	/// The tab type indicates what the tab can show. Basically a bitmask that can be logically OR-ed to create a
	/// new value.
	/// </summary>
	[Flags]
	public enum TabType
	{
		/// <summary>
		/// Regular is 0 and so cannot be tested with HasFlag; any value contains it.
		/// </summary>
		Regular = 0,
		PatientDocuments = 1,
		Other = 2,
		Analysis = 4,
		Coding = 8,
		Secure = 16,
		/// <summary>
		/// These values leave the bits between 16 and 8192 unused.
		/// </summary>
		Personal = 8192,
		LooseDocument = 16384,
		AddressTab = 32,
		AllOriginalDocuments = 64,
		AllOtherDocuments = 128,
		Analyst = 256,
		AttendingTab = 512,
		DocumentType = 1024,
		Loose = 2048,
		LooseDocumentsTab = 4096,
		Patient = 32768,
		PatientDocs = 65536,
		PatientFacts = 131072,
		PatientSpecific = 262144,
		PersonalTab = 524288,
		ReferringTab = 1048576,
		UnassignedTab = 2097152,
	};
}
