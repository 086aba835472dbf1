/*
 * Turns a workflow document into a new release-of-information request. The nested RoiDocumentData
 * reads the document's configured keywords in its constructor, collecting patient identifiers,
 * requester details, facility and dates, and gathers every problem it finds into an error buffer.
 * Execute builds that object and stops with a failed result if any error was recorded. Otherwise
 * it passes the object to ROIRequest.CreateRequest as the IROICreationProperties source, saves the
 * request and releases its lock. Last, it assigns the new request ID through the ROIRequestID
 * setter, which writes it onto the document as a keyword. Task configuration, document type and
 * keyword values all have to line up for the task to succeed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.ROI;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data;
using Meldanix.Keywords;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Tasks;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Workflow.Tasks.ReleaseOfInformation.Actions.CreateROIRequest
{
    internal class Execution : ExecutionBase<global::Meldanix.Core.Workflow.Tasks.Configuration.ReleaseOfInformation.Actions.CreateROIRequest.Configuration, IWorkItem>
    {
        /// <summary>
        /// Snapshot of the document's ROI-related keyword values, built entirely in the
        /// constructor; every property has a private setter except ROIRequestID, whose setter
        /// writes back to the document.
        /// </summary>
        private class RoiDocumentData : IROICreationProperties
        {
            private readonly Session _session;
            /// <summary>
            /// The work item is read through this field, and several members also cast it to
            /// Document to reach its document type and to store keywords.
            /// </summary>
            private readonly CoreDocument _content;
            private readonly ITaskConfiguration _configuration;
            private readonly KeywordTypeList _keywordTypeList;
            private readonly IWorkflowTrace _traceWriter;

            /// <summary>
            /// Holds one line per problem; any content makes HasErrors true, which makes Execute
            /// fail without creating a request.
            /// </summary>
            private readonly StringBuilder _errors = new StringBuilder();
            /// <summary>
            /// Stays -1 until an existing keyword value parses or the setter succeeds.
            /// </summary>
            private long _requestId = -1;
            /// <summary>
            /// These three keyword types are resolved from configuration in CheckRequiredKeywords
            /// and stay null when the property is absent or its ID is not positive.
            /// </summary>
            private KeywordType _requestIdKeyType;
            private KeywordType _facilityIdKeyType;
            private KeywordType _facilityNameKeyType;

            /// <summary>
            /// Holds only keyword records that passed the HasValues check below.
            /// </summary>
            public List<PatientSearchData> PatientKeywordDataRecords { get; } = new List<PatientSearchData>();

            public string RequestReason { get; private set; } = string.Empty;
            public string RequesterName { get; private set; } = string.Empty;
            public string RequesterPhoneNumber { get; private set; } = string.Empty;
            public Address RequesterShippingAddress { get; private set; } = new Address();

            public RoiDocumentData(Session session, IWorkItem content, ITaskConfiguration config)
            {
                _session = session;
                _content = content as CoreDocument;
                _configuration = config;
                _traceWriter = WorkflowTrace.GetWorkflowTrace(_session);
                _keywordTypeList = KeywordType.GetKeywordTypes(_session.DataSourceName);

                // The work item's own ID becomes the authorization document number handed to
                // ROIRequest.CreateRequest.
                this.AuthorizationDocItemNum = content.ID;

                // Must run first: it fills the request ID and facility keyword type fields that
                // the request ID check and GetFacilityId below depend on.
                CheckRequiredKeywords();

                // Get the Request ID and make sure it has a value (Document Retrieval Request Workflow does this)
                if (TryGetKeywordValue(_requestIdKeyType, out object requestIDobj))
                {
                    // A pre-existing value is recorded as an error, so a document whose Request ID
                    // keyword already holds a value is not given a new request; the value is still
                    // parsed into _requestId.
                    _errors.AppendLine($"ROI Request ID keyword already has a value of '{requestIDobj}' on document ID {_content.ID}.");
                    if (!long.TryParse(requestIDobj.ToString(), out _requestId))
                    {
                        _errors.AppendLine($"Could not parse Request ID value '{requestIDobj}' to valid integer.");
                    }
                }

                // Get the Facility, either via ID or name (if keyword exists)
                this.FacilityID = GetFacilityId();

                //Get patient keyword records
                foreach (var kwRec in _content.KeywordRecords)
                {
                    // One PatientSearchData is built per keyword record, so a document with
                    // several record groups can contribute several patients.
                    var patData = new PatientSearchData();
                    patData.MasterPatientIndexNumber = kwRec.Keywords.GetKeywordMetaDataValueAsString(session, ChartMetaDataType.Mpi);
                    patData.MasterPatientIndexNumberAssigningAuthority = kwRec.Keywords.GetKeywordMetaDataAssigningAuthorityValueAsString(session, ChartMetaDataType.Mpi);
                    patData.MedicalRecordNumber = kwRec.Keywords.GetKeywordMetaDataValueAsString(session, ChartMetaDataType.MedicalRecordNumber);
                    patData.MedicalRecordNumberAssigningAuthority = kwRec.Keywords.GetKeywordMetaDataAssigningAuthorityValueAsString(session, ChartMetaDataType.MedicalRecordNumber);
                    patData.ChartNumber = kwRec.Keywords.GetKeywordMetaDataValueAsString(session, ChartMetaDataType.InternalTnValue);
                    patData.ChartNumberAssigningAuthority = kwRec.Keywords.GetKeywordMetaDataAssigningAuthorityValueAsString(session, ChartMetaDataType.InternalTnValue);

                    // Records for which HasValues is false are skipped and not traced.
                    if (patData.HasValues)
                    {
                        this.PatientKeywordDataRecords.Add(patData);

                        _traceWriter.Write("Found patient keyword record.{0}{1}", Environment.NewLine, patData.ToString());
                    }
                }

                // Request Reason
                if (TryGetKeywordValue("Reason", out object value))
                {
                    // Text keywords are taken as-is via Convert.ToString; a keyword that is
                    // absent, unconfigured or has a null raw value leaves the empty-string default
                    // in place.
                    this.RequestReason = Convert.ToString(value);
                    _traceWriter.Write("Found Request Reason of '{0}' from document ID {1}", this.RequestReason, content.ID);
                }

                // Requester Name
                if (TryGetKeywordValue("Requester Name", out value))
                {
                    this.RequesterName = Convert.ToString(value);
                    _traceWriter.Write("Found Requester Name of '{0}' from document ID {1}", this.RequesterName, content.ID);
                }

                // Requester Phone
                if (TryGetKeywordValue("Requester Phone", out value))
                {
                    this.RequesterPhoneNumber = Convert.ToString(value);
                    _traceWriter.Write("Found Requester Phone number of '{0}' from document ID {1}", this.RequesterPhoneNumber, content.ID);
                }

                // Shipping Address
                this.RequesterShippingAddress = new Address();
                // Each address part is set independently, so a partially keyed address yields an
                // Address with only those fields filled.
                if (TryGetKeywordValue("Shipping Address Line 1", out value))
                {
                    this.RequesterShippingAddress.Line1 = Convert.ToString(value);
                    _traceWriter.Write("Found Requester Shipping Line 1 of '{0}' from document ID {1}", this.RequesterShippingAddress.Line1, content.ID);
                }
                if (TryGetKeywordValue("Shipping Address Line 2", out value))
                {
                    this.RequesterShippingAddress.Line2 = Convert.ToString(value);
                    _traceWriter.Write("Found Shipping Line 2 of '{0}' from document ID {1}", this.RequesterShippingAddress.Line2, content.ID);
                }
                if (TryGetKeywordValue("Shipping Address City", out value))
                {
                    this.RequesterShippingAddress.City = Convert.ToString(value);
                    _traceWriter.Write("Found Ship to City of '{0}' from document ID {1}", this.RequesterShippingAddress.City, content.ID);
                }
                if (TryGetKeywordValue("Shipping Address State", out value))
                {
                    this.RequesterShippingAddress.State = Convert.ToString(value);
                    _traceWriter.Write("Found Ship to State of '{0}' from document ID {1}", this.RequesterShippingAddress.State, content.ID);
                }
                if (TryGetKeywordValue("Shipping Address Zip Code", out value))
                {
                    this.RequesterShippingAddress.Zip = Convert.ToString(value);
                    _traceWriter.Write("Found Ship To Zip code of '{0}' from document ID {1}", this.RequesterShippingAddress.Zip, content.ID);
                }
                if (TryGetKeywordValue("Shipping Address Country", out value))
                {
                    this.RequesterShippingAddress.Country = Convert.ToString(value);
                    _traceWriter.Write("Found Ship To Country of '{0}' from document ID {1}", this.RequesterShippingAddress.Country, content.ID);
                }

                // Due Date (nullable)
                if (TryGetKeywordValue("Request Due Date", out value))
                {
                    // DateTime.TryParse uses the current culture; a value that does not parse
                    // leaves DueDate null without a trace message, and Start Date and End Date
                    // below follow the same pattern.
                    if (DateTime.TryParse(value.ToString(), out DateTime ddate))
                    {
                        this.DueDate = ddate;
                        _traceWriter.Write("Found Due Date of '{0:d}' from document ID {1}", this.DueDate, content.ID);
                    }
                    else
                    {
                        this.DueDate = null;
                    }
                }

                // Start Date (Nullable)
                if (TryGetKeywordValue("Start Date", out value))
                {
                    if (DateTime.TryParse(value.ToString(), out DateTime sdate))
                    {
                        this.StartDate = sdate;
                        _traceWriter.Write("Found Begin Date of '{0:d}' from document ID {1}", this.StartDate, content.ID);
                    }
                    else
                    {
                        this.StartDate = null;
                    }
                }

                // End Date (Nullable)
                if (TryGetKeywordValue("End Date", out value))
                {
                    if (DateTime.TryParse(value.ToString(), out DateTime edate))
                    {
                        this.EndDate = edate;
                        _traceWriter.Write("Found End Date of '{0:d}' from document ID {1}", this.EndDate, content.ID);
                    }
                    else
                    {
                        this.EndDate = null;
                    }
                }
            }

            public bool HasErrors => _errors.Length > 0;

            public string Errors => _errors.ToString();

            /// <summary>
            /// The getter returns the cached ID; the setter is how Execute stores the new request's
            /// ID on the document.
            /// </summary>
            public long ROIRequestID
            {
                get => _requestId;
                set
                {
                    // Creates a fresh keyword of the configured Request ID type, so which SetValue
                    // call applies depends on that keyword's data type.
                    var keyword = Meldanix.Common.Core.Keywords.Keyword.CreateNewKeyword(_session, _requestIdKeyType);
                    bool gotSet = false;

                    // The three type checks are independent, so a keyword accepting several
                    // representations receives each matching SetValue in turn; gotSet records
                    // whether any matched.
                    if (keyword.IsValidType<long>())
                    {
                        keyword.SetValue(value);
                        gotSet = true;
                    }

                    if (keyword.IsValidType<decimal>())
                    {
                        // Example: a request ID of 1234 is stored as 1234m for a decimal keyword
                        // and as "1234" for a text keyword.
                        keyword.SetValue((decimal)value);
                        gotSet = true;
                    }

                    if (keyword.IsValidType<string>())
                    {
                        keyword.SetValue(value.ToString());
                        gotSet = true;
                    }

                    // The keyword is stored and the cached ID updated only when it was added;
                    // otherwise a message is written, _requestId keeps its prior value and no
                    // exception reaches the caller.
                    if (gotSet && _content.TryAddKeyword(keyword))
                    {
                        ((Document)_content).StoreKeywords();

                        _requestId = value;
                    }
                    else
                    {
                        ErrorViewerWriter.WriteMessage("Failed to set Request ID keyword value");
                    }
                }
            }

            public long AuthorizationDocItemNum { get; private set; }

            public long FacilityID { get; private set; }

            public DateTime? DueDate { get; private set; }

            public DateTime? StartDate { get; private set; }

            public DateTime? EndDate { get; private set; }

            /// <summary>
            /// Resolves the configured keyword types and checks them against the document type:
            /// Request ID must be configured and assigned, and at least one of Facility ID or
            /// Facility Name must be configured and assigned.
            /// </summary>
            private void CheckRequiredKeywords()
            {
                _requestIdKeyType = GetKeywordTypeFromProperty("Request ID");
                _facilityIdKeyType = GetKeywordTypeFromProperty("Facility ID");
                _facilityNameKeyType = GetKeywordTypeFromProperty("Facility Name");

                if (_requestIdKeyType == null)
                {
                    _errors.AppendLine("Required property 'Request ID' is not configured.");
                }
                else if (!IsKeywordTypeAssigned(_requestIdKeyType))
                {
                    _errors.AppendLine($"Required keyword '{_requestIdKeyType.Name}' is not configured for document type '{((Document)_content).DocumentType.Name}'");
                }

                if (_facilityNameKeyType == null && _facilityIdKeyType == null)
                {
                    _errors.AppendLine("Required property 'Facility' is not configured");
                }
                else if (!IsKeywordTypeAssigned(_facilityIdKeyType) && !IsKeywordTypeAssigned(_facilityNameKeyType))
                {
                    if (_facilityIdKeyType != null)
                        _errors.AppendLine(GetMissingKeywordText(_facilityIdKeyType));

                    if (_facilityNameKeyType != null)
                        _errors.AppendLine(GetMissingKeywordText(_facilityNameKeyType));
                }

            }

            private bool IsKeywordTypeAssigned(KeywordType keyType)
            {
                // Returns false for a null type, so callers can pass an unconfigured facility type
                // directly.
                return keyType != null && ((Document)_content).DocumentType.KeywordTypes.ContainsID(keyType.ID);
            }

            private string GetMissingKeywordText(KeywordType keytype)
            {
                return $"Document type '{((Document)_content).DocumentType.Name}' does not have keyword '{keytype.Name}' assigned to it.";
            }

            /// <summary>
            /// Resolves the keyword type from the configuration property's database ID and
            /// delegates to the overload below.
            /// </summary>
            private bool TryGetKeywordValue(string propName, out object value)
            {
                long keyId = GetKeywordID(propName);
                KeywordType keyType = _keywordTypeList.Find(keyId);
                return TryGetKeywordValue(keyType, out value);
            }

            private bool TryGetKeywordValue(KeywordType keywordType, out object value)
            {
                value = null;
                // True only when a type is given, the document has a keyword of that type and the
                // first such keyword has a non-null raw value; later keywords of the same type are
                // not read.
                if (keywordType != null && keywordType != null && _content.TryGetFirstKeyword(keywordType, out Meldanix.Common.Core.Keywords.Keyword kwrd))
                {
                    value = kwrd.RawValue;
                }

                return value != null;
            }

            /// <summary>
            /// Returns the configured item's database ID, or -1 when the property is absent.
            /// </summary>
            private long GetKeywordID(string propertyName)
            {
                long keyID = -1;
                if (_configuration.TryGetValue(propertyName, out ItemID value))
                    keyID = value.DatabaseID;

                return keyID;
            }

            private KeywordType GetKeywordTypeFromProperty(string propertyName)
            {
                KeywordType retval = null;
                long keywordID = GetKeywordID(propertyName);

                // Non-positive IDs, including the -1 for an absent property, return null without a
                // lookup.
                if (keywordID > 0)
                {
                    retval = _keywordTypeList.Find(keywordID);
                }

                return retval;
            }

            /// <summary>
            /// Tries the Facility ID keyword first and falls back to a unique case-insensitive name
            /// match; on failure it returns -1 and records an error, which fails the task.
            /// </summary>
            private long GetFacilityId()
            {
                long facilityId = -1;

                if (TryGetKeywordValue(_facilityIdKeyType, out object value))
                {
                    // long.TryParse sets facilityId to 0 on failure, so it is reset to -1;
                    // otherwise 0 would skip the name fallback. Example: "abc" gives 0, then -1,
                    // then the name lookup.
                    if (long.TryParse(value.ToString(), out facilityId))
                    {
                        // A numeric ID with no matching ROIFacility is discarded the same way, so
                        // the name keyword still gets a chance.
                        if (ROIFacility.FromID(_session, facilityId) == null)
                        {
                            _traceWriter.Write("Invalid Facility ID found: {0}", facilityId);
                            facilityId = -1;
                        }
                    }
                    else
                    {
                        _traceWriter.Write("Facility ID value '{0}' is not a valid number", value.ToString());
                        facilityId = -1;
                    }
                }

                if (facilityId < 0)
                {
                    // Try from name
                    if (TryGetKeywordValue(_facilityNameKeyType, out value))
                    {
                        string facName = Convert.ToString(value);

                        var faciltites = ROIFacility.GetFacilities(_session).Where(f => f.Name.Equals(facName, StringComparison.InvariantCultureIgnoreCase));
                        // Exactly one match is accepted; several matches add an error and leave
                        // -1, so the generic error below is added too, and no match leaves -1 with
                        // only the generic error.
                        if (faciltites.Count() == 1)
                            facilityId = faciltites.First().ID;
                        else if (faciltites.Count() > 1)
                            _errors.AppendLine($"Found multiple facilites with the name '{facName}'");
                    }
                }

                if (facilityId < 0)
                {
                    _errors.AppendLine($"Could not determine Facility ID for document ID {_content.ID}");
                }
                else
                {
                    _traceWriter.Write("Found Facility ID of {0} from document ID {1}", facilityId, _content.ID);
                }

                return facilityId;
            }
        }

        public Execution() { }

        /// <summary>
        /// The method which does the work of the Workflow Task.
        /// </summary>
        /// <param name="sessionIn">This is the active token regenerated with each call to the server indicating a login session.</param>
        /// <param name="content">The active Workflow Content or Work Item.</param>
        /// <param name="queue">A reference to the Queue from which this task was called.</param>
        /// <param name="configuration">The configured values for the task.</param>
        /// <param name="args">The task arguments are optional.</param>
        /// <returns>This indicates the outcome of the method execution.</returns>
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem content, IQueue queue, Configuration.ReleaseOfInformation.Actions.CreateROIRequest.Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(content, nameof(content));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // This cast sits outside the try block, so a session of another type throws instead of
            // producing a failed result.
            Session session = (Session)sessionIn;

            ExecutionResult retval = ExecutionResult.None;

            WorkflowTrace.GetWorkflowTrace(session);

            try
            {
                // All keyword reading and validation happens in this constructor; exceptions from
                // it are caught below and reported as a failed execution.
                RoiDocumentData roiData = new RoiDocumentData(session, content, configuration.TaskConfiguration);
                // All collected errors go out in one message, and the task returns False with a
                // Failed status before any request exists.
                if (roiData.HasErrors)
                {
                    ErrorViewerWriter.WriteMessage(roiData.Errors);
                    retval = ExecutionResult.False;
                    args.LastExecutionStatus = LastExecutionStatus.Failed;
                    return retval;
                }

                // The request is built from roiData's IROICreationProperties members.
                ROIRequest newRequest = ROIRequest.CreateRequest(session, roiData);

                // Save the request (but without any attachments).  We want other tasks to add those instead of this one.
                newRequest.Save(new RequestItemList(), false);

                // Success is recorded before the lock release and keyword write-back; if either
                // throws, the catch overwrites it with False and Failed although the request is
                // already saved, while a write-back that merely fails inside the setter leaves the
                // result True.
                retval = ExecutionResult.True;
                args.LastExecutionStatus = LastExecutionStatus.Success;

                // Release the lock on the new request object
                ROIRequest.ReleaseLock(session, newRequest.ID);

                // Set the ROI request ID back to the content item keyword
                roiData.ROIRequestID = newRequest.ID;
            }
            catch (Exception ex)
            {
                // Exceptions from the try block are logged and turned into a False result with
                // Failed status instead of propagating.
                ErrorViewerWriter.Write(ex);
                retval = ExecutionResult.False;
                args.LastExecutionStatus = LastExecutionStatus.Failed;
            }

            return retval;
        }
    }
}
