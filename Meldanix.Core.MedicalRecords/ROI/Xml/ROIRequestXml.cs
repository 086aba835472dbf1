/*
 * Converts a release of information request into a tree of XML-serializable objects: request
 * header, facility, requester, patient, invoice lines and an inventory of documents, charts,
 * master patient indexes and medical records. FromROIRequest first copies the request's own fields
 * and money totals, then fills in names and addresses through lookups by ID (reject reason,
 * facility, patient record, request type, clerk). Each lookup that finds nothing leaves the empty
 * default set by the constructor. An optional packet narrows the inventory to the packet's items,
 * while the pricing and external invoice lines still come from the whole request. The result is
 * returned to the caller to serialize.
 */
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
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Core.Healthcare.Gender;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Localization;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.ROI.Xml
{
    /// <summary>
    /// XmlSerializer writes the root element as ROIRequest with no namespace, and writes each
    /// public property under the element name given in its XmlElement attribute.
    /// </summary>
    [XmlRoot(ElementName = "ROIRequest", Namespace = "")]
    [Serializable()]
    public class ROIRequestXml
    {
        /// <summary>
        /// These backing fields let the date setters turn the null date into a real null before it
        /// is stored.
        /// </summary>
        private DateTime? _dueDate;
        private DateTime? _submittedDate;
        private DateTime? _requestDate;

        [XmlElement("ID")] public long ID { get; set; }

        /// <summary>
        /// This holds the request type's display name, found by RequestTypeID in FromROIRequest,
        /// and stays empty when that lookup fails.
        /// </summary>
        [XmlElement("Type")] public string RequestTypeName { get; set; }

        [XmlElement("RequestDate")]
        public DateTime? RequestDate
        {
            get { return _requestDate; }
            // Values that are the OnBase null date are stored as null, so the element is left out
            // of the XML rather than showing a placeholder date. DueDate and SubmittedDate follow
            // the same rule.
            set { _requestDate = value.HasValue && !value.Value.IsBelviZaNull() ? value : null; }
        }

        [XmlElement("SubmittedDate")]
        public DateTime? SubmittedDate
        {
            get { return _submittedDate; }
            set { _submittedDate = value.HasValue && !value.Value.IsBelviZaNull() ? value : null; }
        }

        [XmlElement("DueDate")]
        public DateTime? DueDate
        {
            get { return _dueDate; }
            set { _dueDate = value.HasValue && !value.Value.IsBelviZaNull() ? value : null; }
        }

        /// <summary>
        /// This is the display name of the work user, found by WorkUserID in the cached user info,
        /// and stays empty when that user is not found.
        /// </summary>
        [XmlElement("ClerkName")] public string WorkUserName { get; set; }

        /// <summary>
        /// These start as whole-request values. When a packet is given, DocumentCount and
        /// TotalPageCount are replaced by the packet's values, but ExternalItemCount is not.
        /// </summary>
        [XmlElement("DocumentCount")] public long DocumentCount { get; set; }
        [XmlElement("TotalPageCount")] public long TotalPageCount { get; set; }
        [XmlElement("ExternalItemCount")] public long ExternalItemCount { get; set; }

        /// <summary>
        /// RejectReason is the request's own text. RejectReasonName is looked up from
        /// RejectReasonID and stays empty when there is none.
        /// </summary>
        [XmlElement("RejectReason")] public string RejectReason { get; set; }

        [XmlElement("RejectReasonName")] public string RejectReasonName { get; set; }

        [XmlElement("Reason")] public string Reason { get; set; }

        [XmlElement("ReferenceNumber")] public string ReferenceNumber { get; set; }

        [XmlElement("Facility")] public FacilityXml Facility { get; set; }

        [XmlElement("Requester")] public RequesterXml Requester { get; set; }

        [XmlElement("Patient")] public PatientXml Patient { get; set; }

        [XmlElement("Invoice")] public InvoiceXml Invoice { get; set; }

        [XmlElement("Inventory")] public InventoryXml Inventory { get; set; }

        /// <summary>
        /// Helper class using default constructors instead of null
        /// </summary>
        public ROIRequestXml()
        {
            // Every nested part starts as an empty instance, so the printable summary can read
            // Facility, Requester, Patient, Invoice and Inventory without null checks when a
            // lookup finds nothing.
            Facility = new FacilityXml();
            Requester = new RequesterXml();
            Patient = new PatientXml();
            Invoice = new InvoiceXml();
            Inventory = new InventoryXml();

            // The strings start as empty rather than null. XmlSerializer leaves out a null string
            // element, so with these defaults the elements are written even when no value was set.
            RequestTypeName = String.Empty;
            WorkUserName = String.Empty;

            RejectReason = String.Empty;
            RejectReasonName = String.Empty;

            Reason = String.Empty;
            ReferenceNumber = String.Empty;
        }

        /// <summary>
        /// Builds the xml representation of a release of information request
        /// </summary>
        /// <param name="request">The request to convert</param>
        /// <param name="pkt">Optional packet limiting the documents that are included</param>
        /// <returns>The populated <see cref="ROIRequestXml"/></returns>
        public static ROIRequestXml FromROIRequest(ROIRequest request, ROIRequestPacket pkt = null)
        {
            // This reads request.Session before the guards below run, so a null request or session
            // fails here with a NullReferenceException rather than a guard exception.
            var settings = ROISystemSettings.GetROISystemSettings(request.Session.DataSourceName);
            Guard.VerifyArgumentNotNull(request, "request");
            Guard.VerifyArgumentNotNull(request.Session, "session");
            // The invoice age is read once and then used for all four aging flags below.
            long invoiceAge = request.InvoiceAge;

            // The three dates go through the property setters here, so a null date in the request
            // comes out as a missing element. The patient starts with only name, DOB and number;
            // SSN and address may be added later.
            var requestXml = new ROIRequestXml
            {
                ID = request.ID,
                RequestDate = request.RequestDate,
                SubmittedDate = request.SubmittedDate,
                DueDate = request.DueDate,
                DocumentCount = request.Documents.Count,
                TotalPageCount = request.PageCount + request.ExternalPageCount,
                ExternalItemCount = request.ExternalItems.Sum(item => item.Quantity),
                RejectReason = request.RejectReason,
                ReferenceNumber = request.ReferenceNumber,
                Reason = request.AdditionalInfo,
                Patient = new PatientXml
                {
                    Name = request.PatientName,
                    DOB = request.PatientDOB,
                    PatientIdentifier = request.PatientNumber
                }
            };

            // Money values are formatted with the "c" format, the current culture's currency
            // format. SubTotal is Cost minus CostAdjustment, and AmountDue is TotalCost minus
            // AmountPaid, so TotalCost 50 and AmountPaid 20 gives 30. At most one aging flag is
            // true. An age below 30 sets none, 30 to 59 sets Is30DaysOld, 75 sets only
            // Is60DaysOld, and 120 or more sets Is120DaysOld.
            requestXml.Invoice = new InvoiceXml
            {
                PageCount = request.PageCount,
                AdditionalPageCount = request.ExternalPageCount,
                Cost = request.Cost.ToString("c"),
                SubTotal = (request.Cost - request.CostAdjustment).ToString("c"),
                ExternalItemCount = request.ExternalItems.Sum(e => e.Quantity),
                ExternalItemTotal = request.ExternalItems.Sum(e => e.TotalCost).ToString("c"),
                GrandTotal = request.TotalCost.ToString("c"),
                CostAdjustment = request.CostAdjustment.ToString("c"),
                Tax = request.TaxAmount.ToString("c"),
                ShipCost = request.ShippingCost.ToString("c"),
                AmountPaid = request.AmountPaid.ToString("c"),
                AmountDue = (request.TotalCost - request.AmountPaid).ToString("c"),
                PaymentMethod = request.PaymentType.LocalizeString(),
                PaymentDescription = request.PaymentDescription,
                OriginalInvoiceDate = !request.OriginalInvoiceDate.IsBelviZaNull() ? request.OriginalInvoiceDate : (DateTime?)null,
                Is30DaysOld = invoiceAge >= 30 && invoiceAge < 60,
                Is60DaysOld = invoiceAge >= 60 && invoiceAge < 90,
                Is90DaysOld = invoiceAge >= 90 && invoiceAge < 120,
                Is120DaysOld = invoiceAge >= 120
            };

            // The pricing items are priced on the whole request's page count, taken before any
            // packet narrowing further down. They are marked as not external.
            foreach (var pricingItem in ROIPricingPolicy.GetPricingItems(request.Session.DataSourceName, request.PricingPolicyID, requestXml.TotalPageCount, null))
            {
                // Each pricing item becomes one invoice line with cost, total and count stored as
                // formatted strings. IsExternal holds the localized STR_RC_NO text, not a boolean.
                requestXml.Invoice.Items.Add(new PricingItemXml
                {
                    Name = pricingItem.Name,
                    Cost = pricingItem.Cost.ToString("c"),
                    IsExternal = Strings.GetString("STR_RC_NO"),
                    Total = pricingItem.TotalCost.ToString("c"),
                    Count = pricingItem.Quantity.ToString()
                });
            }

            // A reason ID of zero or less means the request has no reject reason. The lookup can
            // also return null, and in that case the name stays empty.
            if (request.RejectReasonID > 0)
            {
                // The reject reason is only looked up when RejectReasonID is positive.
                var rejectReason = ROIRejectReason.FromID(request.Session, request.RejectReasonID);
                if (rejectReason != null)
                {
                    requestXml.RejectReasonName = rejectReason.Name;
                }
            }

            // Phone and fax numbers pass through the settings' GetMaskedPhone before they are
            // stored. Both addresses are copied field by field, Country included.
            requestXml.Requester = new RequesterXml
            {
                Name = request.RequesterName,
                Relationship = request.Relationship,
                Email = request.RequesterEmail,
                CompanyName = request.RequesterCompanyName,
                PhoneNumber = settings.GetMaskedPhone(request.RequesterPhone),
                FaxNumber = settings.GetMaskedPhone(request.RequesterFax),
                ShippingAddress = new AddressXml
                {
                    Line1 = request.ShipToAddress.Line1,
                    Line2 = request.ShipToAddress.Line2,
                    City = request.ShipToAddress.City,
                    State = request.ShipToAddress.State,
                    Zip = request.ShipToAddress.Zip,
                    Country = request.ShipToAddress.Country
                },
                BillingAddress = new AddressXml
                {
                    Line1 = request.BillToAddress.Line1,
                    Line2 = request.BillToAddress.Line2,
                    City = request.BillToAddress.City,
                    State = request.BillToAddress.State,
                    Zip = request.BillToAddress.Zip,
                    Country = request.BillToAddress.Country
                }
            };

            // When no facility is found, the empty FacilityXml from the constructor stays in
            // place.
            var facility = MedicalFacility.FromID(request.Session, request.FacilityID);
            if (facility != null)
            {
                // Unlike the requester addresses, the facility address has no Country value.
                requestXml.Facility = new FacilityXml
                {
                    Name = facility.Name,
                    PhoneNumber = facility.PhoneNumber,
                    FaxNumber = facility.FaxNumber,
                    Address = new AddressXml
                    {
                        Line1 = facility.Address1,
                        Line2 = facility.Address2,
                        City = facility.City,
                        State = facility.State,
                        Zip = facility.ZipCode
                    }
                };
            }

            // The patient address and SSN are filled in only when exactly one patient can be
            // identified. Otherwise the patient section keeps only the name, DOB and number taken
            // from the request.
            MedicalRecord patientRecord = null;
            // PatientIDMethod decides whether PatientID and PatientNumber refer to a master
            // patient index or to a medical record. With any other method, no record is looked up
            // and the patient keeps only the request's values.
            if (settings.PatientIDMethod == PatientIDMethod.MasterPatientIndex)
            {
                // A positive PatientID wins. The patient number is only used when there is no ID.
                if (request.PatientID > 0)
                {
                    patientRecord = MedicalRecord.FromMPIIDSingle(request.Session, request.PatientID);
                }
                else if (!request.PatientNumber.IsNullOrEmpty())
                {
                    var records = MedicalRecord.FromMasterPatientIndexNumber(request.Session, request.PatientNumber);
                    // A master patient index number that matches zero records or more than one is
                    // ambiguous, so no record is used.
                    if (records.Count == 1)
                    {
                        // Because the count is exactly one, FirstOrDefault here always returns
                        // that one record.
                        patientRecord = records.FirstOrDefault();
                    }
                }
            }
            else if (settings.PatientIDMethod == PatientIDMethod.MedicalRecord)
            {
                // In this mode PatientID is read as a medical record ID, not a master patient
                // index ID.
                if (request.PatientID > 0)
                {
                    patientRecord = MedicalRecord.FromID(request.Session, request.PatientID);
                }
                else if (!request.PatientNumber.IsNullOrEmpty())
                {
                    var records = MedicalRecord.FromMedicalRecordNumber(request.Session, request.PatientNumber);
                    // Several medical records are accepted as long as they all belong to one
                    // master patient index. The first record then supplies the address.
                    if (records.Select(m => m.MasterPatientIndexID).Distinct().Count() == 1)
                    {
                        // For example, records whose master patient index IDs are 7, 7 and 7 give
                        // a distinct count of 1, so the first record is used. IDs 7 and 8 give 2,
                        // and no records give 0, so in both cases no record is used and records[0]
                        // is never reached.
                        patientRecord = records[0];
                    }
                }
            }

            // Only SSN and address come from the found record. The name, DOB and patient number
            // set earlier from the request are kept.
            if (patientRecord != null)
            {
                requestXml.Patient.SSN = patientRecord.PatientSSN;
                requestXml.Patient.Address = new AddressXml
                {
                    Line1 = patientRecord.Address1,
                    Line2 = patientRecord.Address2,
                    City = patientRecord.City,
                    State = patientRecord.State,
                    Zip = patientRecord.ZipCode
                };
            }

            // When no request type is found, RequestTypeName keeps the empty string from the
            // constructor.
            var requestType = RequestType.FromID(request.Session.DataSourceName, request.RequestTypeID);
            if (requestType != null)
            {
                requestXml.RequestTypeName = requestType.DisplayName;
            }

            // The clerk is found in the cached user info for the data source, not through the
            // session.
            var workUser = CachedUserInfoProvider.GetCachedUserInfo(request.Session.DataSourceName).Find(request.WorkUserID);
            if (workUser != null)
            {
                requestXml.WorkUserName = workUser.DisplayName;
            }

            // These four are left unset here because each branch below assigns all of them.
            RequestItemList documents;
            List<long> chartIDs;
            List<long> mpiIDs;
            List<long> mrIDs;
            // Without a packet, the inventory covers the whole request. With a packet, only the
            // items in it are included, and the chart, MPI and MRN IDs are gathered from those
            // items with duplicates and non-positive IDs skipped.
            if (pkt == null)
            {
                // Without a packet, the ID lists are taken straight from the request's chart,
                // master patient index and medical record collections.
                documents = request.Documents;
                chartIDs = request.ChartIDs.Select(v => v.ID).ToList();
                mpiIDs = request.MasterPatientIndexIDs.Select(v => v.ID).ToList();
                mrIDs = request.MedicalRecordIDs.Select(v => v.ID).ToList();
            }
            else
            {
                documents = new RequestItemList();
                chartIDs = new List<long>();
                mpiIDs = new List<long>();
                mrIDs = new List<long>();
                foreach (var packetItem in pkt.Items)
                {
                    var requestItem = packetItem.RequestItem;
                    // First throws an exception if a packet item is not among the request's
                    // documents.
                    documents.Add(request.Documents.First(d => d.ItemID == requestItem.ItemID));
                    // For example, packet items with chart IDs 5, 5 and 0 give a chartIDs list of
                    // just [5].
                    if (requestItem.ChartID > 0 && !chartIDs.Any(c => c == requestItem.ChartID))
                    {
                        chartIDs.Add(requestItem.ChartID);
                    }
                    if (requestItem.MasterPatientIndexID > 0 && !mpiIDs.Any(mpi => mpi == requestItem.MasterPatientIndexID))
                    {
                        mpiIDs.Add(requestItem.MasterPatientIndexID);
                    }
                    if (requestItem.MedicalRecordNumberID > 0 && !mrIDs.Any(mr => mr == requestItem.MedicalRecordNumberID))
                    {
                        mrIDs.Add(requestItem.MedicalRecordNumberID);
                    }
                }
                // These overwrite the request-wide counts set above. The pricing items and invoice
                // page counts are not recomputed.
                requestXml.DocumentCount = documents.Count;
                // This takes the page count of the packet's documents only. Unlike the
                // request-wide total, it does not add ExternalPageCount.
                requestXml.TotalPageCount = documents.PageCount;
            }

            if (documents != null)
            {
                // Each document becomes one DocumentXml, in list order. The master patient index
                // number, the medical record number with assigning authority and the chart number
                // are set only when the item carries that object; otherwise those values are left
                // unset.
                documents.Action(requestItem =>
                {
                    var documentXml = new DocumentXml
                    {
                        Name = requestItem.Name,
                        Type = requestItem.DocumentTypeName,
                        PageCount = requestItem.PageCount
                    };
                    if (requestItem.MasterPatientIndex != null)
                    {
                        documentXml.MasterPatientIndexNumber = requestItem.MasterPatientIndex.MasterPatientIndexNumber;
                    }
                    if (requestItem.MedicalRecord != null)
                    {
                        documentXml.MedicalRecordNumber = requestItem.MedicalRecord.MedicalRecordNumberWithAssigningAuthorityDescription;
                    }
                    if (requestItem.Chart != null)
                    {
                        documentXml.ChartIDNumber = requestItem.Chart.ChartIDNumber;
                    }
                    requestXml.Inventory.Documents.Add(documentXml);
                });
            }

            if (chartIDs != null)
            {
                // The chart lookup can yield null entries, so those are skipped.
                Chart.GetChartsNoMRControlSys(request.Session, chartIDs).Action(chart =>
                {
                    if (chart != null)
                    {
                        // Each chart copies its number, title, MRN, master patient index number,
                        // patient name and admit and discharge dates.
                        requestXml.Inventory.Charts.Add(new ChartXml
                        {
                            ChartNumber = chart.ChartIDNumber,
                            ChartTitle = chart.Name,
                            MRN = chart.MedicalRecordNumber,
                            MPI = chart.MasterPatientIndexNumber,
                            PatientFirstName = chart.PatientFirstName,
                            PatientLastName = chart.PatientLastName,
                            AdmitDate = chart.AdmitDate,
                            DischargeDate = chart.DischargeDate
                        });
                    }
                });
            }

            if (mpiIDs != null)
            {
                // Gender is turned into a name through GenderProvider. The null-conditional gives
                // a null Gender when no gender is found for the ID.
                MasterPatientIndex.FromMPIIDList(request.Session, mpiIDs).Action(mpi =>
                {
                    requestXml.Inventory.MasterPatientIndexes.Add(new MasterPatientIndexXml
                    {
                        MPI = mpi.MasterPatientIndexNumber,
                        PatientFirstName = mpi.PatientFirstName,
                        PatientMiddleName = mpi.PatientMiddleName,
                        PatientLastName = mpi.PatientLastName,
                        DOB = mpi.PatientDOB,
                        SSN = mpi.PatientSSN,
                        Gender = GenderProvider.FromID(request.Session.DataSourceName, mpi.PatientGender)?.Name,
                        SpecialInstructions = mpi.PatientSpecialInstructions,
                        DeceasedDate = mpi.DeceasedDate
                    });
                });
            }

            if (mrIDs != null)
            {
                // This lookup uses medical record number IDs collected above. Gender is resolved
                // the same way as for master patient indexes.
                MedicalRecord.FromMRNIDList(request.Session, mrIDs).Action(mr =>
                {
                    requestXml.Inventory.MedicalRecords.Add(new MedicalRecordXml
                    {
                        MRN = mr.MedicalRecordNumber,
                        MRNWithAssigningAuthority = mr.MedicalRecordNumberWithAssigningAuthorityDescription,
                        MPI = mr.MasterPatientIndexNumber,
                        PatientFirstName = mr.PatientFirstName,
                        PatientMiddleName = mr.PatientMiddleName,
                        PatientLastName = mr.PatientLastName,
                        DOB = mr.PatientDOB,
                        Birthplace = mr.Birthplace,
                        SSN = mr.PatientSSN,
                        Gender = GenderProvider.FromID(request.Session.DataSourceName, mr.PatientGender)?.Name,
                        Address = new AddressXml
                        {
                            Line1 = mr.Address1,
                            Line2 = mr.Address2,
                            City = mr.City,
                            State = mr.State,
                            Zip = mr.ZipCode
                        },
                        HomePhone = mr.HomePhone,
                        WorkPhone = mr.WorkPhone,
                        CellPhone = mr.CellPhone
                    });
                });
            }

            // External items are appended after the pricing items and marked external. They are
            // always the full request's items, even when a packet is given.
            if (request.ExternalItems != null)
            {
                request.ExternalItems.Action(item =>
                {
                    // Each external line shows cost per item, quantity and total. IsExternal holds
                    // the localized STR_RC_YES text, so these lines stand apart from the pricing
                    // lines.
                    requestXml.Invoice.Items.Add(new PricingItemXml
                    {
                        Name = item.Description,
                        Cost = item.CostPerItem.ToString("c"),
                        Count = item.Quantity.ToString(),
                        Total = item.TotalCost.ToString("c"),
                        IsExternal = Strings.GetString("STR_RC_YES")
                    });
                });
            }

            // The finished object tree is returned; nothing is serialized here.
            return requestXml;
        }
    }
}
