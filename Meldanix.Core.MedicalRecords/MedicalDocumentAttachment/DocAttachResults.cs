/*
 * Keeps the patient-level and chart-level outcomes of one attachment attempt and turns them into
 * the three yes-or-no answers of IDocAttachResults, so callers using the interface see only
 * booleans, never the enum values.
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
namespace Meldanix.Core.MedicalRecords.MedicalDocumentAttachment
{
    /// <summary>
    /// Sums up a document attachment attempt at patient level and at chart level.
    /// </summary>
    internal sealed class DocAttachResults
        : IDocAttachResults
    {
        /// <summary>
        /// Both results are set once in the constructor and never change, so each property gives
        /// the same answer for the life of the object.
        /// </summary>
        protected readonly PatientAttachmentResult _patientAttachment;
        protected readonly ChartAttachmentResult _chartAttachement;

        internal DocAttachResults(PatientAttachmentResult patientAttachment, ChartAttachmentResult chartAttachment)
        {
            _patientAttachment = patientAttachment;
            _chartAttachement = chartAttachment;
        }

        /// <summary>
        /// True when the document was attached at either level.
        /// </summary>
        public bool WasDocumentAttached
        {
            get
            {
                // Either level alone is enough: NotPatientLevelDocument with AttachedToChart still
                // yields true.
                if (_patientAttachment == PatientAttachmentResult.AttachedToPatient ||
                    _chartAttachement == ChartAttachmentResult.AttachedToChart)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Only OrphanedDocs counts as inconclusive. Every other result, including a locked
        /// document, is taken as final.
        /// </summary>
        public bool PatientAttachmentConclusive
        {
            get
            {
                if (_patientAttachment == PatientAttachmentResult.OrphanedDocs)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Only ChartlessDocs counts as inconclusive.
        /// </summary>
        public bool ChartAttachmentConclusive
        {
            get
            {
                if (_chartAttachement == ChartAttachmentResult.ChartlessDocs)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Members have no explicit values, so they count up from 0 in the order listed, and
        /// reordering them changes their int values.
        /// </summary>
        public enum PatientAttachmentResult : int
        {
            AttachedToPatient,
            NotPatientLevelDocument,
            NotInValidStateToAttemptAttachment,
            OrphanedDocs,
            DocumentLockedCouldNotAttemptAttachment,
        }

        /// <summary>
        /// ChartOptionalNotAttached is neither attached nor inconclusive. It yields
        /// WasDocumentAttached false unless the patient level attached, and
        /// ChartAttachmentConclusive true.
        /// </summary>
        public enum ChartAttachmentResult : int
        {
            AttachedToChart,
            ChartOptionalNotAttached,
            NotChartLevelDocument,
            NotInValidStateToAttemptAttachment,
            ChartlessDocs,
            /// <summary>
            /// A locked document still reads as conclusive at chart level, since only ChartlessDocs
            /// does not.
            /// </summary>
            DocumentLockedCouldNotAttemptAttachment,
        }
    }
}
