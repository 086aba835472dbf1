/*
 * One keyword entry as IStorageProperties.KeywordData yields it: a string value tagged with its
 * keyword type.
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
namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces
{
	/// <summary>
	/// One keyword value and its keyword type.
	/// </summary>
	public interface IKeywordData
	{
		/// <summary>
		/// Held as a string for every keyword type.
		/// </summary>
		string Value { get; }
		long KeywordTypeID { get; }
	}
}
