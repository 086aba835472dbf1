/*
 * Converts a stored document deficiency into the burn model that the PDF burner consumes. Only
 * deficiencies that carry a note convert; otherwise the result is null, which callers treat as a
 * deficiency that cannot be burned.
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
using Meldanix.Common.MedicalRecords;
using System;

namespace Meldanix.Core.MedicalRecords.Facade.Burn
{
	static class BurnActionAdapter
	{
		static internal BurnDocDeficiency ToBurnDocDeficiency(this DocumentDeficiency docDef)
		{
			BurnDocDeficiency burnDefc = null;

			// A missing deficiency or a deficiency without a note yields null, and BurnPdf then
			// abandons the whole batch.
			if (docDef != null && docDef.Note != null)
			{
				burnDefc = new BurnDocDeficiency()
				{
					ID = docDef.ID,
					PageNumber = docDef.PageNumber,
				};

				burnDefc.Note = new BurnDeficiencyNote()
				{
					DeficiencyID = docDef.ID,
					ID = docDef.Note.ID,
					Flags = docDef.Note.Flags,
					Height = docDef.Note.Height,
					Width = docDef.Note.Width,
					BurnText = docDef.Note.Text,
					XPos = docDef.Note.XPos,
					YPos = docDef.Note.YPos
				};

				// For note-type deficiencies the burned text comes from DeficiencyMessage, not
				// from the note text. A blank message leaves empty text and ShouldFitToPage false.
				// A message such as "Sign~~~Date" burns as two lines and is flagged to fit the
				// page.
				if (docDef.Type == DeficiencyType.Note)
				{
					burnDefc.Note.BurnText = "";

					string text = docDef.DeficiencyMessage;
					if (!String.IsNullOrWhiteSpace(text))
					{
						//replace "~~~" with \r\n
						text = text.Replace("~~~", Environment.NewLine);
						burnDefc.Note.BurnText = text;
						burnDefc.Note.ShouldFitToPage = true;
					}
				}
			}
			return burnDefc;
		}
	}
}
