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
	/// A keyset that is blacklisted, identified by its keyset type.
	/// </summary>
	public interface IKeysetBlacklistItem {
		/// <summary>
		/// The only key for a blacklisted keyset.
		/// </summary>
		long KeysetTypeID { get; }
	}
}
