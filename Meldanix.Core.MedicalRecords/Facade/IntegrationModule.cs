/*
 * Provides static helpers that take all their context as arguments and keep no state. One copies a
 * note's deficiency properties when the note is cloned; the other gathers page metadata, messages
 * and notes, for the document behind a rendition.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Canvas;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.Workflow;
using Meldanix.Core;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Core.Scheduler;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Drawing;
using Meldanix.Services;
using Meldanix.Services.Common;
using Meldanix.Types;
using Meldanix.Localization;

namespace Meldanix.Core.MedicalRecords.Facade
{
	internal class IntegrationModule
	{
		public static MedicalDeficiencyProperties CreateDeficiencyForClone(Note note, MedicalDeficiencyProperties properties)
		{
			MedicalDeficiencyProperties medicalDeficiencyProperties = new MedicalDeficiencyProperties();
			// Only one deficiency is cloned: a document deficiency wins over a staged one. When
			// both are null, an empty properties object is returned.
			if (properties.docdeficiency != null)
			{
				medicalDeficiencyProperties.docdeficiency = DocumentDeficiency.CloneDocumentDeficiency(properties.docdeficiency, note);
			}
			else if (properties.stageddocdeficiency != null)
			{
				medicalDeficiencyProperties.stageddocdeficiency = StagedDocumentDeficiency.CloneStagedDocumentDeficiency(properties.stageddocdeficiency, note);
			}
			return medicalDeficiencyProperties;
		}

		public static IEnumerable<IDocumentPageMetaData> GetPageMetaDataFromRendition(Session session, Rendition rendition)
		{
			List<IDocumentPageMetaData> list = new List<IDocumentPageMetaData>();
			// A null rendition yields an empty list rather than null.
			if (rendition != null)
			{
				long documentID = rendition.DocumentID;
				ChartMessageList allMessagesForDocument = ChartMessage.GetAllMessagesForDocument(session, documentID);
				foreach (ChartMessage item in allMessagesForDocument)
				{
					list.Add(new ChartMessageMetaData(item));
				}
				// Notes are appended after all messages, so in the result every message entry
				// comes before every note entry.
				ChartNoteList allNotesForDocument = ChartNote.GetAllNotesForDocument(session, documentID);
				foreach (ChartNote item2 in allNotesForDocument)
				{
					list.Add(new ChartNoteMetaData(item2));
				}
			}
			return list;
		}
	}
}
