/*
 * Declares an internal per-user options record with a settable deficiency list width and collapsed
 * flag, and a read-only user ID. Saving is declared as a separate call from the setters.
 */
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
namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	/// <summary>
	/// Represents the database UserOptions table.
	/// </summary>
	internal interface IUserOptions
	{
		long DeficiencyListWidth { get; set; }
		bool IsCollapsed { get; set; }
		long UserID { get; }

		void Save();
	}
}
