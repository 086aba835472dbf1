/*
 * Defines the concrete audit records for confidentiality codes added to or removed from documents
 * and patients. A caller creates a leaf class such as DocumentLogItem.Added.ByUser and sets its
 * IDs. On save, the OnBeforeSave chain runs from the most derived class upward: ByKeyword checks
 * KeywordTypeID, DocumentLogItem or PatientLogItem checks its IDs, and ConfidentialityCodesLogItem
 * then writes the action, sub-action and formatted message into the row. Each leaf supplies fixed
 * action and sub-action codes and one localized message string.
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
using Meldanix.Common;

using Meldanix.Localization;
using System;
using Guard = Meldanix.Common.Guard;
namespace Meldanix.Core.MedicalRecords.Audit.ConfidentialityCodes {

    internal abstract class ConfidentialityCodesLogItem : ConfidentialityCodesAuditEntry {
        #region Log Action and Sub Actions Enums
        /// <summary>
        /// These are the values stored in actionnum, and they say which kind of record the code
        /// change applies to.
        /// </summary>
        protected enum LogAction : long {
            Undefined = 0,
            Patient = 1,
            Chart = 2,
            Document = 3,
        }

        /// <summary>
        /// Sub-action numbers repeat across groups, so a stored subactionnum means something only
        /// together with actionnum. For example, 1 is "added by user" for patient, chart and
        /// document alike.
        /// </summary>
        protected enum LogSubAction : long {
            PatientConfCodeAddedByUser = 1,
            PatientConfCodeRemovedByUser = 2,
            /// <summary>
            /// Passing true to Obsolete makes any reference to this member a compile error, not
            /// just a warning.
            /// </summary>
            [Obsolete("Thick Client Only", true)]
            PatientConfCodeAddedByHL7 = 3,
            [Obsolete("Thick Client Only", true)]
            PatientConfCodeRemovedByHL7 = 4,

            ChartConfCodeAddedByUser = 1,
            ChartConfCodeRemovedByUser = 2,

            DocumentConfCodeAddedByUser = 1,
            DocumentConfCodeRemovedByUser = 2,
            DocumentConfCodeAddedByKeyword = 3,
            DocumentConfCodeRemovedByKeyword = 4,
        }
        #endregion

        /// <summary>
        /// Each leaf class returns a fixed LogAction value as a long.
        /// </summary>
        protected abstract long EventAction { get; }
        protected abstract long EventSubAction { get; }
        /// <summary>
        /// Runs after the subclass guards and before base.OnBeforeSave, so the action codes and
        /// message are in the row when the base class continues.
        /// </summary>
        protected override void OnBeforeSave() {
            Action = EventAction;
            SubAction = EventSubAction;
            // FormatMessage in every leaf reads Session.User.Name, so the entry needs a session
            // with a user before it is saved.
            DataObject.messagetext = FormatMessage();
            base.OnBeforeSave();
        }
        protected internal abstract string FormatMessage();
    }

    /// <summary>
    /// Requires a nonzero ConfidentialityCodeID and DocumentID, and checks them before the shared
    /// step fills in the codes and message.
    /// </summary>
    internal abstract class DocumentLogItem : ConfidentialityCodesLogItem {
        protected override void OnBeforeSave() {
            Guard.VerifyArgumentNotZero(ConfidentialityCodeID, "ConfidentialityCodeID");
            Guard.VerifyArgumentNotZero(DocumentID, "DocumentID");
            base.OnBeforeSave();
        }
        internal abstract class Added : DocumentLogItem {
            internal class ByUser : Added {
                protected internal override string FormatMessage() {
                    return Strings.GetString(
                        "STR_RC_MRLOG_DOCUMENT_CONFCODE_ADDED_USER",
                        this.ConfidentialityCodeID,
                        this.DocumentID, this.Session.User.Name);
                }

                protected override long EventAction {
                    get { return ConfidentialityCodesLogItem.LogAction.Document.to<long>(); }
                }

                protected override long EventSubAction {
                    get { return ConfidentialityCodesLogItem.LogSubAction.DocumentConfCodeAddedByUser.to<long>(); }
                }
            }
            /// <summary>
            /// Saves actionnum 3 (Document) and subactionnum 3 (DocumentConfCodeAddedByKeyword).
            /// </summary>
            internal class ByKeyword : Added {
                // NOTE: intentionally NOT saved to the DB.
                public long KeywordTypeID { get; set; }

                /// <summary>
                /// KeywordTypeID is checked first. DocumentLogItem then checks the code and
                /// document IDs, and after that the shared step runs.
                /// </summary>
                protected override void OnBeforeSave() {
                    Guard.VerifyArgumentNotZero(KeywordTypeID, "KeywordTypeID");
                    base.OnBeforeSave();
                }

                protected internal override string FormatMessage() {
                    return Strings.GetString(
                        "STR_RC_MRLOG_DOCUMENT_CONFCODE_ADDED_KEYWORD",
                        this.ConfidentialityCodeID,
                        this.DocumentID,
                        this.KeywordTypeID,
                        this.Session.User.Name);
                }

                protected override long EventAction {
                    get { return ConfidentialityCodesLogItem.LogAction.Document.to<long>(); }
                }

                protected override long EventSubAction {
                    get { return ConfidentialityCodesLogItem.LogSubAction.DocumentConfCodeAddedByKeyword.to<long>(); }
                }
            }
        }
        internal abstract class Removed : DocumentLogItem {
            internal class ByUser : Removed {
                protected internal override string FormatMessage() {
                    return Strings.GetString(
                        "STR_RC_MRLOG_DOCUMENT_CONFCODE_REMOVED_USER",
                        this.ConfidentialityCodeID,
                        this.DocumentID, this.Session.User.Name);
                }

                protected override long EventAction {
                    get { return ConfidentialityCodesLogItem.LogAction.Document.to<long>(); }
                }

                protected override long EventSubAction {
                    get { return ConfidentialityCodesLogItem.LogSubAction.DocumentConfCodeRemovedByUser.to<long>(); }
                }
            }
            /// <summary>
            /// Unlike Added.ByKeyword, this class has no KeywordTypeID, so its message carries only
            /// the code, the document and the user name.
            /// </summary>
            internal class ByKeyword : Removed {
                protected internal override string FormatMessage() {
                    return Strings.GetString(
                        "STR_RC_MRLOG_DOCUMENT_CONFCODE_REMOVED_KEYWORD",
                        this.ConfidentialityCodeID,
                        this.DocumentID, this.Session.User.Name);
                }

                protected override long EventAction {
                    get { return ConfidentialityCodesLogItem.LogAction.Document.to<long>(); }
                }

                protected override long EventSubAction {
                    // Saves subactionnum 4 under actionnum 3.
                    get { return ConfidentialityCodesLogItem.LogSubAction.DocumentConfCodeRemovedByKeyword.to<long>(); }
                }
            }
        }
    }

    /// <summary>
    /// Same pattern as DocumentLogItem, but it requires MPIID instead of DocumentID. It has no
    /// ByUser or ByKeyword split, and both leaves use the user sub-action codes.
    /// </summary>
    internal abstract class PatientLogItem : ConfidentialityCodesLogItem {
        protected override void OnBeforeSave() {
            Guard.VerifyArgumentNotZero(ConfidentialityCodeID, "ConfidentialityCodeID");
            Guard.VerifyArgumentNotZero(MPIID, "MPIID");
            base.OnBeforeSave();
        }
        internal class Added : PatientLogItem {

            protected internal override string FormatMessage() {
                return Strings.GetString(
                    "STR_RC_MRLOG_PATIENT_CONFCODE_ADDED",
                    this.ConfidentialityCodeID,
                    this.MPIID, this.Session.User.Name);
            }

            protected override long EventAction {
                get { return ConfidentialityCodesLogItem.LogAction.Patient.to<long>(); }
            }

            protected override long EventSubAction {
                // Saves actionnum 1 and subactionnum 1. Only actionnum tells this apart from the
                // document and chart "added by user" codes, which share the same number.
                get { return ConfidentialityCodesLogItem.LogSubAction.PatientConfCodeAddedByUser.to<long>(); }
            }
        }
        internal class Removed : PatientLogItem {

            protected internal override string FormatMessage() {
                return Strings.GetString(
                    "STR_RC_MRLOG_PATIENT_CONFCODE_REMOVED",
                    this.ConfidentialityCodeID,
                    this.MPIID, this.Session.User.Name);
            }

            protected override long EventAction {
                get { return ConfidentialityCodesLogItem.LogAction.Patient.to<long>(); }
            }

            protected override long EventSubAction {
                get { return ConfidentialityCodesLogItem.LogSubAction.PatientConfCodeRemovedByUser.to<long>(); }
            }
        }
    }
}
