using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;

namespace Meldanix.Core.MedicalRecords.IHE.Comparers
{
	/// <summary>
	/// Every comparison here is OrdinalIgnoreCase, so for example identifiers that differ only in
	/// letter case compare as equal.
	/// </summary>
	public static class ComparisonConstants
	{
		/// <summary>
		/// Used for comparing uuids
		/// </summary>
		public const StringComparison UUID = StringComparison.OrdinalIgnoreCase;

		/// <summary>
		/// Used for comparing Core properties that are stored in the database.
		/// </summary>
		public const StringComparison DatabaseComparison = StringComparison.OrdinalIgnoreCase;

		/// <summary>
		/// Used when searching for existing identifiers in the database
		/// </summary>
		public const StringComparison TypeIdentifierLabel = StringComparison.OrdinalIgnoreCase;

		/// <summary>
		/// Used when comparing URN types
		/// </summary>
		public const StringComparison URNType = StringComparison.OrdinalIgnoreCase;

		/// <summary>
		/// Used when comparing uris that refer to OIDs instead of UUIDs.
		/// </summary>
		public const StringComparison Symbolic = StringComparison.OrdinalIgnoreCase;

		/// <summary>
		/// Used when comparing obejct identifiers.
		/// </summary>
		public const StringComparison OID = StringComparison.OrdinalIgnoreCase;
	}
}
