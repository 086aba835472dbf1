/*
 * Declares a public contract for objects that report a DataSourceTime. Since that is a
 * non-nullable DateTime, every implementer must return a value.
 */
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

namespace Meldanix.Core.MedicalRecords.IHE
{
	public interface IDataSourceDateTime
	{
		DateTime DataSourceTime { get; }
	}
}
