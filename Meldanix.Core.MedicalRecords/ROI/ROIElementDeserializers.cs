/*
 * Builds the element deserializers that turn serialized request data into ROIRequest objects,
 * along with their nested documents, addresses, external items and ID values. Each one is a fluent
 * chain in which SetProperty names a property to read, and a following WithCustomDeserializer or
 * FromValue attaches to the property named just before it. The three private deserializers feed
 * the two public ones. RequestItemDeserializer uses the ID-only value reader, and
 * RequestDeserializer uses all three plus RequestItemDeserializer for its Documents list. As
 * static readonly fields they are built once and then shared by every caller.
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
using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Types.Serialization;
using DataConstants = Meldanix.Common.MedicalRecords.DataConstants;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// Static field initializers run in the order the fields are declared. Each private
    /// deserializer must therefore stay above the public ones that use it. If it were moved below
    /// them, it would still be null when RequestItemDeserializer or RequestDeserializer is built.
    /// </summary>
    public static class ROIElementDeserializers
    {
        /// <summary>
        /// Reads only the ID of each element, which is enough for the plain ID lists. These are
        /// ConfidentialityCodeIDs on a request item, and ChartIDs, MasterPatientIndexIDs,
        /// MedicalRecordIDs, DocTypeIDs and VPDMovedDocIDs on a request. A property added here
        /// would be read for all of those lists at once.
        /// </summary>
        private static readonly ElementDeserializer<Value> _genericValueDeserializer =
            ElementSerializerFactory.BuildDeserializer<Value>()
            .SetProperty("ID")
            .CreateDeserializer();

        /// <summary>
        /// Used only for a request's ExternalItems. TotalCost is read as its own value beside
        /// Quantity and CostPerItem. Nothing in this chain derives it from the other two, so a
        /// total that disagrees with them is kept as read.
        /// </summary>
        private static readonly ElementDeserializer<ExternalItem> _externalItemDeserializer =
            ElementSerializerFactory.BuildDeserializer<ExternalItem>()
            .SetProperty("ID")
            .SetProperty("Description")
            .SetProperty("Quantity")
            .SetProperty("CostPerItem")
            .SetProperty("TotalCost")
                .CreateDeserializer();

        /// <summary>
        /// One instance serves both ShipToAddress and BillToAddress, so a property added or removed
        /// here changes how both addresses are read. The chain names only these six address parts.
        /// </summary>
        private static readonly ElementDeserializer<Address> _addressDeserializer =
            ElementSerializerFactory.BuildDeserializer<Address>()
            .SetProperty("Line1")
            .SetProperty("Line2")
            .SetProperty("City")
            .SetProperty("State")
            .SetProperty("Zip")
            .SetProperty("Country")
            .CreateDeserializer();

        /// <summary>
        /// ItemID is filled from the serialized "ID" value rather than from a property of that
        /// name.
        /// </summary>
        public static readonly ElementDeserializer<RequestItem> RequestItemDeserializer =
            ElementSerializerFactory.BuildDeserializer<RequestItem>()
            .SetProperty("RequestID")
            .SetProperty("ChartID")
            .SetProperty("ChartTitle")
            .SetProperty("AccountNumber")
            .SetProperty("MasterPatientIndexID")
            .SetProperty("MasterPatientTitle")
            .SetProperty("MedicalRecordNumberID")
            .SetProperty("MedicalRecordTitle")
            .SetProperty("ItemID")
            .FromValue("ID")
            .SetProperty("DocumentTypeID")
            .SetProperty("PageCount")
            .SetProperty("DocumentTypeName")
            .SetProperty("Sequence")
            .SetProperty("RenditionID")
            .SetProperty("CreatorUserID")
            .SetProperty("RevisionID")
            .SetProperty("ManuallyEntered")
            .SetProperty("DateAdded")
            .SetProperty("Name")
            .SetProperty("DocumentDate")
            .SetProperty("IsDeleted")
            .SetProperty("IsPurged")
            .SetProperty("IsRequestRejectionLetter")
            .SetProperty("IsRequestBillingStatement")
            .SetProperty("ExcludedPages")
            .SetProperty("ConfidentialityCodeIDs")
            .WithCustomDeserializer(_genericValueDeserializer)
            .CreateDeserializer();

        /// <summary>
        /// Status is parsed by name with case-sensitive matching, so an unknown or differently
        /// cased name throws instead of defaulting.
        /// </summary>
        public static readonly ElementDeserializer<ROIRequest> RequestDeserializer =
            ElementSerializerFactory.BuildDeserializer<ROIRequest>()
            .SetProperty(DataConstants.ElementProperties.Request.ID)
            .SetFromValue("Status", (r, v) => r.Status = (ROIRequestStatus)Enum.Parse(typeof(ROIRequestStatus), v, false))
            .SetProperty("AuthorizationDocId")
            .SetProperty(DataConstants.ElementProperties.Request.PatientName)
            .SetProperty(DataConstants.ElementProperties.Request.PatientNumber)
            .SetProperty("PatientID")
            .SetProperty(DataConstants.ElementProperties.Request.PatientDOB)
            .SetProperty(DataConstants.ElementProperties.Request.RequesterName)
            .SetProperty("RequesterEmail")
            .SetProperty("ShipToAddress")
                .WithCustomDeserializer(_addressDeserializer)
            .SetProperty("BillToAddress")
                .WithCustomDeserializer(_addressDeserializer)
            .SetProperty("Relationship")
            .SetProperty("RequesterCompanyName")
            .SetProperty("RequesterPhone")
            .SetProperty("AmountPaid")
            .SetProperty("RequesterFax")
            .SetProperty("DeliveryMethod")
            .SetProperty(DataConstants.ElementProperties.Request.Priority)
            .SetProperty("ExternalPageCount")
            .SetProperty(DataConstants.ElementProperties.Request.AdditionalInfo)
            .SetProperty(DataConstants.ElementProperties.Request.ReferenceNumber)
            .SetProperty("RequestTypeID")
            .SetProperty("FacilityID")
            .SetProperty(DataConstants.ElementProperties.Request.Comments)
            .SetProperty("SortType")
            .SetProperty("SubmittedDate")
            .SetProperty(DataConstants.ElementProperties.Request.DueDate)
            .SetProperty("WorkUserID")
            .SetProperty("RejectReason")
            .SetProperty("RejectReasonID")
            .SetProperty("BeginDate")
            .SetProperty("EndDate")
            .SetProperty("RequesterID")
            .SetProperty("PricingPolicyID")
            .SetProperty("Cost")
            .SetProperty("CostAdjustment")
            .SetProperty("TaxAmount")
            .SetProperty(DataConstants.ElementProperties.Request.OriginalInvoiceDate)
            .SetProperty(DataConstants.ElementProperties.Request.CurrentInvoiceDate)
            .SetProperty("PacketID")
            .SetProperty("ShippingCost")
            .SetProperty("Flags")
            .SetProperty("TotalCost")
            .SetProperty("Documents")
            .WithCustomDeserializer(RequestItemDeserializer)
            .SetProperty("ChartIDs")
            .WithCustomDeserializer(_genericValueDeserializer)
            .SetProperty("MasterPatientIndexIDs")
            .WithCustomDeserializer(_genericValueDeserializer)
            .SetProperty("MedicalRecordIDs")
            .WithCustomDeserializer(_genericValueDeserializer)
            .SetProperty("DocTypeIDs")
            .WithCustomDeserializer(_genericValueDeserializer)
            .SetProperty("ExternalItems")
            .WithCustomDeserializer(_externalItemDeserializer)
            .SetProperty("VPDMovedDocIDs")
            .WithCustomDeserializer(_genericValueDeserializer)
            .CreateDeserializer();
    }
}
