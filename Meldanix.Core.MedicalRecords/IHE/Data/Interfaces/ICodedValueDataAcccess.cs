/*
 * Declares public data access for IHE coded values. It can read all of them, read a lookup from
 * file type to MIME type grouped by community, and insert a new value.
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

namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	public interface ICodedValueDataAcccess
	{
		System.Collections.Generic.IEnumerable<IHECodedValue> GetAllCodedValues();
		/// <summary>
		/// An ILookup returns an empty sequence for a missing key rather than throwing, so callers
		/// can index it with any long.
		/// </summary>
		System.Linq.ILookup<long, IHECodedValue> GetFileTypeToMimeTypeMappingByCommunity();
		void Insert(IHECodedValue codedValue);
	}
}
