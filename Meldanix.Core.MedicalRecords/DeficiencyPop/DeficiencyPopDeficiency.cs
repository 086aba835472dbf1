/*
 * Wraps an IDeficiency as an IDeficiencyPopDeficiency, forwarding most members and all actions
 * (accept, reject, save, metadata lookup) to the backing deficiency. The three assigning
 * authorities are supplied by the caller instead of being read from the deficiency. Members that
 * only apply to document deficiencies (DocumentID, Transcription, CoreDocument) check the runtime
 * type first and return null otherwise. Flags derived from the deficiency type are computed once
 * in the constructor, while the dual-document flag is computed lazily on first read.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using System;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    internal sealed class DeficiencyPopDeficiency : IDeficiencyPopDeficiency
    {
        public IDeficiency BackingDeficiency { get; }

        public long ID => BackingDeficiency.ID;

        public long ChartID => BackingDeficiency.ChartID;

        public long DelinquencyLevelColor => BackingDeficiency.DelinquencyLevelColor;

        public long DelinquencyLevel => BackingDeficiency.DelinquencyLevel;

        /// <summary>
        /// The cast is reached only after IsDocumentDeficiency confirms the backing object is a
        /// DocumentDeficiency, so other kinds get null instead of an invalid cast.
        /// </summary>
        public long? DocumentID => !IsDocumentDeficiency ? (long?)null : ((DocumentDeficiency)BackingDeficiency).DocumentID;

        public long FacilityID => BackingDeficiency.FacilityID;

        public long ResidentAssignedID => BackingDeficiency.ResidentAssignedID;

        public long PhysicianAssignedID => BackingDeficiency.PhysicianAssignedID;

        public DeficiencyType Type => BackingDeficiency.Type;

        public DeficiencyStatus Status => BackingDeficiency.Status;

        public bool Stat => BackingDeficiency.Stat;

        public DateTime AdmitDate => BackingDeficiency.AdmitDate;

        public DateTime DischargeDate => BackingDeficiency.DischargeDate;

        public string ChartIDNumber => BackingDeficiency.ChartIDNumber;

        /// <summary>
        /// Stored from the constructor argument, while ChartIDNumber above still comes from the
        /// backing deficiency.
        /// </summary>
        public string ChartAssigningAuthority { get; }

        /// <summary>
        /// Writes change the backing deficiency itself, not a value held in this wrapper.
        /// </summary>
        public string DeficiencyMessage
        {
            get { return BackingDeficiency.DeficiencyMessage; }
            set { BackingDeficiency.DeficiencyMessage = value; }
        }
        
        public string DictationJobID
        {
            get { return BackingDeficiency.DictationJobID; }
            set { BackingDeficiency.DictationJobID = value; }
        }

        public string MPINumber => BackingDeficiency.MPINumber;

        public string MasterPatientIndexAssigningAuthority { get; }

        public string MedicalRecordNumber => BackingDeficiency.MedicalRecordNumber;

        public string MedicalRecordAssigningAuthority { get; }

        public bool IsPhysicianQuery => BackingDeficiency.IsPhysicianQuery;

        public bool IsDocumentDeficiency => BackingDeficiency is DocumentDeficiency;

        /// <summary>
        /// Computed once in the constructor from Type, so these two flags reflect the type as it
        /// was at that moment.
        /// </summary>
        private readonly bool _isExternalDeficiency;
        public bool IsExternalDeficiency => _isExternalDeficiency;

        private readonly bool _isDeficiencyTextEditable;
        public bool IsDeficiencyTextEditable => _isDeficiencyTextEditable;

        private Lazy<bool> _isDualDocumentDeficiency;
        public bool IsDualDocumentDeficiency => _isDualDocumentDeficiency.Value;

        public Transcription Transcription => !IsDocumentDeficiency ? null : ((DocumentDeficiency)BackingDeficiency).Transcription;

        public Document CoreDocument => !IsDocumentDeficiency ? null : ((DocumentDeficiency)BackingDeficiency).CoreDocument;

        /// <summary>
        /// All four arguments are null-checked. BackingDeficiency must be assigned before the
        /// calculate helpers run, because they read Type through it.
        /// </summary>
        public DeficiencyPopDeficiency(IDeficiency deficiency, string mpiAssigningAuthority, string medRecAssigningAuthority, string chartAssigningAuthority)
        {
            Guard.VerifyArgumentNotNull(deficiency, nameof(deficiency));
            Guard.VerifyArgumentNotNull(mpiAssigningAuthority, nameof(mpiAssigningAuthority));
            Guard.VerifyArgumentNotNull(medRecAssigningAuthority, nameof(medRecAssigningAuthority));
            Guard.VerifyArgumentNotNull(chartAssigningAuthority, nameof(chartAssigningAuthority));

            BackingDeficiency = deficiency;
            MasterPatientIndexAssigningAuthority = mpiAssigningAuthority;
            MedicalRecordAssigningAuthority = medRecAssigningAuthority;
            ChartAssigningAuthority = chartAssigningAuthority;

            _isExternalDeficiency = calculateIsExternalDeficiency();
            _isDeficiencyTextEditable = calculateIsDeficiencyTextEditable();
            // Deferred because it may cast to DocumentDeficiency and read
            // IsDualEditableTranscription, work that callers who never ask for the flag do not
            // need.
            _isDualDocumentDeficiency = new Lazy<bool>(() => calculateIsDualDocumentDeficiency());
        }

        public string GetChartMetaDataValueForDisplay(ChartMetaDataType chartMetaDataType)
        {
            // The data source name comes from the backing deficiency's own session, so callers
            // pass only the metadata type.
            return BackingDeficiency.GetChartMetaDataValueForDisplay(BackingDeficiency.Session.DataSourceName, chartMetaDataType);
        }

        public void Accept(Physician physician, bool isCovering)
        {
            BackingDeficiency.Accept(physician, isCovering);
        }

        public void Reject(Physician physician, string reason, bool isCovering)
        {
            BackingDeficiency.Reject(physician, reason, isCovering);
        }

        public void Save()
        {
            BackingDeficiency.Save();
        }

        #region Helpers

        /// <summary>
        /// IDNumbers and the three transcription types are not editable; every other type is, e.g.
        /// HNPPage returns true.
        /// </summary>
        private bool calculateIsDeficiencyTextEditable()
        {
            switch (Type)
            {
                case DeficiencyType.IDNumbers:
                case DeficiencyType.XRayTranscription:
                case DeficiencyType.ConsultTranscription:
                case DeficiencyType.SummaryTranscription:
                    return false;

                default:
                    return true;
            }
        }

        /// <summary>
        /// Only the three transcription types count as external, so IDNumbers is non-editable yet
        /// not external.
        /// </summary>
        private bool calculateIsExternalDeficiency()
        {
            switch (Type)
            {
                case DeficiencyType.XRayTranscription:
                case DeficiencyType.ConsultTranscription:
                case DeficiencyType.SummaryTranscription:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Non-document deficiencies are never dual. A document deficiency of type HNPPage is dual
        /// without the transcription being checked; any other document deficiency is dual only when
        /// its IsDualEditableTranscription is true.
        /// </summary>
        private bool calculateIsDualDocumentDeficiency()
        {
            if (!IsDocumentDeficiency)
            {
                return false;
            }
            else if (Type == DeficiencyType.HNPPage)
            {
                return true;
            }
            else if (((DocumentDeficiency)BackingDeficiency).IsDualEditableTranscription)
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
