/*
 * Turns stored numbers and names into report-capture enumerations and maps states and document
 * statuses to an availability. It also resolves external systems by facility ID or name, and
 * raises batch-done and document-added events. It splits a master batch request into per-patient
 * requests for document types still missing, and builds keyword records and their element form.
 * The enum helpers and Subtract work only on their arguments. The external-system, keyword and
 * event helpers read through the given session. Both event senders return without raising anything
 * until the batch or document reports IsDone, and they raise only when
 * ReportCaptureAPI.EventEngine is set.
 */
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.ReportCapture;
using Meldanix.Core.ReportCapture.Events;
using Meldanix.Core.ReportCapture.Handlers;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using ISession = Meldanix.ISession;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
using ReportCaptureResult = Meldanix.Core.EventManager.ReportCaptureEventProperties.ReportCaptureResult;
using ReportCaptureDocumentInfo = Meldanix.Core.EventManager.ReportCaptureEventProperties.ReportCaptureDocumentInfo;

namespace Meldanix.Core.ReportCapture
{
    /// <summary>
    /// Utility
    /// </summary>
    public static class RCUtil
    {
        /// <summary>
        /// Gets the Enumeration from a source name.
        /// </summary>
        /// <param name="name">Source name</param>
        public static ReportCaptureSource GetReportCaptureSource(string name)
        {
            ReportCaptureSource reportCaptureSource;
            // If TryParse fails, for example on a null or unknown name, the out value is the
            // enum's zero value and that is returned. A numeric string also parses, even to a
            // number the enum does not declare.
            Enum.TryParse(name, out reportCaptureSource);
            return reportCaptureSource;
        }

        public static ReportCaptureState GetReportCaptureState(long stateVal)
        {
            ReportCaptureState reportCaptureState;
            // The long is formatted with the invariant culture, so the text is plain digits with
            // an optional minus sign. TryParse accepts numeric text, so a number that no member
            // declares, such as 99, comes back as that raw value rather than failing.
            Enum.TryParse(stateVal.ToString(CultureInfo.InvariantCulture), out reportCaptureState);

            return reportCaptureState;
        }

        public static ReportCaptureStatus GetReportCaptureStatus(long statusVal)
        {
            // Works the same way as GetReportCaptureState: a failed parse yields the enum's zero
            // value, and an undeclared number is returned unchanged.
            Enum.TryParse(statusVal.ToString(CultureInfo.InvariantCulture), out ReportCaptureStatus reportCaptureStatusType);
            return reportCaptureStatusType;
        }

        public static ReportCaptureAvailability GetAvailability(long availID)
        {
            // Only a failed parse is mapped to Undefined, and that happens only when the number
            // does not fit the enum's underlying type. An undeclared number that does fit is
            // returned as is.
            if (!Enum.TryParse(availID.ToString(CultureInfo.InvariantCulture), out ReportCaptureAvailability result))
            {
                result = ReportCaptureAvailability.Undefined;
            }
            return result;
        }

        public static ReportCaptureAction GetAction(long actionID)
        {
            // A failed parse leaves the action at the enum's zero value.
            Enum.TryParse(actionID.ToString(CultureInfo.InvariantCulture), out ReportCaptureAction result);
            return result;
        }

        /// <summary>
        /// Given a state and a status, returns an Availability.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="status">The status.</param>
        /// <returns></returns>
        public static ReportCaptureAvailability GetAvailability(ReportCaptureState state, ReportCaptureStatus status)
        {
            // Each state listed in the switch fixes the availability by itself, and the status is
            // ignored for it. For example, Paused with an Error status still gives Unavailable.
            switch (state)
            {
                case ReportCaptureState.Done:
                case ReportCaptureState.Dequeued:
                case ReportCaptureState.Cancelled:
                    return ReportCaptureAvailability.Available;
                case ReportCaptureState.Terminate:
                case ReportCaptureState.Paused:
                    return ReportCaptureAvailability.Unavailable;
                case ReportCaptureState.Queued:
                case ReportCaptureState.Dispatched:
                case ReportCaptureState.Holding:
                    return ReportCaptureAvailability.Undefined;
            }
            if (state == ReportCaptureState.Available)
            {
                // State Available is tested after the switch, so it also wins over any status.
                return ReportCaptureAvailability.Available;
            }

            // This is reached only for states not named above. An Error status then gives
            // Unavailable, and every other status gives Undefined.
            return status == ReportCaptureStatus.Error ? ReportCaptureAvailability.Unavailable : ReportCaptureAvailability.Undefined;
        }

        /// <summary>
        /// Gets the availablility from document status
        /// </summary>
        /// <param name="docStatus">Document status</param>
        public static ReportCaptureAvailability GetAvailability(ReportCaptureDocumentStatus docStatus)
        {
            // Available and Done give Available, and Error and Cancelled give Unavailable. Every
            // other document status falls through to Undefined.
            switch (docStatus)
            {
                case ReportCaptureDocumentStatus.Available:
                case ReportCaptureDocumentStatus.Done:
                    return ReportCaptureAvailability.Available;
                case ReportCaptureDocumentStatus.Error:
                case ReportCaptureDocumentStatus.Cancelled:
                    return ReportCaptureAvailability.Unavailable;
            }

            return ReportCaptureAvailability.Undefined;
        }

        /// <summary>
        /// Gets the external system type given the ID.  Returns UNSET if the ID cannot be parsed.
        /// </summary>
        /// <param name="externalSystemID">external System ID.</param>
        /// <returns>external System Type</returns>
        public static ExternalSystemType GetExternalSystemType(long externalSystemID)
        {
            // Passes false, so an ID that cannot be parsed yields UNSET instead of an exception.
            return GetExternalSystemType(externalSystemID, false);
        }

        /// <summary>
        /// Gets the external system type given the ID.  Optionally can throw an exception if the ID does not exist.
        /// </summary>
        /// <param name="externalSystemID">external System ID.</param>
        /// <param name="throwIfUnset">if set to <c>true</c> [throw if unset].</param>
        /// <returns></returns>
        public static ExternalSystemType GetExternalSystemType(long externalSystemID, bool throwIfUnset)
        {
            // Parsing fails only when the ID is out of range for the enum's underlying type. Any
            // other number parses, including numbers with no declared member.
            if (!Enum.TryParse(externalSystemID.ToString(CultureInfo.InvariantCulture), out ExternalSystemType externalSystemSource))
            {
                externalSystemSource = ExternalSystemType.UNSET;
            }
            else if (throwIfUnset && Enum.GetName(typeof(ExternalSystemType), externalSystemSource) == null)
            {
                // This is reached only when throwing is requested and the parsed number has no
                // member name. Turning it into UNSET lets the check below reject it. Without
                // throwIfUnset, such a number is returned unchanged.
                externalSystemSource = ExternalSystemType.UNSET;
            }
            // Throws for a failed parse, for an undeclared number, and also when the ID is UNSET's
            // own value.
            if (throwIfUnset && externalSystemSource == ExternalSystemType.UNSET)
            {
                throw new Exception("A valid externalSystemID is requried.");
            }

            return externalSystemSource;
        }

        public static ExternalSystem GetExternalSystem(Session session, ExternalSystemType externalSystemType, long facilityID, string facilityName)
        {
            // An ID of 0 or -1 counts as no facility, so a non-empty name is resolved instead. For
            // example, (0, "North") looks up by name, while (0, "") or (-1, null) still looks up
            // with that ID.
            if ((facilityID == 0 || facilityID == -1) && !String.IsNullOrEmpty(facilityName)) return GetExternalSystem(session, externalSystemType, facilityName);
            return GetExternalSystem(session, externalSystemType, facilityID);
        }

        /// <summary>
        /// This returns an ExternalSystem object (as opposed to an ExternalSystemType).  The session is required as the 
        /// external system object requires access to properties of the external system.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="externalSystemType">external System Type.</param>
        /// <param name="facilityID">Facility ID.</param>
        /// <returns>ExternalSystem object.</returns>
        private static ExternalSystem GetExternalSystem(Session session, ExternalSystemType externalSystemType, long facilityID)
        {
            // The null-conditional operator turns a missing facility record into a null result
            // instead of an exception.
            FacilityExternalSystems facilityExternalSystems = FacilityExternalSystems.GetFacilityExternalSystems(session, externalSystemType, facilityID, null);
            return facilityExternalSystems?.GetExternalSystem(externalSystemType);
        }

        public static ExternalSystem GetExternalSystem(Session session, ExternalSystemType externalSystemType, string facilityName)
        {
            // The name is first converted to a facility ID, and that ID is then looked up like any
            // other.
            var facilityID = Handlers.MedicalFacility.GetFacilityID(session, facilityName);
            return GetExternalSystem(session, externalSystemType, facilityID);
        }

        /// <summary>
        /// This returns an ExternalSystem object (as opposed to an ExternalSystemType).  The session is required as the 
        /// external system object requires access to properties of the external system.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="externalSystemType">external System Type.</param>
        /// <returns>ExternalSystem object.</returns>
        public static ExternalSystem GetExternalSystem(Session session, ExternalSystemType externalSystemType)
        {
            // Same as the facility overload, but the lookup is given only the session and the
            // system type.
            FacilityExternalSystems facilityExternalSystems = FacilityExternalSystems.GetFacilityExternalSystems(session, externalSystemType);
            return facilityExternalSystems?.GetExternalSystem(externalSystemType);
        }


        /// <summary>
        /// Gets a dictionary of external system IDs to the external system types
        /// </summary>
        /// <param name="session">the session for connecting to the data server</param>
        /// <param name="externalSystemTypeIDs">the list of external system type IDs</param>
        /// <returns></returns>
        public static Dictionary<long, ExternalSystemType> GetExternalSystemMappings(Session session, List<long> externalSystemTypeIDs)
        {
            if (session == null)
            {
                // The session is checked before the null-list branch, so a null session is
                // rejected even when only the default mapping would be returned.
                throw new ArgumentNullException("session");
            }
            var externalSystemMappings = new Dictionary<long, ExternalSystemType>();
            if (externalSystemTypeIDs == null)
            {
                // A null list yields a single entry for ExternalSystemType.OnBase, keyed by its
                // own numeric value. An empty list instead yields an empty dictionary, after the
                // manager check below.
                externalSystemMappings.Add((long)ExternalSystemType.OnBase, ExternalSystemType.OnBase);
            }
            else
            {
                // The manager is looked up by the session's data source name, and the method
                // throws if there is none.
                ExternalSystemManager externalSystemManager = ExternalSystemManager.GetExternalSystemManager(session.DataSourceName);
                if (externalSystemManager == null)
                {
                    throw new Exception("ExternalSystemManager not found.");
                }
                foreach (long externalSystemTypeID in externalSystemTypeIDs)
                {
                    // Each requested number is cast to ExternalSystemType and looked up with a
                    // second argument of 0. Numbers that find nothing are logged and skipped, so
                    // they never throw.
                    var externalSystem = externalSystemManager.GetExternalSystem((ExternalSystemType)externalSystemTypeID, 0);
                    if (externalSystem == null)
                    {
                        TraceLogWriter.Write(string.Format("No external system exists with this externalSystemID: {0}", externalSystemTypeID));
                        continue;
                    }
                    // Entries are keyed by the found system's own ID, not by the requested number.
                    // If two requests find the same ID, the first one found is kept.
                    if (!externalSystemMappings.ContainsKey(externalSystem.ID))
                    {
                        externalSystemMappings.Add(externalSystem.ID, externalSystem.SystemType);
                    }
                }
            }
            return externalSystemMappings;
        }

        /// <summary>
        /// Check if a batch is done and send out an event
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="batchID">The batch ID.</param>
        internal static void SendDoneBatch(Session session, long batchID)
        {
            // Whatever GetBatch returns, null included, is handed to the other overload, whose
            // guard checks it.
            SendDoneBatch(session, ReportCaptureBatch.GetBatch(session, batchID));
        }

        /// <summary>
        /// Check if a batch is done and send out an event
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="batch">The batch.</param>
        internal static void SendDoneBatch(Session session, ReportCaptureBatch batch)
        {
            Guard.VerifyArgumentNotNull(batch, "batch");
            if (!batch.IsDone())
            {
                // A batch that is not done raises nothing, so callers can call this after every
                // change.
                return;
            }

            // The checks run in priority order: deleted, then unavailable, then Fail, Success and
            // Cancel status. A done batch matching none of them keeps Error. For example, a
            // deleted batch with status Success reports Deleted.
            ReportCaptureResult result = ReportCaptureResult.Error;
            if (batch.Deleted)
            {
                result = ReportCaptureResult.Deleted;
            }
            else if (batch.Availability == ReportCaptureAvailability.Unavailable ||
                     batch.Availability == ReportCaptureAvailability.PreviouslyMarkedUnavailable)
            {
                result = ReportCaptureResult.Unavailable;
            }
            else if (batch.BatchStatus == ReportCaptureStatus.Fail)
            {
                result = ReportCaptureResult.Fail;
            }
            else if (batch.BatchStatus == ReportCaptureStatus.Success)
            {
                result = ReportCaptureResult.Success;
            }
            else if (batch.BatchStatus == ReportCaptureStatus.Cancel)
            {
                result = ReportCaptureResult.Cancel;
            }

            if (ReportCaptureAPI.EventEngine != null)
            {
                // Without an event engine, the result is worked out and then dropped.
                ReportCaptureAPI.EventEngine.RaiseBatchDone(new ReportCaptureBatchResult(session, batch, result));
            }
        }

        /// <summary>
        /// Send the SendDocumentAdded event from a document ID
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="doc">The doc.</param>
        /// <exception cref="System.ArgumentNullException">doc</exception>
        /// <exception cref="System.NullReferenceException">No request returned for requestID</exception>
        public static void SendDocumentAdded(Session session, ReportCaptureDocument doc)
        {
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }
            if (!doc.IsDone())
            {
                // A document that is not done raises nothing.
                return;
            }
            // The request is loaded only to find the batch, whose ID, source name and external
            // batch ID go into the event. A missing request or batch throws.
            ReportCaptureRequest request = ReportCaptureRequest.GetRequest(session, doc.RequestID);
            if (request == null)
            {
                throw new NullReferenceException("No request returned for requestID " + doc.RequestID);
            }

            ReportCaptureBatch batch = ReportCaptureBatch.GetBatch(session, request.BatchID);
            if (batch == null)
            {
                throw new NullReferenceException("Batch returned null for batchID " + request.BatchID);
            }

            // The order differs from the batch check: a Done document reports Success even in a
            // deleted batch. After that come deleted, unavailable, Error to Fail and Cancelled to
            // Cancel, and anything else stays Error. For example, an Error document in a deleted
            // batch reports Deleted.
            ReportCaptureResult result = ReportCaptureResult.Error;
            if (doc.DocumentStatus == ReportCaptureDocumentStatus.Done)
            {
                result = ReportCaptureResult.Success;
            }
            else if (batch.Deleted)
            {
                result = ReportCaptureResult.Deleted;
            }
            else if (doc.Availability == ReportCaptureAvailability.Unavailable || doc.Availability == ReportCaptureAvailability.PreviouslyMarkedUnavailable)
            {
                result = ReportCaptureResult.Unavailable;
            }
            else if (doc.DocumentStatus == ReportCaptureDocumentStatus.Error)
            {
                result = ReportCaptureResult.Fail;
            }
            else if (doc.DocumentStatus == ReportCaptureDocumentStatus.Cancelled)
            {
                result = ReportCaptureResult.Cancel;
            }
            if (ReportCaptureAPI.EventEngine != null)
            {
                var documentInfo = new ReportCaptureDocumentInfo(doc.DocumentID, doc.OnBaseDocumentID, doc.OnBaseDocumentRevision, doc.FileTypeID);
                // The event carries an empty string in the message position.
                ReportCaptureDocumentResult docEvent = new ReportCaptureDocumentResult(session, batch.BatchID, batch.SourceName, batch.ExternalBatchID, result, string.Empty, documentInfo);
                ReportCaptureAPI.EventEngine.RaiseDocumentAdded(docEvent);
            }
        }

        /// <summary>
        /// Subtract one master out of multiple current lists and return a list to create new requests
        /// </summary>
        /// <param name="hits">The current hits.</param>
        /// <param name="masterRequest">The master request.</param>
        /// <returns></returns>
        internal static List<ReportCaptureBatchRequest> Subtract(Dictionary<ReportCapturePatient, List<long>> hits, ReportCaptureBatchRequest masterRequest)
        {
            Guard.VerifyArgumentNotNull(masterRequest, "masterRequest");
            if (hits == null)
            {
                // A null hits map means no patient has any document yet, so each patient is
                // checked against the master's full DocTypeIDs.
                hits = new Dictionary<ReportCapturePatient, List<long>>();
            }

            var result = new List<ReportCaptureBatchRequest>();

            // if there are no patients, do nothing
            if (masterRequest.Patients == null)
            {
                return result;
            }

            foreach (ReportCapturePatient patient in masterRequest.Patients)
            {
                // if null, skip this patient
                if (patient == null)
                {
                    // Null entries in the master's patient list are skipped and never produce a
                    // request.
                    continue;
                }

                bool warmup = false;
                // For a patient found in hits, only the master types it lacks are kept. For
                // example, master {1, 2, 3} with hits {2} gives {1, 3}. A patient not in hits gets
                // the master list itself. Both the lookup and the later Contains depend on
                // ReportCapturePatient equality.
                List<long> checkList = hits.ContainsKey(patient) ? MissingValues(masterRequest.DocTypeIDs, hits[patient]) : masterRequest.DocTypeIDs;
                if (checkList is null)
                {
                    throw new NullReferenceException("checkList should not be null");
                }
                // A patient already holding every master type adds nothing to the result.
                if (checkList.Count > 0)
                {
                    // if we already have a set listed with the same matching request IDs, add the patient to that
                    ReportCaptureBatchRequest miss;
                    // The scan stops at the first request that already holds this patient, and
                    // then no new request is made. Otherwise the patient joins the first request
                    // with an equivalent type set. For example, p1 missing {1, 3} and p2 missing
                    // {3, 1} end up in one request.
                    foreach (ReportCaptureBatchRequest request in result)
                    {
                        if (request != null)
                        {
                            if (request.Patients == null)
                            {
                                throw new NullReferenceException("miss.Patients unexpectedly null");
                            }
                            if (request.Patients.Contains(patient))
                            {
                                // we should never add a patient that already exists
                                warmup = true;
                                break;
                            }
                            if (AreEquivalentLists(checkList, request.DocTypeIDs))
                            {
                                // This adds to the list object inside that earlier request, so the
                                // request grows in place.
                                request.Patients.Add(patient);
                                warmup = true;
                                break;
                            }
                        }
                    }

                    // if we did not already have a matching request add the request in
                    if (!warmup)
                    {
                        // With no match, a new request is made from checkList and this single
                        // patient, and it takes the master's SourceName and SourceID.
                        miss =
                          new ReportCaptureBatchRequest(checkList, new List<ReportCapturePatient> { patient })
                            {
                              SourceName = masterRequest.SourceName,
                              SourceID = masterRequest.SourceID
                            };

                        result.Add(miss);
                    }
                }
            }

            return result;
        }

        private static List<long> MissingValues(List<long> master, List<long> current)
        {
            // The result keeps master's order and any repeats in master. For example, master {5,
            // 5, 7} with current {7} gives {5, 5}.
            Guard.VerifyArgumentNotNull(master, "master");
            Guard.VerifyArgumentNotNull(current, "current");
            var missingItems = new List<long>();

            foreach (long num in master)
            {
                if (!current.Contains(num))
                {
                    missingItems.Add(num);
                }
            }

            return missingItems;
        }

        private static bool AreEquivalentLists(List<long> x, List<long> y)
        {
            if (x is null)
            {
                // Two null lists count as equivalent, while a null and a non-null list do not.
                return y is null;
            }
            if (y is null)
            {
                return false;
            }

            // if counts are different we know right away
            if (x.Count != y.Count)
            {
                return false;
            }

            // Order is ignored, and only membership of each x item in y is checked. For example,
            // {1, 3} and {3, 1} are equivalent.
            foreach (long item in x)
            {
                if (!y.Contains(item))
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Batches the list to string.
        /// </summary>
        /// <param name="batchList">The batch list.</param>
        /// <returns></returns>
        public static string BatchListToString(List<long> batchList)
        {
            Guard.VerifyArgumentNotNull(batchList, "batchList");
            var stringBuilder = new StringBuilder();
            // i only marks whether the first item has been written, so the separator goes before
            // every later item. For example, {4, 9, 12} gives "4, 9, 12", and an empty list gives
            // an empty string.
            long i = 0L;
            foreach (long batch in batchList)
            {
                if (i == 0)
                {
                    stringBuilder.Append(batch);
                    i = 1L;
                }
                else
                {
                    stringBuilder.Append(", ").Append(batch);
                }
            }

            return stringBuilder.ToString();
        }

        public static KeywordType GetKeywordTypeFromChartMappings(Session session, ChartMetaDataType fieldNum)
        {
            var medFacDataAccess = new Handlers.RCDataAccessBase.MedicalFacilityDataAccess(session);
            // The data access returns the keyword type ID mapped to the chart field, and FromID
            // resolves it within the session's data source.
            return KeywordType.FromID(session.DataSourceName, medFacDataAccess.GetKeywordTypeIDFromChartMappings(fieldNum));
        }

        public static KeywordType GetKeywordTypeFromExternalSystem(Session session, DocumentType documentType, ExternalSystemDocumentType externalSystemDocType, string mappedName)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(documentType, "documentType");
            Guard.VerifyArgumentNotNull(externalSystemDocType, "externalSystemDocType");
            Guard.VerifyArgumentNotNull(mappedName, "mappedName");
            Meldanix.Common.Core.Keywords.KeywordRecordTypeList documentKeywords = documentType.KeywordRecordTypes;
            ExternalSystemKeywordTypeList keywordTypes = null;
            ExternalSystemValues extSystemValue = null;
            // These are the doc type's own keyword mappings, which are tried before the external
            // system values for each keyword.
            keywordTypes = externalSystemDocType.KeywordTypes;
            // The doc type's SystemID is cast to a system type and resolved without a facility. If
            // no system is found, the method throws.
            ExternalSystem externalSystem = GetExternalSystem(session, (ExternalSystemType)externalSystemDocType.SystemID);
            if (externalSystem == null)
            {
                throw new Exception(string.Format("External System {0}", externalSystemDocType.SystemID));
            }

            // Walks every keyword type of every record type on the document type and returns the
            // first match. The mapped name on the external doc type is checked first, then the
            // external system value stored under the keyword's name. If nothing matches, the
            // result is null.
            foreach (Meldanix.Common.Core.Keywords.KeywordRecordType keywordRecordType in documentKeywords)
            {
                foreach (KeywordType keywordType in keywordRecordType.KeywordTypes)
                {
                    if (keywordTypes != null)
                    {
                        ExternalSystemKeywordType keyword = keywordTypes.Find(keywordType.ID);

                        if (keyword != null && keyword.MappedName == mappedName)
                        {
                            return keywordType;
                        }
                    }

                    extSystemValue = ExternalSystemValues.GetExternalSystemValue(session, externalSystem, keywordType.Name);

                    // A fallback match needs a non-empty value, a name equal to the keyword's name
                    // and a value equal to mappedName.
                    if (extSystemValue != null && extSystemValue.Value != string.Empty && keywordType.Name == extSystemValue.Name && extSystemValue.Value == mappedName)
                    {
                        return keywordType;
                    }
                }
            }

            return null;
        }

        public static KeywordRecord CreateKeywordRecord(Session session, KeywordType keywordType, string value)
        {
            KeywordRecord keywordRecord = null;
            // A single keyword is created and set through SetNormalizedString, then wrapped in a
            // one-item list for the record.
            Meldanix.Common.Core.Keywords.Keyword mapKeyword = keywordType.CreateKeyword(session);
            mapKeyword.SetNormalizedString(value);
            Meldanix.Common.Core.Keywords.KeywordList keys = new KeywordList() { mapKeyword };

            Meldanix.Keywords.IKeywordRecordType keywordRecordType;
            // Searches the data source's record types for one that contains this keyword type. The
            // found type builds the record, and otherwise the standalone record type is used.
            if (Meldanix.Common.Core.Keywords.KeywordRecordType.GetKeywordRecordTypeForKeywordType(Meldanix.Common.Core.Keywords.KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName), keywordType.ID, out keywordRecordType) && keywordRecordType != null)
            {
                // Reuse an existing KeywordRecordType
                keywordRecord = ((Meldanix.Common.Core.Keywords.KeywordRecordType)keywordRecordType).CreateKeywordRecord(session, keys);
            }
            else
            {
                // This KeywordType isn't part of any existing KeywordRecordTypes, so we'll create a basic, standalone one for it
                keywordRecord = Meldanix.Common.Core.Keywords.KeywordRecordType.StandaloneKeywordRecordType.CreateKeywordRecord(session, keys);
            }

            return keywordRecord ?? null;
        }

        public static Element CreateElementKeywordRecord(KeywordRecord keywordRecord)
        {
            Element keywordRecordElement = null;
            // A null record yields a null element instead of an empty one.
            if (keywordRecord != null)
            {
                keywordRecordElement = new Element("ktg");
                // The element is named "ktg" and stores the record type ID as GroupID. Each
                // non-null keyword becomes a KeywordType element with KeywordID, Name and Value in
                // a KeywordList.
                keywordRecordElement.SetProperty("GroupID", keywordRecord.KeywordRecordTypeID);

                ElementList keywordList = new ElementList("KeywordList");
                foreach (Meldanix.Common.Core.Keywords.Keyword keyword in keywordRecord.Keywords)
                {
                    if (keyword != null)
                    {
                        Element keywordElement = new Element("KeywordType");
                        keywordElement.SetProperty("KeywordID", keyword.KeywordType.ID);
                        keywordElement.SetProperty("Name", keyword.KeywordType.Name);
                        keywordElement.SetProperty("Value", keyword.Value);
                        keywordList.Add(keywordElement);
                    }
                }
                keywordRecordElement.SetProperty("KeywordList", keywordList);
            }

            return keywordRecordElement;
        }

        /// <summary>
        /// Works as an extension method and returns a new list, leaving the input unchanged. The
        /// first occurrence of each item is kept in order, using the list's Contains equality. Null
        /// stays once unless removeNullItems is set. For example, {3, 1, 3, null, null} gives {3,
        /// 1, null}.
        /// </summary>
        public static List<T> RemoveDuplicates<T>(this List<T> list, bool removeNullItems = false)
        {
            List<T> results = new List<T>();

            foreach (T item in list)
            {
                if ((item == null && removeNullItems) || results.Contains(item))
                {
                    continue;
                }

                results.Add(item);
            }

            return results;
        }
    }
}
