using System;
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
