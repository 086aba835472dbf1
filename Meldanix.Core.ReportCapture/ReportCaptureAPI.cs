using System;
using System.Collections.Generic;

using Meldanix.Core.ReportCapture.Handlers;
using Meldanix.Core.ReportCapture.Events;
using Meldanix.Logging;

namespace Meldanix.Core.ReportCapture
{
    /// <summary>
    /// The APIs that can be called from outside the Report Capture library.
    /// </summary>
    public static class ReportCaptureAPI
    {

        /// <summary>
        /// Event Engine object.
        /// </summary>
        internal static ReportCaptureEvents EventEngine = new ReportCaptureEvents();

        /// <summary>
        /// Returns a new ReportCaptureProgress object containing batch and external system progress.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="batchID">The batch identifier.</param>
        /// <returns></returns>
        public static ReportCaptureProgress GetProgress(Session session, long batchID)
        {
            var progress = new ReportCaptureProgress
            {
                BatchProgress = RCLogic.GetProgress(session, batchID, out var externalSystemProgress),
                ExternalSystemProgress = externalSystemProgress
            };
            return progress;
        }

        /// <summary>
        /// Returns a new ReportCaptureProgress object list containing batch and any external system progress object for each batch requested.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="batchIDs">The batch ids.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">batchIDs</exception>
        public static List<ReportCaptureProgress> GetProgress(Session session, List<long> batchIDs)
        {
            if(batchIDs == null)
            {
                throw new ArgumentNullException(nameof(batchIDs));
            }
            var progressList = new List<ReportCaptureProgress>();
            foreach (var batchID in batchIDs)
            {
                // One progress object per requested ID, in input order; duplicate IDs produce
                // duplicate entries.
                progressList.Add(GetProgress(session, batchID));
            }

            return progressList;
        }

        /// <summary>
        /// Creates a report capture batch and sets its state to InProgress. If the persist option is false, the batch will be added to the purge queue.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="batch">The batch.</param>
        /// <param name="persist">If true, the batch will be added to the purge queue.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">batch</exception>
        public static ReportCaptureBatchResult CreateBatch(Session session, ReportCaptureBatchRequest batch, bool persist = false)
        {
            if(batch == null)
            {
                throw new ArgumentNullException(nameof(batch));
            }
            // Document types are filtered first so only types with an external mapping reach the
            // batch; an unmapped type is dropped silently rather than failing the call.
            long batchId = ReportCaptureData.CreateReportCaptureBatch(
                        session,
                        patients: batch.Patients,
                        docTypeIDList: FilterDocTypes(session, batch.DocTypeIDs),
                        sourceName: batch.SourceName,
                        sourceID: batch.SourceID,
                        doNotPurge: persist,
                        printer: batch.Printer
                        );
            // Success is set unconditionally here; any failure in batch creation surfaces as an
            // exception from the data call, not as a result code.
            var result = new ReportCaptureBatchResult
            {
                SourceName = batch.SourceName,
                SourceID = batch.SourceID,
                BatchID = batchId,
                Result = EventManager.ReportCaptureEventProperties.ReportCaptureResult.Success
            };
            return result;
        }

        /// <summary>
        /// Updates the patients in a batch request using a list of admit type IDs and single facility ID and creates a report capture batch and sets its state to InProgress. 
        /// If the persist option is false, the batch will be added to the purge queue.
        /// </summary>
        /// <param name="session">The session object.</param>
        /// <param name="batch">The batch request object. The Patient list will be overwritten.</param>
        /// <param name="admitTypeNumList">The admit type num list.</param>
        /// <param name="facilityNum">The facility number list.</param>
        /// <param name="persist">If true, the batch will be added to the purge queue.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">batch</exception>
        public static ReportCaptureBatchResult CreateBatchForCurrentInpatients(Session session, ReportCaptureBatchRequest batch, List<long> admitTypeNumList, long facilityNum, bool persist = false)
        {
            if (batch == null)
            {
                throw new ArgumentNullException(nameof(batch));
            }

            // Make sure the admit type list is good.
            admitTypeNumList = RCUtil.RemoveDuplicates(admitTypeNumList, true);
            if (admitTypeNumList.Count == 0)
            {
                // Admit Type ID(s) are required
                TraceLogWriter.Write(string.Format("At least one Admit Type ID is required."));
                // An empty admit type list is reported as a FatalError result rather than an
                // exception, and no batch is created.
                return new ReportCaptureBatchResult { Result = EventManager.ReportCaptureEventProperties.ReportCaptureResult.FatalError };
            }

            // Log this for troubleshooting purposes.
            var admitTypes = string.Empty;
            foreach (var admit in admitTypeNumList)
            {
                // Builds "1, 2, 3" for the trace message: the first item has no leading separator.
                admitTypes += (admitTypes == string.Empty ? admit.ToString() : ", " + admit.ToString());
            }
            // A facility of zero or less means no facility filter, so the facility clause is left
            // out of the message.
            TraceLogWriter.Write(string.Format("Retrieving all current inpatients with Admit Type(s) '{0}'{1}.", admitTypes, facilityNum > 0 ? string.Format(" and Facility '{0}'", facilityNum) : ""));

            // Now we can get the list of currently admitted patients.
            batch.Patients = ReportCapturePatient.GetCurrentInpatientList(session, admitTypeNumList, facilityNum);
            
            // An empty patient list is only logged; the batch is still created with no patients.
            if (batch.Patients.Count == 0)
            {
                // Nothing in the list...
                TraceLogWriter.Write(string.Format("No current inpatients found with Admit Type(s) '{0}'{1}.", admitTypes, facilityNum > 0 ? string.Format(" and Facility '{0}'", facilityNum) : ""));
            }

            return CreateBatch(session, batch, persist);
        }

        /// <summary>
        /// Updates the patients in a batch request using a comma-seperated list of admit types and a facility identifier or name and creates a report capture batch and sets its state to InProgress. 
        /// If the persist option is false, the batch will be added to the purge queue.
        /// </summary>
        /// <param name="session">The session object.</param>
        /// <param name="batch">The batch request object. The Patient list will be overwritten.</param>
        /// <param name="admitTypeList">The comma-seperated admit type list or semi-colon seperated or pipe seperated.</param>
        /// <param name="facility">The ID or name of the facility</param>
        /// <param name="persist">If true, the batch will be added to the purge queue.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">batch</exception>
        public static ReportCaptureBatchResult CreateBatchForCurrentInpatients(Session session, ReportCaptureBatchRequest batch, string admitTypeList, string facility, bool persist = false)
        {
            if (batch == null)
            {
                throw new ArgumentNullException(nameof(batch));
            }

            // Create list to pass to CreateBacthForCurrentInpatients method.
            List<long> admitTypeNumList = new List<long>();

            // Make a Dictionary object for finding Admit Types by ID.
            var admitTypes = MedicalAdmitType.GetOnBaseAdmitTypes(session);
            // Three lookups let a token match by ID, by display name or by HL7 name; names are
            // upper-cased to match the upper-cased input tokens.
            var dictAdmitTypes = new Dictionary<long, MedicalAdmitType>();
            var dictAdmitTypeNames = new Dictionary<string, MedicalAdmitType>();
            var dictHL7Names = new Dictionary<string, MedicalAdmitType>();
            var key = string.Empty;
            foreach (var admit in admitTypes)
            {
                // The first entry wins for a duplicate ID or name; later duplicates are skipped
                // instead of throwing on Add.
                if (!dictAdmitTypes.ContainsKey(admit.ID))
                {
                    dictAdmitTypes.Add(admit.ID, admit);
                }

                key = admit.Name.ToUpper();
                if (!dictAdmitTypeNames.ContainsKey(key))
                {
                    dictAdmitTypeNames.Add(key, admit);
                }

                key = admit.HL7Name.ToUpper();
                if (!dictHL7Names.ContainsKey(key))
                {
                    dictHL7Names.Add(key, admit);
                }
            }
            long admitTypeKey = 0;

            // Now go through the admit list...
            var split = new string[] { ",", ";", "|" };
            // The whole list is upper-cased before splitting, so name matching is
            // case-insensitive; empty tokens such as from "A,,B" are dropped.
            foreach (var type in admitTypeList.ToUpper().Split(split, StringSplitOptions.RemoveEmptyEntries))
            {
                admitTypeKey = 0;
                // Tokens are trimmed so "1, 2" yields "2" rather than " 2".
                var typeData = type.Trim();

                // Now we need to parse admit types
                if (!long.TryParse(typeData, out admitTypeKey))
                {
                    // The token could be the admit type name...
                    // Let's see if it is in one of the dictionaries.
                    if (dictAdmitTypeNames.ContainsKey(typeData))
                    {
                        // A name hit is still checked against the ID dictionary below, so only IDs
                        // of known admit types are accepted.
                        admitTypeKey = dictAdmitTypeNames[typeData].ID;
                    }
                    else if (dictHL7Names.ContainsKey(typeData))
                    {
                        admitTypeKey = dictHL7Names[typeData].ID;
                    }
                    else
                    {
                        admitTypeKey = 0;
                    }

                    // A token that parses neither as a number nor as a known name ends here with
                    // key 0 and is logged and skipped, not treated as an error.
                    if (admitTypeKey > 0 && dictAdmitTypes.ContainsKey(admitTypeKey))
                    {
                        // We found it...
                        if (!admitTypeNumList.Contains(admitTypeKey))
                        {
                            // We now have a unique key in admitTypeKey...
                            admitTypeNumList.Add(admitTypeKey);
                        }
                    }
                    else
                    {
                        // Not found...
                        TraceLogWriter.Write(string.Format("Admit Type Name '{0}' is not valid.", typeData));
                    }
                }
                else
                {
                    // The key is good...it is an admit type ID. However, need to verify the ID is in the dictionary.
                    if (admitTypeKey > 0 && dictAdmitTypes.ContainsKey(admitTypeKey))
                    {
                        // We found it...
                        if (!admitTypeNumList.Contains(admitTypeKey))
                        {
                            // We now have a unique key in admitTypeKey...
                            admitTypeNumList.Add(admitTypeKey);
                        }
                    }
                    else
                    {
                        // Not found...
                        TraceLogWriter.Write(string.Format("Admit Type ID '{0}' is not valid.", admitTypeKey));
                    }
                }
            }
            // Every token was invalid or the list was empty, so the call fails before any patient
            // lookup.
            if (admitTypeNumList.Count == 0)
            {
                // Admit Type ID(s) are required
                TraceLogWriter.Write(string.Format("At least one Admit Type ID is required."));
                return new ReportCaptureBatchResult { Result = EventManager.ReportCaptureEventProperties.ReportCaptureResult.FatalError };
            }

            // Now we have a list of admit type numbers to use on our call to CreateBatchForCurrentInpatients.
            long facilityKey = 0;

            // The facility could be the facility name...
            // Let's see if it will parse to a facility object.
            if (!long.TryParse(facility.Trim(), out facilityKey))
            {
                // The key is not good.
                facilityKey = MedicalFacility.GetFacilityID(session, facility.ToUpper());
                // A failed name lookup leaves the key at 0, which downstream means no facility
                // filter, so an unknown facility name widens the search to all facilities instead
                // of failing.
                if (facilityKey == 0)
                {
                    TraceLogWriter.Write(string.Format("Report Capture could not look up Facility ID by facility name '{0}'.", facility));
                }
            }
            // A negative facility ID means no facility filter.
            if (facilityKey < 0)
            {
                // Clamping to 0 makes every non-positive value behave as "no facility filter".
                facilityKey = 0;
            }

            return CreateBatchForCurrentInpatients(session, batch, admitTypeNumList, facilityKey, persist);
        }

        /// <summary>
        /// Recreates a ReportCapture-created batch based on previously-created batch. Caller should call Purge after editing and creating.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="existingBatchIDToDuplicate">The existing batch identifier to duplicate.</param>
        /// <returns></returns>
        public static ReportCaptureBatchResult CreateBatch(Session session, long existingBatchIDToDuplicate)
        {
            ReportCaptureBatch oldBatch = ReportCaptureBatch.GetBatch(session, existingBatchIDToDuplicate);
            // A BatchID of -1 marks a batch that was not found, as in the other lookups here.
            if (oldBatch == null || oldBatch.BatchID == -1)
            {
                return new ReportCaptureBatchResult { Result = EventManager.ReportCaptureEventProperties.ReportCaptureResult.FatalError };
            }

            ReportCaptureBatchRequest request = oldBatch.CreateRequest();

            // The copy keeps the original batch's DoNotPurge setting as its persist flag.
            return CreateBatch(session, request, oldBatch.DoNotPurge);
        }

        /// <summary>
        /// Cancels a batch specifying the batch identifier and reason for cancellation. If there are lingering parents in External Systems, the batch's cancellation is postponed until those are printed or refiled.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="batchID">The batch identifier.</param>
        /// <param name="reason">The reason.</param>
        /// <returns></returns>
        public static ReportCaptureBatchResult CancelBatch(Session session, long batchID, string reason)
        {
            var result = new ReportCaptureBatchResult { BatchID = batchID };
            try
            {
                var batch = ReportCaptureBatch.GetBatch(session, batchID);
                if (batch == null || batch.BatchID == -1)
                {
                    // This ArgumentException is caught by the general handler below and returned
                    // as a FatalError result, not rethrown.
                    throw new ArgumentException(string.Format("No batch found for BatchID {0}", batchID));
                }
                // The result is rebuilt from the loaded batch so that failures after this point
                // still report that batch's details.
                result = new ReportCaptureBatchResult(session, batch, EventManager.ReportCaptureEventProperties.ReportCaptureResult.Unknown);

                // A null reason is stored as an empty string.
                ReportCaptureData.CancelReportCaptureBatch(session, batchID, reason ?? string.Empty);

                result.Result = EventManager.ReportCaptureEventProperties.ReportCaptureResult.Success;
            }
            catch (ReportCaptureException re)
            {
                // Only ReportCaptureException can yield a NonFatalError; every other exception is
                // logged and treated as fatal.
                result.Result = re.IsFatal ? EventManager.ReportCaptureEventProperties.ReportCaptureResult.FatalError : EventManager.ReportCaptureEventProperties.ReportCaptureResult.NonFatalError;

            }catch(Exception e)
            {
                ErrorViewerWriter.Write(e, true);
                result.Result = EventManager.ReportCaptureEventProperties.ReportCaptureResult.FatalError;

            }
            return result;
        }

        /// <summary>
        /// Cancels batches specifying the batch identifier and reason for cancellation. If there are lingering parents in External Systems, the batches' cancellations are postponed until those are printed or refiled.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="batchIDs">The batch ids.</param>
        /// <param name="reason">The reason.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">batchIDs</exception>
        public static Dictionary<long, ReportCaptureBatchResult> CancelBatches(Session session, List<long> batchIDs, string reason)
        {
            if (batchIDs == null)
            {
                throw new ArgumentNullException(nameof(batchIDs));
            }
            var resultList = new Dictionary<long, ReportCaptureBatchResult>();
            foreach (var batchID in batchIDs)
            {
                // Dictionary.Add throws on a repeated batch ID, so the list must hold no
                // duplicates; batches before the duplicate are already cancelled by then.
                resultList.Add(batchID, CancelBatch(session, batchID, reason));
            }
            return resultList;
        }

        /// <summary>
        /// Releases the batches. Returns a list indicating the result for each batch.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="batchIDs">The batch ids.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">batchIDs</exception>
        public static Dictionary<long, string> ReleaseBatch(Session session, List<long> batchIDs)
        {
            if (batchIDs == null)
            {
                throw new ArgumentNullException(nameof(batchIDs));
            }

            var resultList = new Dictionary<long, string>();
            foreach (var batchID in batchIDs)
            {
                try
                {
                    // Each batch is released independently; a failure is recorded as the exception
                    // message and does not stop the rest.
                    ReleaseBatch(session, batchID);
                    // "Deleted" marks success here even though the batch is only released for
                    // purging, not removed.
                    resultList.Add(batchID, "Deleted");
                }
                catch (Exception e)
                {
                    // Add throws if the same ID appears twice in the input.
                    resultList.Add(batchID, e.Message);
                }
            }
            return resultList;
        }

        /// <summary>
        /// Releases the batch. This throws an exception if the batch does not exist.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="batchID">The batch identifier.</param>
        /// <exception cref="Exception">Batch not found</exception>
        public static void ReleaseBatch(Session session, long batchID)
        {
            var batch = ReportCaptureBatch.GetBatch(session, batchID);
            if (batch == null || batch.BatchID == -1)
            {
                throw new Exception("Batch not found");
            }
            // A release only clears DoNotPurge, letting the purge process remove the batch later.
            if (batch.DoNotPurge)
            {
                // Only change it if it was true. No point resetting the datestamp unnecessarily.
                batch.DoNotPurge = false;
                batch.Save();
            }
        }

        /// <summary>
        /// Removes the inactive batches as of specific time.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="asOf">As of.</param>
        /// <exception cref="ArgumentNullException">
        /// session
        /// or
        /// asOf
        /// </exception>
        public static void RemoveInactiveBatches(Session session, DateTime asOf)
        {
            if ((object)session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }
            // The empty-time sentinel is rejected as a missing argument, since a DateTime cannot
            // be null.
            if (asOf == Meldanix.BelviZaEmptyTime.Value)
            {
                throw new ArgumentNullException(nameof(asOf));
            }
            ReportCaptureBatch.RemoveInactiveBatches(session, asOf);
        }

        /// <summary>
        /// This intended to be used by the client once all requests are done printing, faxing, etc.
        /// It takes the list of document names that were printed, faxed back from the query result of
        /// Report Capture and deletes them from the system using docIDList.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="batchID">BatchID</param>
        /// <returns>Deleted document list</returns>
        public static List<EventManager.ReportCaptureEventProperties.ReportCaptureDocumentInfo> DeleteBatchDocuments(Session session, long batchID)
        {
            var batch = ReportCaptureBatch.GetBatch(session, batchID);
            // Only finished batches may have their documents deleted; a missing batch is rejected
            // the same way.
            if (batch == null || !batch.IsDone())
            {
                throw new ArgumentException("Report Capture cannot delete incomplete or non existing batches. Please check Batch", "batchID");
            }
            return ReportCaptureData.DeleteBatchDocuments(session, batchID);
        }


        /// <summary>
        /// This intended to be used by the client once all requests are done printing, faxing, etc.
        /// It takes the list of document names that were printed, faxed back from the query result of
        /// Report Capture and deletes them from the system using docIDList.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="batchIDs">BatchID</param>
        /// <returns>Deleted document list</returns>
        public static Dictionary<long, List<EventManager.ReportCaptureEventProperties.ReportCaptureDocumentInfo>> DeleteBatchDocuments(Session session, List<long> batchIDs)
        {
            if (batchIDs == null)
            {
                throw new ArgumentNullException(nameof(batchIDs));
            }
            var results = new Dictionary<long, List<EventManager.ReportCaptureEventProperties.ReportCaptureDocumentInfo>>();

            // Validate batches
            var invalidBatchIDs = new List<long>();
            // Every batch is validated before any deletion, so one invalid ID aborts the whole
            // call with nothing deleted.
            foreach (var batchID in batchIDs)
            {
                var batch = ReportCaptureBatch.GetBatch(session, batchID);
                if (batch == null || !batch.IsDone())
                {
                    invalidBatchIDs.Add(batchID);
                }
            }
            if (invalidBatchIDs.Count > 0)
            {
                throw new ArgumentException($"Report Capture cannot delete incomplete or non existing batches. Please check these Batches: {string.Join(", ", invalidBatchIDs)}", "batchIDs");
            }

            // Run deletions in each batch.
            foreach (var batchID in batchIDs)
            {
                // Add throws on a repeated batch ID, after the earlier batches' documents have
                // already been deleted.
                results.Add(batchID, ReportCaptureData.DeleteBatchDocuments(session, batchID));
            }
            return results;
        }

        /// <summary>
        /// Filters out the document type ids which are held in Report Capture but have no mapping into a destination object.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="docTypeIDs">The document type ids.</param>
        /// <returns></returns>
        /// <exception cref="Exception">
        /// Null returned getting External System Document:  exDocs
        /// or
        /// exDoc unexpectedly null
        /// </exception>
        /// <exception cref="ArgumentNullException">docTypeIDs</exception>
        public static List<long> FilterDocTypes(Session session, List<long> docTypeIDs)
        {
            // The returned list holds only types that have an external mapping, so unmapped IDs
            // never appear in the result.
            ReportCaptureExternalSystemDocumentTypeList exDocs = ReportCaptureExternalSystemDocumentType.GetExternalDocumentTypeForOnBaseDocumentTypes(session, docTypeIDs);

            if (exDocs == null)
            {
                throw new Exception("Null returned getting External System Document:  exDocs");
            }

            var returnList = new List<long>();

            foreach (ReportCaptureExternalSystemDocumentType exDoc in exDocs)
            {
                if (exDoc == null)
                {
                    throw new Exception("exDoc unexpectedly null");
                }

                if (docTypeIDs == null)
                {
                    throw new ArgumentNullException(nameof(docTypeIDs));
                }
                // Keeps only requested types, each once, even when several external mappings share
                // one type.
                if (docTypeIDs.Contains(exDoc.OnBaseDocumentTypeID) && !returnList.Contains(exDoc.OnBaseDocumentTypeID))
                {
                    returnList.Add(exDoc.OnBaseDocumentTypeID);
                }
            }

            return returnList;
        }

        /// <summary>
        /// Collects the distinct document types recorded on a batch's reports and keeps only those
        /// still mapped to an external system.
        /// </summary>
        public static List<long> GetRequestedDocTypes(Session session, long batchID)
        {
            ReportCaptureBatchReportList brList = ReportCaptureBatchReport.GetBatchReportList(session, batchID);
            if (brList == null)
            {
                throw new Exception(string.Format("Null ReportCaptureBatchReportList returned for batch with batchID {0}", batchID));
            }

            var returnList = new List<long>();

            foreach (ReportCaptureBatchReport batchReport in brList)
            {
                if (batchReport == null)
                {
                    throw new Exception("docType unexpectedly null");
                }

                if (!returnList.Contains(batchReport.ItemTypeNum))
                {
                    returnList.Add(batchReport.ItemTypeNum);
                }
            }

            return FilterDocTypes(session, returnList);
        }

        /// <summary>
        /// Returns the requests still needed to cover the master batch given the batches already
        /// created; with no existing batches the whole master batch is returned.
        /// </summary>
        public static List<ReportCaptureBatchRequest> GetMissingBatchDefs(
                        Session session,
                        ReportCaptureBatchRequest masterBatch,
                        List<long> existingBatchIDs)
        {
            if(masterBatch == null)
            {
                throw new ArgumentException("ReportCaptureBatch masterBatch is required", nameof(masterBatch));
            }

            if(masterBatch.Patients == null || masterBatch.Patients.Count == 0)
            {
                throw new ArgumentException("Patients are required in the masterBatch", "masterBatch.Patients");
            }

            if(masterBatch.DocTypeIDs == null || masterBatch.DocTypeIDs.Count == 0)
            {
                throw new ArgumentException("DocTypeIDs are required in the masterBatch", "masterBatch.DocTypeIDs");
            }

            // Checked after validating the master batch, so a bad master batch throws even when
            // there is nothing to subtract from.
            if (existingBatchIDs == null || existingBatchIDs.Count == 0)
            {
                return new List<ReportCaptureBatchRequest> { masterBatch };
            }

            // The existing batches are combined into one aggregate view, and the master batch is
            // subtracted from it.
            List<ReportCaptureBatchRequest> missingList = RCUtil.Subtract(ReportCaptureBatch.GetAggregateBatchInformation(session, existingBatchIDs), masterBatch);

            return missingList;
        }

        /// <summary>
        /// Removes and resends previously-sent batches from External System rtms messages queues (OHPs or DCMs). For efficiency, call this after all batches have been restarted.
        /// Batches must be IsDone, and in an External System's complete queue (CCM, DCM, MCM, RCM, FCM).
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="batchIDs">The batch ids.</param>
        /// <exception cref="ArgumentNullException">batchIDs</exception>
        public static void ResendDoneBatches(Session session, List<long> batchIDs)
        {
            if (batchIDs == null)
            {
                throw new ArgumentNullException(nameof(batchIDs));
            }
            foreach (var batchID in batchIDs)
            {
                ResendDoneBatch(session, batchID);
            }
        }

        /// <summary>
        /// Removes and resends previously-sent batch from External System rtms message queue (OHP or DCM). For efficiency, call once after all batches have been canceled with system control key ReportCapture (BatchID), N/A (Reason).
        /// Batch must be IsDone, and in an External System's complete queue (CCM, DCM, MCM, RCM, FCM).
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="batchID">The batch identifier.</param>
        public static void ResendDoneBatch(Session session, long batchID)
        {
            RCUtil.SendDoneBatch(session, batchID);
        }

        /// <summary>
        /// Gets the result of activity for a batch.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="batchID">The batch identifier.</param>
        /// <returns></returns>
        public static ReportCaptureBatchResult GetResult(Session session, long batchID)
        {
            return ReportCaptureData.GetResults(session, batchID);
        }

        /// <summary>
        /// Gets the result of activity for a list of batches.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="batchIDs">The batch ids.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">batchIDs</exception>
        public static Dictionary<long, ReportCaptureBatchResult> GetResults(Session session, List<long> batchIDs)
        {
            if (batchIDs == null)
            {
                throw new ArgumentNullException(nameof(batchIDs));
            }
            var results = new Dictionary<long, ReportCaptureBatchResult>();
            foreach (var batchID in batchIDs)
            {
                results.Add(batchID, GetResult(session, batchID));
            }
            return results;
        }
    }



}
