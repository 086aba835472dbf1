using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Types;
using Meldanix.Data.Legacy;
using Meldanix;
using Meldanix.Common.MedicalRecords;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Represents a list of Deficiency Transaction Log objects.
    /// </summary>
    public class DeficiencyTransactionLogList : DataObjectList<DeficiencyTransactionLog> { }

    /// <summary>
    /// This class houses extension methods of the DocumentDeficiency and Chart classes that allow a client to easily
    /// record deficiency transactions.
    /// </summary>
    public static class DeficiencyTransactionLogExtensions
    {
        /// <summary>
        /// Logs a completion or access action on a chart.  Must only be one of the DeficiencyTransactionLogAction types:
        /// mrdeficiency_transaction_log_for_chart_completed, mrdeficiency_transaction_log_for_chart_access, mrdeficiency_transaction_log_for_chart_access_log_off
        /// </summary>
        public static void LogAction(this Chart chart, DeficiencyTransactionLogAction action)
        {
            // The action must be one of the chart-level completion or access actions listed above;
            // no deficiency or document is attached.
            DeficiencyTransactionLog log = new DeficiencyTransactionLog(chart, action);
            log.Save();
        }

        /// <summary>
        /// Logs the creation of a deficiency.
        /// </summary>
        public static void LogCreated(this DocumentDeficiency deficiency)
        {
            // A deficiency with an assigned resident is logged as a resident assignment rather
            // than a plain creation, so readers of the log must check both actions.
            DeficiencyTransactionLogAction action = (deficiency.ResidentAssignedID > 0 ? DeficiencyTransactionLogAction.mrdeficiency_transaction_log_resident_assigned : DeficiencyTransactionLogAction.mrdeficiency_transaction_log_created);
            // The log is written through the deficiency's own session so it lands with the same
            // data context.
            DeficiencyTransactionLog log = new DeficiencyTransactionLog(deficiency.Session, deficiency.ChartID, action);
            log.DocumentID = deficiency.DocumentID;
            log.DeficiencyID = deficiency.ID;
            // ExtraInfo1 and ExtraInfo2 hold the physician and resident IDs here; other actions
            // reuse these slots for different values.
            log.ExtraInfo1 = deficiency.PhysicianAssignedID;
            log.ExtraInfo2 = deficiency.ResidentAssignedID;
            // The deficiency type is stored as its integer value, so reordering that enum would
            // change the meaning of existing rows.
            log.ExtraInfo3 = (int)deficiency.Type;
            log.StringValue = deficiency.TypeAbbreviation;
            log.Save();
        }

        /// <summary>
        /// Logs the creation of a ChartDefiency
        /// </summary>
        internal static void LogCreated(this ChartDeficiency deficiency)
        {
            // Same action choice as for document deficiencies, but no DocumentID is set because a
            // chart deficiency has none.
            DeficiencyTransactionLogAction action = (deficiency.ResidentAssignedID > 0 ? DeficiencyTransactionLogAction.mrdeficiency_transaction_log_resident_assigned : DeficiencyTransactionLogAction.mrdeficiency_transaction_log_created);
            DeficiencyTransactionLog log = new DeficiencyTransactionLog(deficiency.Session, deficiency.ChartID, action);
            log.DeficiencyID = deficiency.ID;
            log.ExtraInfo1 = deficiency.PhysicianAssignedID;
            log.ExtraInfo2 = deficiency.ResidentAssignedID;
            log.ExtraInfo3 = (int)deficiency.Type;
            log.StringValue = deficiency.TypeAbbreviation;
            log.Save();
        }

        /// <summary>
        /// Logs the cloning of a DocumentDeficiency.
        /// </summary>
        /// <param name="newDeficiency">The newly created deficiency.</param>
        /// <param name="originalDeficiencyID">The deficiency id of the original deficiency that was cloned.</param>
        /// <param name="originalDocumentID">The document ID of the original deficiency that was cloned.</param>
        /// <param name="originalPageNumber">The page number of the original deficiency that was cloned.</param>
        public static void LogCloned(this DocumentDeficiency newDeficiency, long originalDeficiencyID, long originalDocumentID, long originalPageNumber)
        {
            DeficiencyTransactionLog log = new DeficiencyTransactionLog(newDeficiency.Session, newDeficiency.ChartID, DeficiencyTransactionLogAction.mrdeficiency_transaction_log_cloned);
            log.DocumentID = newDeficiency.DocumentID;
            log.DeficiencyID = newDeficiency.ID;
            // For a clone the slots hold the source document and deficiency IDs and the new page
            // number, with the source page in NumberValue.
            log.ExtraInfo1 = originalDocumentID;
            log.ExtraInfo2 = originalDeficiencyID;
            log.ExtraInfo3 = newDeficiency.PageNumber;

            log.NumberValue = originalPageNumber;
            log.StringValue = newDeficiency.TypeAbbreviation;
            log.Save();
        }

        /// <summary>
        /// Logs the update of a deficiency.
        /// </summary>
        public static void LogUpdated(this DocumentDeficiency deficiency, long oldDocID, long oldPageNumber)
        {
            DeficiencyTransactionLog log = new DeficiencyTransactionLog(deficiency.Session, deficiency.ChartID, DeficiencyTransactionLogAction.mrdeficiency_transaction_log_updated);
            log.DocumentID = deficiency.DocumentID;
            log.DeficiencyID = deficiency.ID;
            // For an update the slots record the old document and old page beside the current
            // page, so a move can be traced.
            log.ExtraInfo1 = oldDocID;
            log.ExtraInfo2 = oldPageNumber;
            log.ExtraInfo3 = deficiency.PageNumber;
            log.StringValue = deficiency.TypeAbbreviation;
            log.Save();
        }

        /// <summary>
        /// Logs the deletion of a deficiency.
        /// </summary>
        public static void LogDeleted(this DocumentDeficiency deficiency)
        {
            // Deleting a deficiency that has a resident is logged as clearing the resident
            // assignment instead of a deletion.
            DeficiencyTransactionLogAction action = (deficiency.ResidentAssignedID > 0 ? DeficiencyTransactionLogAction.mrdeficiency_transaction_log_resident_assignment_cleared : DeficiencyTransactionLogAction.mrdeficiency_transaction_log_deleted);
            DeficiencyTransactionLog log = new DeficiencyTransactionLog(deficiency.Session, deficiency.ChartID, action);
            log.DocumentID = deficiency.DocumentID;
            log.DeficiencyID = deficiency.ID;
            log.ExtraInfo1 = deficiency.PhysicianAssignedID;
            log.ExtraInfo2 = deficiency.ResidentAssignedID;
            log.ExtraInfo3 = (int)deficiency.Type;
            log.StringValue = deficiency.TypeAbbreviation;
            log.Save();
        }
    }
}
