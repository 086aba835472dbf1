/*
 * Creates, inspects, cancels and cleans up report capture batches and their request, document,
 * metadata and error records, through static methods that each take a Session.
 * CreateReportCaptureBatch saves a batch and maps the requested document types and patients onto
 * external systems. It builds one channel for each external system that has both, lets each
 * channel write its request rows, and then validates the batch before releasing it.
 * CancelReportCaptureBatch rebuilds channels from the stored requests and moves each system's
 * requests to canceling or canceled, depending on that channel's cancellation states. The
 * remaining methods report status, check required keywords on captured documents, record errors
 * and delete the documents a batch added.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Meldanix.Common.Core.ReportCapture;
using Meldanix.Core.ReportCapture.Events;
using Meldanix.Core.ReportCapture.ExternalSystemChannels;
using Meldanix.Core.ReportCapture.Handlers;
using Meldanix.Logging;
using Meldanix.Common.Core;

namespace Meldanix.Core.ReportCapture
{
    using EventProperties = EventManager.ReportCaptureEventProperties;

    /// <summary>
    /// Holds no static fields, so calls share nothing in memory; methods pass everything between
    /// them through the Session and the records loaded from or saved to it.
    /// </summary>
    public static class ReportCaptureData
    {
        /// <summary>
        /// Maps a stored batch onto the coarse process status reported to callers. A missing batch
        /// or any exception gives ErrorOccurred instead of throwing.
        /// </summary>
        public static ReportCaptureCurrentProcessStatus GetReportCaptureBatchStatus(Session session, long batchID)
        {
            // This stays the result when GetBatch returns null or throws, so "not found" and
            // "failed" look the same to the caller.
            ReportCaptureCurrentProcessStatus returnResult = ReportCaptureCurrentProcessStatus.ErrorOccurred;
            try
            {
                ReportCaptureBatch batch = ReportCaptureBatch.GetBatch(session, batchID);
                if (batch != null)
                {
                    returnResult = ConvertReportCaptureCurrentBatchStatus(batch.BatchState, batch.BatchStatus, batch.Availability);
                }
            }
            catch (Exception ex)
            {
                // The exception is written to the error viewer and swallowed, so the default
                // ErrorOccurred is returned.
                ErrorViewerWriter.Write(ex);
            }

            return returnResult;
        }

        /// <summary>
        /// Returns the new batch ID. The batch row is saved first with Availability set to
        /// Batching, and each normal or early return sets it to Available. Several later throws
        /// happen after the batch row exists, so an exception from this method does not remove the
        /// batch.
        /// </summary>
        public static long CreateReportCaptureBatch(Session session, List<ReportCapturePatient> patients, List<long> docTypeIDList, ReportCaptureSource sourceName, string sourceID, bool doNotPurge, string printer = "")
        {
            // A user is required because its ID is stored as the batch creator.
            if (session == null || session.User == null)
            {
                throw new ArgumentException("A session with a user is required", "session");
            }

            // The batch record exists from this point on, and any later throw leaves it saved with
            // whatever values were last saved.
            ReportCaptureBatch batch = InsertReportCaptureBatch(session, session.User.ID, sourceName, sourceID, doNotPurge);

            if (batch == null)
            {
                throw new Exception("Could not create the initial batch record.");
            }

            long newBatchID = batch.BatchID;

            // Looks up the external document type mappings for the requested document type IDs.
            // Each entry ties one document type ID to one external system ID.
            ReportCaptureExternalSystemDocumentTypeList externalDocList = ReportCaptureExternalSystemDocumentType.GetExternalDocumentTypeForOnBaseDocumentTypes(session, docTypeIDList);

            // With no mapping at all, the batch is closed at once as Available and Complete, and
            // no requests are created.
            if (externalDocList == null || externalDocList.Count == 0)
            {
                TraceLogWriter.Write(string.Format("Report Capture could not map any OnBase document types to external document types for Batch ID {0}", batch.BatchID));
                batch.Availability = ReportCaptureAvailability.Available;
                batch.BatchState = ReportCaptureState.Complete;

                //If there are no OnBase doc type mappings we need to check for an unmapped external system doc type
                ReportCaptureExternalSystemDocumentTypeList autoRevealDocList = ReportCaptureExternalSystemDocumentType.GetExternalDocumentTypeForExternalSystem(session, null);
                // If the lookup with a null external system also returns nothing, the batch is
                // saved with Error status before the exception, so the failure stays on record.
                if (autoRevealDocList == null || autoRevealDocList.Count == 0)
                {
                    batch.BatchStatus = ReportCaptureStatus.Error;
                    batch.Save();
                    throw new ReportCaptureException(session, newBatchID, "Could not find any mapped external document types.");
                }
                // When such types exist, the batch still ends Complete with OK status and no
                // requests; only the state and availability set above change.
                batch.Save();
                return newBatchID;
            }

            TraceLogWriter.Write(string.Format("Report Capture Batch Created {0} New Batch ID: {1}", Environment.NewLine, batch.BatchID));

            // Writes one batch-report row per requested document type ID, including IDs that had
            // no external mapping.
            InsertReportCaptureBatchReportList(batch.BatchID, docTypeIDList, session);

            // Distinct, so each external system is loaded and turned into a channel once, even
            // when several document types map to it.
            List<long> externalSystemIDList = externalDocList.Select(doc => doc.ExternalSystemID).Distinct().ToList();

            List<ExternalSystem> externalSystemList = RCLogic.GetExternalSystemList(session, externalSystemIDList);

            // Only checked for null here; this method does not keep the manager instance.
            if (ExternalSystemManager.GetExternalSystemManager(session.DataSourceName) == null)
            {
                throw new Exception(string.Format("External System Manager cannot be created for {0}", session.DataSourceName));
            }

            // Maps each external system ID to the patients routed to it. Only systems with at
            // least one patient get a key, and only those get channels.
            Dictionary<long, List<ReportCapturePatient>> externalSystemPatientMap = new Dictionary<long, List<ReportCapturePatient>>();
            // Maps each facility ID to the external system IDs that facility may use. It is filled
            // the first time a facility is seen, so the lookup runs once per facility per call.
            Dictionary<long, List<long>> facilityExternalSystemsMap = new Dictionary<long, List<long>>();
            foreach (ExternalSystem externalSystem in externalSystemList)
            {
                // Null entries in either list are skipped rather than treated as errors.
                if (externalSystem == null)
                {
                    continue;
                }

                foreach (ReportCapturePatient patient in patients)
                {
                    if (patient == null)
                    {
                        continue;
                    }

                    if (!facilityExternalSystemsMap.ContainsKey(patient.FacilityID))
                    {
                        //If Facility ID = 0, we should allow all of the external systems
                        if (patient.FacilityID == 0)
                        {
                            // For facility 0 the entry is decided by whichever external system is
                            // being looped over when facility 0 is first seen, and later systems
                            // reuse it. If that system's ID is at or above the ExternalSystemType
                            // threshold compared here, the list is empty and facility-0 patients
                            // map to nothing. Otherwise they map to the three fixed system types
                            // listed below.
                            if (externalSystem.ID >= (long)ExternalSystemType.OnBaseExternal)
                            {
                                //OnBase external channels.
                                facilityExternalSystemsMap.Add(patient.FacilityID, new List<long>());
                            }
                            else
                            {
                                //NOT external route, return everything
                                facilityExternalSystemsMap.Add(patient.FacilityID, new List<long>()
                                {
                                    (long)ExternalSystemType.MeditechMIE,
                                    (long)ExternalSystemType.MeditechClientServer,
                                    (long)ExternalSystemType.MeditechMAT
                                });
                            }
                        }
                        else
                        {
                            FacilityExternalSystems facilityExternalSystems = FacilityExternalSystems.GetFacilityExternalSystems(session, patient.FacilityID);
                            // A facility without a configuration record gets an empty list, so its
                            // patients are routed to no system.
                            facilityExternalSystemsMap.Add(patient.FacilityID, facilityExternalSystems == null ? new List<long>() : facilityExternalSystems.GetMappedReportCaptureExternalSystemIDs());
                        }
                    }

                    // Example: a patient at facility 5, whose facility maps only to system 2, with
                    // systems 1 and 2 in the list. The patient is added under key 2 only, and
                    // system 1 gets no entry unless another patient allows it.
                    if (facilityExternalSystemsMap[patient.FacilityID].Contains(externalSystem.ID))
                    {
                        if (!externalSystemPatientMap.ContainsKey(externalSystem.ID))
                        {
                            externalSystemPatientMap.Add(externalSystem.ID, new List<ReportCapturePatient>());
                        }

                        if (externalSystemPatientMap[externalSystem.ID] == null)
                        {
                            throw new Exception("Something went horribly wrong but didn't throw an exception");
                        }

                        // Keeps the same patient object from being added twice when the patient
                        // list repeats it.
                        if (!externalSystemPatientMap[externalSystem.ID].Contains(patient))
                        {
                            externalSystemPatientMap[externalSystem.ID].Add(patient);
                        }
                    }
                }
            }

            // No patient matched any system, so the batch is closed as Complete and Available with
            // no requests, and its status stays OK.
            if (externalSystemPatientMap.Count == 0)
            {
                TraceLogWriter.Write("For Batch ID {0} Report Capture could not map any External Systems for the given patient facility's configured External Systems", newBatchID);
                batch.BatchState = ReportCaptureState.Complete;
                batch.Availability = ReportCaptureAvailability.Available;
                batch.Save();
                return newBatchID;
            }

            // Only does work when the logger's minimum level is Trace.
            TraceUnMappedPatients(patients, externalSystemPatientMap);

            List<ReportCaptureChannelBase> channels = new List<ReportCaptureChannelBase>();

            if (externalSystemList == null)
            {
                throw new Exception("No externalSystemList was returned.");
            }

            // Channels are created in the order of externalSystemList; systems that received no
            // patients are skipped.
            foreach (ExternalSystem externalSystem in externalSystemList)
            {
                if (externalSystemPatientMap.ContainsKey(externalSystem.ID))
                {
                    // For a system type without a channel class this throws
                    // NotImplementedException, which is not caught here. Batch creation then stops
                    // after the batch and batch-report rows already exist.
                    ReportCaptureChannelBase channel = GetReportCaptureChannel(externalSystem);

                    if (channel != null)
                    {
                        channel.Session = session;
                        channel.BatchID = batch.BatchID;
                        // The channel receives the same list instance held in the map, not a copy.
                        channel.PatientList = externalSystemPatientMap[externalSystem.ID];
                        channel.Printer = printer;

                        List<long> externalDocTypes = new List<long>();

                        // Collects the document type IDs from this system's mappings only, so each
                        // channel sees just the document types mapped to its own system.
                        foreach (ReportCaptureExternalSystemDocumentType docType in externalDocList)
                        {
                            if (docType == null)
                            {
                                throw new Exception("Unexpected null doc");
                            }

                            if (docType.ExternalSystemID == externalSystem.ID)
                            {
                                externalDocTypes.Add(docType.OnBaseDocumentTypeID);
                            }
                        }

                        channel.DocumentTypeIDList = externalDocTypes;

                        channels.Add(channel);
                    }
                }
            }

            // Every channel writes its request rows before the batch is reloaded, so the
            // validation below sees all of them.
            foreach (ReportCaptureChannelBase channel in channels)
            {
                if (channel == null)
                {
                    throw new Exception("Null ExternalChannel was returned");
                }
                //Populates the ReportCaptureRequest Table
                channel.PopulateReportCaptureRequestTable();
            }

            //Refresh the batch
            batch = ReportCaptureBatch.GetBatch(session, newBatchID);
            // Reloaded after the channels have written the batch's requests; the earlier batch
            // object is no longer used.
            if (batch == null)
            {
                throw new Exception(string.Format("Unable to retrieve batch {0} from the database", newBatchID));
            }

            //Validate that the batch was created correctly & set the batch state appropriately.
            ValidateInitiatedBatch(session, batch);

            // Validation throws when no request is usable, so these lines run only when at least
            // one request is not in Error. The state is then left to DeriveBatchState.
            batch.Availability = ReportCaptureAvailability.Available;
            batch.DeriveBatchState();

            return newBatchID;
        }

        /// <summary>
        /// Saves a new batch row and returns the saved object; the caller reads BatchID from it.
        /// </summary>
        private static ReportCaptureBatch InsertReportCaptureBatch(Session session, long userID, ReportCaptureSource sourceName, string sourceID, bool doNotPurge)
        {
            ReportCaptureBatch batch = new ReportCaptureBatch(session)
            {
                SourceName = ReportCaptureSource.None,
                BatchState = ReportCaptureState.New,
                BatchStatus = ReportCaptureStatus.OK,
            };

            //Should Remove when this is removed from model
            if (sourceName != ReportCaptureSource.Unknown)
            {
                // Unknown is not stored, so such batches keep None as their source.
                batch.SourceName = sourceName;
            }

            if (!string.IsNullOrEmpty(sourceID))
            {
                // A null or empty source ID leaves ExternalBatchID unset.
                batch.ExternalBatchID = sourceID;
            }

            batch.DoNotPurge = doNotPurge;
            batch.CreatedBy = userID;
            // Batching marks the batch as still being built; CreateReportCaptureBatch changes it
            // to Available on each path that returns normally.
            batch.Availability = ReportCaptureAvailability.Batching;
            batch.Save();
            return batch;
        }

        /// <summary>
        /// Throws for a missing batch. A batch that is Complete, Canceling or Canceled only gets a
        /// trace line and is left unchanged.
        /// </summary>
        internal static void CancelReportCaptureBatch(Session session, long batchID, string reason)
        {
            //get the current batch model
            ReportCaptureBatch batch = ReportCaptureBatch.GetBatch(session, batchID);

            // The checks run in this order, so a Complete batch is reported as complete even if
            // its availability also says canceled.
            if (batch == null)
            {
                throw new Exception(string.Format("Unable to retrive batch {0} from the database", batchID));
            }
            else if (batch.BatchState == ReportCaptureState.Complete)
            {
                TraceLogWriter.Write(string.Format("Batch {0} is already complete. Unable to cancel batch.", batchID));
                return;
            }
            else if (batch.Availability == ReportCaptureAvailability.Canceling)
            {
                TraceLogWriter.Write(string.Format("Batch {0} is already in the proccess of being canceled.", batchID));
                return;
            }
            else if (batch.Availability == ReportCaptureAvailability.Canceled)
            {
                TraceLogWriter.Write(string.Format("Batch {0} has already been canceled.", batchID));
                return;
            }
            //get a list of the channels
            List<ReportCaptureChannelBase> channelList = GetReportCaptureChannelList(session, batchID);

            // When no channel can be built for the batch's requests, the batch is marked canceled
            // directly.
            if (channelList==null || channelList.Count < 1)
            {
                batch.SetCanceled(reason);
            }
            else
            {
                //For each channel
                foreach (ReportCaptureChannelBase channel in channelList)
                {
                    // A channel without SendCancellationStates aborts the whole cancel, but
                    // channels handled earlier in the loop keep their changes.
                    if (channel == null || channel.SendCancellationStates == null)
                    {
                        throw new Exception("Unexpected null channel or channel.SendCancellationStates in channelList");
                    }

                    //Get the report requests for the batch for this external system channel
                    ReportCaptureRequestList requestList = ReportCaptureRequest.GetRequests(session, batchID, channel.ExternalSystem);

                    if (requestList == null)
                    {
                        throw new Exception("requests not expected to be null");
                    }

                    // Set true as soon as one of this channel's requests is in a state listed in
                    // SendCancellationStates; the remaining requests are then not checked.
                    bool noneCanceledRequestState = false;

                    foreach (var v in requestList)
                    {
                        if (v == null)
                        {
                            throw new Exception("Unexpected null request");
                        }
                        if (channel.SendCancellationStates.Contains(v.RequestState))
                        {
                            noneCanceledRequestState = true;
                            break;
                        }
                    }

                    // In this branch the batch and this system's requests are set to Canceling. In
                    // the else branch the requests go straight to Canceled and the batch
                    // availability is not set directly.
                    if (noneCanceledRequestState)
                    {
                        //Update the batch to canceling
                        batch.SetCanceling(reason);

                        //Update all the reports to canceling
                        ReportCaptureRequest.UpdateRequestsToCanceling(session, batchID, channel.ExternalSystem, reason);
                        // Action and Reason are set on the batch object after the requests are
                        // updated, and then DeriveBatchState is called. With several channels this
                        // runs once per channel, after each system's requests change.
                        batch.Action = ReportCaptureAction.Cancel;
                        batch.Reason = reason;
                        batch.DeriveBatchState();
                    }
                    else
                    {
                        // no dispatching, canceled
                        ReportCaptureRequest.UpdateRequestsToCanceled(session, batchID, channel.ExternalSystem, reason);
                        batch.Action = ReportCaptureAction.Cancel;
                        batch.Reason = reason;
                        batch.DeriveBatchState();
                    }
                }
            }
        }

        /// <summary>
        /// Reports whether the batch, request or document with the given ID is Canceling or
        /// Canceled; for a document, the answer comes from its request. A missing batch or request,
        /// or an unlisted type, gives false.
        /// </summary>
        public static bool CancelPending(Session session, ReportCaptureTableType type, long id)
        {
            switch (type)
            {
                case (ReportCaptureTableType.Batch):
                    {
                        ReportCaptureBatch batch = ReportCaptureBatch.GetBatch(session, id);
                        if (batch != null)
                        {
                            if (batch.Availability == ReportCaptureAvailability.Canceled || batch.Availability == ReportCaptureAvailability.Canceling)
                            {
                                return true;
                            }
                        }

                        break;
                    }

                case (ReportCaptureTableType.Request):
                    {
                        ReportCaptureRequest request = ReportCaptureRequest.GetRequest(session, id);
                        if (request != null)
                        {
                            if (request.Availability == ReportCaptureAvailability.Canceled || request.Availability == ReportCaptureAvailability.Canceling)
                            {
                                return true;
                            }
                        }

                        break;
                    }

                case (ReportCaptureTableType.Document):
                    {
                        ReportCaptureDocument document = ReportCaptureDocument.GetDocument(session, id);
                        // Unlike a missing batch or request, a missing document throws instead of
                        // returning false.
                        if (document == null)
                        {
                            throw new Exception("Unexpected null tempDocument");
                        }
                        ReportCaptureRequest request = ReportCaptureRequest.GetRequest(session, document.RequestID);
                        if (request != null)
                        {
                            if (request.Availability == ReportCaptureAvailability.Canceled || request.Availability == ReportCaptureAvailability.Canceling)
                            {
                                return true;
                            }
                        }
                        break;
                    }
            }

            return false;
        }

        /// <summary>
        /// Inserts the parameter and returns it only when sourceName is exactly "MM", compared
        /// case-sensitively. Any other source returns null without inserting, and a null parameter
        /// throws before the source is checked.
        /// </summary>
        public static ReportCaptureRequestParameter ProcessReportCaptureRequestParameters(ReportCaptureRequestParameter reportCaptureRequestParameters, string sourceName)
        {
            if (reportCaptureRequestParameters == null)
            {
                throw new ArgumentNullException("reportCaptureRequestParameters");
            }

            ReportCaptureRequestParameter returnResult = null;

            if (sourceName == "MM")
            {
                reportCaptureRequestParameters.Insert();
                returnResult = reportCaptureRequestParameters;
            }

            return returnResult;
        }

        /// <summary>
        /// Saves a copy of the metadata unless it is null or its DocumentID is -1; in those cases
        /// it returns null and writes nothing.
        /// </summary>
        public static ReportCaptureDocumentMetadata ProcessReportCaptureDocumentMetadata(ReportCaptureDocumentMetadata reportCaptureDocumentMetadata)
        {
            ReportCaptureDocumentMetadata returnResult = null;

            if (reportCaptureDocumentMetadata != null && reportCaptureDocumentMetadata.DocumentID != -1)
            {
                returnResult = InsertReportCaptureDocumentMetadata(reportCaptureDocumentMetadata);
            }

            return returnResult;
        }

        private static ReportCaptureDocumentMetadata InsertReportCaptureDocumentMetadata(ReportCaptureDocumentMetadata tempDocumentMetadata)
        {
            if (tempDocumentMetadata == null)
            {
                throw new ArgumentNullException("tempDocumentMetadata");
            }

            // Builds a new object on the same session and copies only DocumentID, MetadataName and
            // MetadataValue. The input object itself is never saved; the returned object is the
            // saved copy.
            ReportCaptureDocumentMetadata documentMetadata = new ReportCaptureDocumentMetadata(tempDocumentMetadata.Session)
            {
                DocumentID = tempDocumentMetadata.DocumentID,
                MetadataName = tempDocumentMetadata.MetadataName,
                MetadataValue = tempDocumentMetadata.MetadataValue
            };
            documentMetadata.Save();
            return documentMetadata;
        }

        /// <summary>
        /// Marks a stored capture document as Dead, saves it and returns it; throws when the ID has
        /// no document.
        /// </summary>
        public static ReportCaptureDocument UpdateFailedStoredDocument(Session session, long rcDocumentID)
        {
            ReportCaptureDocument newReportCaptureDocument = ReportCaptureDocument.GetDocument(session, rcDocumentID);

            if (newReportCaptureDocument == null)
            {
                throw new Exception("Document not found:  " + rcDocumentID.ToString(CultureInfo.InvariantCulture));
            }

            newReportCaptureDocument.DocumentStatus = ReportCaptureDocumentStatus.Dead;
            newReportCaptureDocument.Save();
            return newReportCaptureDocument;
        }

        /// <summary>
        /// Records an error against a document. When the request ID resolves, the batch and request
        /// IDs are filled from that request; otherwise only the document ID and message are stored.
        /// Returns true whenever Insert does not throw.
        /// </summary>
        public static bool InsertEntryForErrorTable(Session session, long reportCaptureDocumentID, long reportCaptureRequestID, string errorMessage)
        {
            ReportCaptureRequest request = ReportCaptureRequest.GetRequest(session, reportCaptureRequestID);
            ReportCaptureError tempError = new ReportCaptureError(session);
            if (request == null)
            {
                tempError.DocumentID = reportCaptureDocumentID;
                tempError.ErrorData = errorMessage;
            }
            else
            {
                tempError.BatchID = request.BatchID;
                tempError.RequestID = request.RequestID;
                tempError.DocumentID = reportCaptureDocumentID;
                tempError.ErrorData = errorMessage;
            }
            tempError.Insert();
            return true;
        }

        /// <summary>
        /// Auto-fill is on by default. Only a stored value of "false", ignoring surrounding spaces
        /// and letter case, turns it off; a missing setting or null value leaves it on.
        /// </summary>
        public static bool CheckAutoFillKeyWordSetConfig(Session session, ExternalSystem externalSystem)
        {
            bool autoKeywordSet = true;
            ExternalSystemValues keywordSetSetting = ExternalSystemValues.GetExternalSystemAutoFillKeywordSetting(session, externalSystem);
            if (keywordSetSetting != null && keywordSetSetting.Value != null && keywordSetSetting.Value.Trim().ToUpper() == "FALSE")
            {
                autoKeywordSet = false;
            }
            return autoKeywordSet;
        }

        /// <summary>
        /// Checks that a captured document carries every keyword in RequiredKeywordList and that
        /// each maps onto a keyword of the mapped document type. On the first failure it writes the
        /// message to the error viewer and the error table and returns false. Account and unit
        /// number keywords may be filled from the request's ACCT and MRN parameters along the way,
        /// so metadata can be written even when the result is false.
        /// </summary>
        public static bool CheckForRequiredSetofKeywordsOnReport(Session session, ExternalSystemDocumentType exSystemDocType, long documentID)
        {
            DocumentType mappedDocType = exSystemDocType.DocumentType;

            // Without a mapped document type no keyword can be checked, so it returns false
            // without writing an error record.
            if (mappedDocType == null)
            {
                return false;
            }

            ReportCaptureDocumentMetadataList externalDocumentKeywordList = ReportCaptureDocumentMetadata.GetDocumentMetadataList(session, documentID);
            // These metadata rows are the keywords reported for this document; having none at all
            // is an error.
            if (externalDocumentKeywordList == null || externalDocumentKeywordList.Count == 0)
            {
                string message = string.Format("Report Capture Document {0} does not have any external system metadata", documentID);
                ErrorViewerWriter.WriteMessage(message);
                InsertErrorTable(session, documentID, message);
                return false;
            }

            // Each required name goes through three steps: find it in the metadata, fill it if
            // allowed, then resolve and verify its mapping. The list order decides which failure
            // is reported.
            foreach (string v in DataConstants.ExternalMappings.RequiredKeywordList)
            {
                bool externalKeywordFound = false;
                //verify if metadat search name exist in the external system reported info.
                foreach (ReportCaptureDocumentMetadata externalKeyword in externalDocumentKeywordList)
                {
                    if (v == externalKeyword.MetadataName)
                    {
                        // Only the first metadata row with this name is considered, because the
                        // inner loop breaks on the first name match.
                        if (string.IsNullOrEmpty(externalKeyword.MetadataValue))
                        {
                            // An empty AccountNumber or UnitNumber value is repaired by
                            // overwriting that metadata row from the request parameter. The repair
                            // throws if the parameter is missing or empty.
                            if (v == "AccountNumber" || v == "UnitNumber")
                            {
                                UpdateReportAccountInformation(session, documentID, v, externalKeyword.DocumentMetadataID);
                                externalKeywordFound = true;
                                break;
                            }
                            else
                            {
                                string message = string.Format(
                                    "Report Capture Document {0} is missing a value for External Keyword {1}",
                                    documentID, v);
                                ErrorViewerWriter.WriteMessage(message);
                                InsertErrorTable(session, documentID, message);
                                return false;
                            }
                        }

                        externalKeywordFound = true;
                        break;
                    }
                }

                // The same repair applies when the name is absent altogether, but a new metadata
                // row is written instead of updating an existing one.
                if (!externalKeywordFound)
                {
                    if (v == "AccountNumber" || v == "UnitNumber")
                    {
                        UpdateReportAccountInformation(session, documentID, v);
                        externalKeywordFound = true;
                    }
                }

                if (externalKeywordFound)
                {
                    bool isMapped = false;
                    string externalSearchName = string.Empty;
                    bool isExternalKeywordType = false;
                    ExternalSystemKeywordType mappedKwType = null;

                    // Lookup order: a keyword type mapping on the external document type wins. A
                    // name mapping for the external system is used only when there is no keyword
                    // type mapping.
                    if (exSystemDocType.KeywordTypes != null)
                    {
                        //Look for the keyword type mapping.
                        mappedKwType = exSystemDocType.KeywordTypes.FindMappedKeywordType(v);
                        if (mappedKwType != null)
                        {
                            externalSearchName = mappedKwType.Name;
                            isExternalKeywordType = true;
                            isMapped = true;
                        }
                    }
                    
                    if (!isMapped)
                    {
                        //Look for the keyword name mapping.
                        ExternalSystemValues tempMappedKW = ExternalSystemValues.GetExternalSystemValueName(session, exSystemDocType.SystemID, v);

                        if (tempMappedKW != null && !string.IsNullOrEmpty(tempMappedKW.Name))
                        {
                            externalSearchName = tempMappedKW.Name;
                            isMapped = true;
                        }
                    }

                    // Neither lookup produced a mapping, so the document fails here.
                    if (!isMapped)
                    {
                        string errorMsg = string.Format("Report Capture could not map external keyword {0} to an Onbase Keyword for external form type {1}", v, exSystemDocType.DocumentType);
                        ErrorViewerWriter.WriteMessage(errorMsg);
                        InsertErrorTable(session, documentID, errorMsg);
                        return false;
                    }

                    // A keyword type mapping is verified by keyword type ID against the mapped
                    // document type. A name mapping is verified by comparing keyword type names.
                    if (isExternalKeywordType)
                    {
                        //Make sure the document type is using the mapped keyword type.
                        if (!mappedDocType.KeywordTypes.ContainsID(mappedKwType.KeywordType.ID))
                        {
                            string errorMsg = string.Format("Report Capture could not find mapped keyword {0} on Onbase Document Type {1}", mappedKwType.KeywordType.Name, mappedDocType.Name);
                            ErrorViewerWriter.WriteMessage(errorMsg);
                            InsertErrorTable(session, documentID, errorMsg);
                            return false;
                        }
                    }
                    else
                    {
                        // The name comparison uses plain string equality, so case and spacing must
                        // match the keyword type name exactly.
                        bool isKwFound = false;

                        //We're using the OnBase keyword name, make sure the doc type has a keyword with the mapped name.
                        foreach (Meldanix.Common.Core.Keywords.KeywordType kt in mappedDocType.KeywordTypes)
                        {
                            if (kt.Name == externalSearchName)
                            {
                                isKwFound = true;
                                break;
                            }
                        }

                        if (!isKwFound)
                        {
                            string errorMsg = string.Format("Report Capture could not find mapped keyword {0} on Onbase Document Type {1}", externalSearchName, mappedDocType.Name);
                            ErrorViewerWriter.WriteMessage(errorMsg);
                            InsertErrorTable(session, documentID, errorMsg);
                            return false;
                        }
                    }
                }
                else
                {
                    string message = string.Format("Report Capture Document {0} is missing External Keyword {1}", documentID, v);
                    ErrorViewerWriter.WriteMessage(message);
                    InsertErrorTable(session, documentID, message);
                    return false;
                }
            }
            // Reached only when every required keyword was found or filled, mapped, and present on
            // the document type.
            return true;
        }

        /// <summary>
        /// True when the document type's name equals the external system's configured unmapped-type
        /// name. A missing setting or an empty value gives false.
        /// </summary>
        public static bool CheckIfDocTypeUnmapped(Session session, DocumentType docType, ExternalSystem externalSystem)
        {
            bool isDocTypeUnmapped = false;

            ExternalSystemValues exSystemRCUnMappedDocTypeValue;
            exSystemRCUnMappedDocTypeValue = ExternalSystemValues.GetExternalSystemUnMappedRCDocTypeName(session, externalSystem);

            // The name comparison is exact and case-sensitive.
            if (exSystemRCUnMappedDocTypeValue != null && exSystemRCUnMappedDocTypeValue.Value != String.Empty && docType.Name == exSystemRCUnMappedDocTypeValue.Value)
            {
                return true;
            }
            return isDocTypeUnmapped;
        }

        /// <summary>
        /// Loads the batch, overwrites its state, status and availability, saves it, and traces
        /// only the fields that changed. Throws when the batch ID does not resolve.
        /// </summary>
        public static void UpdateBatch(Session session, long batchID, ReportCaptureState state, ReportCaptureStatus status, ReportCaptureAvailability availability)
        {
            ReportCaptureBatch batch = ReportCaptureBatch.GetBatch(session, batchID);
            if (batch == null)
            {
                throw new Exception(string.Format("tempBatch is null for batchID {0}", batchID));
            }

            batch.BatchState = state;
            batch.BatchStatus = status;
            batch.Availability = availability;

            // Read before Save, so the list reflects the columns this call altered; the names
            // checked below are column names.
            var dirtyCols = batch.GetDirtyColumns();

            batch.Save();

            // Example: if only the status moves to Error while state and availability already held
            // the given values, only the Status line is traced.
            var stateChanged = dirtyCols != null && dirtyCols.Contains("rcstate");
            var statusChanged = dirtyCols != null && dirtyCols.Contains("status");
            var availabilityChanged = dirtyCols != null && dirtyCols.Contains("availabilityid");

            var stateChangedMessage = stateChanged ? string.Format("{0}State:  {1}", Environment.NewLine, batch.BatchState) : string.Empty;
            var statusChangedMessage = statusChanged ? string.Format("{0}Status:  {1}", Environment.NewLine, batch.BatchStatus) : string.Empty;
            var availabilityChangedMessage = availabilityChanged ? string.Format("{0}Availability:  {1}", Environment.NewLine, batch.Availability) : string.Empty;

            // When nothing changed, the save still happens and a no-change trace line is written.
            if (stateChanged || statusChanged || availabilityChanged)
            {
                TraceLogWriter.Write(string.Format("Successfully Updated Batch ID:{0}{1}{2}{3}",batch.BatchID,stateChangedMessage,statusChangedMessage,availabilityChangedMessage));
            }
            else
            {
                TraceLogWriter.Write(string.Format("There is no need to update state, status or availability for Batch ID:{0}", batch.BatchID));
            }
        }

        /// <summary>
        /// Sets status and availability in a single save; throws when the document ID does not
        /// resolve.
        /// </summary>
        public static void UpdateDocumentStatus(long documentID, ReportCaptureDocumentStatus status, Session session, ReportCaptureAvailability availability)
        {
            ReportCaptureDocument rcDoc = ReportCaptureDocument.GetDocument(session, documentID);
            if (rcDoc == null)
            {
                throw new Exception(string.Format("rcDoc is null for docID {0}", documentID));
            }

            rcDoc.DocumentStatus = status;
            rcDoc.Availability = availability;
            rcDoc.Save();

            TraceLogWriter.Write(string.Format("Successfully Updated Document ID:{0}{1}Status:{2}", rcDoc.DocumentID, Environment.NewLine, rcDoc.DocumentStatus));
        }

        /// <summary>
        /// Builds one row per entry in docTypeIDList, duplicates included, and inserts them
        /// together through the data access class.
        /// </summary>
        private static void InsertReportCaptureBatchReportList(long batchID, List<long> docTypeIDList, Session session)
        {
            IEnumerable<ReportCaptureBatchReport> batchReportList = EnumerableUtils.Convert(docTypeIDList, docID => new ReportCaptureBatchReport(session)
            {
                BatchID = batchID,
                ItemTypeNum = docID
            });
            Handlers.RCDataAccessBase.ReportCaptureBatchReportDataAccess reportCaptureBatchReportDataAccess = new Handlers.RCDataAccessBase.ReportCaptureBatchReportDataAccess(session);
            reportCaptureBatchReportDataAccess.InsertList(batchReportList);
        }

        /// <summary>
        /// Writes an error row for a batch and request with no document; the message is stored as
        /// given.
        /// </summary>
        public static void InsertErrorTable(long batchID, long requestID, string errorMessage, Session session)
        {
            ReportCaptureError tempError = new ReportCaptureError(session)
            {
                BatchID = batchID,
                RequestID = requestID,
                ErrorData = errorMessage
            };
            tempError.Insert();
        }

        /// <summary>
        /// Writes an error row for a document, taking the batch and request IDs from the document's
        /// request. Throws when either the document or its request is missing, which also ends any
        /// keyword check that called it.
        /// </summary>
        public static void InsertErrorTable(Session session, long documentID, string errorMessage)
        {
            ReportCaptureDocument rcDocument = ReportCaptureDocument.GetDocument(session, documentID);

            if (rcDocument == null)
            {
                throw new Exception(string.Format("Report Capture Document does not exists for ID {0}", documentID));
            }

            ReportCaptureRequest rcRequest = ReportCaptureRequest.GetRequest(session, rcDocument.RequestID);

            if (rcRequest == null)
            {
                throw new Exception(string.Format("Report Capture Request does not exists for ID {0}", rcDocument.RequestID));
            }

            ReportCaptureError tempError = new ReportCaptureError(session)
            {
                BatchID = rcRequest.BatchID,
                RequestID = rcRequest.RequestID,
                DocumentID = rcDocument.DocumentID,
                ErrorData = errorMessage
            };
            tempError.Insert();
        }

        /// <summary>
        /// Builds a Success result for the batch and fills its added documents. A missing batch, or
        /// one with an ID below 1, throws ArgumentException.
        /// </summary>
        public static ReportCaptureBatchResult GetResults(Session session, long batchID)
        {
            ReportCaptureBatch batch = ReportCaptureBatch.GetBatch(session, batchID);

            if (batch == null || batch.BatchID < 1)
            {
                throw new ArgumentException("No batch found for BatchID " + batchID.ToString(CultureInfo.InvariantCulture));
            }

            ReportCaptureBatchResult result = new ReportCaptureBatchResult(session, batch, EventProperties.ReportCaptureResult.Success);

            result.FillDocumentsAdded();

            return result;
        }

        /// <summary>
        /// Inserts one named parameter at the given sequence number for a request.
        /// </summary>
        public static void InsertRequestParameter(Session session, long requestID, long sequence, string name, string value)
        {
            ReportCaptureRequestParameter reqParam = new ReportCaptureRequestParameter(session)
            {
                RequestID = requestID,
                SequenceNumber = sequence,
                Name = name,
                Value = value
            };

            reqParam.Insert();
        }

        /// <summary>
        /// Writes ACCT and MRN, then FacilityID when it is positive, on consecutive sequence
        /// numbers. Example: starting sequence 4 gives ACCT at 4, MRN at 5 and FacilityID at 6; for
        /// facility 0 it stops at 5.
        /// </summary>
        public static void InsertRequestParameter(Session session, long requestID, long startingSequence, ReportCapturePatient patient)
        {
            InsertRequestParameter(session, requestID, startingSequence, "ACCT", patient.Account);
            InsertRequestParameter(session, requestID, ++startingSequence, "MRN", patient.MRN);

            if (patient.FacilityID > 0)
            {
                InsertRequestParameter(session, requestID, ++startingSequence, "FacilityID", patient.FacilityID.ToString());
            }
        }

        /// <summary>
        /// Converts each ID to the enum value with the same number. Enum.TryParse accepts numeric
        /// text, so undeclared numbers still become enum values rather than failing.
        /// </summary>
        private static IEnumerable<ExternalSystemType> GetExternalSystemTypeList(List<long> externalSystemIDList)
        {
            return EnumerableUtils.Convert(externalSystemIDList, item =>
            {
                ExternalSystemType result;
                Enum.TryParse(item.ToString(CultureInfo.InvariantCulture), out result);
                return result;
            }).ToList();
        }

        /// <summary>
        /// Get the External System Channel implementation based on the external system.
        /// </summary>
        private static ReportCaptureChannelBase GetReportCaptureChannel(ExternalSystem externalSystem)
        {
            // There is one channel class per supported system type. A null system or any other
            // type throws NotImplementedException, which callers either let through or catch.
            if (externalSystem == null)
            {
                throw new NotImplementedException("There is no default condition, an externalSystem must be passed");
            }
            else if (externalSystem.SystemType == ExternalSystemType.MeditechMIE)
            {
                var channel = new MeditechReportCaptureChannel()
                {
                    ExternalSystem = externalSystem
                };
                return channel;
            }
            else if (externalSystem.SystemType == ExternalSystemType.MeditechClientServer)
            {
                var channel = new MeditechClientServerChannel()
                {
                    ExternalSystem = externalSystem
                };
                return channel;
            }
            else if (externalSystem.SystemType == ExternalSystemType.MeditechMAT)
            {
                var channel = new MeditechMATChannel()
                {
                    ExternalSystem = externalSystem
                };
                return channel;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Throws unless the batch has at least one request not in Error status. Before throwing,
        /// it saves the batch as Complete, Error and Available, so the failure is recorded and the
        /// batch is released.
        /// </summary>
        private static void ValidateInitiatedBatch(Session session, ReportCaptureBatch batch)
        {
            if (batch == null)
            {
                throw new ArgumentNullException("batch");
            }

            string batchErrorMessage;
            ReportCaptureRequestList reportCaptureList = ReportCaptureRequest.GetRequests(session, batch.BatchID, (List<long>)null);

            if (reportCaptureList != null && reportCaptureList.Count > 0)
            {
                //lets verify that we didn't error all of the requests in the batch.
                foreach (ReportCaptureRequest reportCaptureItem in reportCaptureList)
                {
                    if (reportCaptureItem == null)
                    {
                        throw new Exception("Unexpected null request");
                    }

                    // One usable request is enough, so the method returns at the first one found.
                    // Example: requests in Error, OK, Error make it return at the second.
                    if (reportCaptureItem.RequestStatus != ReportCaptureStatus.Error)
                    {
                        //If we are here, then we didn't get any errors for the request id.
                        return;
                    }
                }

                batchErrorMessage = string.Format("All Report Capture Request Request Associated with the Batch ID {0} are in an Error Status", batch.BatchID);
            }
            else
            {
                batchErrorMessage = string.Format("There are no requests in batch {0}", batch.BatchID);
            }

            // Reached when there are no requests or all of them are in Error; the message tells
            // the two cases apart.
            ErrorViewerWriter.WriteMessage(batchErrorMessage);

            batch.BatchState = ReportCaptureState.Complete;
            batch.BatchStatus = ReportCaptureStatus.Error;
            batch.Availability = ReportCaptureAvailability.Available;
            batch.Save();

            throw new ReportCaptureException(session, batch.BatchID, batchErrorMessage);
        }

        /// <summary>
        /// Rebuilds channels for an existing batch from the external systems its requests
        /// reference. Each channel gets the session and batch ID, but no patient or document type
        /// lists.
        /// </summary>
        private static List<ReportCaptureChannelBase> GetReportCaptureChannelList(Session session, long batchID)
        {
            ReportCaptureRequestList requestList = ReportCaptureRequest.GetRequests(session, batchID, (List<long>)null);

            List<ExternalSystem> externalSystemList = RCLogic.GetExternalSystemList(session, requestList.Select(request => request.ExternalSystem.ID).Distinct().ToList());

            List<ReportCaptureChannelBase> channelList = new List<ReportCaptureChannelBase>();

            if (externalSystemList != null)
            {
                foreach (ExternalSystem externalSystem in externalSystemList)
                {
                    // Failures for one system, such as an unsupported type throwing in
                    // GetReportCaptureChannel, are logged and that system is left out of the
                    // returned list.
                    try
                    {
                        var channel = GetReportCaptureChannel(externalSystem);

                        if (channel == null)
                        {
                            continue;
                        }

                        channel.Session = session;
                        channel.BatchID = batchID;

                        channelList.Add(channel);
                    }
                    catch (Exception ex)
                    {
                        ErrorViewerWriter.Write(ex);
                    }
                }
            }

            return channelList;
        }

        /// <summary>
        /// Error and Busy statuses are checked first, then Canceling or Canceled availability, then
        /// any incomplete state. Example: status OK, availability Available and state New give
        /// Starting; status Error with availability Canceled gives ErrorOccurred.
        /// </summary>
        private static ReportCaptureCurrentProcessStatus ConvertReportCaptureCurrentBatchStatus(ReportCaptureState rcState, ReportCaptureStatus rcStatus, ReportCaptureAvailability rcAvailability)
        {
            ReportCaptureCurrentProcessStatus convertedStatus = ReportCaptureCurrentProcessStatus.Completed;

            if (rcStatus == ReportCaptureStatus.Error || rcStatus == ReportCaptureStatus.Busy)
            {
                convertedStatus = ReportCaptureCurrentProcessStatus.ErrorOccurred;
            }
            else if (rcAvailability == ReportCaptureAvailability.Canceling || rcAvailability == ReportCaptureAvailability.Canceled)
            {
                convertedStatus = ReportCaptureCurrentProcessStatus.Canceled;
            }
            else if (rcState != ReportCaptureState.Complete)
            {
                convertedStatus = ReportCaptureCurrentProcessStatus.Starting;
            }

            return convertedStatus;
        }

        /// <summary>
        /// Deletes the documents a batch added and returns their info objects, each with Result set
        /// by DeleteDocument. Returns null when the result has no document list.
        /// </summary>
        internal static List<EventProperties.ReportCaptureDocumentInfo> DeleteBatchDocuments(Session session, long batchID)
        {
            ReportCaptureBatchResult batchResult = ReportCaptureAPI.GetResult(session, batchID);

            if (batchResult == null)
            {
                throw new Exception(string.Format("Unable to retrieve batch {0} from the database", batchID));
            }

            if (batchResult.DocumentsAdded == null)
            {
                return null;
            }

            // Each document is handled on its own; a failure only sets that entry's Result, and
            // the loop continues.
            foreach (EventProperties.ReportCaptureDocumentInfo docInfo in batchResult.DocumentsAdded)
            {
                DeleteDocument(session, docInfo);
            }

            return batchResult.DocumentsAdded;
        }

        /// <summary>
        /// Sets documentInfo.Result to Deleted, DocumentDeleteNotSupported or Failed. Exceptions
        /// raised inside the try are logged and recorded as Failed; a null documentInfo is skipped.
        /// </summary>
        private static void DeleteDocument(Session session, EventProperties.ReportCaptureDocumentInfo documentInfo)
        {
            if (documentInfo == null)
            {
                return;
            }

            try
            {
                Document document = Document.FromID(session, documentInfo.DocumentID);

                if (document == null)
                {
                    documentInfo.Result = EventProperties.ReportCaptureResult.Failed;
                    return;
                }

                //Make sure we have SystemDelete privilege
                using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.SystemDelete))
                {
                    // Documents with a revision number above 0, or whose first revision has more
                    // than one rendition, are not deleted.
                    if (documentInfo.DocumentRevision > 0 || document.Revisions[0].Renditions.Count > 1)
                    {
                        documentInfo.Result = EventProperties.ReportCaptureResult.DocumentDeleteNotSupported;
                        return;
                    }
                }

                StorageProvider storageProvider = new StorageProvider(session);

                storageProvider.DeleteDocument(document, true);

                // Refreshed so that Status shows the document after the delete call rather than
                // the values loaded before it.
                document.Refresh();
                if (document.Status == DocumentStatus.Deleted)
                {
                    documentInfo.Result = EventProperties.ReportCaptureResult.Deleted;

                    // Mark as deleted in the RC document table, so we don't retry next time
                    ReportCaptureDocument rcDoc = ReportCaptureDocument.GetDocument(session, documentInfo.ReportCaptureDocumentID);
                    if (rcDoc != null)
                    {
                        rcDoc.Deleted = true;
                        rcDoc.Save();
                    }
                }
                else
                {
                    // If we get here, then document was not found and can't be deleted.
                    documentInfo.Result = EventProperties.ReportCaptureResult.Failed;
                }
            }
            catch (Exception ex)
            {
                // Logs both the capture document ID and the document ID, so the failing entry can
                // be matched to both records.
                ErrorViewerWriter.WriteMessage(string.Format("Report Capture unexpected error trying to delete documentID {0} OnBaseID {1}{2}{3}",
                    documentInfo.ReportCaptureDocumentID, documentInfo.DocumentID, Environment.NewLine, ex));
                documentInfo.Result = EventProperties.ReportCaptureResult.Failed;
            }
        }

        /// <summary>
        /// Passes -1 so the overload writes a new metadata row instead of updating an existing one.
        /// </summary>
        private static void UpdateReportAccountInformation(Session session, long documentID, string externalKeywordName)
        {
            UpdateReportAccountInformation(session, documentID, externalKeywordName, -1);
        }

        /// <summary>
        /// Fills AccountNumber from the request's ACCT parameter, or UnitNumber from its MRN
        /// parameter, and saves it as document metadata. Any other keyword name leaves requestParam
        /// null and throws.
        /// </summary>
        private static void UpdateReportAccountInformation(Session session, long documentID, string externalKeywordName, long documentMetaDataID)
        {
            ReportCaptureDocument reportCaptureDocument = ReportCaptureDocument.GetDocument(session, documentID);

            if (reportCaptureDocument == null)
            {
                throw new Exception("Report Capture document not found");
            }

            ReportCaptureRequestParameter requestParam = null;

            if (externalKeywordName == "AccountNumber")
            {
                requestParam = ReportCaptureRequestParameter.GetParametersForRequestID(session, reportCaptureDocument.RequestID, "ACCT");
            }
            else if (externalKeywordName == "UnitNumber")
            {
                requestParam = ReportCaptureRequestParameter.GetParametersForRequestID(session, reportCaptureDocument.RequestID, "MRN");
            }

            if (requestParam == null || string.IsNullOrEmpty(requestParam.Value))
            {
                throw new Exception("Report Request request parameter not found");
            }

            ReportCaptureDocumentMetadata newDocumentMetaData = new ReportCaptureDocumentMetadata(session)
            {
                DocumentID = documentID,
                MetadataName = externalKeywordName,
                MetadataValue = requestParam.Value
            };

            // With a positive ID, the existing row's ID is set and IsNew is cleared, so the save
            // targets that row rather than a new one.
            if (documentMetaDataID > 0)
            {
                newDocumentMetaData.DocumentMetadataID = documentMetaDataID;
                newDocumentMetaData.IsNew = false;
            }

            newDocumentMetaData.Save();
        }

        /// <summary>
        /// At Trace level only, logs each patient that appears in none of the map's patient lists.
        /// </summary>
        private static void TraceUnMappedPatients(List<ReportCapturePatient> patients, Dictionary<long, List<ReportCapturePatient>> patientMap)
        {
            if (Logger.MinimumLevel != Microsoft.Extensions.Logging.LogLevel.Trace)
            {
                return;
            }

            foreach (ReportCapturePatient patient in patients)
            {
                bool patientFound = false;

                // Checks every map entry, so a patient counts as unmatched only if no list
                // contains it.
                foreach(KeyValuePair<long, List<ReportCapturePatient>> entry in patientMap)
                {
                    if (entry.Value.Contains(patient))
                    {
                        patientFound = true;
                        break;
                    }
                }

                if (!patientFound)
                {
                    TraceLogWriter.Write("Report Capture could not find any external system mappings for Patient ACCT: {0} MRN: {1} FacilityID: {2}", patient.Account, patient.MRN, patient.FacilityID);
                }
            }
        }
    }
}
