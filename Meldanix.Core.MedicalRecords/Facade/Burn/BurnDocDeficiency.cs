/*
 * Pairs a deficiency's ID and page number with the note to burn there. ToBurnDocDeficiency creates
 * one only when the source deficiency has a note, so Note is then never null.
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
namespace Meldanix.Core.MedicalRecords.Facade.Burn
{
	class BurnDocDeficiency
	{
		public long PageNumber { get; set; }
		public long ID { get; set; }
		public BurnDeficiencyNote Note { get; set; }
	}
}
