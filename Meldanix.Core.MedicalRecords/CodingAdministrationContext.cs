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

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// MedicalRecords context class for administration.
	/// </summary>
	/// <seealso cref="Meldanix.Core.MedicalRecords.CodingContext" />
	internal class CodingAdministrationContext : CodingContext
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="CodingAdministrationContext"/> class.
		/// </summary>
		/// <param name="session">The session.</param>
		public CodingAdministrationContext(Session session)
			: base(session)
		{ }
	}
}
