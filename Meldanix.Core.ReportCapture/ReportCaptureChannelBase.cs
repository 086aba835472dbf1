using System;
using System.Collections.Generic;

using Meldanix.Logging;

using Meldanix.Core.ReportCapture.Handlers;

using Meldanix.Common.Core.ReportCapture;

namespace Meldanix.Core.ReportCapture
{
    /// <summary>
    /// The ReportCaptureChannelBase serves as the base for channels that populate report capture requests for an external system.
    /// </summary>
    public abstract class ReportCaptureChannelBase
    {
        private bool _sendToExternal;
        private ReportCaptureExternalSystemDocumentTypeList _externalDocumentTypeList;

        /// <summary>
        /// Gets the external destination that will handle the report capture requests of current batch
        /// </summary>
        /// <value>
        /// The channel that will be used to support this batch.
        /// </value>
        public abstract string ChannelType { get; }


        /// <summary>
        /// Gets or sets the external system.
        /// </summary>
        /// <value>
        /// The external system.
        /// </value>
        public abstract ExternalSystem ExternalSystem { get; set; }

        /// <summary>
        /// Gets or sets the patient list.
        /// </summary>
        /// <value>
        /// The patient list.
        /// </value>
        public virtual List<ReportCapturePatient> PatientList { get; set; }

        /// <summary>
        /// Gets or sets the document type identifier list.
        /// </summary>
        /// <value>
        /// The document type identifier list.
        /// </value>
        public virtual List<long> DocumentTypeIDList { get; set; }

        /// <summary>
        /// Gets or sets the session.
        /// </summary>
        /// <value>
        /// The session.
        /// </value>
        public virtual Session Session { get; set; }

        /// <summary>
        /// Gets or sets the batch id
        /// </summary>
        /// <value>
        /// The batch identifier.
        /// </value>
        public virtual long BatchID { get; set; }

        /// <summary>
        /// Gets or sets the printer.
        /// </summary>
        /// <value>
        /// The printer.
        /// </value>
        public virtual string Printer { get; set; }

        /// <summary>
        /// Gets the states in which requests in this pipeline should be canceled.
        /// </summary>
        /// <value>
        ///   The states for which no further request to the channel should be made.
        /// </value>
        public virtual List<ReportCaptureState> SendCancellationStates { get; protected set; }

        /// <summary>
        /// Populates the report capture request table for printing or sending to the destination
        /// </summary>
        /// <returns>
        /// True if this channel should send a report, otherwise, false.
        /// </returns>
        public virtual bool PopulateReportCaptureRequestTable()
        {
            // Reset on every call, so a failure on a later run never returns a stale true.
            _sendToExternal = false;

            TraceLogWriter.Write("Report Capture is populating request tables for {0} request with Batch ID {1}.", ChannelType, BatchID);

            //Get the external system documents based on OnBaseDocID(s)
            try
            {
                // Validation also replaces PatientList with only the valid patients, so the loop
                // below indexes the filtered list.
                if (!ValidatePatientList())
                {
                    throw new ReportCaptureException(Session, BatchID, $"Could not find any valid {ChannelType} patients.");
                }

                _externalDocumentTypeList = GetExternalDocumentTypes(DocumentTypeIDList);

                if (_externalDocumentTypeList == null || _externalDocumentTypeList.Count == 0)
                {
                    throw new ReportCaptureException(Session, BatchID, $"Could not map any OnBase Document Type ID's to {ChannelType} external documents.");
                }

                // Acts as a flag: it becomes 1 once any patient's parameters are written, and the
                // batch is sent if at least one patient succeeded.
                Int64 sendToExternalCounter = 0;

                for (int i = 0; i < PatientList.Count; i++)
                {
                    // A failure for one patient is logged and the loop moves on, so one bad
                    // patient never blocks the rest of the batch.
                    try
                    {
                        //Get a requestID from an external system MDS.
                        PatientList[i].RequestID = ReportCaptureRequest.CreateRequest(Session, BatchID, i + 1, PatientList[i].FacilityID, ExternalSystem);

                        // Now create the Parameters
                        try
                        {
                            CreateRequestParameters(PatientList[i]);
                            sendToExternalCounter = 1;
                        }
                        catch (Exception ex)
                        {
                            ErrorViewerWriter.WriteMessage($"Error inserting patient metadata for Request ID {PatientList[i].RequestID}.{Environment.NewLine}{ex}");
                            // The request already exists at this point, so it is marked as errored
                            // instead of being left without parameters.
                            this.UpdateErrorRequest(PatientList[i].RequestID, $"Error inserting patient metadata Error: {ex}");
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorViewerWriter.Write(ex);
                    }
                }
                if (sendToExternalCounter > 0)
                {
                    TraceLogWriter.Write("Report Capture has completed populating request tables for {0} request with Batch ID {1}.", ChannelType, BatchID);
                    _sendToExternal = true;
                }
                else
                {
                    ErrorViewerWriter.WriteMessage($"Report Capture has encountered and error while populating request tables for {ChannelType} request with Batch ID {BatchID}.");
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.WriteMessage($"Report Capture has encountered and error while populating request tables for {ChannelType} request with Batch ID {BatchID.ToString()}.{Environment.NewLine} Error: {ex}");
            }

            return this._sendToExternal;
        }

        /// <summary>
        /// Creates the request parameters.
        /// </summary>
        /// <param name="patient">The patient.</param>
        protected virtual void CreateRequestParameters(ReportCapturePatient patient)
        {
            // The parameters have a fixed order: ACCT 1, MRN 2, FacilityID 3, Printer 4. Sequence
            // numbers 3 and 4 are skipped when those values are absent, not renumbered.
            new ReportCaptureRequestParameter(this.Session) { RequestID = patient.RequestID, SequenceNumber = 1, Name = "ACCT", Value = patient.Account }.Insert();
            new ReportCaptureRequestParameter(this.Session) { RequestID = patient.RequestID, Name = "MRN", Value = patient.MRN, SequenceNumber = 2 }.Insert();
            // A facility of zero or less is treated as unset and not written.
            if (patient.FacilityID > 0)
            {
                new ReportCaptureRequestParameter(this.Session) { RequestID = patient.RequestID, Name = "FacilityID", Value = patient.FacilityID.ToString(), SequenceNumber = 3 }.Insert();
            }
            if (this.Printer != null && this.Printer != string.Empty)
            {
                new ReportCaptureRequestParameter(this.Session) { RequestID = patient.RequestID, Name = "Printer", Value = this.Printer, SequenceNumber = 4 }.Insert();
            }            
        }

        /// <summary>
        /// Validates the patient list.
        /// </summary>
        /// <returns></returns>
        protected virtual bool ValidatePatientList()
        {
            bool hasValidParent = false;
            // Returns false for a null or empty list and leaves PatientList unchanged when no
            // patient validates.
            if (PatientList == null || PatientList.Count == 0)
            {
                return false;
            }
            var validList = new List<ReportCapturePatient>();
            foreach (var patient in PatientList)
            {
                if (patient.Validate())
                {
                    validList.Add(patient);
                }
            }
            if (validList.Count > 0)
            {
                this.PatientList = validList;
                hasValidParent = true;
            }
            return hasValidParent;
        }

        /// <summary>
        /// Gets the external document types.
        /// </summary>
        /// <param name="onBaseDocumentTypeIDList">The on base document type identifier list.</param>
        /// <returns></returns>
        protected virtual ReportCaptureExternalSystemDocumentTypeList GetExternalDocumentTypes(List<long> onBaseDocumentTypeIDList)
        {
            return ReportCaptureExternalSystemDocumentType.GetExternalDocumentType(this.Session, onBaseDocumentTypeIDList, this.ExternalSystem);
        }

        /// <summary>
        /// Updates the error request.
        /// </summary>
        /// <param name="requestID">The request identifier.</param>
        /// <param name="errorMessage">The error message.</param>
        protected void UpdateErrorRequest(Int64 requestID, string errorMessage)
        {
            // Errors while recording the error are only logged, so the caller's loop keeps going.
            try
            {
                ReportCaptureRequest.SetError(this.Session, requestID, true);
                new ReportCaptureError(this.Session) { BatchID = this.BatchID, RequestID = requestID, ErrorData = errorMessage }.Insert();
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }
        }

        /// <summary>
        /// Updates the error batch.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        protected void UpdateErrorBatch(string errorMessage)
        {
            // Errors while recording a batch error are only logged and never thrown to the caller.
            try
            {
                ReportCaptureBatch.SetError(this.Session, this.BatchID, true);
                new ReportCaptureError(this.Session) { BatchID = this.BatchID, ErrorData = errorMessage }.Insert();
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }
        }
    }
}
