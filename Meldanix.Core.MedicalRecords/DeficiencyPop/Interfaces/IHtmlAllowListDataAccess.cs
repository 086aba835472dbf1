/*
 * Reads and writes the HTML allow list as two separate lists of names, elements and attributes,
 * each with its own read and its own bulk insert.
 */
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

namespace Meldanix.Core.MedicalRecords.DeficiencyPop.Interfaces
{
	/// <summary>
	/// Reads and bulk-inserts the allowed HTML element and attribute names.
	/// </summary>
	public interface IHtmlAllowListDataAccess
	{
		IEnumerable<string> GetAllowedHtmlElements();
		IEnumerable<string> GetAllowedHtmlAttributes();
		/// <summary>
		/// Both inserts take a whole sequence of names in one call rather than one name at a time.
		/// </summary>
		void BulkInsertHtmlElements(IEnumerable<string> elements);
		void BulkInsertHtmlAttributes(IEnumerable<string> attributes);
	}
}
