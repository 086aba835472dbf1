/*
 * Wraps one release-of-information request row and carries it through its lifecycle: creation,
 * attachments, pricing, approval, packet building, release, payment and completion. Most
 * properties read and write columns of the wrapped data object, while lists of charts, records,
 * patients, types and attachments are held in fields that loaders fill. Each lifecycle method
 * checks a privilege and often the current status, asks RequestDataAccess to perform the change,
 * and on success writes a transaction audit from the status read before the call to the status
 * read after it. On failure it reloads the request and throws the most specific reason it can
 * find, falling back to an unknown error. Due dates depend on the facility, the business calendar
 * and the hold history, outside documents are gathered through ReportCapture batches, and edits
 * are guarded through LockManager using the request ID as the lock key.
 */
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Meldanix.Common.Core;
using Meldanix.Common.Core.MedicalRecords.ROI;
using Meldanix.Common.Core.ReportCapture;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Core;
using Meldanix.Core.MedicalRecords.ROI.Data;
using Meldanix.Core.MedicalRecords.ROI.Xml;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Core.ReportCapture;
using Meldanix.Core.ReportCapture.Events;
using Meldanix.Core.ReportCapture.Handlers;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Workflow;
using static Meldanix.Core.EventManager.ReportCaptureEventProperties;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Authentication;
using Meldanix.Core.Healthcare;
using Meldanix.Core.License;
using Meldanix.Core.Workflow;
using Meldanix.Common.Core.DocumentComposition;
using Meldanix.Core.MedicalRecords;
using Meldanix.Common;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Guard = Meldanix.Common.Guard;
namespace Meldanix.Core.MedicalRecords.ROI;

/// <summary>
/// The attribute ties a string column named requestnotetext, with length 64000, to the _comments
/// field rather than to a data object property, and the Comments property reads and writes that
/// field.
/// </summary>
[VirtualColumn("requestnotetext", Meldanix.Data.DataType.String, 64000, "_comments")]
public class ROIRequest : CoreDataObjectContainerSessionBased<FenteLor.roirequest>, ILockable
{
    /// <summary>
    /// A fixed privilege mask, cast from a long, that RegenerateSinglePacket hands to
    /// OverrideDocumentTypePrivilegeChecks while it stores the combined packet document. It is
    /// applied there and nowhere else in this class.
    /// </summary>
    private const DocumentPrivilege PacketDocumentPrivileges = (DocumentPrivilege)1082130431L;

    /// <summary>
    /// Backing field for Documents. It stays null until a loader such as GetRequest assigns it, so
    /// the Documents getter throws on a request built without items. GetDocumentTypes reads this
    /// field directly so that it can return nothing instead of throwing.
    /// </summary>
    private RequestItemList _requestItems;

    /// <summary>
    /// Chart IDs chosen for the request. The constructor gives it an empty list, so ChartIDs throws
    /// only after a caller assigns null. FillAttachments replaces its contents, and StartBatch and
    /// CreatePacketKeywords read it.
    /// </summary>
    private ValueList _chartIDs;

    /// <summary>
    /// Medical record IDs for the request. CreateRequest and FillAttachments fill it, and
    /// CreatePacketKeywords uses it to decide whether the packet gets MRN-level keywords.
    /// </summary>
    private ValueList _medicalRecordIDs;

    /// <summary>
    /// Master patient index IDs for the request. CompleteWithActions sends to HL7 only when this
    /// list holds exactly one entry.
    /// </summary>
    private ValueList _masterPatientIndexIDs;

    /// <summary>
    /// Document type IDs the request gathers. GetRequest rebuilds it from non-manual items when it
    /// is empty, and StartBatch passes it on to find the types still missing from outside sources.
    /// </summary>
    private ValueList _docTypeIDs;

    /// <summary>
    /// Defaults to true. GetRequest overwrites it from its argument, and attachDocuments reads it
    /// to decide whether newly attached items get the chart document security override.
    /// </summary>
    private bool _overrideDocSecurity = true;

    /// <summary>
    /// Document IDs that Save removes from the VPD list after every save. Save calls Convert on it
    /// without a null check, so the list must not be null when Save runs.
    /// </summary>
    private ValueList _vpdMovedDocIDs;

    /// <summary>
    /// Comment text. Null means the comments were never loaded. Save compares it with the stored
    /// comment to decide whether to write a CommentsUpdated audit.
    /// </summary>
    private string _comments;

    /// <summary>
    /// Nullable so that "not loaded" differs from false. It is filled only from the requester
    /// location flags passed to the three-argument constructor.
    /// </summary>
    private bool? _requesterRequiresPrePayment;

    /// <summary>
    /// Used by PatientIDType only while no session is attached; with a session the ROI system
    /// setting decides.
    /// </summary>
    private PatientIDMethod _patientIDType;

    /// <summary>
    /// Holds the last request type read by RequestType. It is returned unchanged when RequestTypeID
    /// is 0 or less.
    /// </summary>
    private RequestType _requesType;

    /// <summary>
    /// Every ID list starts empty rather than null, so a request built in memory, as CreateRequest
    /// does, can add chart, record, patient and type IDs without a loader. Documents and
    /// ExternalItems are left unset here and must be loaded separately.
    /// </summary>
    public ROIRequest()
    {
        _chartIDs = new ValueList();
        _masterPatientIndexIDs = new ValueList();
        _medicalRecordIDs = new ValueList();
        _docTypeIDs = new ValueList();
        _vpdMovedDocIDs = new ValueList();
        // The empty time marks that no invoice date has been found yet. LookupExistingInvoices may
        // replace it.
        CurrentInvoiceDate = BelviZaEmptyTime.Value;
    }

    /// <summary>
    /// Chains to the default constructor so the lists exist, then binds the request to its session
    /// and wrapped row.
    /// </summary>
    internal ROIRequest(Session session, FenteLor.roirequest roirequestDO)
        : this()
    {
        // Both arguments are checked before any field is assigned, so a null argument throws
        // before the object is half filled.
        Guard.VerifyArgumentNotNull(roirequestDO, "roirequestDO");
        Guard.VerifyArgumentNotNull(session, "session");
        Session = session;
        dataObject = roirequestDO;
    }

    /// <summary>
    /// Adds the requester location row, whose flags are read once here. The location object itself
    /// is not kept.
    /// </summary>
    internal ROIRequest(Session session, FenteLor.roirequest roirequestDO, FenteLor.roirequestloc roirequestlocDO)
        : this(session, roirequestDO)
    {
        Guard.VerifyArgumentNotNull(roirequestlocDO, "roirequestlocDO");
        // Only this constructor sets the prepayment flag. Reading RequesterRequiresPrePayment on
        // objects built any other way throws.
        _requesterRequiresPrePayment = OnBaseUtility.IsFlagSet(roirequestlocDO.flags, ROIRequesterFlags.RequirePrepayment);
    }

    /// <summary>
    /// Save overwrites this with the value RequestDataAccess.Save returns, so a new request learns
    /// its ID only after its first save.
    /// </summary>
    public long ID
    {
        get
        {
            return dataObject.roirequestnum;
        }
        set
        {
            dataObject.roirequestnum = value;
        }
    }

    /// <summary>
    /// CreateRequest fills this from the creation document's authorization item number.
    /// </summary>
    public long AuthorizationDocId
    {
        get
        {
            return dataObject.requestitemnum;
        }
        set
        {
            dataObject.requestitemnum = value;
        }
    }

    public string PatientName
    {
        get
        {
            return dataObject.patientname;
        }
        set
        {
            dataObject.patientname = value;
        }
    }

    public string PatientNumber
    {
        get
        {
            return dataObject.roipatientid;
        }
        set
        {
            dataObject.roipatientid = value;
        }
    }

    /// <summary>
    /// The worker assigned to the request. 0 means unassigned: Save skips its facility check for 0,
    /// and the assignment methods treat 0 as "nobody holds it".
    /// </summary>
    public long WorkUserID
    {
        get
        {
            return dataObject.workusernum;
        }
        set
        {
            dataObject.workusernum = value;
        }
    }

    public PatientIDMethod PatientIDType
    {
        get
        {
            // With a session, the system setting wins over any value set on the object.
            if (Session != null)
            {
                return ROISystemSettings.GetROISystemSettings(Session.DataSourceName).PatientIDMethod;
            }

            // Without a session the value last set on the object is returned, so the setter has no
            // effect on a request that has a session.
            return _patientIDType;
        }
        set
        {
            _patientIDType = value;
        }
    }

    public long PatientID
    {
        get
        {
            // The getter reads the MPI or the MRN column, whichever the active method selects. Any
            // other method gives 0, so a changed system setting changes which stored ID is
            // reported.
            switch (PatientIDType)
            {
                case PatientIDMethod.MpiID:
                    return dataObject.mpinum;
                case PatientIDMethod.MrnID:
                    return dataObject.mrnum;
                default:
                    return 0L;
            }
        }
        set
        {
            // Only the field for the active method is kept, and the other is zeroed, so a request
            // never holds both IDs.
            switch (PatientIDType)
            {
                case PatientIDMethod.MpiID:
                    dataObject.mpinum = value;
                    dataObject.mrnum = 0L;
                    break;
                case PatientIDMethod.MrnID:
                    dataObject.mrnum = value;
                    dataObject.mpinum = 0L;
                    break;
                default:
                    dataObject.mrnum = 0L;
                    dataObject.mpinum = 0L;
                    break;
            }
        }
    }

    public DateTime PatientDOB
    {
        get
        {
            return dataObject.patientdob;
        }
        set
        {
            dataObject.patientdob = value;
        }
    }

    public string RequesterName
    {
        get
        {
            return dataObject.requestorname;
        }
        set
        {
            dataObject.requestorname = value;
        }
    }

    public string RequesterEmail
    {
        get
        {
            return dataObject.requestoremail;
        }
        set
        {
            dataObject.requestoremail = value;
        }
    }

    /// <summary>
    /// The combined packet document. SetPacket records it, and RegenerateSinglePacket and
    /// CompleteWithActions treat any value above 0 as an existing combined packet.
    /// </summary>
    public long PacketID
    {
        get
        {
            return dataObject.packetitemnum;
        }
        set
        {
            dataObject.packetitemnum = value;
        }
    }

    /// <summary>
    /// CalculateTotalCost sets this to the pricing-policy charge plus external item costs, before
    /// tax, shipping and adjustment.
    /// </summary>
    public decimal Cost
    {
        get
        {
            return dataObject.roicost;
        }
        set
        {
            dataObject.roicost = value;
        }
    }

    public string RequesterCompanyName
    {
        get
        {
            return dataObject.roicompanyname;
        }
        set
        {
            dataObject.roicompanyname = value;
        }
    }

    public string RequesterPhone
    {
        get
        {
            return dataObject.phonenumber;
        }
        set
        {
            dataObject.phonenumber = value;
        }
    }

    public string RequesterFax
    {
        get
        {
            return dataObject.faxnumber;
        }
        set
        {
            dataObject.faxnumber = value;
        }
    }

    public DateTime RequestDate
    {
        get
        {
            return dataObject.requestdate;
        }
        set
        {
            dataObject.requestdate = value;
        }
    }

    public DateTime SubmittedDate
    {
        get
        {
            return dataObject.roisubmitteddate;
        }
        set
        {
            dataObject.roisubmitteddate = value;
        }
    }

    public DateTime DueDate
    {
        get
        {
            return dataObject.roiduedate;
        }
        set
        {
            dataObject.roiduedate = value;
        }
    }

    public DateTime BeginDate
    {
        get
        {
            return dataObject.begindate;
        }
        set
        {
            dataObject.begindate = value;
        }
    }

    public DateTime EndDate
    {
        get
        {
            return dataObject.enddate;
        }
        set
        {
            dataObject.enddate = value;
        }
    }

    public long ApprovalUserID
    {
        get
        {
            return dataObject.approvalusernum;
        }
        set
        {
            dataObject.approvalusernum = value;
        }
    }

    /// <summary>
    /// Each read builds a new Address from three columns, so changes made to the returned object
    /// are lost until it is assigned back through the setter.
    /// </summary>
    public Address ShipToAddress
    {
        get
        {
            return new Address(dataObject.shiptoaddress1, dataObject.shiptoaddress2, dataObject.shiptoaddress3);
        }
        set
        {
            dataObject.shiptoaddress1 = value.Line1;
            dataObject.shiptoaddress2 = value.Line2;
            dataObject.shiptoaddress3 = value.Line3;
        }
    }

    /// <summary>
    /// Works like ShipToAddress: a fresh Address on each read, and the three lines are copied
    /// column by column on write.
    /// </summary>
    public Address BillToAddress
    {
        get
        {
            return new Address(dataObject.billtoaddress1, dataObject.billtoaddress2, dataObject.billtoaddress3);
        }
        set
        {
            dataObject.billtoaddress1 = value.Line1;
            dataObject.billtoaddress2 = value.Line2;
            dataObject.billtoaddress3 = value.Line3;
        }
    }

    public string Relationship
    {
        get
        {
            return dataObject.requestorrelation;
        }
        set
        {
            dataObject.requestorrelation = value;
        }
    }

    /// <summary>
    /// Stored as a long and cast on read, so a stored number with no matching enum member comes
    /// back as an unnamed enum value rather than throwing.
    /// </summary>
    public DeliveryMethod DeliveryMethod
    {
        get
        {
            return (DeliveryMethod)dataObject.deliverytype;
        }
        set
        {
            dataObject.deliverytype = (long)value;
        }
    }

    public decimal PageCost
    {
        get
        {
            // The price per page is stored as an integer in thousandths. Example: 0.125 is stored
            // as 125.
            return dataObject.costperpage / 1000.0m;
        }
        set
        {
            // Convert.ToInt64 rounds to the nearest integer, with halves to even, so only three
            // decimal places survive. Example: 0.1234 is stored as 123.
            dataObject.costperpage = Convert.ToInt64(value * 1000.0m);
        }
    }

    /// <summary>
    /// Pages counted from the attachments. Save sets it from the supplied request items when
    /// attachments are updated, and MarkPacketCompleted may replace it with the page count of the
    /// built packet.
    /// </summary>
    public long PageCount
    {
        get
        {
            return dataObject.autopagecount;
        }
        set
        {
            dataObject.autopagecount = value;
        }
    }

    /// <summary>
    /// Pages entered by hand. CalculateTotalCost prices them together with PageCount, and a value
    /// above 0 alone makes MarkPacketCompleted treat the request as billable.
    /// </summary>
    public long ExternalPageCount
    {
        get
        {
            return dataObject.manualpagecount;
        }
        set
        {
            dataObject.manualpagecount = value;
        }
    }

    public string AdditionalInfo
    {
        get
        {
            return dataObject.roirequestreason;
        }
        set
        {
            dataObject.roirequestreason = value;
        }
    }

    public string ReferenceNumber
    {
        get
        {
            return dataObject.referencenumber;
        }
        set
        {
            dataObject.referencenumber = value;
        }
    }

    /// <summary>
    /// Cast from the stored long like the other enum properties, so unknown values do not throw.
    /// </summary>
    public RequestPriority Priority
    {
        get
        {
            return (RequestPriority)dataObject.requestpriority;
        }
        set
        {
            dataObject.requestpriority = (long)value;
        }
    }

    /// <summary>
    /// Approve refuses a request whose type ID is 0. The RequestType property reloads the type from
    /// this ID on every read.
    /// </summary>
    public long RequestTypeID
    {
        get
        {
            return dataObject.roirequesttypenum;
        }
        set
        {
            dataObject.roirequesttypenum = value;
        }
    }

    /// <summary>
    /// Save recomputes this through CalculateTotalCost, so a value assigned directly is replaced on
    /// the next save. MarkPaymentReceived compares the running paid amount against it.
    /// </summary>
    public decimal TotalCost
    {
        get
        {
            return dataObject.roitotalamount;
        }
        set
        {
            dataObject.roitotalamount = value;
        }
    }

    /// <summary>
    /// Subtracted from the sum of cost, tax and shipping in CalculateTotalCost. A positive
    /// adjustment lowers the total.
    /// </summary>
    public decimal CostAdjustment
    {
        get
        {
            return dataObject.costadjustment;
        }
        set
        {
            dataObject.costadjustment = value;
        }
    }

    public decimal TaxAmount
    {
        get
        {
            return dataObject.roitax;
        }
        set
        {
            dataObject.roitax = value;
        }
    }

    /// <summary>
    /// The amount paid so far. MarkPaymentReceived adds the new payment to it to decide between the
    /// full and the partial payment path.
    /// </summary>
    public decimal AmountPaid
    {
        get
        {
            return dataObject.roipaidamount;
        }
        set
        {
            dataObject.roipaidamount = value;
        }
    }

    public ROIPaymentType PaymentType
    {
        get
        {
            return (ROIPaymentType)dataObject.paymenttype;
        }
        set
        {
            dataObject.paymenttype = (long)value;
        }
    }

    public DateTime PaidDate
    {
        get
        {
            return dataObject.paiddate;
        }
        set
        {
            dataObject.paiddate = value;
        }
    }

    public string PaymentDescription
    {
        get
        {
            return dataObject.paymentdesc;
        }
        set
        {
            dataObject.paymentdesc = value;
        }
    }

    public decimal ShippingCost
    {
        get
        {
            return dataObject.roishippingcost;
        }
        set
        {
            dataObject.roishippingcost = value;
        }
    }

    /// <summary>
    /// CompleteSent lets a full payment complete the request at once, and is one of the conditions
    /// for marking the packet fully archived.
    /// </summary>
    public RequestSendStatus SendStatus
    {
        get
        {
            return (RequestSendStatus)dataObject.requestsendstatus;
        }
        set
        {
            dataObject.requestsendstatus = (long)value;
        }
    }

    public DateTime ShippedDate
    {
        get
        {
            return dataObject.shippeddate;
        }
        set
        {
            dataObject.shippeddate = value;
        }
    }

    public long FacilityID
    {
        get
        {
            return dataObject.facilitynum;
        }
        set
        {
            dataObject.facilitynum = value;
        }
    }

    /// <summary>
    /// Stored in the requestbillstatus column. After a data-layer transition succeeds, the
    /// lifecycle methods read this property as the new status for their transition audit.
    /// </summary>
    public ROIRequestStatus Status
    {
        get
        {
            return (ROIRequestStatus)dataObject.requestbillstatus;
        }
        set
        {
            dataObject.requestbillstatus = (long)value;
        }
    }

    public long CreatorUserID
    {
        get
        {
            return dataObject.creatorusernum;
        }
        set
        {
            dataObject.creatorusernum = value;
        }
    }

    public long RequesterID
    {
        get
        {
            return dataObject.roilocationnum;
        }
        set
        {
            dataObject.roilocationnum = value;
        }
    }

    /// <summary>
    /// Passed to Documents.Sort by FillAttachments and attachDocuments, together with the request
    /// type, to order the attachments.
    /// </summary>
    public long SortType
    {
        get
        {
            return dataObject.sorttype;
        }
        set
        {
            dataObject.sorttype = value;
        }
    }

    public string Comments
    {
        get
        {
            // The getter throws when comments were not loaded, telling unloaded comments apart
            // from empty ones.
            if (_comments == null)
            {
                throw new InvalidOperationException("ROI.Request.Comments is null, use a method to get ROI.Request that populates Comments");
            }

            return _comments;
        }
        set
        {
            _comments = value;
        }
    }

    /// <summary>
    /// There is no setter. Only the three-argument constructor supplies the value; on any other
    /// instance the getter throws.
    /// </summary>
    public bool RequesterRequiresPrePayment
    {
        get
        {
            if (!_requesterRequiresPrePayment.HasValue)
            {
                throw new InvalidOperationException("ROIRequest.RequesterRequiresPrePayment is null, use a method to get ROIRequest that populates RequesterRequiresPrePayment");
            }

            return _requesterRequiresPrePayment.Value;
        }
    }

    public string RejectReason
    {
        get
        {
            return dataObject.rejectreason;
        }
        set
        {
            dataObject.rejectreason = value;
        }
    }

    public long RejectReasonID
    {
        get
        {
            return dataObject.rejectreasonnum;
        }
        set
        {
            dataObject.rejectreasonnum = value;
        }
    }

    public long PricingPolicyID
    {
        get
        {
            return dataObject.pricingpolicynum;
        }
        set
        {
            dataObject.pricingpolicynum = value;
        }
    }

    /// <summary>
    /// The base date for InvoiceAge and IsAgedInvoice. Both treat an unset date as "no invoice
    /// yet".
    /// </summary>
    public DateTime OriginalInvoiceDate
    {
        get
        {
            return dataObject.origbilldate;
        }
        set
        {
            dataObject.origbilldate = value;
        }
    }

    /// <summary>
    /// The raw flag bits. The boolean properties below each read or change a single bit through
    /// SetFlag and keep the other bits as they are.
    /// </summary>
    public long Flags
    {
        get
        {
            return dataObject.flags;
        }
        set
        {
            dataObject.flags = value;
        }
    }

    /// <summary>
    /// When set, RegenerateSinglePacket returns at once, and CompleteWithActions and HL7 sending
    /// use PacketID instead of the per-patient packets.
    /// </summary>
    public bool IsFullPacketArchived
    {
        get
        {
            return dataObject.flags.IsFlagSet(RequestFlags.IsFullPacketArchived);
        }
        set
        {
            dataObject.flags = dataObject.flags.SetFlag(RequestFlags.IsFullPacketArchived, value);
        }
    }

    public bool IsSentToWorkflow
    {
        get
        {
            return dataObject.flags.IsFlagSet(RequestFlags.IsSentToWorkflow);
        }
        set
        {
            dataObject.flags = dataObject.flags.SetFlag(RequestFlags.IsSentToWorkflow, value);
        }
    }

    public bool IsSentToHL7
    {
        get
        {
            return dataObject.flags.IsFlagSet(RequestFlags.IsSentToHL7);
        }
        set
        {
            dataObject.flags = dataObject.flags.SetFlag(RequestFlags.IsSentToHL7, value);
        }
    }

    /// <summary>
    /// Passed to AddDocumentsToPackets when new documents are placed in packets. While it is set,
    /// CompleteWithActions does not send to HL7.
    /// </summary>
    public bool CreateMultiplePackets
    {
        get
        {
            return dataObject.flags.IsFlagSet(RequestFlags.CreateMultiplePackets);
        }
        set
        {
            dataObject.flags = dataObject.flags.SetFlag(RequestFlags.CreateMultiplePackets, value);
        }
    }

    public bool ShowAttachedPatients
    {
        get
        {
            return dataObject.flags.IsFlagSet(RequestFlags.ShowAttachedPatients);
        }
        set
        {
            dataObject.flags = dataObject.flags.SetFlag(RequestFlags.ShowAttachedPatients, value);
        }
    }

    /// <summary>
    /// CreateRequest sets this when the due date came from the facility's default rather than from
    /// the creation document.
    /// </summary>
    public bool UseFacilityDefaultDueDate
    {
        get
        {
            return dataObject.flags.IsFlagSet(RequestFlags.UseFacilityDefaultDueDate);
        }
        set
        {
            dataObject.flags = dataObject.flags.SetFlag(RequestFlags.UseFacilityDefaultDueDate, value);
        }
    }

    public long InvoiceAge
    {
        get
        {
            // Zero means there is no meaningful age: either no original invoice date is recorded
            // or the request is not Released.
            long result = 0L;
            if (OriginalInvoiceDate.IsBelviZaNull() || Status != ROIRequestStatus.Released)
            {
                return result;
            }

            // Age is counted in whole calendar days from the date part of the original invoice.
            // Example: an invoice on the 1st, read on the 11th, gives 10.
            return Convert.ToInt64((DateTime.Today - OriginalInvoiceDate.Date).TotalDays);
        }
    }

    /// <summary>
    /// Requests with a value above 0 have their CurrentInvoiceDate filled by LookupExistingInvoices
    /// from that document's date.
    /// </summary>
    public long LatestInvoiceDocId { get; set; }

    /// <summary>
    /// Starts as the empty time in the constructor. IsAgedInvoice reads it as the date of the
    /// latest invoice.
    /// </summary>
    public DateTime CurrentInvoiceDate { get; set; }

    public bool IsAgedInvoice
    {
        get
        {
            bool result = false;
            if (Status == ROIRequestStatus.Released && !OriginalInvoiceDate.IsBelviZaNull())
            {
                // Whole-day spans from the original invoice, the current invoice and today. Time
                // of day is not stripped here, so a span can be fractional and the 30-day bands
                // compare against doubles.
                double daysSinceOriginal = (DateTime.Today - OriginalInvoiceDate).TotalDays;
                double daysBetweenInvoices = (CurrentInvoiceDate - OriginalInvoiceDate).TotalDays;
                double daysSinceCurrent = (DateTime.Today - CurrentInvoiceDate).TotalDays;
                // The 30–59 day band flags the request unless the current invoice was issued 30–59
                // days after the original. Example: original 40 days ago and current invoice 35
                // days after it gives 35, inside 30–59, so the request is not aged. Current
                // invoice 5 days after the original gives 5, below 30, so it is aged.
                if (daysSinceOriginal >= 30.0 && daysSinceOriginal < 60.0)
                {
                    if (daysBetweenInvoices < 30.0 || daysBetweenInvoices >= 60.0)
                    {
                        return true;
                    }
                }
                else if (daysSinceOriginal >= 60.0 && daysSinceOriginal < 90.0)
                {
                    // The 60–89 day band works the same way. Example: original invoice 70 days ago
                    // and current invoice 65 days after it gives 65, inside 60–89, so the request
                    // is not aged; a current invoice 10 days after the original gives 10, so it is
                    // aged.
                    if (daysBetweenInvoices < 60.0 || daysBetweenInvoices >= 90.0)
                    {
                        return true;
                    }
                }
                else if (daysSinceOriginal >= 90.0 && daysSinceOriginal < 120.0)
                {
                    if (daysBetweenInvoices < 90.0 || daysBetweenInvoices >= 120.0)
                    {
                        return true;
                    }
                }
                else if (daysSinceOriginal >= 120.0 && (daysBetweenInvoices < 120.0 || daysSinceCurrent >= 30.0))
                {
                    // Past 120 days the request is aged when the current invoice came less than
                    // 120 days after the original, or when the current invoice is itself 30 or
                    // more days old. Example: original 150 days ago and current invoice 130 days
                    // after it, so 20 days old: neither holds, so it is not aged.
                    return true;
                }
            }

            // A request that is not Released, has no original invoice date, or is under 30 days
            // past its original invoice falls through to false.
            return result;
        }
    }

    /// <summary>
    /// The constructor supplies an empty list. Assigning null makes the getter throw, which marks
    /// the list as not loaded.
    /// </summary>
    public ValueList ChartIDs
    {
        get
        {
            if (_chartIDs == null)
            {
                throw new InvalidOperationException("ChartIDs is null, use a method to get Request that populates ChartIDs");
            }

            return _chartIDs;
        }
        set
        {
            _chartIDs = value;
        }
    }

    public ValueList MedicalRecordIDs
    {
        get
        {
            if (_medicalRecordIDs == null)
            {
                throw new InvalidOperationException("MedicalRecordIDs is null, use a method to get Request that populates MedicalRecordIDs");
            }

            return _medicalRecordIDs;
        }
        set
        {
            _medicalRecordIDs = value;
        }
    }

    public ValueList MasterPatientIndexIDs
    {
        get
        {
            if (_masterPatientIndexIDs == null)
            {
                throw new InvalidOperationException("MasterPatientIndexIDs is null, use a method to get Request that populates MasterPatientIndexIDs");
            }

            return _masterPatientIndexIDs;
        }
        set
        {
            _masterPatientIndexIDs = value;
        }
    }

    public ValueList DocTypeIDs
    {
        get
        {
            if (_docTypeIDs == null)
            {
                throw new InvalidOperationException("DocTypeIDs is null, use a method to get Request that populates DocTypeIDs");
            }

            return _docTypeIDs;
        }
        set
        {
            _docTypeIDs = value;
        }
    }

    public RequestItemList Documents
    {
        get
        {
            if (_requestItems == null)
            {
                throw new InvalidOperationException("RequestItems is null, use a method to get Request that populates RequestItems");
            }

            return _requestItems;
        }
        set
        {
            _requestItems = value;
        }
    }

    /// <summary>
    /// Unlike the other ID lists, there is no null check here; the constructor gives it an empty
    /// list.
    /// </summary>
    public ValueList VPDMovedDocIDs
    {
        get
        {
            return _vpdMovedDocIDs;
        }
        set
        {
            _vpdMovedDocIDs = value;
        }
    }

    /// <summary>
    /// Null unless loaded, for example by GetRequest or the static Finalize. Save,
    /// CalculateTotalCost and MarkPacketCompleted skip external items while it is null.
    /// </summary>
    public ExternalItemList ExternalItems { get; set; }

    public RequestType RequestType
    {
        get
        {
            // The type is reloaded on every read while an ID is set, using the session's data
            // source.
            if (RequestTypeID > 0)
            {
                // Session must be set whenever RequestTypeID is above 0, because its data source
                // name is read here.
                _requesType = RequestType.FromID(Session.DataSourceName, RequestTypeID);
            }

            return _requesType;
        }
    }

    /// <summary>
    /// Set only by TryLock, and reports whether this object holds the edit lock.
    /// </summary>
    public bool LockAcquired { get; private set; }

    public string LockDescription
    {
        get
        {
            // A description is given only when someone else holds the lock.
            if (!LockAcquired && CurrentLock != null)
            {
                // The holder's display name comes from the cached user list for the session's data
                // source.
                UserInfo userInfo = CachedUserInfoProvider.GetCachedUserInfo(Session.DataSourceName).Find(CurrentLock.UserID);
                return Strings.GetString("STR_RC_REQUEST_ISREADONLY_BYUSER", userInfo.DisplayName);
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Set by TryLock to the lock that was found, whether this object acquired it or another user
    /// holds it.
    /// </summary>
    public LockableItem CurrentLock { get; private set; }

    /// <summary>
    /// Saves the request row and then the dependent rows that need its ID: attachments, external
    /// items, the search index and audits. The ID is assigned on the first save, so the order
    /// matters.
    /// </summary>
    public long Save(RequestItemList requestItems, bool updateAttachments = true)
    {
        // requestItems must not be null even when updateAttachments is false: it is still checked
        // here and counted in the new-request privilege test.
        Guard.VerifyArgumentNotNull(requestItems, "requestItems");
        // IsNew is captured before saving, because the save assigns the ID and the new-request
        // branches below would no longer see it.
        bool isNew = IsNew;
        if (IsNew)
        {
            // Creating any request needs the ViewAndCreateNoAttachments privilege. Later saves do
            // not repeat this check.
            if (!ROIPrivilege.HasPrivilege(Session, ROIPrivilegeType.ViewAndCreateNoAttachments))
            {
                throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_CREATE_NO_PERMISSION"));
            }

            // Creating a request that already carries attachments or external items needs the
            // separate attachment privilege.
            if ((requestItems.Count > 0 || (ExternalItems != null && ExternalItems.Count() > 0)) && !ROIPrivilege.HasPrivilege(Session, ROIPrivilegeType.ManageAttachments))
            {
                throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_CREATE_WITH_ATTACHEMENTS_NO_PERMISSION"));
            }

            // RequestDate is stamped only on the first save, so existing requests keep their
            // original date.
            RequestDate = DateTime.Now;
        }

        // An assigned worker must have access to the request's facility. A request with no worker
        // (0) skips the check.
        if (WorkUserID > 0 && !ROIFacility.HasAccessToFacility(Session, WorkUserID, FacilityID))
        {
            UserInfo userInfo = CachedUserInfoProvider.GetCachedUserInfo(Session.DataSourceName).Find(WorkUserID);
            throw new MedicalRecordsException(Strings.GetString("STR_RC_CHANGE_USER_FOR_REQUEST_FAILED_FACILITY", userInfo.DisplayName));
        }

        // The same data access object saves the request row. The comment lookup below goes through
        // ROIRequestComment.
        var requestDataAccess = new RequestDataAccess(Session);
        // For a new request the comparison baseline is an empty comment. The real stored comment
        // is loaded only for existing requests, and the comments audit below uses it.
        ROIRequestComment existingComment = new ROIRequestComment();
        if (!isNew)
        {
            existingComment = ROIRequestComment.GetCommentForRequest(Session, ID);
        }

        // PageCount comes from the supplied items before pricing. The request row must be saved
        // before Documents.Save, which needs the assigned ID.
        if (updateAttachments)
        {
            PageCount = requestItems.PageCount;
            CalculateTotalCost();
            ID = requestDataAccess.Save(this);
            // Documents must already be loaded. Its getter throws if it is unset.
            Documents.Save(Session, ID, requestItems);
        }
        else
        {
            // Without attachment updates, PageCount keeps its current value, so pricing uses the
            // page count already on the request.
            CalculateTotalCost();
            ID = requestDataAccess.Save(this);
        }

        if (ExternalItems != null)
        {
            // External items are saved after the request row because they need its ID, which is
            // new on a first save.
            ExternalItems.Save(Session, ID);
        }

        // VPD documents that were moved are removed after the request is saved.
        ROIVPDItem.RemoveDocuments(Session, VPDMovedDocIDs.Convert((Value p) => p.ID));
        // The search index entry is rebuilt on every save, not only when searchable fields change.
        new ROIRequestSearch(this).Save();
        if (isNew)
        {
            // The creator takes the edit lock on a new request straight away.
            TryLock();
            // A new request gets a creation audit and a transaction audit whose only status is the
            // new one, because there is no prior status.
            new ROIRequestAudit(Session, ID)
            {
                ActionType = ROILogActions.RequestCreated
            }.Save();
            new ROIRequestTransactionAudit(Session)
            {
                RequestID = ID,
                NewStatus = Status
            }.Save();
        }
        else if (_comments != existingComment.Text)
        {
            // Only existing requests get a CommentsUpdated audit, and only when the in-memory text
            // differs from the stored text.
            new ROIRequestAudit(Session, ID)
            {
                ActionType = ROILogActions.CommentsUpdated
            }.Save();
        }

        // The same ID is returned whether it was just assigned or already existed.
        return ID;
    }

    /// <summary>
    /// Returns true with the cover sheet document when the facility has a cover template. It reuses
    /// the request's existing CoverSheet slot, or composes a new document from the template and
    /// records it. Without a cover template it returns false and 0, and nothing is created.
    /// </summary>
    public bool GetOrCreateCoverSheet(out long coverSheetID)
    {
        ROIFacility facility = ROIFacility.FromID(Session, FacilityID);
        ROIRequestXDCItemList requestDCItems = ROIRequestXDCItem.GetRequestDCItems(Session, ID);
        if (facility.CoverTemplateID > 0)
        {
            ROIRequestXDCItem xdcItem = requestDCItems.FirstOrDefault((ROIRequestXDCItem d) => d.TemplateType == ROITemplateType.CoverSheet);
            if (xdcItem == null)
            {
                // The document is composed from this request's current data, so a cover sheet
                // composed once is not refreshed by later calls.
                coverSheetID = DocumentCompositionHelper.CreateComposedDocument(Session, this, facility.CoverTemplateID);
                ROIRequestXDCItem.SetCoverSheet(Session, ID, coverSheetID);
            }
            else
            {
                coverSheetID = xdcItem.ItemID;
            }

            return true;
        }

        coverSheetID = 0L;
        return false;
    }

    /// <summary>
    /// Unlike the cover sheet, a new bill statement is composed on every call while the facility
    /// has a bill template, and the previous statement document is purged. Returns the updated
    /// billing slot, or null when the facility has no bill template.
    /// </summary>
    public ROIRequestXDCItem CreateNewInvoice()
    {
        ROIFacility facility = ROIFacility.FromID(Session, FacilityID);
        if (facility.BillTemplateID > 0)
        {
            // The new statement is composed before the old one is looked up and purged, so the old
            // document still exists if composition throws.
            long itemid = DocumentCompositionHelper.CreateComposedDocument(Session, this, facility.BillTemplateID);
            ROIRequestXDCItem xdcItem = ROIRequestXDCItem.GetRequestDCItems(Session, ID).FirstOrDefault((ROIRequestXDCItem d) => d.TemplateType == ROITemplateType.BillStatement);
            if (xdcItem != null)
            {
                StorageProvider storageProvider = new StorageProvider(Session);
                // The security overrides let the purge go ahead even when the user lacks query,
                // indexing or edit rights on the old statement.
                using (Session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    using (Session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.ModifyDocumentIndexing))
                    {
                        using (Session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.EditDocumentsTab))
                        {
                            Document item = Document.FromID(Session, xdcItem.ItemID);
                            storageProvider.PurgeDocument(item, PurgeFlags.All);
                        }
                    }
                }
            }

            // The billing-statement slot is pointed at the new document only after any old one is
            // purged.
            return ROIRequestXDCItem.SetBillingStatement(Session, ID, itemid);
        }

        return null;
    }

    /// <summary>
    /// Follows the cover sheet pattern for the inventory document: reuse the Inventory slot if
    /// present, otherwise compose from the facility's inventory template and record it. Returns
    /// false and 0 when no inventory template is configured.
    /// </summary>
    public bool GetOrCreateInventory(out long inventoryID)
    {
        ROIFacility facility = ROIFacility.FromID(Session, FacilityID);
        ROIRequestXDCItemList requestDCItems = ROIRequestXDCItem.GetRequestDCItems(Session, ID);
        if (facility.InventoryTemplateID > 0)
        {
            ROIRequestXDCItem xdcItem = requestDCItems.FirstOrDefault((ROIRequestXDCItem d) => d.TemplateType == ROITemplateType.Inventory);
            if (xdcItem == null)
            {
                inventoryID = DocumentCompositionHelper.CreateComposedDocument(Session, this, facility.InventoryTemplateID);
                ROIRequestXDCItem.SetInventory(Session, ID, inventoryID);
            }
            else
            {
                inventoryID = xdcItem.ItemID;
            }

            return true;
        }

        inventoryID = 0L;
        return false;
    }

    /// <summary>
    /// Looks up the current bill statement without creating one. RegenerateSinglePacket uses its
    /// date to decide whether the packet must be rebuilt.
    /// </summary>
    public bool GetInvoice(out long invoiceID)
    {
        invoiceID = 0L;
        ROIRequestXDCItem xdcItem = ROIRequestXDCItem.GetRequestDCItems(Session, ID).FirstOrDefault((ROIRequestXDCItem d) => d.TemplateType == ROITemplateType.BillStatement);
        if (xdcItem != null)
        {
            invoiceID = xdcItem.ItemID;
            return true;
        }

        return false;
    }

    /// <summary>
    /// The data layer decides whether the status transition is allowed. A false return is explained
    /// by reloading the request and testing whether billing was possible.
    /// </summary>
    public void MarkBilled()
    {
        // Billing needs the ManageAttachments privilege, checked before any data access.
        if (!ROIPrivilege.HasPrivilege(Session, ROIPrivilegeType.ManageAttachments))
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_BILL_NO_PERMISSION"));
        }

        RequestDataAccess requestDataAccess = new RequestDataAccess(Session);
        // The prior status is captured before the data call, which can change Status, so the audit
        // records both sides of the transition.
        ROIRequestStatus status = Status;
        if (requestDataAccess.MarkBilled(this))
        {
            new ROIRequestTransactionAudit(Session)
            {
                RequestID = ID,
                PriorStatus = status,
                NewStatus = Status
            }.Save();
            return;
        }

        ROIRequest request = requestDataAccess.GetRequest(ID);
        // The approval requirement comes from the facility when it overrides it, and otherwise
        // from system settings. If the facility is not among the user's authorized facilities,
        // approval counts as not required.
        ROIFacility facility = ROIFacility.GetAuthorizedFacilities(Session).SingleOrDefault((ROIFacility f) => f.ID == request.FacilityID);
        bool requireApproval = false;
        if (facility != null)
        {
            if (facility.OverrideRequireApproval)
            {
                requireApproval = facility.RequireApproval;
            }
            else
            {
                requireApproval = ROISystemSettings.GetROISystemSettings(Session.DataSourceName).RequireApproval;
            }
        }

        // CanMarkBilled, given the resolved approval requirement, tells whether the reloaded
        // status allowed billing. If it did not, the error names that status.
        if (!request.Status.CanMarkBilled(requireApproval))
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_BILL_ERROR_STATUS", request.Status.LocalizeString()));
        }

        // The status allowed billing, yet the update still failed, so no specific reason can be
        // given.
        throw new MedicalRecordsException(Strings.GetString("STR_UNKNOWN_ERROR"));
    }

    public void Cancel(string reason)
    {
        // Cancelling needs EditAndRelease, the same privilege as rejecting and recording payments.
        if (!ROIPrivilege.HasPrivilege(Session, ROIPrivilegeType.EditAndRelease))
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_CANCEL_NO_PERMISSION"));
        }

        // A request that was never saved cannot be cancelled and is reported as not found under
        // its current ID.
        if (IsNew)
        {
            throw new RequestNotFoundException(ID);
        }

        // The in-memory status gives a quick error before any data call. The same rule is checked
        // again on a reloaded copy if the data call fails.
        if (!Status.CanCancel())
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_CANCEL_ERROR_STATUS", Status.LocalizeString()));
        }

        // The packet batch is fetched before the cancel, because it is deleted after the status
        // change succeeds.
        ROIPacketBatch batchForRequest = ROIPacketBatch.GetBatchForRequest(Session, ID);
        RequestDataAccess requestDataAccess = new RequestDataAccess(Session);
        ROIRequestStatus status = Status;
        // The data layer performs the status change and the check; false means nothing was
        // cancelled, and the clean-up below is skipped.
        if (requestDataAccess.CancelRequest(this, reason))
        {
            // Retrieval of outside documents still running is stopped only when that feature is
            // on. StopBatch itself throws when the feature is off.
            if (ROISystemSettings.GetROISystemSettings(Session.DataSourceName).EnableGatherExternalDoc)
            {
                StopBatch();
            }

            if (batchForRequest != null)
            {
                // The packet batch is deleted only after the cancellation succeeded, so a failed
                // cancel leaves the batch in place.
                batchForRequest.Delete();
            }

            new ROIRequestTransactionAudit(Session)
            {
                RequestID = ID,
                PriorStatus = status,
                NewStatus = Status
            }.Save();
            // The cancel audit carries the reason text. It follows the transaction audit.
            new ROIRequestAudit(Session, ID)
            {
                ActionType = ROILogActions.RequestCancelled,
                AdditionalLogInfo = reason
            }.Save();
            return;
        }

        // The request is reloaded because another session may have changed its status since this
        // object was loaded.
        ROIRequest request = requestDataAccess.GetRequest(ID);
        if (!request.Status.CanCancel())
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_CANCEL_ERROR_STATUS", request.Status.LocalizeString()));
        }

        throw new MedicalRecordsException(Strings.GetString("STR_UNKNOWN_ERROR"));
    }

    public void Reject(long reasonID, string reason, long rejectionLetterDocID)
    {
        if (!ROIPrivilege.HasPrivilege(Session, ROIPrivilegeType.EditAndRelease))
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_REJECT_NO_PERMISSION"));
        }

        if (IsNew)
        {
            throw new RequestNotFoundException(ID);
        }

        // Rejection is allowed in the same statuses as cancellation.
        if (!Status.CanCancel())
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_REJECT_ERROR_STATUS", Status.LocalizeString()));
        }

        // As in Cancel, the batch is captured before the status change so it can be deleted after
        // it.
        ROIPacketBatch batchForRequest = ROIPacketBatch.GetBatchForRequest(Session, ID);
        RequestDataAccess requestDataAccess = new RequestDataAccess(Session);
        ROIRequestStatus status = Status;
        // The reason ID and text go to the data layer here, and again to the rejection record and
        // the audit on success.
        if (requestDataAccess.RejectRequest(this, reasonID, reason))
        {
            // The rejection details, including the letter document, are recorded only after the
            // status change has succeeded.
            new ROIRequestRejection(Session, ID)
            {
                RejectReasonID = reasonID,
                RejectReason = reason,
                DocumentID = rejectionLetterDocID
            }.Save();
            if (ROISystemSettings.GetROISystemSettings(Session.DataSourceName).EnableGatherExternalDoc)
            {
                StopBatch();
            }

            if (batchForRequest != null)
            {
                batchForRequest.Delete();
            }

            new ROIRequestTransactionAudit(Session)
            {
                RequestID = ID,
                PriorStatus = status,
                NewStatus = Status
            }.Save();
            new ROIRequestAudit(Session, ID)
            {
                // ExtraInfo1 keeps the reason ID so the audit can be matched to the configured
                // reject reason.
                ActionType = ROILogActions.RequestRejected,
                ExtraInfo1 = reasonID,
                AdditionalLogInfo = reason
            }.Save();
            return;
        }

        ROIRequest request = requestDataAccess.GetRequest(ID);
        if (!request.Status.CanCancel())
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_REJECT_ERROR_STATUS", request.Status.LocalizeString()));
        }

        throw new MedicalRecordsException(Strings.GetString("STR_UNKNOWN_ERROR"));
    }

    public void FinalizeRequest()
    {
        // Finalizing needs ManageAttachments, like billing and assignment to self.
        if (!ROIPrivilege.HasPrivilege(Session, ROIPrivilegeType.ManageAttachments))
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_FINALIZE_NO_PERMISSION"));
        }

        if (IsNew)
        {
            throw new RequestNotFoundException(ID);
        }

        // Finalize is checked against the in-memory status first, and against a reloaded copy if
        // the data call fails.
        if (!Status.CanFinalize())
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_FINALIZE_ERROR_STATUS", Status.LocalizeString()));
        }

        RequestDataAccess requestDataAccess = new RequestDataAccess(Session);
        ROIRequestStatus status = Status;
        if (requestDataAccess.Finalize(this))
        {
            // Status now holds what the data layer set. WorkInProgress builds the packet now,
            // while PendingApproval waits for Approve.
            if (Status == ROIRequestStatus.WorkInProgress)
            {
                // With no pages there is nothing to assemble. MarkPacketCompleted then throws
                // unless external items or external page counts make the request billable.
                if (PageCount > 0)
                {
                    // A packet batch is created and started for the request. Approve takes the
                    // same step when it has documents.
                    ROIPacketBatch packetBatch = new ROIPacketBatch(Session, ID);
                    packetBatch.Initiate();
                }
                else
                {
                    MarkPacketCompleted();
                }
            }
            else if (Status == ROIRequestStatus.PendingApproval)
            {
                // Only requests that went to approval get this extra audit. Both paths then get
                // the transaction audit.
                new ROIRequestAudit(Session, ID)
                {
                    ActionType = ROILogActions.RequestSubmittedForApproval
                }.Save();
            }

            new ROIRequestTransactionAudit(Session)
            {
                RequestID = ID,
                PriorStatus = status,
                NewStatus = Status
            }.Save();
            return;
        }

        ROIRequest request = requestDataAccess.GetRequest(ID);
        if (!request.Status.CanFinalize())
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_FINALIZE_ERROR_STATUS", request.Status.LocalizeString()));
        }

        throw new MedicalRecordsException(Strings.GetString("STR_UNKNOWN_ERROR"));
    }

    public void Approve()
    {
        // Approving needs ApproveAndReturn, the privilege also used to return a request to its
        // submitter.
        if (!ROIPrivilege.HasPrivilege(Session, ROIPrivilegeType.ApproveAndReturn))
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_APPROVAL_NO_PERMISSION"));
        }

        if (IsNew)
        {
            throw new RequestNotFoundException(ID);
        }

        // A request type is required because packet completion reads
        // RequestType.BillingNotRequired.
        if (RequestTypeID == 0)
        {
            throw new MedicalRecordsException("Request Type is required.");
        }

        RequestDataAccess requestDataAccess = new RequestDataAccess(Session);
        ROIRequestStatus status = Status;
        // Approval is refused before any status change if the facility cannot produce a packet: it
        // lacks a packet document type or a packet template, or it is not authorized for the user.
        ROIFacility facility = ROIFacility.GetAuthorizedFacilities(Session).SingleOrDefault((ROIFacility f) => f.ID == FacilityID);
        if (facility == null || facility.PacketDocumentTypeIDResolved == 0L || facility.PacketTemplateID == 0L)
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_PACKET_CONFIGURATION_INVALID"));
        }

        // The data layer changes the status. Packet work starts only after it reports success.
        if (requestDataAccess.Approve(this))
        {
            // Documents must be loaded here. Its getter throws on a request whose items were never
            // populated.
            if (Documents.HasItems())
            {
                ROIPacketBatch packetBatch = new ROIPacketBatch(Session, ID);
                packetBatch.Initiate();
            }
            else
            {
                // With no documents the packet step is skipped, and MarkPacketCompleted decides
                // whether the request is billable and sets its next status.
                MarkPacketCompleted();
            }

            new ROIRequestTransactionAudit(Session)
            {
                RequestID = ID,
                PriorStatus = status,
                NewStatus = Status
            }.Save();
            // The approval audit follows the transaction audit, in the same order as the other
            // status changes.
            new ROIRequestAudit(Session, ID)
            {
                ActionType = ROILogActions.RequestApproved
            }.Save();
            return;
        }

        ROIRequest request = requestDataAccess.GetRequest(ID);
        // The reload explains a failure only when the request is no longer PendingApproval.
        // Otherwise the cause is unknown.
        if (request.Status != ROIRequestStatus.PendingApproval)
        {
            throw new MedicalRecordsException(Strings.GetString("ROI_REQUEST_APPROVE_ERROR_STATUS", request.Status.LocalizeString()));
        }

        throw new MedicalRecordsException(Strings.GetString("STR_UNKNOWN_ERROR"));
    }

    /// <summary>
    /// Points the request's billing-statement slot at the given document, updating the existing
    /// slot or creating one. An ID of 0 or less changes nothing and returns null.
    /// </summary>
    public static ROIRequestXDCItem CreateUpdateBillingStatement(Session session, long requestID, long billingStatementID)
    {
        ROIRequestXDCItem result = null;
        // The privilege is checked even when the ID is 0 or less and nothing would change.
        if (!ROIPrivilege.HasPrivilege(session, ROIPrivilegeType.ManageAttachments))
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_BILL_NO_PERMISSION"));
        }

        if (billingStatementID > 0)
        {
            result = ROIRequestXDCItem.GetRequestDCItems(session, requestID).FirstOrDefault((ROIRequestXDCItem i) => i.TemplateType == ROITemplateType.BillStatement);
            if (result != null)
            {
                // An existing slot is pointed at the new document in place, so the request keeps
                // one billing statement slot.
                result.UpdateDocument(billingStatementID);
            }
            else
            {
                result = ROIRequestXDCItem.SetBillingStatement(session, requestID, billingStatementID);
            }
        }

        return result;
    }

    /// <summary>
    /// The prior status is recorded as PendingApproval without reading it, because the data call
    /// succeeds only from that status, as the failure branch checks.
    /// </summary>
    internal static void ReturnToSubmitter(Session session, long id, string comments)
    {
        if (!ROIPrivilege.HasPrivilege(session, ROIPrivilegeType.ApproveAndReturn))
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_RETURN_TO_SUBMITTER_NO_PERMISSION"));
        }

        RequestDataAccess requestDataAccess = new RequestDataAccess(session);
        if (requestDataAccess.ReturnToSubmitter(id, comments))
        {
            new ROIRequestTransactionAudit(session)
            {
                RequestID = id,
                PriorStatus = ROIRequestStatus.PendingApproval,
                NewStatus = ROIRequestStatus.ReturnedToSubmitter
            }.Save();
            new ROIRequestAudit(session, id)
            {
                ActionType = ROILogActions.RequestReturnedToInitiatedStatus
            }.Save();
            return;
        }

        ROIRequest request = requestDataAccess.GetRequest(id);
        // A reloaded request that reports IsNew is treated as not found, and is reported before
        // any status reason.
        if (request.IsNew)
        {
            throw new RequestNotFoundException(id);
        }

        if (request.Status != ROIRequestStatus.PendingApproval)
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_RETURN_TO_SUBMITTER_ERROR_STATUS ", request.Status.LocalizeString()));
        }

        throw new MedicalRecordsException(Strings.GetString("STR_UNKNOWN_ERROR"));
    }

    /// <summary>
    /// Yields each distinct positive document type among the loaded items once. Items that were not
    /// loaded yield nothing instead of throwing.
    /// </summary>
    internal IEnumerable<DocumentType> GetDocumentTypes(Session session)
    {
        if (_requestItems == null)
        {
            yield break;
        }

        foreach (IGrouping<long, RequestItem> item in from item in _requestItems
                 group item by item.DocumentTypeID)
        {
            // Items without a document type, with key 0 or less, are skipped.
            if (item.Key > 0)
            {
                yield return DocumentType.FromID(session, item.Key);
            }
        }
    }

    /// <summary>
    /// Restore moves a Deleted request back to Initiated.
    /// </summary>
    internal static void Restore(Session session, long id)
    {
        RequestDataAccess requestDataAccess = new RequestDataAccess(session);
        if (requestDataAccess.Restore(id))
        {
            new ROIRequestTransactionAudit(session)
            {
                RequestID = id,
                PriorStatus = ROIRequestStatus.Deleted,
                NewStatus = ROIRequestStatus.Initiated
            }.Save();
            return;
        }

        // After a failed restore the reload is used to report a missing request or one that is not
        // Deleted.
        ROIRequest request = requestDataAccess.GetRequest(id);
        if (request.IsNew)
        {
            throw new RequestNotFoundException(id);
        }

        if (request.Status != ROIRequestStatus.Deleted)
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_RESTORE_ERROR_STATUS", request.Status.LocalizeString()));
        }
    }

    /// <summary>
    /// Placing a hold checks the status before and after the data call, as the other transitions
    /// do.
    /// </summary>
    internal void PlaceHold()
    {
        if (!Status.CanPlaceHold())
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_PLACE_HOLD_ERROR_STATUS", Status.LocalizeString()));
        }

        RequestDataAccess requestDataAccess = new RequestDataAccess(Session);
        ROIRequestStatus status = Status;
        // Status after the call is recorded as the new status in the transition audit.
        if (requestDataAccess.PlaceHold(this))
        {
            new ROIRequestTransactionAudit(Session)
            {
                RequestID = ID,
                PriorStatus = status,
                NewStatus = Status
            }.Save();
            return;
        }

        ROIRequest request = requestDataAccess.GetRequest(ID);
        if (!request.Status.CanPlaceHold())
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_PLACE_HOLD_ERROR_STATUS", request.Status.LocalizeString()));
        }

        throw new MedicalRecordsException(Strings.GetString("STR_UNKNOWN_ERROR"));
    }

    /// <summary>
    /// Ends the current hold. When the facility pushes due dates for holds, the due date moves out
    /// by the days of this hold only, measured before the data layer closes the hold.
    /// </summary>
    internal void RemoveHold()
    {
        RequestDataAccess requestDataAccess = new RequestDataAccess(Session);
        ROIRequestStatus status = Status;
        // originalDueDate keeps the date from before the push for the audit. newDueDate starts
        // equal to it, so when nothing is pushed the data call writes back the unchanged due date.
        DateTime originalDueDate = DueDate;
        DateTime newDueDate = DueDate;
        ROIRequestAudit dueDateAudit = null;
        ROIFacility facility = ROIFacility.FromID(Session, FacilityID);
        // An unset due date is left alone: there is nothing to push.
        if (!DueDate.IsBelviZaNull() && facility.OnHoldPushesDueDateResolved)
        {
            // The push covers only the hold being lifted. Earlier holds were added when the due
            // date was computed or when they were removed.
            long daysOnHoldForCurrentHold = GetDaysOnHoldForCurrentHold();
            if (daysOnHoldForCurrentHold > 0)
            {
                Meldanix.Core.BusinessCalendars.BusinessCalendar calendar;
                if (UseBusinessCalendar(out calendar))
                {
                    // With a business calendar the due date moves by business days; otherwise it
                    // moves by calendar days. Example: a Thursday due date plus 3 hold days gives
                    // Sunday without a calendar.
                    newDueDate = calendar.DateAfterBusinessDays(DueDate, daysOnHoldForCurrentHold);
                }
                else
                {
                    newDueDate = DueDate.AddDays(daysOnHoldForCurrentHold);
                }

                // The due-date audit is built now but saved only after RemoveHold succeeds, so a
                // failed removal leaves no misleading log entry. ExtraInfo1 and ExtraInfo2 hold
                // the old and new dates as epoch values.
                dueDateAudit = new ROIRequestAudit(Session, ID)
                {
                    ActionType = ROILogActions.DueDateModifiedOnHold,
                    ExtraInfo1 = BelviZaEmptyTime.ToEpochTime(originalDueDate),
                    ExtraInfo2 = BelviZaEmptyTime.ToEpochTime(newDueDate),
                    AdditionalLogInfo = daysOnHoldForCurrentHold.ToString("n0"),
                    AdditionalLogInfo2 = calendar?.Name
                };
            }
        }

        // The new due date is written in the same data call that lifts the hold.
        if (requestDataAccess.RemoveHold(this, newDueDate))
        {
            // The due-date audit exists only if the date was pushed, and is written only now that
            // the hold is removed.
            dueDateAudit?.Save();
            new ROIRequestTransactionAudit(Session)
            {
                RequestID = ID,
                PriorStatus = status,
                NewStatus = Status
            }.Save();
            return;
        }

        ROIRequest request = requestDataAccess.GetRequest(ID);
        // A failure with the request still OnHold has no known cause and ends in the unknown
        // error.
        if (request.Status != ROIRequestStatus.OnHold)
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_REMOVE_HOLD_ERROR_STATUS", request.Status.LocalizeString()));
        }

        throw new MedicalRecordsException(Strings.GetString("STR_UNKNOWN_ERROR"));
    }

    /// <summary>
    /// Payments covering the remaining total switch to the full-payment path. Example: total 100,
    /// already paid 60, paying 40 gives full; paying 30 gives partial. paidInFull forces the full
    /// path regardless of the amount.
    /// </summary>
    internal void MarkPaymentReceived(ROIPaymentType paymentType, string paymentDesc, decimal amountPaid, bool paidInFull = false)
    {
        if (paidInFull || (AmountPaid + amountPaid) >= TotalCost)
        {
            markFullPaymentReceived(paymentType, paymentDesc, amountPaid);
            return;
        }

        markPartialPaymentReceived(paymentType, paymentDesc, amountPaid);
    }

    private void markFullPaymentReceived(ROIPaymentType paymentType, string paymentDesc, decimal amountPaid)
    {
        // Full and partial payments both need EditAndRelease, checked in each private path.
        if (!ROIPrivilege.HasPrivilege(Session, ROIPrivilegeType.EditAndRelease))
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_MARK_PAYMENT_RECEIVED_NO_PERMISSION"));
        }

        // Status is read before the data call so the transaction audit can show the change from
        // Released.
        ROIRequestStatus status = Status;
        RequestDataAccess requestDataAccess = new RequestDataAccess(Session);
        if (requestDataAccess.MarkFullPaymentReceived(this, paymentType, paymentDesc, amountPaid))
        {
            new ROIRequestTransactionAudit(Session)
            {
                RequestID = ID,
                PriorStatus = status,
                NewStatus = Status
            }.Save();
            // A packet that was already completely sent can finish immediately once payment is
            // full. Otherwise completion waits for sending.
            if (SendStatus == RequestSendStatus.CompleteSent)
            {
                markCompleted();
            }

            // The payment audit follows any completion. The amount is formatted as currency in the
            // current culture, with the localized payment type and description alongside.
            new ROIRequestAudit(Session, ID)
            {
                ActionType = ROILogActions.FullPayment,
                ExtraInfo1 = (int)paymentType,
                AdditionalLogInfo = amountPaid.ToString("C"),
                AdditionalLogInfo2 = $"{paymentType.LocalizeString()} {paymentDesc}"
            }.Save();
            return;
        }

        ROIRequest request = requestDataAccess.GetRequest(ID);
        if (request.IsNew)
        {
            throw new RequestNotFoundException(ID);
        }

        // Payments are accepted only from Released, so any other reloaded status is reported with
        // its name.
        if (request.Status != ROIRequestStatus.Released)
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_PAYMENT_RECEIVED_ERROR_STATUS", request.Status.LocalizeString()));
        }

        throw new MedicalRecordsException(Strings.GetString("STR_UNKNOWN_ERROR"));
    }

    private void markPartialPaymentReceived(ROIPaymentType paymentType, string paymentDesc, decimal amountPaid)
    {
        if (!ROIPrivilege.HasPrivilege(Session, ROIPrivilegeType.EditAndRelease))
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_MARK_PAYMENT_RECEIVED_NO_PERMISSION"));
        }

        // Status is read but not kept. No status-transition audit is written for partial payments.
        _ = Status;
        RequestDataAccess requestDataAccess = new RequestDataAccess(Session);
        // A partial payment writes only a PartialPayment audit, with no transaction audit.
        if (requestDataAccess.MarkPartialPaymentReceived(this, paymentType, paymentDesc, amountPaid))
        {
            new ROIRequestAudit(Session, ID)
            {
                ActionType = ROILogActions.PartialPayment,
                ExtraInfo1 = (int)paymentType,
                AdditionalLogInfo = amountPaid.ToString("C"),
                AdditionalLogInfo2 = $"{paymentType.LocalizeString()} {paymentDesc}"
            }.Save();
            return;
        }

        ROIRequest request = requestDataAccess.GetRequest(ID);
        if (request.IsNew)
        {
            throw new RequestNotFoundException(ID);
        }

        // As with full payments, the reload explains a failure only when the request is not
        // Released.
        if (request.Status != ROIRequestStatus.Released)
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_PAYMENT_RECEIVED_ERROR_STATUS", request.Status.LocalizeString()));
        }

        throw new MedicalRecordsException(Strings.GetString("STR_UNKNOWN_ERROR"));
    }

    /// <summary>
    /// Loads a request with its items, patient titles and external items. By default, security on
    /// chart documents is overridden so that items the user cannot normally see still load.
    /// </summary>
    internal static ROIRequest GetRequest(Session session, long id, bool overrideDocSecurity = true)
    {
        Guard.VerifyArgumentNotNull(session, "session");
        RequestDataAccess requestDataAccess = new RequestDataAccess(session);
        // The data layer loads the row only. Items, patient titles and external items are loaded
        // by the calls that follow.
        ROIRequest request = requestDataAccess.GetRequest(id);
        request._overrideDocSecurity = overrideDocSecurity;
        request.Documents = RequestItem.GetRequestItemsForRequest(session, id);
        // Patient titles are generated for the loaded items before any type fallback or security
        // override.
        request.Documents.GeneratePatientTitles(session);
        request.ExternalItems = ExternalItem.GetExternalItemsForRequest(session, id);
        // Requests saved without document types fall back to the distinct types of their
        // non-manual items, so the set of gathered types can be rebuilt.
        if (!request.DocTypeIDs.HasItems())
        {
            if (request.Documents.Where((RequestItem d) => !d.ManuallyEntered).HasItems())
            {
                // The types are added in the order they first appear among the non-manual items.
                request.Documents.Where((RequestItem d) => !d.ManuallyEntered).Select((RequestItem doc) => doc.DocumentTypeID).Distinct().Action(delegate (long docTypeId)
                {
                    request.DocTypeIDs.Add(new Value(docTypeId));
                });
            }
        }

        if (request._overrideDocSecurity)
        {
            // The override is applied after the item list is complete, so every loaded chart
            // document gets it.
            request.Documents.OverrideDocumentSecurityForChartDocuments(session);
        }

        return request;
    }

    /// <summary>
    /// Assignment is tried per ID. Lock failures are reported with their message, and IDs that are
    /// simply not assigned are reloaded afterwards so each gets a specific reason.
    /// </summary>
    internal static IList<AssignRequestFailureReason> AssignRequestsToSelf(Session session, IEnumerable<long> ids)
    {
        if (!ROIPrivilege.HasPrivilege(session, ROIPrivilegeType.ManageAttachments))
        {
            throw new MedicalRecordsException("User does not have the right to assign requests");
        }

        List<AssignRequestFailureReason> list = new List<AssignRequestFailureReason>();
        RequestDataAccess requestDataAccess = new RequestDataAccess(session);
        List<long> unassignedIDs = new List<long>();
        foreach (long id in ids)
        {
            try
            {
                // Requests that are simply not assigned are collected for the reload below. Each
                // success gets its own assignment audit.
                if (requestDataAccess.AssignRequestToSelf(id))
                {
                    new ROIRequestAudit(session, id)
                    {
                        ActionType = ROILogActions.RequestAssigned
                    }.Save();
                }
                else
                {
                    unassignedIDs.Add(id);
                }
            }
            catch (RequestLockedException ex)
            {
                // A locked request is reported with the lock exception's message and is not
                // reloaded.
                list.Add(new AssignRequestFailureReason(id, ex.Message));
            }
        }

        if (unassignedIDs.HasItems())
        {
            // Facilities are those authorized for the caller, since the caller is the one being
            // assigned.
            IEnumerable<long> facilitiesID = ROIFacility.GetAuthorizedFacilities(session).Convert((ROIFacility f) => f.ID);
            // The requests that were not assigned are reloaded in one call, so the reasons reflect
            // their stored state.
            foreach (ROIRequest request in requestDataAccess.GetRequests(unassignedIDs))
            {
                // Already assigned to the caller, so this counts as success rather than failure.
                if (request.WorkUserID == session.User.ID)
                {
                    continue;
                }

                if (request.WorkUserID > 0)
                {
                    // Another worker already holds the request, and the reason names that worker.
                    UserInfo userInfo = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(request.WorkUserID);
                    list.Add(new AssignRequestFailureReason(request.ID, Strings.GetString("STR_RC_ASSIGN_FAILURE_ALREADY_ASSIGNED", userInfo.DisplayName)));
                }
                else if (!request.Status.CanAssign())
                {
                    list.Add(new AssignRequestFailureReason(request.ID, Strings.GetString("STR_RC_ASSIGN_FAILURE_READONLY", request.Status.LocalizeString())));
                }
                else if (!facilitiesID.Contains(request.FacilityID))
                {
                    list.Add(new AssignRequestFailureReason(request.ID, Strings.GetString("STR_RC_ROI_ASSIGN_FAILURE_RESTRICTED_FACILITY")));
                }
                else
                {
                    // None of the known reasons apply, so an unknown failure is reported.
                    list.Add(new AssignRequestFailureReason(request.ID, Strings.GetString("STR_RC_UNKNOWN")));
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Reassigns to another user. That user, not the caller, must hold the attachment privilege and
    /// facility access.
    /// </summary>
    internal static IList<AssignRequestFailureReason> AssignRequests(Session session, IEnumerable<long> ids, long reAssignUserID)
    {
        if (!ROIPrivilege.HasPrivilege(session, ROIPrivilegeType.AssignRequests))
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_ASSIGN_REQUEST_NO_PERMISSION"));
        }

        // The target user must hold ManageAttachments; the caller needs only AssignRequests.
        if (!ROIPrivilege.HasPrivilege(session, reAssignUserID, ROIPrivilegeType.ManageAttachments))
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_ASSIGN_REQUEST_ATTACHEMENTS_NO_PERMISSION"));
        }

        List<AssignRequestFailureReason> list = new List<AssignRequestFailureReason>();
        // Facility access is checked against the target user's authorized facilities, once for the
        // whole batch.
        IEnumerable<long> facilityIDs = ROIFacility.GetAuthorizedFacilities(session, reAssignUserID).Convert((ROIFacility f) => f.ID);
        RequestDataAccess requestDataAccess = new RequestDataAccess(session);
        ROIRequestList requests = requestDataAccess.GetRequests(ids);
        ROIRequestList failedRequests = new ROIRequestList();
        foreach (ROIRequest item in requests)
        {
            // A facility the target user cannot access is rejected before any data call, and the
            // message names the target user.
            if (!facilityIDs.Contains(item.FacilityID))
            {
                UserInfo userInfo = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(reAssignUserID);
                list.Add(new AssignRequestFailureReason(item.ID, Strings.GetString("STR_RC_CHANGE_USER_FOR_REQUEST_FAILED_FACILITY", userInfo.DisplayName)));
                continue;
            }

            try
            {
                if (requestDataAccess.AssignRequest(item.ID, reAssignUserID))
                {
                    new ROIRequestAudit(session, item.ID)
                    {
                        ActionType = ROILogActions.RequestReAssigned,
                        ExtraInfo1 = reAssignUserID
                    }.Save();
                }
                else
                {
                    // Requests the data layer refused are collected and explained after the loop.
                    failedRequests.Add(item);
                }
            }
            catch (RequestLockedException ex)
            {
                list.Add(new AssignRequestFailureReason(item.ID, ex.Message));
            }
        }

        // Failed requests are reloaded so the reasons reflect their current state. A request
        // already held by the target user is not a failure.
        foreach (ROIRequest request in requestDataAccess.GetRequests(failedRequests.Convert((ROIRequest r) => r.ID).ToList()))
        {
            if (request.WorkUserID == reAssignUserID)
            {
                continue;
            }

            // A request whose status forbids assignment is reported with that status. Any other
            // refusal is unknown.
            if (!request.Status.CanAssign())
            {
                list.Add(new AssignRequestFailureReason(request.ID, Strings.GetString("STR_RC_ASSIGN_FAILURE_READONLY", request.Status.LocalizeString())));
            }
            else
            {
                list.Add(new AssignRequestFailureReason(request.ID, Strings.GetString("STR_RC_UNKNOWN")));
            }
        }

        return list;
    }

    /// <summary>
    /// Removes the caller from the listed requests. Failures are explained per request after the
    /// loop, as in AssignRequestsToSelf.
    /// </summary>
    internal static IList<AssignRequestFailureReason> UnassignRequestsFromSelf(Session session, IEnumerable<long> ids)
    {
        if (!ROIPrivilege.HasPrivilege(session, ROIPrivilegeType.ManageAttachments))
        {
            throw new MedicalRecordsException("User does not have the right to unassign requests");
        }

        List<AssignRequestFailureReason> list = new List<AssignRequestFailureReason>();
        RequestDataAccess requestDataAccess = new RequestDataAccess(session);
        List<long> failedIDs = new List<long>();
        foreach (long id in ids)
        {
            try
            {
                // Each request that is unassigned gets its own audit.
                if (requestDataAccess.UnassignRequestFromSelf(id))
                {
                    new ROIRequestAudit(session, id)
                    {
                        ActionType = ROILogActions.RequestUnassigned
                    }.Save();
                }
                else
                {
                    failedIDs.Add(id);
                }
            }
            catch (RequestLockedException ex)
            {
                list.Add(new AssignRequestFailureReason(id, ex.Message));
            }
        }

        // A request that is already unassigned counts as success.
        foreach (ROIRequest request in requestDataAccess.GetRequests(failedIDs))
        {
            if (request.WorkUserID == 0L)
            {
                continue;
            }

            // A request held by someone else is reported as already assigned, naming the holder.
            if (request.WorkUserID != session.User.ID)
            {
                UserInfo userInfo = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(request.WorkUserID);
                list.Add(new AssignRequestFailureReason(request.ID, Strings.GetString("STR_RC_ASSIGN_FAILURE_ALREADY_ASSIGNED", userInfo.DisplayName)));
            }
            else if (!request.Status.CanAssign())
            {
                list.Add(new AssignRequestFailureReason(request.ID, Strings.GetString("STR_RC_ASSIGN_FAILURE_READONLY", request.Status.LocalizeString())));
            }
            else
            {
                list.Add(new AssignRequestFailureReason(request.ID, Strings.GetString("STR_RC_UNKNOWN")));
            }
        }

        return list;
    }

    internal static IList<AssignRequestFailureReason> UnassignRequests(Session session, IEnumerable<long> ids)
    {
        // Unassigning other users' requests needs AssignRequests rather than ManageAttachments.
        if (!ROIPrivilege.HasPrivilege(session, ROIPrivilegeType.AssignRequests))
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_UNASSIGN_REQUEST_NO_PERMISSION"));
        }

        List<AssignRequestFailureReason> list = new List<AssignRequestFailureReason>();
        RequestDataAccess requestDataAccess = new RequestDataAccess(session);
        ROIRequestList requests = requestDataAccess.GetRequests(ids);
        ROIRequestList failedRequests = new ROIRequestList();
        foreach (ROIRequest item in requests)
        {
            try
            {
                // The requests were loaded before this loop, so the audit below records the worker
                // held before unassignment.
                if (requestDataAccess.UnassignRequest(item.ID))
                {
                    new ROIRequestAudit(session, item.ID)
                    {
                        ActionType = ROILogActions.RequestUnassignedFromUser,
                        ExtraInfo1 = item.WorkUserID
                    }.Save();
                }
                else
                {
                    failedRequests.Add(item);
                }
            }
            catch (RequestLockedException ex)
            {
                list.Add(new AssignRequestFailureReason(item.ID, ex.Message));
            }
        }

        // Requests already unassigned (worker 0) are dropped silently.
        foreach (ROIRequest request in requestDataAccess.GetRequests(failedRequests.Convert((ROIRequest r) => r.ID).ToList()))
        {
            if (request.WorkUserID != 0L)
            {
                if (!request.Status.CanAssign())
                {
                    list.Add(new AssignRequestFailureReason(request.ID, Strings.GetString("STR_RC_ASSIGN_FAILURE_READONLY", request.Status.LocalizeString())));
                }
                else
                {
                    list.Add(new AssignRequestFailureReason(request.ID, Strings.GetString("STR_RC_UNKNOWN")));
                }
            }
        }

        return list;
    }

    public void AssignToSelf()
    {
        if (!ROIPrivilege.HasPrivilege(Session, ROIPrivilegeType.ManageAttachments))
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_ASSIGN_REQUEST_ATTACHEMENTS_NO_PERMISSION"));
        }

        if (IsNew)
        {
            throw new RequestNotFoundException(ID);
        }

        // A status that forbids assignment is rejected before the facility check and the data
        // call.
        if (!Status.CanAssign())
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ASSIGN_FAILURE_READONLY", Status.LocalizeString()));
        }

        // The caller's info is looked up ahead of time for the facility error message.
        UserInfo userInfo = CachedUserInfoProvider.GetCachedUserInfo(Session.DataSourceName).Find(Session.User.ID);
        // A request without a facility, 0, skips the facility check.
        if (FacilityID > 0 && !ROIFacility.HasAccessToFacility(Session, FacilityID))
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_CHANGE_USER_FOR_REQUEST_FAILED_FACILITY", userInfo.DisplayName));
        }

        var requestDataAccess = new RequestDataAccess(Session);
        if (requestDataAccess.AssignRequestToSelf(ID))
        {
            // The in-memory worker is updated only on success, so the object matches the stored
            // row.
            WorkUserID = Session.User.ID;
            new ROIRequestAudit(Session, ID)
            {
                ActionType = ROILogActions.RequestAssigned
            }.Save();
            return;
        }

        ROIRequest request = requestDataAccess.GetRequest(ID);
        // When the reload shows the caller already holds the request, the method returns without
        // error.
        if (request.WorkUserID != Session.User.ID)
        {
            if (request.WorkUserID > 0)
            {
                // Another worker holds the request, and the error names that worker.
                UserInfo assignedUserInfo = CachedUserInfoProvider.GetCachedUserInfo(Session.DataSourceName).Find(request.WorkUserID);
                throw new MedicalRecordsException(Strings.GetString("STR_RC_ASSIGN_FAILURE_ALREADY_ASSIGNED", assignedUserInfo.DisplayName));
            }

            if (!request.Status.CanAssign())
            {
                throw new MedicalRecordsException(Strings.GetString("STR_RC_ASSIGN_FAILURE_READONLY", request.Status.LocalizeString()));
            }

            throw new MedicalRecordsException(Strings.GetString("STR_UNKNOWN_ERROR"));
        }
    }

    public void UnAssign()
    {
        if (!ROIPrivilege.HasPrivilege(Session, ROIPrivilegeType.AssignRequests))
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_ASSIGN_REQUEST_NO_PERMISSION"));
        }

        if (IsNew)
        {
            throw new RequestNotFoundException(ID);
        }

        RequestDataAccess requestDataAccess = new RequestDataAccess(Session);
        if (requestDataAccess.UnassignRequest(ID))
        {
            new ROIRequestAudit(Session, ID)
            {
                // ExtraInfo1 records the worker held by this in-memory object, which is the user
                // being removed.
                ActionType = ROILogActions.RequestUnassignedFromUser,
                ExtraInfo1 = WorkUserID
            }.Save();
            return;
        }

        ROIRequest request = requestDataAccess.GetRequest(ID);
        // Unassigning a request that already has no worker counts as success.
        if (request.WorkUserID != 0L && !request.Status.CanAssign())
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ASSIGN_FAILURE_READONLY", request.Status.LocalizeString()));
        }

        // A failure on a request that still has a worker, while its status allows assignment, has
        // no known cause.
        if (request.WorkUserID != 0L)
        {
            throw new MedicalRecordsException(Strings.GetString("STR_UNKNOWN_ERROR"));
        }
    }

    public void UnAssignFromSelf()
    {
        if (!ROIPrivilege.HasPrivilege(Session, ROIPrivilegeType.ManageAttachments))
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_ASSIGN_REQUEST_ATTACHEMENTS_NO_PERMISSION"));
        }

        if (IsNew)
        {
            throw new RequestNotFoundException(ID);
        }

        RequestDataAccess requestDataAccess = new RequestDataAccess(Session);
        // Only the caller's own assignment can be removed through this path.
        if (requestDataAccess.UnassignRequestFromSelf(ID))
        {
            new ROIRequestAudit(Session, ID)
            {
                ActionType = ROILogActions.RequestUnassigned
            }.Save();
            return;
        }

        ROIRequest request = requestDataAccess.GetRequest(ID);
        // A request that is already unassigned counts as success, so the method returns without
        // error.
        if (request.WorkUserID != 0L)
        {
            if (request.WorkUserID != Session.User.ID)
            {
                UserInfo userInfo = CachedUserInfoProvider.GetCachedUserInfo(Session.DataSourceName).Find(request.WorkUserID);
                throw new MedicalRecordsException(Strings.GetString("STR_RC_ASSIGN_FAILURE_ALREADY_ASSIGNED", userInfo.DisplayName));
            }

            if (!request.Status.CanAssign())
            {
                throw new MedicalRecordsException(Strings.GetString("STR_RC_ASSIGN_FAILURE_READONLY", request.Status.LocalizeString()));
            }

            throw new MedicalRecordsException(Strings.GetString("STR_UNKNOWN_ERROR"));
        }
    }

    /// <summary>
    /// Creates a ReportCapture batch for each missing group of outside documents. isBatchRequired
    /// is true whenever something was missing, even if creation then failed.
    /// </summary>
    public void StartBatch(out bool isBatchRequired)
    {
        // The out value is cleared first, so it is false whenever a check throws or nothing is
        // missing.
        isBatchRequired = false;
        if (!ROIPrivilege.HasPrivilege(Session, ROIPrivilegeType.ManageAttachments))
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_BATCHCREATE_WITHATTACHEMENT_NO_PERMISSION"));
        }

        // Gathering outside documents must be enabled in system settings before any batch can be
        // created.
        if (!ROISystemSettings.GetROISystemSettings(Session.DataSourceName).EnableGatherExternalDoc)
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_RC_NOT_LICENSED_GATHEREXTERNALDOC_NOTCONFIGURED"));
        }

        if (IsNew)
        {
            throw new RequestNotFoundException(ID);
        }

        // ChartIDs and DocTypeIDs must be populated. The helper throws when none of the types map
        // to an outside source, and that exception reaches the caller.
        List<ReportCaptureBatchRequest> reportCaptureMissingBatchDefs = getReportCaptureMissingBatchDefs(Session, ID, ChartIDs.Convert((Value p) => p.ID).ToList(), DocTypeIDs.Convert((Value p) => p.ID).ToList());
        if (!reportCaptureMissingBatchDefs.HasItems())
        {
            return;
        }

        isBatchRequired = true;
        List<long> createdBatchIDs = new List<long>();
        bool failed = false;
        // Each batch is tried independently. One failure does not stop the others, but the method
        // still throws at the end.
        foreach (ReportCaptureBatchRequest batchDef in reportCaptureMissingBatchDefs)
        {
            try
            {
                ReportCaptureBatchResult reportCaptureBatchResult = ReportCaptureAPI.CreateBatch(Session, batchDef, true);
                if (reportCaptureBatchResult.Result != ReportCaptureResult.SUCCESS)
                {
                    failed = true;
                    continue;
                }

                // The link row is written only for a batch that succeeded, so failed batches leave
                // no trace on the request.
                new ROIRequestXBatch(Session)
                {
                    BatchID = reportCaptureBatchResult.BatchID,
                    RequestID = ID,
                    BatchType = ROIBatchType.GatherExternalMedicalRecord
                }.Insert();
                createdBatchIDs.Add(reportCaptureBatchResult.BatchID);
                // ExtraInfo1 records the new batch ID in the creation audit.
                new ROIRequestAudit(Session, ID)
                {
                    ActionType = ROILogActions.BatchCreated,
                    ExtraInfo1 = reportCaptureBatchResult.BatchID
                }.Save();
            }
            catch (ReportCaptureException)
            {
                failed = true;
            }
        }

        if (createdBatchIDs.HasItems())
        {
            // Older batches for this request, with IDs below the first one just created, are
            // marked inactive, so only the new set counts as current.
            ROIRequestXBatch.MarkBatchesInActive(Session, ID, createdBatchIDs.Min() - 1);
        }

        if (failed)
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_BATCHCREATE_FAILED"));
        }
    }

    /// <summary>
    /// Cancelled or deleted requests may be stopped without the attachment privilege, because
    /// cancel and reject call this on the user's behalf.
    /// </summary>
    public void StopBatch()
    {
        // Other statuses need ManageAttachments.
        if (Status != ROIRequestStatus.Cancelled && Status != ROIRequestStatus.Deleted && !ROIPrivilege.HasPrivilege(Session, ROIPrivilegeType.ManageAttachments))
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_BATCHCREATE_WITHATTACHEMENT_NO_PERMISSION"));
        }

        if (!ROISystemSettings.GetROISystemSettings(Session.DataSourceName).EnableGatherExternalDoc)
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_RC_NOT_LICENSED_GATHEREXTERNALDOC_NOTCONFIGURED"));
        }

        // Only batches that the link table lists as stoppable for this request are touched.
        List<long> batchIDs = ROIRequestXBatch.GetRequestBatchesForStop(Session, ID).Convert((ROIRequestXBatch p) => p.BatchID).ToList();
        // Batches are cancelled first and then released one by one. The link row is stopped and
        // audited only when the batch is no longer InProgress.
        ReportCaptureAPI.CancelBatches(Session, batchIDs, $"User ({Session.User.ID}) stopped the retrieval process");
        foreach (long batchID in batchIDs)
        {
            ReportCaptureAPI.ReleaseBatch(Session, batchID);
            ROIRequestXBatchDataAccess batchDataAccess = new ROIRequestXBatchDataAccess(Session);
            // The batch status is read again after release. Batches still InProgress keep their
            // link row active and get no stop audit.
            if (batchDataAccess.GetBatch(batchID).BatchStatus != ROIBatchStatus.InProgress)
            {
                batchDataAccess.StopBatch(batchID, ID);
                new ROIRequestAudit(Session, ID)
                {
                    ActionType = ROILogActions.BatchStopped,
                    ExtraInfo1 = batchID
                }.Save();
            }
        }
    }

    /// <summary>
    /// Lists the document types that still need gathering. If none of the requested types map to an
    /// outside source, the exception is swallowed and an empty list is returned.
    /// </summary>
    internal static DocumentTypeList GetMissingDocumentTypes(Session session, long requestID, List<long> chartIDs, List<long> docTypeIDs)
    {
        DocumentTypeList documentTypeList = new DocumentTypeList();
        if (ROISystemSettings.GetROISystemSettings(session.DataSourceName).EnableGatherExternalDoc)
        {
            try
            {
                foreach (ReportCaptureBatchRequest item in getReportCaptureMissingBatchDefs(session, requestID, chartIDs, docTypeIDs))
                {
                    // Each batch definition's document types are resolved by the data source name.
                    foreach (long docTypeID in item.DocTypeIDs)
                    {
                        documentTypeList.Add(DocumentType.FromID(session.DataSourceName, docTypeID));
                    }
                }
            }
            catch (MedicalRecordsException)
            {
            }
        }

        return documentTypeList;
    }

    internal DocumentTypeList GetPendingExternalDocumentTypes()
    {
        DocumentTypeList documentTypeList = new DocumentTypeList();
        if (ROISystemSettings.GetROISystemSettings(Session.DataSourceName).EnableGatherExternalDoc)
        {
            // Types still missing from any completed batch come first.
            documentTypeList.AddRange(GetMissingDocumentTypes(Session, ID, ChartIDs.Convert((Value c) => c.ID).ToList(), DocTypeIDs.Convert((Value d) => d.ID).ToList()));
            foreach (ROIRequestXBatch item in ROIRequestXBatch.GetRequestBatchesForStop(Session, ID))
            {
                foreach (long docTypeID in ReportCaptureAPI.GetRequestedDocTypes(Session, item.BatchID))
                {
                    // Types requested by batches that can still be stopped are added only if not
                    // already listed.
                    if (!documentTypeList.ContainsID(docTypeID))
                    {
                        documentTypeList.Add(DocumentType.FromID(Session.DataSourceName, docTypeID));
                    }
                }
            }
        }

        return documentTypeList;
    }

    /// <summary>
    /// Builds one batch request covering all charts and the externally mapped types. ReportCapture
    /// then drops what completed batches already cover. This throws when no requested type is
    /// external.
    /// </summary>
    private static List<ReportCaptureBatchRequest> getReportCaptureMissingBatchDefs(Session session, long requestID, List<long> chartIDs, List<long> docTypeIDs)
    {
        List<ReportCaptureBatchRequest> list = new List<ReportCaptureBatchRequest>();
        // Only types mapped to an outside source are kept. An empty result throws below instead of
        // returning an empty list.
        List<long> externalDocTypeIDs = ReportCaptureAPI.FilterDocTypes(session, docTypeIDs);
        if (externalDocTypeIDs.HasItems())
        {
            List<ReportCapturePatient> rcPatientList = new List<ReportCapturePatient>();
            // Each chart ID is loaded to build the patient list. With no chart IDs no batch
            // request is built, and the method returns an empty list.
            chartIDs.Action(delegate (long id)
            {
                Chart chart = Chart.FromId(session, id);
                ReportCapturePatient item = new ReportCapturePatient(session, chart.ID);
                rcPatientList.Add(item);
            });
            if (rcPatientList.HasItems())
            {
                ReportCaptureBatchRequest reportCaptureBatchRequest = new ReportCaptureBatchRequest();
                reportCaptureBatchRequest.SourceName = ReportCaptureSource.MedicalRecordsRequest;
                // The request ID, as a string, identifies the source of the batch in
                // ReportCapture.
                reportCaptureBatchRequest.SourceID = requestID.ToString();
                reportCaptureBatchRequest.DocTypeIDs = externalDocTypeIDs;
                reportCaptureBatchRequest.Patients = rcPatientList;
                // Completed batches for the request are passed so ReportCapture can leave out what
                // they already cover.
                List<long> completedBatchIDs = ROIRequestXBatch.GetAllCompletedBatches(session, requestID).Convert((ROIRequestXBatch p) => p.BatchID).ToList();
                list.AddRange(ReportCaptureAPI.GetMissingBatchDefs(session, reportCaptureBatchRequest, completedBatchIDs));
            }
        }
        else
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_BATCHCREATE_NO_EXTERNALMAPPED_DOCS"));
        }

        return list;
    }

    /// <summary>
    /// BillingRequests keeps only aged invoices. The invoice dates must be filled in first, because
    /// IsAgedInvoice reads CurrentInvoiceDate.
    /// </summary>
    internal static ROIRequestList GetRequests(Session session, RequestListFilter filter = RequestListFilter.AllRequests)
    {
        Guard.VerifyArgumentNotNull(session, "session");
        RequestDataAccess requestDataAccess = new RequestDataAccess(session);
        ROIRequestList requestList;
        switch (filter)
        {
            case RequestListFilter.AllRequests:
                requestList = requestDataAccess.GetRequests();
                // Invoice dates are looked up for every filter, so CurrentInvoiceDate is always
                // filled on returned requests.
                LookupExistingInvoices(session, requestList);
                break;
            case RequestListFilter.AssignedRequests:
                requestList = requestDataAccess.GetAssignedRequests();
                LookupExistingInvoices(session, requestList);
                break;
            case RequestListFilter.UnassignedRequests:
                requestList = requestDataAccess.GetUnassignedRequests();
                LookupExistingInvoices(session, requestList);
                break;
            case RequestListFilter.BillingRequests:
                requestList = requestDataAccess.GetBillingRequests();
                LookupExistingInvoices(session, requestList);
                // The requests that are not aged are copied with ToList first, so removing them
                // does not alter the sequence being enumerated.
                foreach (ROIRequest item in requestList.Where((ROIRequest r) => !r.IsAgedInvoice).ToList())
                {
                    requestList.Remove(item);
                }

                break;
            default:
                // A filter value not listed above throws rather than returning an empty list.
                throw new MedicalRecordsException("Unsupported ROI filter");
        }

        return requestList;
    }

    /// <summary>
    /// Sets CurrentInvoiceDate from the document date of each request's latest invoice. Requests
    /// without an invoice keep the empty time set by the constructor.
    /// </summary>
    private static void LookupExistingInvoices(Session session, ROIRequestList requests)
    {
        // Requests without an invoice document, 0 or less, take no part in the query.
        IEnumerable<long> invoiceDocIDs = requests.Where((ROIRequest r) => r.LatestInvoiceDocId > 0).Select((ROIRequest b) => b.LatestInvoiceDocId);
        if (!invoiceDocIDs.HasItems())
        {
            return;
        }

        // IDs are queried in slices to keep each ID list query bounded. Security checks are
        // overridden, because invoice documents may not be visible to the user.
        IEnumerable<IEnumerable<long>> slices = invoiceDocIDs.Slice();
        foreach (IEnumerable<long> slice in slices)
        {
            using (session.Security.OverrideKeywordSecurityChecks())
            {
                using (session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    DocumentQuery documentQuery = new DocumentQuery(session);
                    // The slice of invoice IDs is the whole query, so only those documents come
                    // back.
                    documentQuery.AddIDList(slice);
                    documentQuery.ConsumeQuery = false;
                    // The results are disposed after each slice, before the security overrides
                    // end.
                    using (DocumentResults results = documentQuery.Execute())
                    {
                        foreach (Document document in results)
                        {
                            DateTime documentDate = document.DocumentDate;
                            // First throws if no request has this invoice ID. Every returned
                            // document came from these IDs, so a match always exists. Requests
                            // sharing one invoice ID get only the first one updated.
                            requests.First((ROIRequest r) => r.LatestInvoiceDocId == document.ID).CurrentInvoiceDate = documentDate;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the attachment list from the given charts plus existing documents and non-chart
    /// patient documents. It returns the related charts, medical records and master patient
    /// indexes, and whether any chart hides documents from the user.
    /// </summary>
    internal RequestItemList GetAllAttachments(IEnumerable<long> chartIDs, IEnumerable<RequestItem> existingRequestItems, long newRequestTypeID, out IEnumerable<Chart> charts, out bool documentsFilteredOut, out IEnumerable<MedicalRecord> medRecs, out IEnumerable<MasterPatientIndex> mpis)
    {
        // Chart access is verified first, so a chart hiding documents throws before any document
        // lookup.
        VerifyChartAccess(chartIDs);
        // The out list marks which chart documents are patient-level, and is used for
        // IsPatientLevelDocument below.
        IEnumerable<MedicalRecordsDocument> chartDocuments = ChartXItemData.GetAllDocumentsForCharts(Session, chartIDs, out var patientDocsFromCharts);
        // Documents already on the request are resolved again through their chart links, along
        // with the patient-level ones among them.
        MedicalRecordsDocumentList docBasedDocList = ChartXItemData.GetChartXItemDataForDocIDList(Session, existingRequestItems.Convert((RequestItem item) => item.ItemID), out var patientDocsFromDocs);
        IEnumerable<Chart> requestedCharts = chartIDs.Convert((long id) => Chart.GetChart(Session, id));
        // Patient documents outside any chart, for the distinct patients of the requested charts,
        // join the document-based list and so count as manual below.
        foreach (MedicalRecordsDocument item in MedicalRecordsDocument.GetNonChartPatientDocuments(Session, requestedCharts.Select((Chart c) => c.MPIID).Distinct()))
        {
            docBasedDocList.Add(item);
        }

        IEnumerable<MedicalRecordsDocument> allDocuments = chartDocuments.Concat(docBasedDocList);
        RequestItemList requestItemList = new RequestItemList();
        // The stored items are reloaded, replacing the empty list created on the line above.
        requestItemList = RequestItem.GetRequestItemsForRequest(Session, ID);
        IEnumerable<long> allDocumentIDs = allDocuments.Convert((MedicalRecordsDocument a) => a.ID);
        // Only documents not yet on the request are fetched. Stored items no longer found in any
        // source are removed from the list.
        IEnumerable<long> docIDs = allDocumentIDs.Except(Documents.Convert((RequestItem a) => a.ItemID));
        // Chart IDs of the stored items are taken before their chart links are recomputed below.
        List<long> chartIDList = requestItemList.Convert((RequestItem a) => a.ChartID).ToList();
        foreach (long docID in Documents.Convert((RequestItem a) => a.ItemID).Except(allDocumentIDs))
        {
            requestItemList.Remove(requestItemList.Where((RequestItem a) => a.ItemID == docID).First());
        }

        // New items are built only for documents not yet on the request.
        requestItemList.AddRange(GetRequestItemsForDocIDs(Session, docIDs));
        requestItemList.Action(delegate (RequestItem a)
        {
            // An item is patient-level when either lookup flagged its document as such.
            a.IsPatientLevelDocument = patientDocsFromCharts.Concat(patientDocsFromDocs).Contains(a.ItemID);
        });
        requestItemList.Action(delegate (RequestItem a)
        {
            // Patient-level documents belong to no single chart, so their chart, MPI and MRN links
            // are zeroed. Other items take them from the first source document with the same ID.
            a.ChartID = (a.IsPatientLevelDocument ? 0 : allDocuments.Where((MedicalRecordsDocument d) => d.ID == a.ItemID).First().ChartID);
        });
        requestItemList.Action(delegate (RequestItem a)
        {
            a.MasterPatientIndexID = (a.IsPatientLevelDocument ? 0 : allDocuments.Where((MedicalRecordsDocument d) => d.ID == a.ItemID).First().MPIID);
        });
        requestItemList.Action(delegate (RequestItem a)
        {
            a.MedicalRecordNumberID = (a.IsPatientLevelDocument ? 0 : allDocuments.Where((MedicalRecordsDocument d) => d.ID == a.ItemID).First().MedRecNumID);
        });
        requestItemList.Action(delegate (RequestItem a)
        {
            // Every item is tied to this request's ID, including new ones.
            a.RequestID = ID;
        });
        requestItemList.Action(delegate (RequestItem a)
        {
            // An item counts as manual when it came from the document-based list rather than from
            // the chart lookups.
            a.ManuallyEntered = docBasedDocList.Convert((MedicalRecordsDocument b) => b.ID).Contains(a.ItemID);
        });
        // Chart IDs from both before and after the update feed the chart list, together with the
        // requested charts.
        chartIDList.AddRange(requestItemList.Convert((RequestItem a) => a.ChartID));
        // charts, medRecs and mpis are deferred queries, so each enumeration loads the charts and
        // records again. A chart ID of 0 is dropped first.
        charts = from a in chartIDList.Where((long a) => a > 0).Concat(chartIDs).Distinct()
                 select Chart.FromId(Session, a);
        medRecs = from a in charts.Select((Chart c) => c.MRNumber).Distinct()
                  select MedicalRecord.FromID(Session, a);
        mpis = from a in charts.Select((Chart c) => c.MPIID).Distinct()
               select MasterPatientIndex.FromID(Session, a);
        IEnumerable<long> allChartIDs = charts.Convert((Chart c) => c.ID);
        // The hidden-document check covers every chart related to the request, for every document
        // type found on those charts.
        documentsFilteredOut = ChartXItemData.ChartsIncludeInaccessibleDocsForROI(Session, allChartIDs, ChartXItemData.GetDistinctDocumentTypeIDsForCharts(Session, allChartIDs));
        // Items already on the request keep their original added date. New ones, or ones with no
        // date, get the current time.
        foreach (RequestItem item in requestItemList)
        {
            RequestItem requestItem = existingRequestItems.FirstOrDefault((RequestItem i) => i.ItemID == item.ItemID);
            if (requestItem != null && !requestItem.DateAdded.IsBelviZaNull())
            {
                item.DateAdded = requestItem.DateAdded;
            }
            else
            {
                item.DateAdded = DateTime.Now;
            }
        }

        // Chart information and confidentiality codes are filled in only after all links and dates
        // are final.
        requestItemList.RetrieveChartInformation(Session);
        requestItemList.SetConfidentialityCodeInformation(Session);
        return requestItemList;
    }

    /// <summary>
    /// FinalPrint, Released, Locked and ReleasedComplete are the only statuses that can be released
    /// again. Locked requests and request types without billing complete right away, once no other
    /// user holds the lock.
    /// </summary>
    internal void MarkReleased(bool printed, bool exported)
    {
        if (Status != ROIRequestStatus.FinalPrint && Status != ROIRequestStatus.Released && Status != ROIRequestStatus.Locked && Status != ROIRequestStatus.ReleasedComplete)
        {
            throw new MedicalRecordsException($"Cannot release request in the '{Status.LocalizeString()}' status");
        }

        // The release is recorded before the completion check, which reads the status this call
        // may have changed.
        new RequestDataAccess(Session).MarkReleased(this);
        if (Status == ROIRequestStatus.Locked || RequestType.BillingNotRequired)
        {
            // Completion runs only when no conflicting lock is held, and VerifyNotLocked throws
            // otherwise.
            VerifyNotLocked(Session, ID);
            markCompleted();
        }

        if (printed)
        {
            // Printing and exporting each get their own audit. Both may be written in one call.
            new ROIRequestAudit(Session, ID)
            {
                ActionType = ROILogActions.RequestPrinted
            }.Save();
        }

        if (exported)
        {
            new ROIRequestAudit(Session, ID)
            {
                ActionType = ROILogActions.RequestExported
            }.Save();
        }
    }

    internal bool SetPacket(long packetID)
    {
        // Records the packet document for the request and returns the data layer's result.
        RequestDataAccess requestDataAccess = new RequestDataAccess(Session);
        return requestDataAccess.SetPacket(this, packetID);
    }

    /// <summary>
    /// Sends packets to workflow and to HL7 when configured. Each failure is logged and never
    /// thrown, so completion always runs at the end.
    /// </summary>
    internal void CompleteWithActions()
    {
        if (Status != ROIRequestStatus.Locked && Status != ROIRequestStatus.ReleasedComplete && Status != ROIRequestStatus.FinalPrint && Status != ROIRequestStatus.Released)
        {
            throw new MedicalRecordsException($"Completion actions cannot be run on a request in the '{Status.LocalizeString()}' status");
        }

        ROIRequestPacketList packetsForRequest = ROIRequestPacket.GetPacketsForRequest(Session, ID);
        bool sentToWorkflow = false;
        bool sentToHL7 = false;
        // A request with neither a combined packet nor per-patient packets skips sending and is
        // only completed.
        if (PacketID > 0 || packetsForRequest.Count > 0)
        {
            ROIFacility facility = ROIFacility.FromID(Session, FacilityID);
            if (facility.WorkflowLifecycleID > 0)
            {
                try
                {
                    // A workflow client license is taken before the workflow services are
                    // resolved. A failure here is caught and logged below.
                    LicenseManager.GetLicenseManager(Session.DataSourceName).AcquireClientLicense(Session, ClientProductCode.IIWorkflow);
                    IWorkflowService requiredService = ServiceProvider.GetRequiredService<IWorkflowService>();
                    ILifeCycle lifeCycle = ServiceProvider.GetRequiredService<ILifeCycleProvider>().GetLifeCycle(Session.DataSourceName, facility.WorkflowLifecycleID);
                    // A full archived packet is sent as one document. Otherwise each per-patient
                    // packet is sent, and workflow counts as sent only if every one succeeded.
                    if (IsFullPacketArchived)
                    {
                        try
                        {
                            Document packetDocument = Document.FromID(Session, PacketID);
                            // The work item has no extra options. The audit records the packet and
                            // the lifecycle.
                            requiredService.AddWorkItemToLifeCycle(Session, packetDocument, lifeCycle, null);
                            sentToWorkflow = true;
                            new ROIRequestAudit(Session, ID)
                            {
                                ActionType = ROILogActions.PacketSentToWorkflow,
                                ExtraInfo1 = PacketID,
                                ExtraInfo2 = facility.WorkflowLifecycleID
                            }.Save();
                        }
                        catch (Exception ex)
                        {
                            ErrorViewerWriter.WriteMessage("Unable to send packet ({0}) to workflow.", PacketID);
                            ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                        }
                    }
                    else
                    {
                        bool anyFailed = false;
                        foreach (ROIRequestPacket item in packetsForRequest)
                        {
                            try
                            {
                                Document packetDocument = Document.FromID(Session, item.ItemID);
                                requiredService.AddWorkItemToLifeCycle(Session, packetDocument, lifeCycle, null);
                                new ROIRequestAudit(Session, ID)
                                {
                                    ActionType = ROILogActions.PacketSentToWorkflow,
                                    ExtraInfo1 = item.ItemID,
                                    ExtraInfo2 = facility.WorkflowLifecycleID
                                }.Save();
                            }
                            catch (Exception ex)
                            {
                                anyFailed = true;
                                ErrorViewerWriter.WriteMessage("Unable to send packet ({0}) to workflow.", item.ItemID);
                                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                            }
                        }

                        sentToWorkflow = !anyFailed;
                    }
                }
                catch (Exception ex)
                {
                    // A failure to set up workflow leaves sentToWorkflow false, and HL7 sending
                    // still runs.
                    ErrorViewerWriter.WriteMessage("Unable to initialize workflow to send request packet(s).");
                    ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                }
            }
            else
            {
                TraceLogWriter.Write("Workflow Lifecyle not set. Packet for request {0} not sent to workflow.", ID);
            }

            // HL7 is sent only for one patient with one packet. It sends the archived packet or
            // else the first per-patient packet.
            if (!CreateMultiplePackets && MasterPatientIndexIDs.Count == 1)
            {
                if (facility.HL7MessageID > 0 && facility.HL7DestinationID > 0)
                {
                    long documentID = (IsFullPacketArchived ? PacketID : packetsForRequest[0].ItemID);
                    try
                    {
                        HL7EventLog eventLog = new HL7EventLog(Session);
                        // The event is dated with the data source's time rather than the local
                        // clock.
                        eventLog.Date = DataSource.GetDataSourceTime(Session.DataSourceName);
                        eventLog.DestinationID = facility.HL7DestinationID;
                        eventLog.DocumentID = documentID;
                        eventLog.MessageID = facility.HL7MessageID;
                        eventLog.SendMethod = HL7EventLogSendMethod.ManualRetrying;
                        // The event is queued for the sender with status 0 rather than sent
                        // inline.
                        eventLog.StatusID = 0L;
                        // The event log row is inserted first, because the queue entry needs its
                        // ID.
                        eventLog.Insert();
                        new HL7SendQueue(Session)
                        {
                            HL7EventLogID = eventLog.ID
                        }.Insert();
                        sentToHL7 = true;
                        new ROIRequestAudit(Session, ID)
                        {
                            ActionType = ROILogActions.PacketSentToHL7,
                            ExtraInfo1 = documentID,
                            ExtraInfo2 = eventLog.ID
                        }.Save();
                    }
                    catch (Exception ex)
                    {
                        ErrorViewerWriter.WriteMessage("Unable to send packet ({0}) to HL7.", documentID);
                        ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                    }
                }
                else
                {
                    TraceLogWriter.Write("HL7 Message or destination not set. Packet for request {0} not sent to HL7.", ID);
                }
            }
            else
            {
                TraceLogWriter.Write("Request has multiple patients. Packet(s) for request {0} not sent to HL7.", ID);
            }

            RequestDataAccess requestDataAccess = new RequestDataAccess(Session);
            // The completion flags record which of the two sends succeeded, even when both failed.
            requestDataAccess.UpdateCompletionActions(this, sentToWorkflow, sentToHL7);
        }
        else
        {
            TraceLogWriter.Write("Completion actions not run: No packets exist for request {0}.", ID);
        }

        // Completion runs in every case, with or without packets.
        markCompleted();
    }

    /// <summary>
    /// Rebuilds the combined packet PDF. A fully archived packet is never touched.
    /// </summary>
    internal void RegenerateSinglePacket()
    {
        ROIFacility facility = ROIFacility.FromID(Session, FacilityID);
        // The guard throws when no facility was found for FacilityID.
        Guard.VerifyArgumentNotNull(facility, "facility");
        ROIRequestPacketList packetsForRequest = ROIRequestPacket.GetPacketsForRequest(Session, ID);
        // A single stored packet that is the request's only per-patient packet is not overwritten.
        // A new combined document is stored instead.
        bool isSinglePacket = packetsForRequest != null && packetsForRequest.Count == 1 && packetsForRequest[0].ItemID == PacketID && !IsFullPacketArchived;
        if (IsFullPacketArchived)
        {
            return;
        }

        bool regenerate = false;
        if (PacketID > 0 && !isSinglePacket)
        {
            // An existing combined packet is rebuilt only when its latest rendition is older than
            // the stored invoice. Without an invoice it is left as is.
            if (GetInvoice(out var invoiceID))
            {
                // Example: a packet rendition dated the 1st and an invoice stored on the 3rd make
                // the packet older, so it is rebuilt.
                regenerate = Document.FromID(Session, PacketID).DefaultRenditionOfLatestRevision.Date < Document.FromID(Session, invoiceID).DateStored;
            }
        }
        else
        {
            // A request with no combined packet, or with only a single per-patient packet, is
            // always rebuilt into a new document.
            regenerate = true;
        }

        if (regenerate)
        {
            // The combined stream is disposed after storing, whether or not anything was stored.
            using (Stream stream = ROIPDFUtility.CombinePacketDocuments(Session, this))
            {
                // An empty combined stream stores nothing.
                if (stream.Length > 0)
                {
                    using (PageData pages = new PageData(stream, ExtensionString.pdf))
                    {
                        // The overrides cover type privileges with the packet mask, indexing,
                        // document edits and queries, so the store does not depend on the user's
                        // own rights.
                        using (Session.Security.OverrideDocumentTypePrivilegeChecks(PacketDocumentPrivileges))
                        {
                            using (Session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.ModifyDocumentIndexing))
                            {
                                using (Session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.EditDocumentsTab))
                                {
                                    using (Session.Security.OverrideDocumentQuerySecurityChecks())
                                    {
                                        StorageProvider storageProvider = new StorageProvider(Session);
                                        DocumentStorageProperties documentStorageProperties = new DocumentStorageProperties();
                                        documentStorageProperties.SystemProperties.FileType = FileType.FromID(Session.DataSourceName, FileTypes.PDF);
                                        documentStorageProperties.SystemProperties.Extension = ExtensionString.pdf;
                                        documentStorageProperties.DocumentProperties.DocumentType = DocumentType.FromID(Session.DataSourceName, facility.PacketDocumentTypeIDResolved);
                                        // Keywords are built for the whole request, with no single
                                        // packet, so they reflect all its patients.
                                        KeywordList keywordList = CreatePacketKeywords();
                                        if (keywordList.Count > 0)
                                        {
                                            documentStorageProperties.KeywordProperties.Keywords = keywordList;
                                            // Keyword sets are not expanded when storing the
                                            // packet.
                                            documentStorageProperties.KeywordProperties.ExpandKeywordSets = false;
                                        }

                                        Document document;
                                        if (PacketID > 0 && !isSinglePacket)
                                        {
                                            document = Document.FromID(Session, PacketID);
                                            documentStorageProperties.DocumentProperties.Document = document;
                                            // Revisable document types keep the old packet as a
                                            // prior revision. Other types are overwritten in
                                            // place.
                                            if (document.DocumentType.IsRevisable)
                                            {
                                                storageProvider.StoreRevision(pages, documentStorageProperties);
                                            }
                                            else
                                            {
                                                storageProvider.StoreDocumentOverwrite(pages, documentStorageProperties);
                                            }
                                        }
                                        else
                                        {
                                            // A new combined packet is stored, and its ID becomes
                                            // the request's PacketID.
                                            Document result = storageProvider.StoreNewDocument(pages, documentStorageProperties);
                                            SetPacket(result.ID);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // After rebuilding, the packet is marked fully archived once it has been completely sent
        // and released, if the facility archives full packets.
        if (SendStatus == RequestSendStatus.CompleteSent && Status == ROIRequestStatus.ReleasedComplete && facility.ArchiveFullPacket)
        {
            // The request is marked fully archived only when the facility archives full packets.
            MarkFullPacketArchived();
        }
    }

    internal void MarkFullPacketArchived()
    {
        // Only the data layer records the archived state here.
        RequestDataAccess requestDataAccess = new RequestDataAccess(Session);
        requestDataAccess.MarkFullPacketArchived(this);
    }

    /// <summary>
    /// Keywords for a packet document: the request ID keyword if configured, then the patient
    /// keywords at the most specific level that has exactly one value, trying chart, then MRN, then
    /// MPI. With several patients no patient keywords are added.
    /// </summary>
    internal KeywordList CreatePacketKeywords(ROIRequestPacket pkt = null)
    {
        KeywordList keywordList = new KeywordList();
        ROIFacility facility = ROIFacility.FromID(Session, FacilityID);
        if (facility.RequestIDKeywordID > 0)
        {
            KeywordType keywordType = KeywordType.FromID(Session.DataSourceName, facility.RequestIDKeywordID);
            IKeywordValue keywordValue = keywordType.CreateKeywordValue(Session);
            // The request ID is written as a string and normalized by the keyword type.
            keywordValue.TrySetNormalizedValue(ID.ToString());
            Keyword keyword = Keyword.CreateNewKeyword(Session, keywordType, keywordValue);
            keywordList.Add(keyword);
        }

        HashSet<long> mpiIDs = new HashSet<long>();
        HashSet<long> mrnIDs = new HashSet<long>();
        HashSet<long> chartIDs = new HashSet<long>();
        // Without a packet, the request's own ID lists decide the keywords. With a packet, only
        // the IDs above 0 on its items count.
        if (pkt == null)
        {
            mpiIDs.AddRange(MasterPatientIndexIDs.Select((Value m) => m.ID));
            mrnIDs.AddRange(MedicalRecordIDs.Select((Value m) => m.ID));
            chartIDs.AddRange(ChartIDs.Select((Value c) => c.ID));
        }
        else
        {
            foreach (ROIRequestPacketItem item in pkt.Items)
            {
                if (item.RequestItem.MasterPatientIndexID > 0)
                {
                    mpiIDs.Add(item.RequestItem.MasterPatientIndexID);
                }

                if (item.RequestItem.MedicalRecordNumberID > 0)
                {
                    mrnIDs.Add(item.RequestItem.MedicalRecordNumberID);
                }

                if (item.RequestItem.ChartID > 0)
                {
                    chartIDs.Add(item.RequestItem.ChartID);
                }
            }
        }

        // Example: one chart gives chart keywords. Two charts with a single MRN give MRN keywords.
        // Two MRNs with one MPI give MPI keywords.
        if (chartIDs.Count == 1)
        {
            AddChartKeywords(keywordList, chartIDs);
        }
        else if (mrnIDs.Count == 1)
        {
            AddMRNKeywords(keywordList, mrnIDs);
        }
        else if (mpiIDs.Count == 1)
        {
            AddMPIKeywords(keywordList, mpiIDs);
        }

        return keywordList;
    }

    /// <summary>
    /// The set holds exactly one MPI, because CreatePacketKeywords calls this only in that case.
    /// </summary>
    private void AddMPIKeywords(KeywordList keywords, HashSet<long> mpiIDs)
    {
        ChartMetaDataList chartMetaData = ChartMetaData.GetChartMetaData(Session.DataSourceName);
        MasterPatientIndex mpi = MasterPatientIndex.FromID(Session, mpiIDs.First());
        foreach (ChartMetaData item in chartMetaData)
        {
            Keyword keyword = null;
            // Medical-record metadata plus the primary care physician are mapped from the MPI row.
            // Types not listed in the switch yield no keyword.
            if (item != null && item.IsMedicalRecordDataType || item.Type == ChartMetaDataType.MPIPrimaryCarePhysician)
            {
                switch (item.Type)
                {
                    case ChartMetaDataType.MpiDefinedType1:
                        {
                            // Each case reads one fixed MPI column and turns its value into a
                            // keyword through the metadata item.
                            string keywordValue = item.GetChartMetadataKeywordValue(Session, mpi.GetColumnValue(FenteLor.mstrptindex.Columns.MPINUMBER));
                            keyword = item.CreateKeyword(Session, keywordValue);
                            break;
                        }

                    case ChartMetaDataType.MpiDefinedType2:
                        {
                            string keywordValue = item.GetChartMetadataKeywordValue(Session, mpi.GetColumnValue(FenteLor.mstrptindex.Columns.PTFIRSTNAME));
                            keyword = item.CreateKeyword(Session, keywordValue);
                            break;
                        }

                    case ChartMetaDataType.MpiDefinedType3:
                        {
                            string keywordValue = item.GetChartMetadataKeywordValue(Session, mpi.GetColumnValue(FenteLor.mstrptindex.Columns.PTLASTNAME));
                            keyword = item.CreateKeyword(Session, keywordValue);
                            break;
                        }

                    case ChartMetaDataType.MpiDefinedType4:
                        {
                            string keywordValue = item.GetChartMetadataKeywordValue(Session, mpi.GetColumnValue(FenteLor.mstrptindex.Columns.PTDOB));
                            keyword = item.CreateKeyword(Session, keywordValue);
                            break;
                        }

                    case ChartMetaDataType.MpiDefinedType5:
                        {
                            string keywordValue = item.GetChartMetadataKeywordValue(Session, mpi.GetColumnValue(FenteLor.mstrptindex.Columns.PTSSN));
                            keyword = item.CreateKeyword(Session, keywordValue);
                            break;
                        }

                    case ChartMetaDataType.MpiDefinedType6:
                        {
                            string keywordValue = item.GetChartMetadataKeywordValue(Session, mpi.GetColumnValue(FenteLor.mstrptindex.Columns.PTSEX));
                            keyword = item.CreateKeyword(Session, keywordValue);
                            break;
                        }

                    case ChartMetaDataType.MPIPrimaryCarePhysician:
                        {
                            string keywordValue = item.GetChartMetadataKeywordValue(Session, mpi.GetColumnValue(FenteLor.mstrptindex.Columns.PRIMECAREPHYSNUM));
                            keyword = item.CreateKeyword(Session, keywordValue);
                            break;
                        }

                    case ChartMetaDataType.MpiMiddleName:
                        {
                            string keywordValue = item.GetChartMetadataKeywordValue(Session, mpi.GetColumnValue(FenteLor.mstrptindex.Columns.PTMIDDLENAME));
                            keyword = item.CreateKeyword(Session, keywordValue);
                            break;
                        }

                    case ChartMetaDataType.MpiSpecialInstructions:
                        {
                            string keywordValue = item.GetChartMetadataKeywordValue(Session, mpi.GetColumnValue(FenteLor.mstrptindex.Columns.PTSPECIALINST));
                            keyword = item.CreateKeyword(Session, keywordValue);
                            break;
                        }

                    case ChartMetaDataType.MpiDateOfDeath:
                        {
                            string keywordValue = item.GetChartMetadataKeywordValue(Session, mpi.GetColumnValue(FenteLor.mstrptindex.Columns.PTDECEASEDDATE));
                            keyword = item.CreateKeyword(Session, keywordValue);
                            break;
                        }

                    case ChartMetaDataType.MpiRaceCode:
                        {
                            string keywordValue = item.GetChartMetadataKeywordValue(Session, mpi.GetColumnValue(FenteLor.mstrptindex.Columns.PTRACENUM));
                            keyword = item.CreateKeyword(Session, keywordValue);
                            break;
                        }
                }
            }

            if (keyword != null)
            {
                keywords.Add(keyword);
            }
        }

        // The MPI's assigning authority keyword is added after the metadata keywords.
        keywords.AddAssigningAuthorityKeyword(Session, chartMetaData, mpi);
    }

    /// <summary>
    /// The set holds exactly one MRN. Its MPI is loaded so that both assigning authorities can be
    /// added.
    /// </summary>
    private void AddMRNKeywords(KeywordList keywords, HashSet<long> mrnIDs)
    {
        ChartMetaDataList chartMetaData = ChartMetaData.GetChartMetaData(Session.DataSourceName);
        MedicalRecord mrn = MedicalRecord.FromID(Session, mrnIDs.First());
        MasterPatientIndex mpi = MasterPatientIndex.FromID(Session, mrn.MasterPatientIndexID);
        foreach (ChartMetaData item in chartMetaData)
        {
            if (item != null && !string.IsNullOrEmpty(item.MedicalRecordQueryColumn) && item.IsMedicalRecordDataType)
            {
                // Each medical-record metadata item with a query column takes its value from that
                // column of the MRN row.
                string chartMetadataKeywordValue = item.GetChartMetadataKeywordValue(Session, mrn.GetColumnValue(item.MedicalRecordQueryColumn));
                Keyword keyword = item.CreateKeyword(Session, chartMetadataKeywordValue);
                if (keyword != null)
                {
                    keywords.Add(keyword);
                }
            }
        }

        keywords.AddAssigningAuthorityKeyword(Session, chartMetaData, mrn);
        keywords.AddAssigningAuthorityKeyword(Session, chartMetaData, mpi);
    }

    /// <summary>
    /// The set holds exactly one chart. Its MPI and MRN are loaded for their assigning authority
    /// keywords.
    /// </summary>
    private void AddChartKeywords(KeywordList keywords, HashSet<long> chartIDs)
    {
        ChartMetaDataList chartMetaData = ChartMetaData.GetChartMetaData(Session.DataSourceName);
        Chart chart = Chart.FromId(Session, chartIDs.First());
        MasterPatientIndex mpi = MasterPatientIndex.FromID(Session, chart.MPIID);
        MedicalRecord mrn = MedicalRecord.FromID(Session, chart.MRNumber);
        foreach (ChartMetaData item in chartMetaData)
        {
            if (item != null && !string.IsNullOrEmpty(item.QueryColumn) && item.IsChartMetaDataType)
            {
                // Each chart metadata item with a query column takes its value from that column of
                // the chart row.
                string chartMetadataKeywordValue = item.GetChartMetadataKeywordValue(Session, chart.GetColumnValue(item.QueryColumn));
                Keyword keyword = item.CreateKeyword(Session, chartMetadataKeywordValue);
                if (keyword != null)
                {
                    keywords.Add(keyword);
                }
            }
        }

        // The chart's assigning authority comes first, then the MPI's and the MRN's.
        keywords.AddAssigningAuthorityKeyword(Session, chartMetaData, chart);
        keywords.AddAssigningAuthorityKeyword(Session, chartMetaData, mpi);
        keywords.AddAssigningAuthorityKeyword(Session, chartMetaData, mrn);
    }

    /// <summary>
    /// Manual documents are attached without updating packets.
    /// </summary>
    internal void AddManualDocuments(IEnumerable<long> documentIDs)
    {
        attachDocuments(documentIDs, manuallyEntered: true);
    }

    /// <summary>
    /// External documents are attached as automatic ones. When userId is above 0 it becomes the
    /// creator, and any document not yet packed goes into the packets.
    /// </summary>
    internal void AddExternalDocuments(IEnumerable<long> documentIDs, long userId)
    {
        attachDocuments(documentIDs, manuallyEntered: false, userId);
        updatePackets();
    }

    /// <summary>
    /// Documents not yet in any packet are added to the packets. Billing statements, rejection
    /// letters and remittances never go into packets.
    /// </summary>
    private void updatePackets()
    {
        ROIRequestPacketList packetsForRequest = ROIRequestPacket.GetPacketsForRequest(Session, this);
        // Only item IDs above 0 count as already packed.
        HashSet<long> docIDsInPackets = packetsForRequest.SelectMany((ROIRequestPacket p) => p.Items).Select((ROIRequestPacketItem d) => d.ItemID)
            .Where((long i) => i > 0)
            .ToHashSet();
        IEnumerable<RequestItem> source = Documents.Where((RequestItem d) => !(docIDsInPackets.Contains(d.ItemID) || d.IsRequestBillingStatement || d.IsRequestRejectionLetter || d.IsRequestRemittance));
        if (source.Any())
        {
            packetsForRequest.AddDocumentsToPackets(Session, source, CreateMultiplePackets);
            // Packets are saved only when at least one document was added to them.
            packetsForRequest.Save(Session, ID);
        }
    }

    /// <summary>
    /// Replaces the automatic attachments with the chart and patient documents of the given types.
    /// Manual items are kept, and the stored chart, MRN, MPI and type lists are replaced by the
    /// arguments.
    /// </summary>
    internal void FillAttachments(IEnumerable<long> chartIDs, IEnumerable<long> docTypeIDs, IEnumerable<long> mpiIDs, IEnumerable<long> mrnIds, out bool documentsFilteredOut)
    {
        Guard.VerifyArgumentNotNull(chartIDs, "chartIDs");
        Guard.VerifyArgumentNotNull(docTypeIDs, "docTypeIDs");
        VerifyChartAccess(chartIDs);
        // Chart documents are kept only when their type is one of the requested types.
        IList<MedicalRecordsDocument> list = ChartXItemData.GetAllDocumentsForCharts(Session, chartIDs, out var patientDocIDs);
        list = (from d in list
                where docTypeIDs.Contains(d.DocumentTypeID)
                select d).ToList();
        foreach (MedicalRecordsDocument item in MedicalRecordsDocument.GetNonChartPatientDocuments(Session, mpiIDs))
        {
            // Non-chart patient documents are added unless the chart lookup already returned them
            // as patient-level documents.
            if (!patientDocIDs.Contains(item.ID) && docTypeIDs.Contains(item.DocumentTypeID))
            {
                list.Add(item);
            }
        }

        // The IDs captured here decide which automatic items survive the removal below.
        List<long> docsToAddOrUpdate = list.Convert((MedicalRecordsDocument d) => d.ID).ToList();
        // New documents are added and existing items refreshed. Items no longer wanted are removed
        // in the next step.
        attachDocuments(list, patientDocIDs, manuallyEntered: false);
        // The list to remove is copied with ToList, so Documents is not changed while it is being
        // read.
        Documents.Where((RequestItem d) => !docsToAddOrUpdate.Contains(d.ItemID) && !d.ManuallyEntered).ToList().Action(delegate (RequestItem d)
        {
            Documents.Remove(d);
        });
        // The stored lists are cleared and then refilled from the arguments. mrnIds and mpiIDs
        // must not be null, because they are enumerated below.
        DocTypeIDs.Clear();
        ChartIDs.Clear();
        MedicalRecordIDs.Clear();
        MasterPatientIndexIDs.Clear();
        docTypeIDs.Action(delegate (long c)
        {
            DocTypeIDs.Add(new Value(c));
        });
        chartIDs.Action(delegate (long c)
        {
            ChartIDs.Add(new Value(c));
        });
        mrnIds.Action(delegate (long m)
        {
            MedicalRecordIDs.Add(new Value(m));
        });
        mpiIDs.Action(delegate (long m)
        {
            MasterPatientIndexIDs.Add(new Value(m));
        });
        // The current order is captured before sorting, so the sort can keep the existing item
        // order.
        List<long> hiddenIDs = Documents.OrderBy((RequestItem doc) => doc.Sequence).Convert((RequestItem doc) => doc.ItemID).ToList();
        RequestType requestType = RequestType.FromID(Session.DataSourceName, RequestTypeID);
        // Sorting uses the request type and SortType, and the captured order keeps existing items
        // in place.
        Documents.Sort(Session, requestType, SortType, hiddenIDs);
        // The hidden-document flag covers the given charts and types only.
        documentsFilteredOut = ChartXItemData.ChartsIncludeInaccessibleDocsForROI(Session, chartIDs, docTypeIDs);
        // Confidentiality codes are set again after sorting, for the whole list.
        Documents.SetConfidentialityCodeInformation(Session);
    }

    internal static RequestItemList GetRequestItemsForDocIDs(Session session, IEnumerable<long> documentsToAddToRequest)
    {
        // Document IDs that the query does not return produce no item, so the result can be
        // shorter than the input.
        RequestItemList requestItemList = new RequestItemList();
        if (documentsToAddToRequest.HasItems())
        {
            IEnumerable<IEnumerable<long>> slices = documentsToAddToRequest.Slice();
            foreach (IEnumerable<long> slice in slices)
            {
                using (session.Security.OverrideKeywordSecurityChecks())
                {
                    using (session.Security.OverrideDocumentQuerySecurityChecks())
                    {
                        DocumentQuery documentQuery = new DocumentQuery(session);
                        documentQuery.AddIDList(slice);
                        documentQuery.ConsumeQuery = false;
                        using (DocumentResults results = documentQuery.Execute())
                        {
                            // Data pages are read once per slice and filtered per document below.
                            IEnumerable<FenteLor.itemdatapage> itemDatapagesForDocs = new RequestItemDataAccess(session).GetItemDatapagesForDocs(slice);
                            foreach (Document doc in results)
                            {
                                RequestItem requestItem = new RequestItem();
                                requestItem.Session = session;
                                requestItem.Name = doc.Name;
                                requestItem.ItemID = doc.ID;
                                // The current user is the default creator. attachDocuments may
                                // replace it with a supplied user ID.
                                requestItem.CreatorUserID = session.User.ID;
                                requestItem.DateAdded = DateTime.Now;
                                requestItem.DocumentTypeID = doc.DocumentTypeID;
                                requestItem.DocumentTypeName = doc.DocumentType.Name;
                                requestItem.DocumentDate = doc.DocumentDate;
                                requestItem.RevisionID = doc.MaximumRevisionID;
                                var (renditionID, pageCount) = GetRenditionAndPageCount(session, itemDatapagesForDocs.Where((FenteLor.itemdatapage i) => i.itemnum == doc.ID), doc);
                                requestItem.RenditionID = renditionID;
                                requestItem.PageCount = pageCount;
                                requestItemList.Add(requestItem);
                            }
                        }
                    }
                }
            }
        }

        return requestItemList;
    }

    /// <summary>
    /// Picks the rendition and page count of the latest revision. It prefers the document type's
    /// default file type, then a revision with a single file type. Otherwise, or when the page
    /// count is 0, it asks the rendition itself.
    /// </summary>
    private static (long renditionID, long pageCount) GetRenditionAndPageCount(Session session, IEnumerable<FenteLor.itemdatapage> docDataPages, Document doc)
    {
        long renditionID = 0L;
        long pageCount = 0L;
        long defaultFileType = DocumentType.FromID(session.DataSourceName, doc.DocumentTypeID).FileTypeID;
        bool found = false;
        if (docDataPages.Any())
        {
            // Page counts are summed across the data pages of the chosen file type.
            IEnumerable<FenteLor.itemdatapage> defaultTypePages = docDataPages.Where((FenteLor.itemdatapage d) => d.docrevnum == doc.MaximumRevisionID && d.filetypenum == defaultFileType);
            if (defaultTypePages.Any())
            {
                found = true;
                renditionID = defaultFileType;
                // Example: two data pages of the default file type with 3 and 4 pages give 7.
                pageCount = defaultTypePages.Sum((FenteLor.itemdatapage d) => d.numberpages);
            }
            else
            {
                IEnumerable<FenteLor.itemdatapage> revisionPages = docDataPages.Where((FenteLor.itemdatapage d) => d.docrevnum == doc.MaximumRevisionID);
                // With mixed file types and no default, the stored pages cannot tell which
                // rendition to use, so the rendition is queried.
                if (revisionPages.Select((FenteLor.itemdatapage d) => d.filetypenum).Distinct().Count() == 1)
                {
                    found = true;
                    // With a single file type in the revision, that file type is used as the
                    // rendition ID.
                    renditionID = revisionPages.First().filetypenum;
                    pageCount = revisionPages.Sum((FenteLor.itemdatapage d) => d.numberpages);
                }
            }
        }

        if (!found || pageCount == 0L)
        {
            Rendition rendition = null;
            // Portal view privileges are overridden only while the default rendition is read.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.DocViewContentInPortal, DocumentPrivilege.DocViewContentInPortalForIndexOnly }))
            {
                rendition = doc.DefaultRenditionOfLatestRevision;
            }

            DocumentProperties.QueryParameters queryParameters = new DocumentProperties.QueryParameters
            {
                GetPageCountForOLE = true,
                GetPageCountForText = true
            };
            // OLE and text documents are asked for a page count too, so their rendering info
            // carries one.
            DocumentProperties documentProperties = DocumentProperties.GetDocumentProperties(session, rendition, DocumentProperties.QueryFlags.RenderingInfo, queryParameters);
            renditionID = rendition.ID;
            pageCount = documentProperties.RenderingInfo.PageCount;
        }

        return (renditionID: renditionID, pageCount: pageCount);
    }

    /// <summary>
    /// Cost is the pricing-policy charge for all pages plus external item costs. TotalCost then
    /// adds tax and shipping and subtracts the adjustment. Example: 12.50 for pages plus 5
    /// external, with 1 tax, 3 shipping and 2 adjustment, gives 17.50 cost and 19.50 total.
    /// </summary>
    public void CalculateTotalCost()
    {
        // Pages gathered automatically and pages entered by hand are priced together as one count.
        long totalPages = PageCount + ExternalPageCount;
        Cost = ROIPricingPolicy.CalculateCost(Session.DataSourceName, PricingPolicyID, totalPages);
        // ExternalItems is null unless loaded, in which case external costs are not added.
        if (ExternalItems != null)
        {
            Cost += ExternalItems.Sum((ExternalItem item) => item.TotalCost);
        }

        TotalCost = Cost + TaxAmount + ShippingCost - CostAdjustment;
    }

    /// <summary>
    /// Checks facility, chart and document access. New requests without a facility skip the
    /// facility check.
    /// </summary>
    public void VerifyAccess()
    {
        if (FacilityID > 0 || !IsNew)
        {
            ROIFacility facility = ROIFacility.FromID(Session, FacilityID);
            if (facility == null)
            {
                throw new InvalidOperationException($"Invalid facility for request ({ID})");
            }

            if (!ROIFacility.HasAccessToFacility(Session, FacilityID))
            {
                throw new ROIFacilitySecurityException(Session.User.DisplayName, facility.Name);
            }
        }

        // Charts are loaded through the lookup without MR control, and a chart that hides
        // documents throws.
        ChartList charts = Chart.GetChartsNoMRControlSys(Session, ChartIDs.Select((Value c) => c.ID));
        VerifyChartAccess(charts);
        // Only chart-linked items with a document type take part in the document security check.
        IEnumerable<RequestItem> chartDocuments = Documents.Where((RequestItem d) => d.ChartID > 0 && d.DocumentTypeID > 0);
        // A chart-linked document the user cannot access throws, naming the request.
        if (ChartXItemData.DocListIncludesInaccessibleDocsForROI(Session, chartDocuments))
        {
            throw new ROIDocumentSecurityException(Session.User.DisplayName, ID);
        }
    }

    internal void VerifyChartAccess(IEnumerable<long> chartIDs)
    {
        // The IDs are loaded as charts and checked through the overload below.
        ChartList charts = Chart.GetChartsNoMRControlSys(Session, chartIDs);
        VerifyChartAccess(charts);
    }

    internal void VerifyChartAccess(ChartList charts)
    {
        // The filter only reports whether anything was hidden. The method throws rather than
        // continuing with the filtered list.
        charts.FilterROIAuthorizedCharts(Session, out var documentsFilteredOut);
        if (documentsFilteredOut)
        {
            throw new ROIChartSecurityException(Session.User.DisplayName, ID);
        }
    }

    /// <summary>
    /// Composed documents are removed before the status reverts, and the packets and packet batch
    /// afterwards. A failed revert throws after the composed documents are already gone.
    /// </summary>
    internal void RevertToInitiated()
    {
        RequestDataAccess requestDataAccess = new RequestDataAccess(Session);
        // The prior status is captured before anything changes, for the transition audit.
        ROIRequestStatus status = Status;
        if (!ROIPrivilege.HasPrivilege(Session, ROIPrivilegeType.ManageAttachments))
        {
            throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_REQUEST_REVERT_NO_PERMISSION"));
        }

        ROIPacketBatch batchForRequest = ROIPacketBatch.GetBatchForRequest(Session, ID);
        ROIRequestXDCItem.RemoveComposedDocuments(Session, ID);
        if (!requestDataAccess.RevertToInitiated(this))
        {
            throw new MedicalRecordsException(Strings.GetString("STR_UNKNOWN_ERROR"));
        }

        // Packets are reverted only after the status change succeeded.
        ROIRequestPacket.RevertToInitiated(Session, ID);
        if (batchForRequest != null)
        {
            batchForRequest.Delete();
        }

        new ROIRequestTransactionAudit(Session)
        {
            RequestID = ID,
            PriorStatus = status,
            NewStatus = ROIRequestStatus.Initiated
        }.Save();
    }

    /// <summary>
    /// Attaches the given documents, resolving their chart and patient links in one lookup.
    /// </summary>
    private void attachDocuments(IEnumerable<long> documentIDs, bool manuallyEntered, long userId = -1L)
    {
        // Chart links and the new items are both built from the same document IDs. A userId of -1
        // keeps the current user as creator.
        MedicalRecordsDocumentList chartDocuments = ChartXItemData.GetChartXItemDataForDocIDList(Session, documentIDs, out var patientDocumentIDs);
        RequestItemList newRequestItems = GetRequestItemsForDocIDs(Session, documentIDs);
        attachDocuments(chartDocuments, patientDocumentIDs, manuallyEntered, userId, newRequestItems);
    }

    /// <summary>
    /// New documents get patient links from chart data, then the MPI cross-reference, then the
    /// document's own keywords. Existing items are updated only when their revision or rendition
    /// changed.
    /// </summary>
    private void attachDocuments(IList<MedicalRecordsDocument> medRecDocs, List<long> patientDocumentIDs, bool manuallyEntered, long userId = -1L, RequestItemList newRequestItems = null)
    {
        // New items are built here only when the caller did not supply them.
        newRequestItems ??= GetRequestItemsForDocIDs(Session, medRecDocs.Select((MedicalRecordsDocument d) => d.ID));
        RequestItemList requestItemList = new RequestItemList();
        // The existing order is captured before anything is added, so the sort below keeps it.
        List<long> hiddenIDs = Documents.OrderBy((RequestItem doc) => doc.Sequence).Convert((RequestItem doc) => doc.ItemID).ToList();
        // Documents must not hold two items with the same document ID, or ToDictionary throws. The
        // same holds for medRecDocs on the next line.
        IDictionary<long, RequestItem> existingItems = Documents.ToDictionary((RequestItem doc) => doc.ItemID);
        IDictionary<long, MedicalRecordsDocument> medRecDocsByID = medRecDocs.ToDictionary((MedicalRecordsDocument mrd) => mrd.ID);
        foreach (RequestItem newRequestItem in newRequestItems)
        {
            RequestItem requestItem = (existingItems.ContainsKey(newRequestItem.ItemID) ? existingItems[newRequestItem.ItemID] : null);
            if (requestItem == null)
            {
                // A supplied user ID above 0 replaces the current user as creator.
                if (userId > 0)
                {
                    newRequestItem.CreatorUserID = userId;
                }

                newRequestItem.DateAdded = DateTime.Now;
                newRequestItem.RequestID = ID;
                newRequestItem.ManuallyEntered = manuallyEntered;
                newRequestItem.IsPatientLevelDocument = patientDocumentIDs.Contains(newRequestItem.ItemID);
                MedicalRecordsDocument medicalRecordsDocument = (medRecDocsByID.ContainsKey(newRequestItem.ItemID) ? medRecDocsByID[newRequestItem.ItemID] : null);
                // Patient-level documents keep no chart ID, but they still carry MPI and MRN.
                if (medicalRecordsDocument != null && (medicalRecordsDocument.ChartID > 0 || medicalRecordsDocument.MPIID > 0 || medicalRecordsDocument.MedRecNumID > 0))
                {
                    if (!newRequestItem.IsPatientLevelDocument)
                    {
                        newRequestItem.ChartID = medicalRecordsDocument.ChartID;
                    }

                    newRequestItem.MasterPatientIndexID = medicalRecordsDocument.MPIID;
                    newRequestItem.MedicalRecordNumberID = medicalRecordsDocument.MedRecNumID;
                }
                else
                {
                    // Without chart data, the MPI cross-reference for the document is tried next.
                    MPIXItemData mpiXItemData = MPIXItemData.FromDocumentID(Session, newRequestItem.ItemID);
                    if (mpiXItemData != null && mpiXItemData.MPIID > 0)
                    {
                        newRequestItem.MasterPatientIndexID = mpiXItemData.MPIID;
                        MedicalRecordList medicalRecordList = MedicalRecord.FromMPIID(Session, mpiXItemData.MPIID);
                        // An MRN is set only when the patient has exactly one medical record. With
                        // several, the choice would be ambiguous.
                        if (medicalRecordList != null && medicalRecordList.Count == 1)
                        {
                            newRequestItem.MedicalRecordNumberID = medicalRecordList.First().MedicalRecordNumberID;
                        }
                    }
                    else
                    {
                        Document document = Document.FromID(Session, newRequestItem.ItemID);
                        if (document == null)
                        {
                            // A document that cannot be loaded is reported as a security failure
                            // for this request.
                            throw new ROIDocumentSecurityException(Session.User.DisplayName, ID);
                        }

                        // The document's keywords are tried last, first for a medical record and
                        // then for an MPI.
                        MedicalRecord medicalRecord = MedicalRecord.FromDocument(Session, document);
                        if (medicalRecord != null)
                        {
                            newRequestItem.MasterPatientIndexID = medicalRecord.MasterPatientIndexID;
                            newRequestItem.MedicalRecordNumberID = medicalRecord.ID;
                        }
                        else
                        {
                            MasterPatientIndex masterPatientIndex = MasterPatientIndex.FromDocument(Session, document);
                            if (masterPatientIndex != null)
                            {
                                newRequestItem.MasterPatientIndexID = masterPatientIndex.ID;
                            }
                        }
                    }
                }

                // New items go into Documents and into the list of items added in this call.
                Documents.Add(newRequestItem);
                requestItemList.Add(newRequestItem);
                continue;
            }

            // Adding an existing document manually marks it manual. It is never unmarked here.
            if (manuallyEntered)
            {
                requestItem.ManuallyEntered = true;
            }

            // A new revision or rendition invalidates page exclusions, so they are cleared and the
            // added date is refreshed.
            if (requestItem.RenditionID != newRequestItem.RenditionID || requestItem.RevisionID != newRequestItem.RevisionID)
            {
                requestItem.RevisionID = newRequestItem.RevisionID;
                requestItem.RenditionID = newRequestItem.RenditionID;
                requestItem.DateAdded = DateTime.Now;
                requestItem.ExcludedPages = string.Empty;
            }
        }

        // Security is overridden only for items added in this call. Previously loaded items were
        // handled when loaded.
        if (_overrideDocSecurity)
        {
            requestItemList.OverrideDocumentSecurityForChartDocuments(Session);
        }

        // Chart information and confidentiality codes are refreshed for the whole list, old items
        // included.
        Documents.RetrieveChartInformation(Session);
        Documents.SetConfidentialityCodeInformation(Session);
        RequestType requestType = RequestType.FromID(Session.DataSourceName, RequestTypeID);
        Documents.Sort(Session, requestType, SortType, hiddenIDs);
    }

    /// <summary>
    /// Reports whether the attachments would mix patients. This is true for several new patients on
    /// an empty request, several already attached patients, or any new patient alongside attached
    /// ones.
    /// </summary>
    internal bool CheckPatientMismatch(IEnumerable<long> chartIDs, IEnumerable<long> documentIDs, out bool hasPatientsAttached)
    {
        // Purged and deleted items do not count as attached patients.
        IEnumerable<long> patientsForDocuments = GetPatientsForDocuments(Session, Documents.Where((RequestItem d) => !d.IsPurged && !d.IsDeleted).Convert((RequestItem doc) => doc.ItemID));
        IEnumerable<long> patientsForCharts = GetPatientsForCharts(Session, chartIDs);
        if (documentIDs.HasItems())
        {
            patientsForCharts = patientsForCharts.Concat(GetPatientsForDocuments(Session, documentIDs)).Distinct();
        }

        // Patients already attached are removed from the new set. Example: attached A and new A
        // gives an empty new set and no mismatch; attached A and new B is a mismatch.
        patientsForCharts = patientsForCharts.Except(patientsForDocuments);
        bool multipleNewPatients = !patientsForDocuments.HasItems() && patientsForCharts.Count() > 1;
        bool multipleAttachedPatients = patientsForDocuments.Count() > 1 && !patientsForCharts.HasItems();
        bool mixedPatients = patientsForDocuments.HasItems() && patientsForCharts.HasItems();
        hasPatientsAttached = patientsForDocuments.HasItems();
        return multipleNewPatients | multipleAttachedPatients | mixedPatients;
    }

    /// <summary>
    /// Patient IDs are MPI or MRN IDs per system settings. Documents off charts, or patient-level
    /// documents, are resolved through the MPI cross-reference or keyword values. Ambiguous matches
    /// are skipped.
    /// </summary>
    internal static IEnumerable<long> GetPatientsForDocuments(Session session, IEnumerable<long> documentIDs)
    {
        Guard.VerifyArgumentNotNull(session, "session");
        Guard.VerifyArgumentNotNull(documentIDs, "documentIDs");
        List<long> list = new List<long>();
        if (documentIDs.HasItems())
        {
            MedicalRecordsDocumentList chartDocuments = ChartXItemData.GetChartXItemDataForDocIDList(session, documentIDs, out var patientDocumentIDs);
            // Chart IDs of 0 are dropped. Each chart is counted once.
            IEnumerable<long> chartIDs = chartDocuments.Select((MedicalRecordsDocument d) => d.ChartID).Distinct().Where((long id) => id > 0);
            // Documents without chart data go to the per-document lookup.
            IEnumerable<long> otherDocumentIDs = documentIDs.Where((long id) => chartDocuments.FirstOrDefault((MedicalRecordsDocument cd) => cd.ID == id) == null);
            // Patient-level documents are also resolved per document, even when they had chart
            // data.
            otherDocumentIDs = otherDocumentIDs.Concat(patientDocumentIDs).Distinct();
            list = GetPatientsForCharts(session, chartIDs).ToList();
            if (otherDocumentIDs.HasItems())
            {
                foreach (long item in otherDocumentIDs)
                {
                    // The setting is read for each document. A method other than MPI or MRN adds
                    // nothing.
                    switch (ROISystemSettings.GetROISystemSettings(session.DataSourceName).PatientIDMethod)
                    {
                        case PatientIDMethod.MpiID:
                            {
                                MPIXItemData mpiXItemData = MPIXItemData.FromDocumentID(session, item);
                                if (mpiXItemData != null && mpiXItemData.MPIID > 0)
                                {
                                    list.Add(mpiXItemData.MPIID);
                                }
                                else
                                {
                                    // The MpiDefinedType1 keyword value is looked up as an MPI
                                    // number with an empty assigning authority.
                                    string mpiNumber = Document.FromID(session, item).GetKeywordMetaDataValueAsString(session, ChartMetaDataType.MpiDefinedType1);
                                    if (StringUtils.IsNotNullOrEmpty(mpiNumber))
                                    {
                                        MasterPatientIndex masterPatientIndex = MasterPatientIndex.FromMasterPatientIndexNumber(session, mpiNumber, "");
                                        if (masterPatientIndex != null)
                                        {
                                            list.Add(masterPatientIndex.ID);
                                        }
                                    }
                                }

                                break;
                            }

                        case PatientIDMethod.MrnID:
                            {
                                MPIXItemData mpiXItemData = MPIXItemData.FromDocumentID(session, item);
                                bool found = false;
                                if (mpiXItemData != null && mpiXItemData.MPIID > 0)
                                {
                                    MedicalRecordList medicalRecordList = MedicalRecord.FromMPIID(session, mpiXItemData.MPIID);
                                    // An MRN is used only when the MPI has exactly one medical
                                    // record. Otherwise the keyword lookup is tried.
                                    if (medicalRecordList != null && medicalRecordList.Count == 1)
                                    {
                                        list.Add(medicalRecordList.First().MedicalRecordNumberID);
                                        found = true;
                                    }
                                }

                                if (!found)
                                {
                                    Document document = Document.FromID(session, item);
                                    string mrnNumber = document.GetKeywordMetaDataValueAsString(session, ChartMetaDataType.MrnId);
                                    string assigningAuthority = document.GetKeywordMetaDataAssigningAuthorityValueAsString(session, ChartMetaDataType.MrnId);
                                    if (StringUtils.IsNotNullOrEmpty(mrnNumber))
                                    {
                                        Meldanix.Core.Healthcare.MedicalRecordList medicalRecords = Meldanix.Core.Healthcare.MedicalRecord.GetMedicalRecords(session.DataSourceName, mrnNumber, assigningAuthority);
                                        if (medicalRecords != null)
                                        {
                                            // Accepted only when all matching records belong to
                                            // one patient. The first record's ID is then used.
                                            if (medicalRecords.Select((Meldanix.Core.Healthcare.MedicalRecord m) => m.MasterPatientIndexID).Distinct().Count() == 1)
                                            {
                                                list.Add(medicalRecords[0].ID);
                                            }
                                        }
                                    }
                                }

                                break;
                            }
                    }
                }
            }
        }

        // The same patient can arrive from charts and from documents, so duplicates are removed.
        return list.Distinct();
    }

    internal static IEnumerable<long> GetPatientsForCharts(Session session, IEnumerable<long> chartIDs)
    {
        Guard.VerifyArgumentNotNull(session, "session");
        Guard.VerifyArgumentNotNull(chartIDs, "chartIDs");
        List<long> list = new List<long>();
        if (chartIDs.HasItems())
        {
            ChartList chartList = Chart.GetChartsNoMRControlSys(session, chartIDs);
            switch (ROISystemSettings.GetROISystemSettings(session.DataSourceName).PatientIDMethod)
            {
                case PatientIDMethod.MpiID:
                    // Charts are mapped to the patient ID that the setting selects. Any other
                    // setting returns an empty list.
                    list = chartList.Select((Chart c) => c.MPIID).Distinct().ToList();
                    break;
                case PatientIDMethod.MrnID:
                    list = chartList.Select((Chart c) => c.MRNumber).Distinct().ToList();
                    break;
            }
        }

        return list;
    }

    /// <summary>
    /// pgCount greater than 0 overrides PageCount and reprices. A request with no pages, no
    /// external items and no external page count is not billable and throws.
    /// </summary>
    internal void MarkPacketCompleted(long pgCount = 0L)
    {
        if (pgCount > 0 || ExternalItems != null && ExternalItems.HasItems() || ExternalPageCount > 0)
        {
            RequestDataAccess requestDataAccess = new RequestDataAccess(Session);
            // BillingNotRequired comes from the loaded request type, so RequestTypeID must point
            // to a valid type.
            if (RequestType.BillingNotRequired)
            {
                Status = ROIRequestStatus.Locked;
            }
            else
            {
                Status = ROIRequestStatus.FinalPrint;
            }

            // Example: a packet of 40 pages on a request storing 35 sets PageCount to 40 and
            // reprices.
            if (pgCount > 0 && pgCount != PageCount)
            {
                PageCount = pgCount;
                CalculateTotalCost();
            }

            // Status, page count and prices are written in one update.
            requestDataAccess.Update(this);
            return;
        }

        throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_ERROR_NO_BILLABLE_ITEMS"));
    }

    /// <summary>
    /// Returns long.MaxValue when there is no due date or the status is not active, so such
    /// requests sort after every real due date.
    /// </summary>
    public long CalculateDaysUntilDue()
    {
        long result = long.MaxValue;
        // Only a set due date on an active request gives a real count.
        if (!DueDate.IsBelviZaNull() && Status.IsActive())
        {
            ROIFacility.FromID(Session, FacilityID);
            if (UseBusinessCalendar(out var calendar))
            {
                // An overdue request gets a negative count. The start day is excluded, so a
                // request due yesterday gives -1.
                if (DueDate < DateTime.Today)
                {
                    result = -calendar.GetBusinessDaysCountExcludingStartDay(DueDate, DateTime.Today);
                }
                else
                {
                    result = calendar.GetBusinessDaysCountExcludingStartDay(DateTime.Today, DueDate);
                }
            }
            else
            {
                // Plain calendar days. DueDate is not truncated, so a time part on DueDate can
                // shorten the result by the cast toward zero.
                result = (long)(DueDate - DateTime.Today).TotalDays;
            }
        }

        return result;
    }

    /// <summary>
    /// Recomputes DueDate from scratch. It is reset to the empty time first, so a facility without
    /// DaysUntilDue leaves the request with no due date.
    /// </summary>
    public void CalculateDueDate()
    {
        // The reset happens before the facility lookup, so a facility without days until due
        // leaves no due date.
        DueDate = BelviZaEmptyTime.Value;
        ROIFacility facility = ROIFacility.FromID(Session, FacilityID);
        long? daysUntilDue = facility.DaysUntilDue;
        if (daysUntilDue.HasValue)
        {
            // Past hold days are added so the due date moves out by the time already spent on
            // hold. Example: 30 days until due plus 4 days on hold gives 34.
            if (facility.OnHoldPushesDueDateResolved)
            {
                daysUntilDue += GetDaysOnHold();
            }

            // The base date falls back from SubmittedDate to RequestDate and then to today,
            // whichever is the first one set.
            DateTime date = SubmittedDate;
            if (date.IsBelviZaNull())
            {
                date = RequestDate;
                if (date.IsBelviZaNull())
                {
                    date = DateTime.Today;
                }
            }

            // Business days skip non-working days in the calendar. Otherwise calendar days are
            // added, so 10 days from a Friday lands on a Monday.
            if (UseBusinessCalendar(out var calendar))
            {
                DueDate = calendar.DateAfterBusinessDays(date, daysUntilDue.Value);
            }
            else
            {
                DueDate = date.AddDays((double)daysUntilDue.Value);
            }
        }
    }

    /// <summary>
    /// A calendar is used only when the facility respects business calendars and the system
    /// settings name one. A configured ID that no longer resolves throws rather than silently
    /// falling back to calendar days.
    /// </summary>
    private bool UseBusinessCalendar(out Meldanix.Core.BusinessCalendars.BusinessCalendar calendar)
    {
        calendar = null;
        long businessCalendarID = ROISystemSettings.GetROISystemSettings(Session.DataSourceName).BusinessCalendarID;
        // The facility is loaded on each call to read its business calendar setting.
        if (ROIFacility.FromID(Session, FacilityID).RespectBusinessCalendar && businessCalendarID > 0)
        {
            calendar = Meldanix.Core.BusinessCalendars.BusinessCalendar.FromID(Session.DataSourceName, businessCalendarID);
            if (calendar == null)
            {
                throw new InvalidOperationException($"Invalid ROI System Setting: Business Calendar ID: {businessCalendarID}");
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Sums the days spent on hold over all completed holds. On-hold log entries are read as
    /// start/end pairs: entry 0 to 1, then 2 to 3, and so on.
    /// </summary>
    private long GetDaysOnHold()
    {
        ROIRequestTransactionLogList onHoldEntries = ROIRequestTransactionAudit.GetOnHoldEntries(Session, ID);
        long days = 0L;
        bool useBusinessCalendar = UseBusinessCalendar(out var calendar);
        // Example: hold entries on days 1, 4, 10 and 12 give 3 + 2 = 5 days. A fifth entry on day
        // 20 is the open hold and is skipped.
        for (int i = 0; i < onHoldEntries.Count; i++)
        {
            // An odd trailing entry is a hold that has not ended yet. It is skipped here and
            // counted by GetDaysOnHoldForCurrentHold.
            if (onHoldEntries.Count <= i + 1)
            {
                continue;
            }

            // Only the date parts are used, so the times of the log entries do not count.
            DateTime holdStart = onHoldEntries[i].LogDate.Date;
            DateTime holdEnd = onHoldEntries[i + 1].LogDate.Date;
            if (useBusinessCalendar)
            {
                // With a business calendar only business time counts, and the fractional day is
                // truncated toward zero by the long cast.
                days += (long)calendar.ElapsedBusinessTime(holdStart, holdEnd).TotalDays;
            }
            else
            {
                days += (long)(holdEnd - holdStart).TotalDays;
            }

            // The extra increment, together with the loop's own increment, moves to the next start
            // entry so that an end entry is never treated as a start.
            i++;
        }

        return days;
    }

    /// <summary>
    /// Days from the start of the hold still open up to today, counted from the date part only.
    /// Returns 0 when no open hold entry exists.
    /// </summary>
    private long GetDaysOnHoldForCurrentHold()
    {
        ROIRequestTransactionAudit currentOnHoldEntry = ROIRequestTransactionAudit.GetCurrentOnHoldEntry(Session, ID);
        long days = 0L;
        if (currentOnHoldEntry != null)
        {
            if (UseBusinessCalendar(out var calendar))
            {
                days += (long)calendar.ElapsedBusinessTime(currentOnHoldEntry.LogDate.Date, DateTime.Today).TotalDays;
            }
            else
            {
                days += (long)(DateTime.Today - currentOnHoldEntry.LogDate.Date).TotalDays;
            }
        }

        return days;
    }

    /// <summary>
    /// Nothing happens if the data layer refuses completion. Otherwise, outside documents of
    /// finished batches are deleted when settings require it.
    /// </summary>
    private void markCompleted()
    {
        ROIRequestStatus status = Status;
        var requestDataAccess = new RequestDataAccess(Session);
        if (!requestDataAccess.MarkCompleted(this))
        {
            return;
        }

        new ROIRequestTransactionAudit(Session)
        {
            RequestID = ID,
            PriorStatus = status,
            NewStatus = Status
        }.Save();
        if (ROISystemSettings.GetROISystemSettings(Session.DataSourceName).DeleteExternalDocuments)
        {
            var batchDataAccess = new ROIRequestXBatchDataAccess(Session);
            ROIRequestXBatchList allBatchesForRequest = batchDataAccess.GetAllBatchesForRequest(ID);
            List<long> list = new List<long>();
            foreach (ROIRequestXBatch item in allBatchesForRequest)
            {
                // A batch that cannot be found counts as not done.
                if (ReportCaptureBatch.GetBatch(Session, item.BatchID)?.IsDone() ?? false)
                {
                    list.Add(item.BatchID);
                }
            }

            // Documents of the finished batches are deleted first, and then the batches are
            // released.
            ReportCaptureAPI.DeleteBatchDocuments(Session, list);
            ReportCaptureAPI.ReleaseBatch(Session, list);
        }
    }

    internal static void SaveComments(Session session, long id, string comments)
    {
        var requestDataAccess = new RequestDataAccess(session);
        // The reload serves only as an existence check. The comments are saved by ID.
        if (requestDataAccess.GetRequest(id).IsNew)
        {
            throw new RequestNotFoundException(id);
        }

        // The comment is saved, and the audit is written every time, even when the text is
        // unchanged.
        requestDataAccess.SaveComments(id, comments);
        new ROIRequestAudit(session, id)
        {
            ActionType = ROILogActions.CommentsUpdated
        }.Save();
    }

    /// <summary>
    /// Builds an unsaved request from a creation document. Each patient record is resolved by chart
    /// number first, then MRN, then MPI, and any unmatched or ambiguous record throws.
    /// </summary>
    public static ROIRequest CreateRequest(Session session, IROICreationProperties requestDocument)
    {
        Guard.VerifyArgumentNotNull(session, "session");
        Guard.VerifyArgumentNotNull(requestDocument, "requestDocument");
        // The request starts Initiated with Normal priority, submitted today, with empty comments
        // so that Comments can be read without throwing.
        ROIRequest request = new ROIRequest
        {
            Status = ROIRequestStatus.Initiated,
            Priority = RequestPriority.Normal,
            SubmittedDate = DateTime.Now.Date,
            Session = session,
            CreatorUserID = session.User.ID,
            Comments = "",
            ShowAttachedPatients = true,
            AuthorizationDocId = requestDocument.AuthorizationDocItemNum,
            FacilityID = requestDocument.FacilityID,
            AdditionalInfo = requestDocument.RequestReason,
            RequesterName = requestDocument.RequesterName,
            RequesterPhone = requestDocument.RequesterPhoneNumber,
            ShipToAddress = requestDocument.RequesterShippingAddress
        };
        if (requestDocument.DueDate.HasValue)
        {
            request.DueDate = requestDocument.DueDate.Value;
        }
        else if (request.FacilityID > 0)
        {
            var facility = ROIFacility.FromID(session, request.FacilityID);
            // The facility's default due date applies only when the document gives no due date.
            // The flag records that it came from the facility.
            if (facility != null && facility.DaysUntilDue.HasValue)
            {
                // CalculateDueDate starts from SubmittedDate, which is today, and uses the
                // facility's days until due.
                request.CalculateDueDate();
                request.UseFacilityDefaultDueDate = true;
            }
        }

        if (requestDocument.StartDate.HasValue)
        {
            request.BeginDate = requestDocument.StartDate.Value;
        }

        if (requestDocument.EndDate.HasValue)
        {
            request.EndDate = requestDocument.EndDate.Value;
        }

        foreach (PatientSearchData patientKeywordDataRecord in requestDocument.PatientKeywordDataRecords)
        {
            // A chart number takes precedence. The other numbers in the record narrow the chart
            // search but are not looked up on their own.
            if (StringUtils.IsNotNullOrEmpty(patientKeywordDataRecord.ChartNumber))
            {
                ChartList matchingCharts = new Chart(session)
                {
                    ChartIDNumber = patientKeywordDataRecord.ChartNumber,
                    ChartAssigningAuthority = patientKeywordDataRecord.ChartNumberAssigningAuthority,
                    MedicalRecordNumber = patientKeywordDataRecord.MedicalRecordNumber,
                    MedicalRecordAssigningAuthority = patientKeywordDataRecord.MedicalRecordNumberAssigningAuthority,
                    MasterPatientIndexNumber = patientKeywordDataRecord.MasterPatientIndexNumber,
                    MasterPatientIndexAssigningAuthority = patientKeywordDataRecord.MasterPatientIndexNumberAssigningAuthority
                }.GetMatchingCharts();
                if (matchingCharts.Count == 1)
                {
                    Chart chart = matchingCharts[0];
                    request.ChartIDs.AddSingleInstance(chart.ID);
                    request.MedicalRecordIDs.AddSingleInstance(chart.MRNumber);
                    request.MasterPatientIndexIDs.AddSingleInstance(chart.MPIID);
                    continue;
                }

                if (matchingCharts.Count == 0)
                {
                    throw new Exception(string.Format("Unable to find a chart for the following search parameters:{0}{1}", Environment.NewLine, patientKeywordDataRecord));
                }

                if (matchingCharts.Count > 1)
                {
                    throw new Exception($"Found multiple chart matches for Chart ID '{patientKeywordDataRecord.ChartNumber}' value found in keyword record.");
                }

                continue;
            }

            if (StringUtils.IsNotNullOrEmpty(patientKeywordDataRecord.MedicalRecordNumber))
            {
                // Without a chart number, the MRN and its assigning authority are looked up.
                MedicalRecord medicalRecord = MedicalRecord.FromMedicalRecordNumber(session, patientKeywordDataRecord.MedicalRecordNumber, patientKeywordDataRecord.MedicalRecordNumberAssigningAuthority);
                if (medicalRecord == null)
                {
                    if (StringUtils.IsNotNullOrEmpty(patientKeywordDataRecord.MedicalRecordNumberAssigningAuthority))
                    {
                        throw new Exception($"Unable to find medical record for MRN '{patientKeywordDataRecord.MedicalRecordNumber}' and Assigning Authority '{patientKeywordDataRecord.MedicalRecordNumberAssigningAuthority}' values found in keyword record.");
                    }

                    throw new Exception($"Unable to find medical record for MRN '{patientKeywordDataRecord.MedicalRecordNumber}' value found in keyword record.");
                }

                // The MPI and assigning authority in the record, when given, must match the found
                // medical record, compared case-insensitively in the current culture.
                if (StringUtils.IsNotNullOrEmpty(patientKeywordDataRecord.MasterPatientIndexNumber) && !medicalRecord.MasterPatientIndexNumber.EqualsCurrentCultureIgnoreCase(patientKeywordDataRecord.MasterPatientIndexNumber))
                {
                    throw new Exception($"Master patient index number '{medicalRecord.MasterPatientIndexNumber}' on medical record '{medicalRecord.MedicalRecordNumberWithAssigningAuthorityDescription}' does not match master patient index number '{patientKeywordDataRecord.MasterPatientIndexNumber}' found in keyword record.");
                }

                if (StringUtils.IsNotNullOrEmpty(patientKeywordDataRecord.MedicalRecordNumberAssigningAuthority) && !medicalRecord.AssigningAuthorityCode.EqualsCurrentCultureIgnoreCase(patientKeywordDataRecord.MedicalRecordNumberAssigningAuthority))
                {
                    throw new Exception($"Assigning Authority '{medicalRecord.AssigningAuthorityCode}' on medical record '{medicalRecord.MedicalRecordNumberWithAssigningAuthorityDescription}' does not match assigning authority '{patientKeywordDataRecord.MedicalRecordNumberAssigningAuthority}' found in keyword record.");
                }

                request.MedicalRecordIDs.AddSingleInstance(medicalRecord.ID);
                request.MasterPatientIndexIDs.AddSingleInstance(medicalRecord.MasterPatientIndexID);
                continue;
            }

            if (StringUtils.IsNotNullOrEmpty(patientKeywordDataRecord.MasterPatientIndexNumber))
            {
                // With only an MPI number, the MPI is looked up with its assigning authority.
                MasterPatientIndex masterPatientIndex = MasterPatientIndex.FromMasterPatientIndexNumber(session, patientKeywordDataRecord.MasterPatientIndexNumber, patientKeywordDataRecord.MasterPatientIndexNumberAssigningAuthority);
                if (masterPatientIndex == null)
                {
                    if (StringUtils.IsNotNullOrEmpty(patientKeywordDataRecord.MasterPatientIndexNumberAssigningAuthority))
                    {
                        throw new Exception("Unable to find patient index for MPI '" + patientKeywordDataRecord.MasterPatientIndexNumber + "' and Assigning Authority '" + patientKeywordDataRecord.MasterPatientIndexNumberAssigningAuthority + "' values found in keyword record.");
                    }

                    throw new Exception("Unable to find patient index for MPI '" + patientKeywordDataRecord.MasterPatientIndexNumber + "' value found in keyword record.");
                }

                request.MasterPatientIndexIDs.AddSingleInstance(masterPatientIndex.ID);
                MedicalRecordList medicalRecordList = MedicalRecord.FromMPIID(session, masterPatientIndex.ID);
                // The MRN is added only when the patient has exactly one medical record.
                if (medicalRecordList != null && medicalRecordList.Count == 1)
                {
                    request.MedicalRecordIDs.AddSingleInstance(medicalRecordList[0].ID);
                }
            }
        }

        return request;
    }

    public static void Cancel(Session session, long requestID, string reason)
    {
        // The request is loaded without items. Cancelling does not need them.
        RequestDataAccess requestDataAccess = new RequestDataAccess(session);
        ROIRequest request = requestDataAccess.GetRequest(requestID);
        request.Cancel(reason);
    }

    public static void Reject(Session session, long requestID, long reasonID, string reason, long rejectionLetterDocID)
    {
        RequestDataAccess requestDataAccess = new RequestDataAccess(session);
        ROIRequest request = requestDataAccess.GetRequest(requestID);
        request.Reject(reasonID, reason, rejectionLetterDocID);
    }

    public static ROIRequestStatus Finalize(Session session, long requestID)
    {
        RequestDataAccess requestDataAccess = new RequestDataAccess(session);
        ROIRequest request = requestDataAccess.GetRequest(requestID);
        // External items are loaded first, so MarkPacketCompleted can count them when there are no
        // pages.
        request.ExternalItems = ExternalItem.GetExternalItemsForRequest(session, requestID);
        request.FinalizeRequest();
        return request.Status;
    }

    public static void AssignToSelf(Session session, long requestID)
    {
        RequestDataAccess requestDataAccess = new RequestDataAccess(session);
        ROIRequest request = requestDataAccess.GetRequest(requestID);
        request.AssignToSelf();
    }

    public static void UnAssign(Session session, long requestID)
    {
        RequestDataAccess requestDataAccess = new RequestDataAccess(session);
        ROIRequest request = requestDataAccess.GetRequest(requestID);
        request.UnAssign();
    }

    public static void UnAssignFromSelf(Session session, long requestID)
    {
        RequestDataAccess requestDataAccess = new RequestDataAccess(session);
        ROIRequest request = requestDataAccess.GetRequest(requestID);
        request.UnAssignFromSelf();
    }

    public static void StartBatch(Session session, long requestID, out bool isBatchRequired)
    {
        RequestDataAccess requestDataAccess = new RequestDataAccess(session);
        ROIRequest request = requestDataAccess.GetRequest(requestID);
        request.StartBatch(out isBatchRequired);
    }

    public static void StopBatch(Session session, long requestID)
    {
        RequestDataAccess requestDataAccess = new RequestDataAccess(session);
        ROIRequest request = requestDataAccess.GetRequest(requestID);
        request.StopBatch();
    }

    /// <summary>
    /// A stub with just the ID is enough to identify the lock for the request.
    /// </summary>
    public static void ReleaseLock(Session session, long requestID)
    {
        // Only the ID and session are set, because the lock is found by that ID.
        ROIRequest request = new ROIRequest
        {
            ID = requestID,
            SessionObject = session
        };
        new LockManager(session).Unlock(new LockableItem(session, request));
    }

    /// <summary>
    /// Uses the same stub request as ReleaseLock to find any lock on the ID.
    /// </summary>
    public static void VerifyNotLocked(Session session, long requestID)
    {
        ROIRequest request = new ROIRequest
        {
            ID = requestID,
            SessionObject = session
        };
        // Throws only when another party's lock is in a state other than Locked or LockedForEdit.
        if (new LockManager(session).IsLocked(new LockableItem(session, request), out var lockedItem) && lockedItem.LockStatus != LockStatus.Locked && lockedItem.LockStatus != LockStatus.LockedForEdit)
        {
            throw new RequestLockedException(session, lockedItem);
        }
    }

    public static void VerifyAccess(Session session, long requestID)
    {
        // The full load is used, with the document security override on by default, so Documents
        // is populated for the checks.
        ROIRequest request = GetRequest(session, requestID);
        if (request.IsNew)
        {
            throw new RequestNotFoundException(requestID);
        }

        request.VerifyAccess();
    }

    /// <summary>
    /// Stores the lock found, either ours or the holder's, so LockDescription can name the holder
    /// when acquisition fails.
    /// </summary>
    public bool TryLock()
    {
        LockManager lockManager = new LockManager(Session);
        LockableItem lockedItem;
        // LockAcquired and the returned value always agree.
        bool lockAcquired = (LockAcquired = lockManager.TryLock(new LockableItem(Session, this), out lockedItem));
        CurrentLock = lockedItem;
        return lockAcquired;
    }

    public static bool IsLockAcquired(Session session, long requestID)
    {
        ROIRequest request = new ROIRequest
        {
            ID = requestID,
            SessionObject = session
        };
        // Locked and LockedForEdit count as acquired. Any other lock status, or no lock, gives
        // false.
        if (new LockManager(session).IsLocked(new LockableItem(session, request), out var lockedItem))
        {
            if (lockedItem.LockStatus != LockStatus.Locked)
            {
                return lockedItem.LockStatus == LockStatus.LockedForEdit;
            }

            return true;
        }

        return false;
    }

    public ROIBatchStatus GetBatchStatus()
    {
        if (ROISystemSettings.GetROISystemSettings(Session.DataSourceName).EnableGatherExternalDoc)
        {
            // All batches of this request are passed to the static overload, which filters them by
            // request ID.
            return GetBatchStatus(Session, ID, ROIRequestXBatch.GetAllBatches(Session, ID.AsEnumerable()));
        }

        return ROIBatchStatus.Undefined;
    }

    /// <summary>
    /// Status precedence is Error, then Partial, then InProgress. Only when every batch is Complete
    /// or NoResults is a final status returned, NoResults if any has none. No batches gives
    /// Undefined.
    /// </summary>
    public static ROIBatchStatus GetBatchStatus(Session session, long requestID, ROIRequestXBatchList batches)
    {
        Guard.VerifyArgumentNotNull(session, "session");
        if (ROISystemSettings.GetROISystemSettings(session.DataSourceName).EnableGatherExternalDoc && batches != null)
        {
            // Batches of other requests in the list are ignored.
            IEnumerable<ROIRequestXBatch> requestBatches = batches.Where((ROIRequestXBatch i) => i.RequestID == requestID);
            if (requestBatches.Any((ROIRequestXBatch rxb) => rxb.BatchStatus == ROIBatchStatus.Error))
            {
                return ROIBatchStatus.Error;
            }

            if (requestBatches.Any((ROIRequestXBatch rxb) => rxb.BatchStatus == ROIBatchStatus.Partial))
            {
                return ROIBatchStatus.Partial;
            }

            if (requestBatches.Any((ROIRequestXBatch rxb) => rxb.BatchStatus == ROIBatchStatus.InProgress))
            {
                return ROIBatchStatus.InProgress;
            }

            // A list with no batches for this request falls through to Undefined.
            if (requestBatches.ToList().Count > 0 && requestBatches.All((ROIRequestXBatch rxb) => rxb.BatchStatus == ROIBatchStatus.Complete || rxb.BatchStatus == ROIBatchStatus.NoResults))
            {
                if (requestBatches.Any((ROIRequestXBatch rxb) => rxb.BatchStatus == ROIBatchStatus.NoResults))
                {
                    return ROIBatchStatus.NoResults;
                }

                return ROIBatchStatus.Complete;
            }
        }

        return ROIBatchStatus.Undefined;
    }

    public ROIPacketStatus GetPacketStatus()
    {
        return GetPacketStatus(Session, ID);
    }

    public static ROIPacketStatus GetPacketStatus(Session session, long requestID)
    {
        ROIPacketBatch batchForRequest = ROIPacketBatch.GetBatchForRequest(session, requestID);
        // A request with no packet batch reports Undefined.
        return batchForRequest?.Status ?? ROIPacketStatus.Undefined;
    }

    public string ToXml(ROIRequestPacket pkt = null)
    {
        // With no packet, the whole request is serialized.
        return XmlSerializerUtility.Serialize(ROIRequestXml.FromROIRequest(this, pkt));
    }

    /// <summary>
    /// The lock is keyed by the request ID and the ROI item lock type, which is why ID-only stubs
    /// can find or release it.
    /// </summary>
    public long LockKeyID => ID;

    public LockType LockType => LockType.LockROIItem;

    /// <summary>
    /// The lock time is always the current moment, taken at each read.
    /// </summary>
    public DateTime LockTime => DateTime.Now;

}
