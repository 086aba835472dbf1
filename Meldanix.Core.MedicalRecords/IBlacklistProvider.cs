using System;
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
using System.Collections.Generic;
using Meldanix.Common;
namespace Meldanix.Core.MedicalRecords {
	/// <summary>
	/// Interface for loading blacklist items from the application database.
	/// </summary>
	public interface IBlacklistProvider {
		/// <summary>
		/// Queries the application database for keyword types and their keyset type IDs.
		/// Callers are responsible for releasing the datasource.
		/// </summary>
		IEnumerable<IKeywordTypeBlacklistItem> GetKeywordTypeBlacklistItemsForDataSource();

		/// <summary>
		/// Queries the application database for keysets and their keyset type IDs.
		/// Callers are responsible for releasing the datasource.
		/// </summary>
		IEnumerable<IKeysetBlacklistItem> GetKeysetBlacklistItemsForDataSource();
	}
}
