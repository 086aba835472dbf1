/*
 * Manages deficiencies staged on documents: clearing stat on one and deleting them by document
 * page or by whole document. The constructor runs the base queue check before any of these can be
 * called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Logging;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.Facade.Common
{
	internal class StagedDeficiencyListActions : MRMModuleBase
	{
		public StagedDeficiencyListActions(Session session)
			: base(session)
		{
            CheckIndexingAndScanQueues();
		}

        internal void ClearStagedDeficiencyStat(long deficiencyID)
		{
			StagedDocumentDeficiency deficiency = StagedDocumentDeficiency.GetDeficiency(Session, deficiencyID);
			// A missing deficiency is logged to the error viewer instead of throwing, so the
			// caller sees success.
			if (deficiency != null)
			{
				deficiency.ClearStat();
			}
			else
			{
				ErrorViewerWriter.Write(-1, string.Format("Failed to clear stat deficiency {0}. Deficiency not found.", deficiencyID), Microsoft.Extensions.Logging.LogLevel.Error);
			}
		}

        internal void DeleteDocumentPageStagedDeficiencies(long documentID, long pageID)
		{
			// Both IDs must be positive, so zero or negative IDs silently do nothing. Each staged
			// deficiency is deleted together with its note.
			if (documentID > 0 && pageID > 0)
			{
				StagedDocumentDeficiencyList stagedDeficiencies =
					StagedDocumentDeficiency.GetDeficienciesOnDocumentPage(Session, documentID, pageID);
				foreach (StagedDocumentDeficiency stagedDefic in stagedDeficiencies)
				{
					stagedDefic.DeleteDeficiencyAndNote();
				}
			}
		}

        internal void DeleteDocumentStagedDeficiencies(long documentID)
		{
			// Only zero is skipped here, so a negative document ID still reaches
			// DeleteDeficiencies.
			if (documentID != 0)
			{
				StagedDocumentDeficiency.DeleteDeficiencies(Session, documentID);
			}
		}
	}
}
