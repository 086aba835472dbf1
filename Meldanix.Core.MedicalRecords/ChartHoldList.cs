/*
 * Turns deficiencies, correction tasks and review notes into ChartHold entries and appends them to
 * this list, one hold per source item. Each Add method works on its own, so calling several of
 * them builds one mixed list of holds. Every hold built here gets the source chart's ID and
 * number, MPIID -1, a date, document fields and a ChartHoldType that records which kind of source
 * it came from. The document type name is looked up by data source and type ID, except for
 * external deficiencies, which carry their own name.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords
{
    using System.Collections.Generic;
    using Meldanix.Common;
    using Meldanix.Common.MedicalRecords;
    using Meldanix.Data.Legacy;

    public class ChartHoldList : DataObjectList<ChartHold>
    {
        public void AddDeficiencyList(Session session, List<IDeficiency> deficiencyList)
        {
            // A null list adds nothing and leaves existing entries as they are.
            if (deficiencyList is null)
            {
                return;
            }

            foreach (var deficiency in deficiencyList)
            {
                var ch = new ChartHold(session);
                ch.ChartID = deficiency.ChartID;
                ch.ChartIDNumber = deficiency.ChartIDNumber;
                ch.MPIID = -1;
                ch.Date = deficiency.DateAdded;
                ch.DeficiencyID = deficiency.ID;

                ch.DocumentTypeID = deficiency.DocumentTypeID;
                // For external deficiency types the name is read from the deficiency as a
                // ChartDeficiency. Missing-information deficiencies use
                // ExternalMissingInfoDocumentTypeName and all other external types use
                // ExternalDocumentName.
                if (deficiency.Type.IsExternalDeficiency())
                {
                    var chartDeficiency = deficiency as ChartDeficiency;
                    if (DeficiencyType.ExternalMissingInformation == deficiency.Type)
                    {
                        ch.DocumentTypeName = chartDeficiency.ExternalMissingInfoDocumentTypeName;
                    }
                    else
                    {
                        ch.DocumentTypeName = chartDeficiency.ExternalDocumentName;
                    }
                }
                else
                {
                    ch.DocumentTypeName = ChartHold.GetChartHoldDocumentType(session.DataSourceName, ch.DocumentTypeID);
                }

                // Only a DocumentDeficiency carries a document ID, so every other kind of
                // deficiency gets DocumentID 0.
                var documentDeficiency = deficiency as DocumentDeficiency;
                ch.DocumentID = documentDeficiency is not null ? documentDeficiency.DocumentID : 0;

                if (deficiency.IsPhysicianQuery)
                {
                    ch.Type = ChartHoldType.PhysicianQuery;
                }
                else
                {
                    ch.Type = ChartHoldType.Deficiency;
                }

                ch.AssignedPhysicianID = deficiency.PhysicianAssignedID;

                // A zero physician ID falls back to the resident, e.g. physician 0 and resident 42
                // gives 42. If both are 0 the hold stays at 0.
                if (ch.AssignedPhysicianID == 0)
                {
                    ch.AssignedPhysicianID = deficiency.ResidentAssignedID;
                }

                this.Add(ch);
            }
        }

        public void AddCorrectionList(Session session, CorrectionTaskList correctionList)
        {
            if (correctionList is null)
            {
                return;
            }

            // Each item in the list is read as a CorrectionTask. The hold keeps CorrectionID,
            // while deficiency holds keep DeficiencyID instead.
            foreach (CorrectionTask correction in correctionList)
            {
                var ch = new ChartHold(session);

                ch.ChartID = correction.ChartID;
                ch.ChartIDNumber = correction.ChartNumber;
                ch.MPIID = -1;
                ch.CorrectionID = correction.ID;
                ch.Date = correction.DateCreated;
                ch.DocumentID = correction.DocumentID;
                ch.DocumentTypeID = correction.DocumentTypeID;
                ch.DocumentTypeName = ChartHold.GetChartHoldDocumentType(session.DataSourceName, ch.DocumentTypeID);
                ch.Type = ChartHoldType.Correction;

                this.Add(ch);
            }
        }

        internal void AddReviewNoteList(Session session, ChartNoteList chartNoteList)
        {
            if (chartNoteList is null)
            {
                return;
            }

            foreach (ChartNote note in chartNoteList)
            {
                var ch = new ChartHold(session);

                ch.AnalystReviewNoteID = note.ID;
                ch.ChartID = note.ChartID;
                ch.ChartIDNumber = note.ChartNumber;
                ch.MPIID = -1;
                ch.Date = note.EntryDate;

                // Negative note document IDs are clamped to 0, e.g. -1 becomes 0. That matches the
                // 0 used for holds without a document.
                ch.DocumentID = note.DocumentID < 0 ? 0 : note.DocumentID;
                ch.DocumentTypeID = note.DocumentTypeID;
                ch.DocumentTypeName = ChartHold.GetChartHoldDocumentType(session.DataSourceName, ch.DocumentTypeID);
                ch.Type = ChartHoldType.ReviewNote;
                // The note title becomes the hold's reason text. Only review-note holds set
                // ReasonText in this class.
                ch.ReasonText = note.Title;

                this.Add(ch);
            }
        }
    }
}
