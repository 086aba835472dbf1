using System.Collections.Generic;
using System.Linq;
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
    using Meldanix;
    using Meldanix.Common;
    using Meldanix.Common.Core;
    using Meldanix.Common.MedicalRecords;

    using System;

    /// <summary>
    /// Metadata object that manages the saving and deleting of ChartNote objects.
    /// This is a lightweight class that does not extend any existing classes, and is only intended to 
    /// provide a persistence mechanism to the notes when the document is drawn.
    /// </summary>
    public class ChartNoteMetaData : IDocumentPageMetaData, ICloneable
    {
        #region Private Fields
        private bool isDirty;

        // these are private because we wish to hide the details of what it means to be a note from the rest
        // of the medical records system.  Consumers should treat this class as additional
        // metadata belonging to the document.
        private ChartNote chartNote;
        /// <summary>
        /// The page at load time, so the removal audit can report where the note was before any
        /// change.
        /// </summary>
        private long oldPageNumber;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes an instance of the ChartNoteMetaData class.  Requires an explicit ChartNote to be passed to the constructor.
        /// </summary>
        /// <param name="note">ChartNote associated with the metadata.</param>
        public ChartNoteMetaData(ChartNote note)
        {
            Guard.VerifyArgumentNotNull(note, "ChartNote");
            chartNote = note;
            // Starts clean; only a real page change through Page marks the note dirty.
            this.oldPageNumber = chartNote.PageNumber;
            this.isDirty = false;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the 0-based page number the item/note resides on.  OnBase Medical Records always uses the ZERO-BASED page number internally.
        /// Page numbers are -1 when item has no defined page.  In PDF viewer,
        /// items like Pipeline notes and COC start out on page -1.
        /// </summary>
        public long Page
        {
            get => chartNote.PageNumber;

            set
            {
                long potentialNewPageNum = value;

                // Setting the same page again does not mark the note dirty, so no audit entry is
                // written.
                if (chartNote.PageNumber != potentialNewPageNum)
                {
                    chartNote.PageNumber = potentialNewPageNum;
                    this.isDirty = true;
                }
            }
        }  
        
        #endregion

        #region IDocumentPageMetaData Interface
        /// <summary>
        /// Handles persistance of the note to the ChartNote table in the database.
        /// </summary>
        /// <param name="rend">Rendition for document containing the ChartNote.</param>
        /// <returns>True</returns>
        public bool Save(IRendition rend)
        {
            // Notes not yet saved (ID 0 or less) are not persisted and no audit is written; Save
            // still returns true.
            if (chartNote.ID > 0)
            {
                // Assumes a Rendition; any other IRendition becomes null and throws on the next
                // line.
                Rendition docRendition = rend as Rendition;

                if (docRendition.Document.DocumentType.IsMedicalOrPatientDocumentType(chartNote.Session.DataSourceName))
                {
                    // The note no longer belongs to this document, so its page is reset.
                    // The dirty check is then skipped, so the note is not updated again.
                    if (chartNote.DocumentID != docRendition.DocumentID)
                    {
                        this.Delete(rend);
                    }
                    else if (this.isDirty)
                    {
                        DeficiencyTransactionLog auditEvent = new DeficiencyTransactionLog(
                            chartNote.Session, chartNote.ChartID, DeficiencyTransactionLogAction.AnalystReviewNotePageChanged);

                        auditEvent.DocumentID = chartNote.DocumentID;
                        // Pages are zero-based internally and one-based in the audit, so page 0 is
                        // logged as 1.
                        auditEvent.ExtraInfo1 = this.Page + 1;
                        auditEvent.ExtraInfo2 = chartNote.ID;

                        // The note is updated before the audit entry is saved.
                        chartNote.Update();
                        auditEvent.Save();
                    }
                }
                else
                {
                    this.Delete(rend);
                }
            }

            return true;
        }

        /// <summary>
        /// Handles removal of the note from the document, and updates the database accordingly.
        /// </summary>
        /// <param name="rend">Rendition for document containing the ChartNote.</param>
        /// <returns>True</returns>
        public bool Delete(IRendition rend)
        {
            DeficiencyTransactionLog auditEvent = new DeficiencyTransactionLog(
                chartNote.Session, chartNote.ChartID, DeficiencyTransactionLogAction.AnalystReviewNotePageRemoved);

            auditEvent.DocumentID = chartNote.DocumentID;
            // Logs the page from load time, one-based: an original page 2 is logged as 3.
            auditEvent.ExtraInfo1 = this.oldPageNumber + 1;
            auditEvent.ExtraInfo2 = chartNote.ID;

            // assume association with the document has been broken, reset the page number to 0.
            chartNote.PageNumber = 0;
            // Page 0 is written, not -1, even though -1 elsewhere means no page.
            chartNote.Update();

            auditEvent.Save();

            return true;
        }

        /// <summary>
        /// Clones the metadata.
        /// </summary>
        /// <returns>A clone of the metadata.</returns>
        public object Clone()
        {
            // The cloned note is shallow, so both metadata objects share one data object. The
            // clone starts clean, with its old page taken from the current page.
            return new ChartNoteMetaData(chartNote.Clone() as ChartNote);
        }
        #endregion
    }
}
