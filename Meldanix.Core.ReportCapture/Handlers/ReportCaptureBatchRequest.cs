/*
 * Holds what is needed to create a batch: the document type IDs, the patients, a source name and
 * ID, and a printer name. Both list getters replace a null list with an empty one, so callers can
 * always read or add to them. AddDocTypeID and AddPatient skip values the lists already hold.
 * Patients count as duplicates when ReportCapturePatient.Equals says so, which compares Account,
 * MRN, FacilityID and ChartID rather than object identity.
 */
namespace Meldanix.Core.ReportCapture.Handlers
{
    using System.Collections.Generic;
    using Meldanix.Common.Core.ReportCapture;

    /// <summary>
    /// Encapsulates a request to create a batch and all appropriate details for that batch.
    /// </summary>
    public class ReportCaptureBatchRequest
    {
        /// <summary>
        /// Starts with two empty lists, source ReportCaptureSource.Null and an empty source ID, so
        /// a request can be built up through the Add methods.
        /// </summary>
        public ReportCaptureBatchRequest()
            : this(new List<long>(), new List<ReportCapturePatient>(), ReportCaptureSource.Null, string.Empty)
        {
        }

        public ReportCaptureBatchRequest(List<long> docTypeIDs, List<ReportCapturePatient> patients)
            : this(docTypeIDs, patients, ReportCaptureSource.Null, string.Empty)
        {
        }

        /// <summary>
        /// The lists passed in are stored by reference, so later changes the caller makes to them
        /// show up here. A null list is allowed, because the getters replace it. Printer always
        /// starts as an empty string, whichever constructor is used.
        /// </summary>
        public ReportCaptureBatchRequest(List<long> docTypeIDs, List<ReportCapturePatient> patients, ReportCaptureSource sourceName, string sourceID)
        {
            this._docTypeIDs = docTypeIDs;
            this._patients = patients;
            this.SourceName = sourceName;
            this.SourceID = sourceID;
            this.Printer = string.Empty;
        }

        private List<long> _docTypeIDs;
        public List<long> DocTypeIDs
        {
            get
            {
                // A null from the constructor or the setter becomes a new empty list on first
                // read, so DocTypeIDs never returns null.
                if (_docTypeIDs == null)
                {
                    _docTypeIDs = new List<long>();
                }
                return this._docTypeIDs;
            }
            set
            {
                this._docTypeIDs = value;
            }
        }

        private List<ReportCapturePatient> _patients;
        public List<ReportCapturePatient> Patients
        {
            get
            {
                if (_patients == null)
                {
                    _patients = new List<ReportCapturePatient>();
                }
                return this._patients;
            }
            set
            {
                this._patients = value;
            }
        }

        public ReportCaptureSource SourceName { get; set; }

        public string SourceID { get; set; }

        public string Printer { get; set; }
        public void AddDocTypeID(long docTypeID)
        {
            // This is a linear Contains check, so adding the same ID twice leaves one entry.
            if (!this.DocTypeIDs.Contains(docTypeID))
            {
                this.DocTypeIDs.Add(docTypeID);
            }
        }
        public void AddPatient(ReportCapturePatient patient)
        {
            // Contains calls ReportCapturePatient.Equals, so two separate objects with the same
            // account, MRN, facility and chart are treated as one patient.
            if (!this.Patients.Contains(patient))
            {
                this.Patients.Add(patient);
            }
        }
    }
}
