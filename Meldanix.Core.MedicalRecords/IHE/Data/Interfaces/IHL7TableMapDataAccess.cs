/*
 * Reads all HL7 table map values in one call, already grouped by a long key.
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
namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// HL7 table map values grouped by table ID.
	/// </summary>
	public interface IHL7TableMapDataAccess
	{
		/// <summary>
		/// An ILookup returns an empty sequence, not an error, for a key that holds no values.
		/// </summary>
		System.Linq.ILookup<long, Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces.IHL7TableMapValue> GetTableMapValuesByID();
	}
}
