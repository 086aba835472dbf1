/*
 * Holds the placement, size, flags and text of one note to burn onto a PDF page.
 * ToBurnDocDeficiency copies these values from the stored note and sets ShouldFitToPage only for
 * note-type deficiencies that have a message.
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
	class BurnDeficiencyNote
	{
		public long ID { get; set; }
		public long DeficiencyID { get; set; }
		public long Flags { get; set; }
		public long XPos { get; set; }
		public long YPos { get; set; }
		public long Width { get; set; }
		public long Height { get; set; }
		public string BurnText { get; set; }
		public bool ShouldFitToPage { get; set; }
	}
}
