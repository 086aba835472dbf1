/*
 * Builds XML elements that describe charts, analyst work rules and UI tabs for the medical-records
 * layer. For charts, the public GetAsXML picks one of two layouts: a compact one for the Coding
 * privilege, and a fuller one for every other privilege, whose content also changes with
 * privilege, queue type and a coding-context flag. Every element is created from the caller's
 * XmlDocument and returned unattached, so the caller decides where it goes. Many values are
 * resolved while the XML is built, through the chart's Session (queues, users, physicians,
 * workflow queues), so each chart can cost several lookups. Free text goes through CDataEscape,
 * while ids, flags and dates are set as plain InnerText.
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
using System.Xml;
using Meldanix.Common.Core;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Helper methods to retrieve Medical Records Domain Objects as XML.
    /// </summary>
    public static class XmlExtensions
    {
        #region Chart

        /// <summary>
        /// Retrieves chart information and all its child data as Xml.
        /// </summary>
        internal static XmlNode GetAsXML(
            this Chart chart,
            XmlDocument parentXmlDoc,
            MedicalRecordsPrivilegeType privilege,
            ChartCodeFlowList initialQueueCharts,
            ChartNoteList activeAnalystReviewNotes,
            DocumentDeficiencyList physicianQueryDeficiencies,
            CorrectionTaskList corrections)
        {
            // Forwards with isGetChartsForCodingContext set to false and an empty queueType.
            // Callers of this overload therefore never get the coding-context block or the
            // unassign-history UserName/ChangeDate elements from the fuller layout; only the
            // privilege changes the shape of the output.
            return chart.GetAsXML(parentXmlDoc, privilege, false, initialQueueCharts, string.Empty, activeAnalystReviewNotes, physicianQueryDeficiencies, corrections);
        }

        /// <summary>
        /// Retrieves chart information and all its child data as Xml.
        /// </summary>
        public static XmlNode GetAsXML(
            this Chart chart,
            XmlDocument parentXmlDoc,
            MedicalRecordsPrivilegeType privilege,
            bool isGetChartsForCodingContext,
            ChartCodeFlowList initialQueueCharts,
            string queueType,
            ChartNoteList activeAnalystReviewNotes,
            DocumentDeficiencyList physicianQueryDeficiencies,
            CorrectionTaskList corrections)
        {
            XmlNode chartNode = null;

            // Coding uses the compact layout, the only one that reads initialQueueCharts,
            // activeAnalystReviewNotes and physicianQueryDeficiencies. Every other privilege goes
            // to GetAsXMLOriginal, which throws if handed Coding, so this branch is what keeps
            // that guard from firing.
            if (privilege == MedicalRecordsPrivilegeType.Coding)
            {
                chartNode = chart.CodingGetAsXML(parentXmlDoc, initialQueueCharts, activeAnalystReviewNotes, physicianQueryDeficiencies, corrections);
            }
            else
            {
                chartNode = chart.GetAsXMLOriginal(parentXmlDoc,
                    privilege,
                    isGetChartsForCodingContext,
                    queueType,
                    corrections);
            }

            // The element was created by parentXmlDoc but is not yet in its tree. XmlDocument only
            // accepts nodes it created, so the caller must append it under a node of that same
            // document.
            return chartNode;
        }

        /// <summary>
        /// Coding uses a subset of chart info.  No child lists are loaded for performance reasons.
        /// </summary>
        private static XmlNode CodingGetAsXML(
            this Chart chart, 
            XmlDocument parentXmlDoc, 
            ChartCodeFlowList initialQueueCharts,
            ChartNoteList activeAnalystReviewNotes,
            DocumentDeficiencyList physicianQueryDeficiencies,
            CorrectionTaskList corrections)
        {
            // The elements below appear in the output in the order they are appended here; each
            // one is a direct child of this Chart element.
            XmlElement chartNode = parentXmlDoc.CreateElement("Chart");

            // Chart ID
            XmlNode chartID = parentXmlDoc.CreateElement("ChartID");
            // Ids, dates and flags are plain InnerText, while names and numbers that may hold
            // arbitrary text are wrapped in CDATA through CDataEscape.
            chartID.InnerText = chart.ID.ToString();
            chartNode.AppendChild(chartID);

            // Chart Number
            XmlNode chartIDNumber = parentXmlDoc.CreateElement("ChartNumber");
            // Inside a CDATA section, characters such as < and & in the chart number appear
            // literally in the serialized XML instead of as entities.
            chartIDNumber.AppendChild(
                CDataEscape(parentXmlDoc, chart.ChartIDNumber));
            chartNode.AppendChild(chartIDNumber);

            // First Name
            XmlNode firstName = parentXmlDoc.CreateElement("PatientFirstName");
            firstName.AppendChild(
                CDataEscape(parentXmlDoc, chart.PatientNameFirstMiddle));
            chartNode.AppendChild(firstName);

            //Last Name Node
            XmlNode lastName = parentXmlDoc.CreateElement("PatientLastName");
            lastName.AppendChild(
                CDataEscape(parentXmlDoc, chart.PatientLastName));
            chartNode.AppendChild(lastName);

            // AdmitType
            XmlNode admitType = parentXmlDoc.CreateElement("AdmitType");
            // A chart with no admit type gets the placeholder text "NO ADMIT TYPE" rather than an
            // empty or missing element.
            string admitTypeName = chart.AdmitType != null ?
                chart.AdmitType.Name : "NO ADMIT TYPE";
            admitType.AppendChild(CDataEscape(parentXmlDoc, admitTypeName));
            chartNode.AppendChild(admitType);

            // Admit Date
            XmlNode admitDate = parentXmlDoc.CreateElement("AdmitDate");
            // ToString with no format follows the current culture for DateTime values, so the date
            // text depends on the server's culture settings.
            admitDate.InnerText = chart.AdmitDate.ToString();
            chartNode.AppendChild(admitDate);

            // Discharge Date
            XmlNode dischargeDate = parentXmlDoc.CreateElement("DischargeDate");
            // When BelviZaEmptyTime.IsBelviZaNull reports the discharge date as unset, the element
            // is written empty instead of carrying that value's date text.
            if (BelviZaEmptyTime.IsBelviZaNull(chart.DischargeDate))
            {
                dischargeDate.InnerText = "";
            }
            else
            {
                dischargeDate.InnerText = chart.DischargeDate.ToString();
            }
            chartNode.AppendChild(dischargeDate);

            // Facility Name
            XmlNode facility = parentXmlDoc.CreateElement("Facility");
            // A missing Facility gives "NO FACILITY", while FacilityID below still writes the raw
            // FacilityNumber.
            string facilityName = chart.Facility != null ?
                chart.Facility.Name : "NO FACILITY";
            facility.AppendChild(CDataEscape(parentXmlDoc, facilityName));
            chartNode.AppendChild(facility);

            // Facility ID
            XmlNode facilityID = parentXmlDoc.CreateElement("FacilityID");
            facilityID.InnerText = chart.FacilityNumber.ToString();
            chartNode.AppendChild(facilityID);

            // Chart Suspended
            XmlNode chartIsOnHold = parentXmlDoc.CreateElement("Suspended");
            // This layout reports IsOnCodingHold under the name Suspended, whereas
            // GetAsXMLOriginal uses IsOnHold for an element with the same name.
            chartIsOnHold.InnerText = chart.IsOnCodingHold ? "True" : "False";
            chartNode.AppendChild(chartIsOnHold);

            // Chart coding flow id
            XmlNode chartCodingFlowID =
                parentXmlDoc.CreateElement("CodingFlowID");
            // CodingFlowID carries the chart's LifecycleID.
            chartCodingFlowID.InnerText = chart.LifecycleID.ToString();
            chartNode.AppendChild(chartCodingFlowID);

            // Chart coding queue id
            XmlNode chartCodingQueueID = parentXmlDoc.CreateElement("CodingQueueID");
            chartCodingQueueID.InnerText = chart.QueueID.ToString();
            chartNode.AppendChild(chartCodingQueueID);

            // Chart queue name
            XmlNode chartCodingQueueName =
                parentXmlDoc.CreateElement("CodingQueueName");
            string codingQueueName = String.Empty;
            // Only a positive QueueID triggers a lookup. For QueueID 7, the element holds that
            // queue's name, or is empty if GetQueue returns null; QueueID 0 or below writes "N/A".
            // Empty and "N/A" therefore mean different things.
            if (chart.QueueID > 0)
            {
                CodingQueue queue =
                    CodingQueue.GetQueue(chart.Session,
                                         chart.QueueID);
                codingQueueName = queue != null ? queue.Name : String.Empty;
            }
            else
            {
                codingQueueName = "N/A";
            }
            chartCodingQueueName.InnerText = codingQueueName;
            chartNode.AppendChild(chartCodingQueueName);

            // Chart coder id
            XmlNode chartCoderID = parentXmlDoc.CreateElement("CoderID");
            chartCoderID.InnerText = chart.CoderID.ToString();
            chartNode.AppendChild(chartCoderID);

            // Chart coder name
            XmlNode chartCodingUserName = parentXmlDoc.CreateElement("CodingUserName");
            string userName = String.Empty;
            // A positive CoderID is first searched in the list from GetCodingUsers for this chart,
            // called with a fixed third argument of 100. It then falls back to UserInfo.FromID,
            // and gives empty text if neither finds the user. CoderID 0 or below writes "N/A".
            if (chart.CoderID > 0)
            {
                UserInfo user =
                    MedicalUserInfo.GetCodingUsers(chart.Session, 
                                                   chart.ID, 
                                                   100)
                                   .Find(chart.CoderID);
                if (user == null)
                {
                    user = UserInfo.FromID(chart.Session, chart.CoderID);
                }
                userName = user != null ? user.DisplayName.ToString() : String.Empty;
            }
            else
            {
                userName = "N/A";
            }
            chartCodingUserName.InnerText = userName;
            chartNode.AppendChild(chartCodingUserName);

            // Entry Date
            XmlNode chartEntryDate = parentXmlDoc.CreateElement("EntryDate");
            chartEntryDate.InnerText = chart.EntryDate.ToString();
            chartNode.AppendChild(chartEntryDate);

            // Is coding completed
            XmlNode chartCodingComplete =
                parentXmlDoc.CreateElement("CodingStatus");
            chartCodingComplete.InnerText = chart.IsCodingComplete.ToString();
            chartNode.AppendChild(chartCodingComplete);

            // Is waiting on analyst review response?
            bool isWaitingOnAnalystReviewResponse = (activeAnalystReviewNotes.FindForChartID(chart.ID) != null);
            XmlNode waitingOnAnalystReview = parentXmlDoc.CreateElement("WaitingOnAnalystReview");
            waitingOnAnalystReview.InnerText = Convert.ToString(isWaitingOnAnalystReviewResponse);
            chartNode.AppendChild(waitingOnAnalystReview);

            // Is waiting on physician query response?
            bool isWaitingOnPhysicianQueryResponse = (physicianQueryDeficiencies.FindForChartID(chart.ID) != null);
            XmlNode waitingOnPhysicianQuery = parentXmlDoc.CreateElement("WaitingOnPhysQuery");
            waitingOnPhysicianQuery.InnerText = Convert.ToString(isWaitingOnPhysicianQueryResponse);
            chartNode.AppendChild(waitingOnPhysicianQuery);

            // Does chart have an active correction?
            bool hasActiveCorrection = false;
            // corrections is optional: when it is null the element is still written, as "False".
            if (corrections != null)
            {
                hasActiveCorrection = corrections.HasTaskForChart(chart.ID);
            }
            XmlNode hasActiveCorrectionNode = parentXmlDoc.CreateElement("HasActiveCorrection");
            hasActiveCorrectionNode.InnerText = Convert.ToString(hasActiveCorrection);
            chartNode.AppendChild(hasActiveCorrectionNode);

            // Chart Owner
            XmlNode codingChartOwner = chart.AddCodingChartOwnerNode(parentXmlDoc, initialQueueCharts);
            chartNode.AppendChild(codingChartOwner);

            return chartNode;
        }

        /// <summary>
        /// On a workflow coding system the status is always NotAvailable and initialQueueCharts is
        /// ignored. Otherwise chart.Coding computes the status from initialQueueCharts.
        /// Convert.ToString writes the enum member's name for defined values.
        /// </summary>
        private static XmlNode AddCodingChartOwnerNode(this Chart chart, XmlDocument document, ChartCodeFlowList initialQueueCharts)
        {
            XmlNode chartOwnerNode = document.CreateElement("CodingChartOwner");

            if (WorkflowUtility.IsWorkflowCodingSystem(chart.Session))
            {
                chartOwnerNode.InnerText = Convert.ToString(Meldanix.Common.MedicalRecords.CodingChartOwnerStatus.NotAvailable);
            }
            else
            {
                chartOwnerNode.InnerText = Convert.ToString(chart.Coding.GetCodingChartOwnerStatus(initialQueueCharts));
            }

            return chartOwnerNode;
        }

        /// <summary>
        /// Original version of GetChartAsXml used by Analyst, Analytics, and Encoder.
        /// </summary>
        private static XmlNode GetAsXMLOriginal(
            this Chart chart,
            XmlDocument parentXmlDoc,
            MedicalRecordsPrivilegeType privilege,
            bool isGetChartsForCodingContext,
            string queueType,
            CorrectionTaskList corrections)
        {
            // Rejects Coding outright, so this layout can never stand in for the compact one; the
            // public GetAsXML never reaches this throw.
            if (MedicalRecordsPrivilegeType.Coding == privilege)
            {
                throw new MedicalRecordsException("ERROR: Method 'GetAsXML_Orignal' should not be called to generate xml for a coding chart.  Use 'GetCodingChartAsXML' instead.");
            }

            XmlNode chartNode = parentXmlDoc.CreateElement("Chart");

            // These privilege-specific elements come before ChartID, so ChartID's position among
            // the children varies by privilege: Physician adds PhysicianUserID first, and
            // WorkflowCoding adds WorkflowVirtualEformDocumentID.
            if (MedicalRecordsPrivilegeType.Physician == privilege)
            {
                XmlNode physUserID = parentXmlDoc.CreateElement("PhysicianUserID");
                physUserID.InnerText = chart.PhysicianUserID.ToString();
                chartNode.AppendChild(physUserID);
            }

            if (MedicalRecordsPrivilegeType.WorkflowCoding == privilege)
            {
                XmlNode eFormDocID = parentXmlDoc.CreateElement("WorkflowVirtualEformDocumentID");
                eFormDocID.InnerText = Convert.ToString(chart.VirtualEFormDocumentID);
                chartNode.AppendChild(eFormDocID);
            }

            XmlNode chartID = parentXmlDoc.CreateElement("ChartID");
            chartID.InnerText = chart.ID.ToString();
            chartNode.AppendChild(chartID);

            XmlNode chartIDNumber = parentXmlDoc.CreateElement("ChartNumber");
            chartIDNumber.AppendChild(CDataEscape(parentXmlDoc, chart.ChartIDNumber));
            chartNode.AppendChild(chartIDNumber);

            // Case-insensitive, invariant-culture match against three history queue types; for
            // example "coderunassignhistory" matches. string.Compare accepts null, so a null or
            // empty queueType matches none and adds neither element.
            if (string.Compare(queueType, "AnalystUnassignHistory", true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                string.Compare(queueType, "ReanalystUnassignHistory", true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                string.Compare(queueType, "CoderUnassignHistory", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                XmlNode userName = parentXmlDoc.CreateElement("UserName");
                userName.InnerText = chart.UserName.ToString();
                chartNode.AppendChild(userName);

                XmlNode changeDate = parentXmlDoc.CreateElement("ChangeDate");
                changeDate.InnerText = chart.ChangeDate.ToString();
                chartNode.AppendChild(changeDate);
            }

            // ChartTitle comes from chart.Name.
            XmlNode chartName = parentXmlDoc.CreateElement("ChartTitle");
            chartName.AppendChild(CDataEscape(parentXmlDoc, chart.Name));
            chartNode.AppendChild(chartName);

            // MRID writes MRNumber as plain text, while MedRecNumber below writes the separate
            // MedicalRecordNumber property in CDATA.
            XmlNode medRecordNumber = parentXmlDoc.CreateElement("MRID");
            medRecordNumber.InnerText = chart.MRNumber.ToString();
            chartNode.AppendChild(medRecordNumber);

            XmlNode medRecordId = parentXmlDoc.CreateElement("MedRecNumber");
            medRecordId.AppendChild(CDataEscape(parentXmlDoc, chart.MedicalRecordNumber));
            chartNode.AppendChild(medRecordId);

            XmlNode firstName = parentXmlDoc.CreateElement("PatientFirstName");
            firstName.AppendChild(CDataEscape(parentXmlDoc, chart.PatientNameFirstMiddle));
            chartNode.AppendChild(firstName);

            XmlNode lastName = parentXmlDoc.CreateElement("PatientLastName");
            lastName.AppendChild(CDataEscape(parentXmlDoc, chart.PatientLastName));
            chartNode.AppendChild(lastName);

            // PatientSSN is included for every privilege that reaches this layout; the compact
            // Coding layout does not write it.
            XmlNode socialSecNo = parentXmlDoc.CreateElement("PatientSSN");
            socialSecNo.AppendChild(CDataEscape(parentXmlDoc, chart.PatientSSN));
            chartNode.AppendChild(socialSecNo);

            XmlNode admitDate = parentXmlDoc.CreateElement("AdmitDate");
            admitDate.InnerText = chart.AdmitDate.ToString();
            chartNode.AppendChild(admitDate);

            XmlNode dischargeDate = parentXmlDoc.CreateElement("DischargeDate");
            if (BelviZaEmptyTime.IsBelviZaNull(chart.DischargeDate))
            {
                dischargeDate.InnerText = "";
            }
            else
            {
                dischargeDate.InnerText = chart.DischargeDate.ToString();
            }
            chartNode.AppendChild(dischargeDate);

            XmlNode facilityID = parentXmlDoc.CreateElement("FacilityID");
            facilityID.InnerText = chart.FacilityNumber.ToString();
            chartNode.AppendChild(facilityID);

            XmlNode facilityNode = parentXmlDoc.CreateElement("Facility");
            string facilityName = chart.Facility != null ? chart.Facility.Name : "NO FACILITY";
            facilityNode.AppendChild(CDataEscape(parentXmlDoc, facilityName));
            chartNode.AppendChild(facilityNode);

            // DepartmentID writes the raw number even when Department is null, in which case
            // DepartmentName gets "NO DEPARTMENT".
            XmlNode departmentIDNode = parentXmlDoc.CreateElement("DepartmentID");
            departmentIDNode.InnerText = chart.DepartmentNumber.ToString();
            chartNode.AppendChild(departmentIDNode);

            XmlNode departmentNode = parentXmlDoc.CreateElement("DepartmentName");
            string departmentName = (chart.Department != null) ? chart.Department.Name : "NO DEPARTMENT";
            departmentNode.AppendChild(CDataEscape(parentXmlDoc, departmentName));
            chartNode.AppendChild(departmentNode);

            // Only View and Analyst get the hold elements, and only Qa gets the QA elements; any
            // other privilege gets neither group.
            if (MedicalRecordsPrivilegeType.View == privilege ||
                MedicalRecordsPrivilegeType.Analyst == privilege)
            {
                XmlNode suspendedNode = parentXmlDoc.CreateElement("Suspended");
                suspendedNode.InnerText = chart.IsOnHold ? "True" : "False";
                chartNode.AppendChild(suspendedNode);

                // Both values start at zero, so a chart not on hold, or whose hold has already run
                // out, reports "0 hours 0 minutes".
                int hours = 0;
                int minutes = 0;
                if (chart.IsOnHold)
                {
                    // The hold ends at HoldDate plus HoldHours, compared against local
                    // DateTime.Now. Example: HoldDate at 10:00 with HoldHours 48, read at 08:40
                    // the next day, leaves 1 day 1 hour 20 minutes.
                    TimeSpan timeRemaining = chart.HoldDate.AddHours(chart.HoldHours) - DateTime.Now;
                    if (timeRemaining.Ticks > 0)
                    {
                        // Whole days are folded into hours and seconds are dropped without
                        // rounding, so 1 day 1 hour 20 minutes 50 seconds becomes "25 hours 20
                        // minutes".
                        hours = (timeRemaining.Days * 24) + timeRemaining.Hours;
                        minutes = timeRemaining.Minutes;
                    }
                }

                // Hours remaining node
                XmlNode suspendedTimeRemaining =
                    parentXmlDoc.CreateElement("SuspendedTimeRemaining");
                string timeRemainingString =
                    string.Format("{0} hours {1} minutes", hours, minutes);
                suspendedTimeRemaining.AppendChild(CDataEscape(parentXmlDoc, timeRemainingString));
                chartNode.AppendChild(suspendedTimeRemaining);

                // Hold reason node
                XmlNode suspendedReason = parentXmlDoc.CreateElement("SuspendReason");
                // Only include hold reason if chart is still held.
                string suspendReason = chart.IsOnHold ? chart.HoldReason : "";
                // The reason is written only while IsOnHold is true; a chart that is off hold gets
                // an empty CDATA section even if HoldReason still has text.
                suspendedReason.AppendChild(CDataEscape(parentXmlDoc, suspendReason));
                chartNode.AppendChild(suspendedReason);
            }
            else if (MedicalRecordsPrivilegeType.Qa == privilege)
            {
                // QA Type node
                XmlNode qATypeNode = parentXmlDoc.CreateElement("QAType");
                // QAType holds the enum's text and QATypeID holds its integer value; for example,
                // a member whose value is 3 gives "3" in QATypeID.
                string qaTypeString = chart.QAType.ToString();
                qATypeNode.AppendChild(CDataEscape(parentXmlDoc, qaTypeString));
                chartNode.AppendChild(qATypeNode);

                // QA Type ID node
                XmlNode qATypeIdNode = parentXmlDoc.CreateElement("QATypeID");
                string qaTypeIDString = ((int)chart.QAType).ToString();
                qATypeIdNode.AppendChild(CDataEscape(parentXmlDoc, qaTypeIDString));
                chartNode.AppendChild(qATypeIdNode);
            }

            // AdmitTypeID writes the raw id even when AdmitType is null; in that case the name
            // element gets the placeholder "NO ADMITTYPE".
            XmlNode admitType = parentXmlDoc.CreateElement("AdmitTypeID");
            admitType.InnerText = chart.AdmitTypeID.ToString();
            chartNode.AppendChild(admitType);

            XmlNode admitTypeNameNode = parentXmlDoc.CreateElement("AdmitType");
            var admitTypeName = (chart.AdmitType != null)
                ? chart.AdmitType.Name
                : "NO ADMITTYPE";
            admitTypeNameNode.AppendChild(CDataEscape(parentXmlDoc, admitTypeName));
            chartNode.AppendChild(admitTypeNameNode);

            XmlNode attPhysicianID = parentXmlDoc.CreateElement("AttendingPhysicianID");
            attPhysicianID.InnerText = chart.AttendingPhysicianID.ToString();
            chartNode.AppendChild(attPhysicianID);

            // Each physician id here (attending, primary care, referring, admitting) triggers its
            // own Physician.FromID lookup. An id that resolves to null writes "N/A" for the name,
            // while the id element keeps the raw value.
            Physician tempPhys = Physician.FromID(chart.Session, chart.AttendingPhysicianID, true);
            string physicianName = (tempPhys != null) ? tempPhys.FullName : "N/A";
            XmlNode attPhysicianName = parentXmlDoc.CreateElement("AttendingPhysician");
            attPhysicianName.AppendChild(CDataEscape(parentXmlDoc, physicianName));
            chartNode.AppendChild(attPhysicianName);

            // Including PCP and referring physicians
            XmlNode pcpPhysicianID = parentXmlDoc.CreateElement("PrimaryCarePhysicianID");
            // Convert.ToString writes the id as text; the name below is looked up separately by
            // the same id.
            pcpPhysicianID.InnerText = Convert.ToString(chart.PrimaryCarePhysicianID);
            chartNode.AppendChild(pcpPhysicianID);

            XmlNode pcpPhysicianName = parentXmlDoc.CreateElement("PrimaryCarePhysicianName");
            Physician tempPCPPhysician = Physician.FromID(chart.Session, chart.PrimaryCarePhysicianID, true);
            string pcpPhysicianNameString = (tempPCPPhysician != null) ? tempPCPPhysician.FullName : "N/A";
            pcpPhysicianName.AppendChild(CDataEscape(parentXmlDoc, pcpPhysicianNameString));
            chartNode.AppendChild(pcpPhysicianName);

            XmlNode referringPhysicianID = parentXmlDoc.CreateElement("ReferringPhysicianID");
            referringPhysicianID.InnerText = Convert.ToString(chart.ReferringPhysicianID);
            chartNode.AppendChild(referringPhysicianID);

            XmlNode referringPhysicianName = parentXmlDoc.CreateElement("ReferringPhysicianName");
            Physician tempReferringPhysician = Physician.FromID(chart.Session, chart.ReferringPhysicianID, true);
            string referringPhysicianNameString = (tempReferringPhysician != null) ? tempReferringPhysician.FullName : "N/A";
            referringPhysicianName.AppendChild(CDataEscape(parentXmlDoc, referringPhysicianNameString));
            chartNode.AppendChild(referringPhysicianName);

            XmlNode admPhysicianID = parentXmlDoc.CreateElement("AdmittingPhysicianID");
            admPhysicianID.InnerText = chart.AdmittingPhysicianID.ToString();
            chartNode.AppendChild(admPhysicianID);

            Physician admittingPhysician = Physician.FromID(chart.Session, chart.AdmittingPhysicianID, true);
            string admPhysicianName = (admittingPhysician != null) ? admittingPhysician.FullName : "N/A";
            XmlNode admAttPhysicianName = parentXmlDoc.CreateElement("AdmittingPhysician");
            admAttPhysicianName.AppendChild(CDataEscape(parentXmlDoc, admPhysicianName));
            chartNode.AppendChild(admAttPhysicianName);

            // Get the Analyst Name if appropriate
            if (chart.AnalystID != -1)
            {
                // An AnalystID of exactly -1 omits AnalystName entirely. A positive id is searched
                // in GetAnalysts, then in UserInfo.FromID, giving empty text if neither finds it.
                // Zero or any other negative id writes "N/A".
                string analystName = "";
                if (chart.AnalystID > 0)
                {
                    UserInfo tempAnalyst = MedicalUserInfo.GetAnalysts(chart.Session).Find(chart.AnalystID);
                    if (tempAnalyst == null)
                    {
                        tempAnalyst = UserInfo.FromID(chart.Session, chart.AnalystID);
                    }
                    analystName = (tempAnalyst != null) ? tempAnalyst.DisplayName : "";
                }
                else
                {
                    analystName = "N/A";
                }
                XmlNode analystNameNode = parentXmlDoc.CreateElement("AnalystName");
                // Unlike most name fields, this is InnerText rather than CDATA, so characters like
                // & are entity-escaped when serialized.
                analystNameNode.InnerText = analystName;
                chartNode.AppendChild(analystNameNode);
            }

            // Get the Reanalyst Name if appropriate
            if (chart.ReanalystID != -1)
            {
                // Same rule as AnalystName: -1 omits the element, a positive id is looked up with
                // a FromID fallback, and other values write "N/A".
                string reanalystName = "";
                if (chart.ReanalystID > 0)
                {
                    UserInfo tempReanalyst = MedicalUserInfo.GetReanalysts(chart.Session).Find(chart.ReanalystID);
                    if (tempReanalyst == null)
                    {
                        tempReanalyst = UserInfo.FromID(chart.Session, chart.ReanalystID);
                    }
                    reanalystName = (tempReanalyst != null) ? tempReanalyst.DisplayName : "";
                }
                else
                {
                    reanalystName = "N/A";
                }
                XmlNode reanalystNameNode = parentXmlDoc.CreateElement("ReanalystName");
                reanalystNameNode.InnerText = reanalystName;
                chartNode.AppendChild(reanalystNameNode);
            }

            // The coding block is written only when the caller sets the context flag and the
            // privilege is CodingAnalytics or Coder; the flag with any other privilege adds
            // nothing.
            bool isGetChartsForCodingAnalyticsContext =
                isGetChartsForCodingContext && (MedicalRecordsPrivilegeType.CodingAnalytics == privilege);

            bool isGetChartsForCoderContext =
                isGetChartsForCodingContext && (MedicalRecordsPrivilegeType.Coder == privilege);

            if (isGetChartsForCodingAnalyticsContext || isGetChartsForCoderContext)
            {
                XmlNode chartCodingFlowID = parentXmlDoc.CreateElement("CodingFlowID");
                chartCodingFlowID.InnerText = chart.LifecycleID.ToString();
                chartNode.AppendChild(chartCodingFlowID);

                XmlNode chartCodingQueueID = parentXmlDoc.CreateElement("CodingQueueID");
                chartCodingQueueID.InnerText = chart.QueueID.ToString();
                chartNode.AppendChild(chartCodingQueueID);

                XmlNode chartCodingQueueName = parentXmlDoc.CreateElement("CodingQueueName");
                string codingQueueName = String.Empty;
                // Same queue-name rule as the compact layout: a positive QueueID gives the
                // looked-up name or empty text, otherwise "N/A".
                if (chart.QueueID > 0)
                {
                    CodingQueue queue =
                        CodingQueue.GetQueue(chart.Session,
                                             chart.QueueID);
                    codingQueueName = queue != null ? queue.Name : String.Empty;
                }
                else
                {
                    codingQueueName = "N/A";
                }
                chartCodingQueueName.InnerText = codingQueueName;
                chartNode.AppendChild(chartCodingQueueName);

                // Add CodingWorkflowQueueID and CodingWorkflowQueueName
                if (chart.CodingWorkflowQueueID > 0)
                {
                    // The workflow queue id and name are written only when CodingWorkflowQueueID
                    // is positive. The name comes from an IQueueProvider obtained from
                    // Common.Core.ServiceProvider and is queried with the session's
                    // DataSourceName.
                    XmlNode chartCodingWorkflowQueueID = parentXmlDoc.CreateElement("WorkflowCodingQueueID");
                    chartCodingWorkflowQueueID.InnerText = Convert.ToString(chart.CodingWorkflowQueueID);
                    chartNode.AppendChild(chartCodingWorkflowQueueID);

                    XmlNode chartCodingWorkflowQueueName = parentXmlDoc.CreateElement("WorkflowCodingQueueName");

                    Meldanix.Workflow.Providers.IQueueProvider queueProvider = Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.IQueueProvider>();

                    // The Name of the queue returned by GetQueue is read directly, with no null
                    // check.
                    chartCodingWorkflowQueueName.InnerText = queueProvider.GetQueue(chart.Session.DataSourceName, chart.CodingWorkflowQueueID).Name;
                    chartNode.AppendChild(chartCodingWorkflowQueueName);
                }

                XmlNode chartCoderID = parentXmlDoc.CreateElement("CoderID");
                chartCoderID.InnerText = chart.CoderID.ToString();
                chartNode.AppendChild(chartCoderID);

                XmlNode chartCodingUserName = 
                    parentXmlDoc.CreateElement("CodingUserName");
                string userName = String.Empty;
                if (chart.CoderID > 0)
                {
                    UserInfoList userList;
                    // The user list depends on the system: workflow coding systems filter by
                    // CodingWorkflowQueueID, others by QueueID. There is no FromID fallback here,
                    // so a coder missing from the list gives empty text.
                    if (WorkflowUtility.IsWorkflowCodingSystem(chart.Session))
                    {
                        userList = MedicalUserInfo.GetWorkflowCodingUsers(chart.Session, 
                                                                          chart.ID,
                                                                          chart.CodingWorkflowQueueID);
                    }
                    else
                    {
                        userList = MedicalUserInfo.GetCodingUsers(chart.Session,
                                                                  chart.ID,
                                                                  chart.QueueID);
                    }

                    UserInfo user = userList.Find(chart.CoderID);
                    userName = user != null ? user.DisplayName.ToString() : String.Empty;
                }
                else
                {
                    userName = "N/A";
                }
                chartCodingUserName.InnerText = userName;
                chartNode.AppendChild(chartCodingUserName);

                XmlNode chartEntryDate = parentXmlDoc.CreateElement("EntryDate");
                chartEntryDate.InnerText = chart.EntryDate.ToString();
                chartNode.AppendChild(chartEntryDate);

                // CodingStatus is IsCodingComplete's text, "True" or "False".
                XmlNode chartCodingComplete = parentXmlDoc.CreateElement("CodingStatus");
                chartCodingComplete.InnerText = chart.IsCodingComplete.ToString();
                chartNode.AppendChild(chartCodingComplete);
            }

            XmlNode serviceDescriptionNode = parentXmlDoc.CreateElement("ServiceDescription");
            // A null or empty value becomes "N/A"; Payor, DiagnosisDescription and
            // ProcedureDescription follow the same rule.
            if (!string.IsNullOrEmpty(chart.ServiceDescription))
            {
                serviceDescriptionNode.InnerText = chart.ServiceDescription;
            }
            else
            {
                serviceDescriptionNode.InnerText = "N/A";
            }
            chartNode.AppendChild(serviceDescriptionNode);

            XmlNode payorDescriptionNode = parentXmlDoc.CreateElement("Payor");
            if (!string.IsNullOrEmpty(chart.PayorDescription))
            {
                payorDescriptionNode.InnerText = chart.PayorDescription;
            }
            else
            {
                payorDescriptionNode.InnerText = "N/A";
            }
            chartNode.AppendChild(payorDescriptionNode);

            XmlNode dispositionNode = parentXmlDoc.CreateElement("Disposition");
            // Disposition, FinancialClass and AdmitSource are written as-is with no placeholder,
            // and as plain InnerText rather than CDATA.
            dispositionNode.InnerText = chart.PatientDisposition;
            chartNode.AppendChild(dispositionNode);

            XmlNode totalChargesNode = parentXmlDoc.CreateElement("TotalCharges");
            // Convert.ToString formats numeric types with the current culture, so a fractional
            // total uses that culture's decimal separator.
            totalChargesNode.InnerText = Convert.ToString(chart.TotalCharges);
            chartNode.AppendChild(totalChargesNode);

            XmlNode financialClassNode = parentXmlDoc.CreateElement("FinancialClass");
            financialClassNode.InnerText = chart.FinancialClass;
            chartNode.AppendChild(financialClassNode);

            XmlNode admitSourceNode = parentXmlDoc.CreateElement("AdmitSource");
            admitSourceNode.InnerText = chart.AdmitSource;
            chartNode.AppendChild(admitSourceNode);

            XmlNode diagnosisDescriptionNode = parentXmlDoc.CreateElement("DiagnosisDescription");
            if (!string.IsNullOrEmpty(chart.DiagnosisDescription))
            {
                diagnosisDescriptionNode.InnerText = chart.DiagnosisDescription;
            }
            else
            {
                diagnosisDescriptionNode.InnerText = "N/A";
            }
            chartNode.AppendChild(diagnosisDescriptionNode);


            XmlNode procedureDescriptionNode = parentXmlDoc.CreateElement("ProcedureDescription");
            if (!string.IsNullOrEmpty(chart.ProcedureDescription))
            {
                procedureDescriptionNode.InnerText = chart.ProcedureDescription;
            }
            else
            {
                procedureDescriptionNode.InnerText = "N/A";
            }
            chartNode.AppendChild(procedureDescriptionNode);

            // Does chart have an active correction?
            bool hasActiveCorrection = false;
            // Same optional-corrections rule as the compact layout: a null list writes "False".
            if (corrections != null)
            {
                hasActiveCorrection = corrections.HasTaskForChart(chart.ID);
            }
            XmlNode hasActiveCorrectionNode = parentXmlDoc.CreateElement("HasActiveCorrection");
            hasActiveCorrectionNode.InnerText = Convert.ToString(hasActiveCorrection);
            chartNode.AppendChild(hasActiveCorrectionNode);

            return chartNode;
        }

        #endregion

        #region AnalystWorkRule

        /// <summary>
        /// Builds the six child elements first, then appends them under a new WorkRule element in
        /// the fixed order ID, Name, FacilityID, DepartmentID, SortType, AdmitTypeID. Only Name is
        /// wrapped in CDATA.
        /// </summary>
        private static XmlNode ToXml(
            this AnalystWorkRule workRule,
            XmlDocument xmlDoc)
        {
            XmlNode ruleIDNode = xmlDoc.CreateElement("ID");
            ruleIDNode.InnerText = workRule.ID.ToString();

            XmlNode nameNode = xmlDoc.CreateElement("Name");
            nameNode.AppendChild(CDataEscape(xmlDoc, workRule.Name));

            XmlNode facilityIDNode = xmlDoc.CreateElement("FacilityID");
            facilityIDNode.InnerText = workRule.FacilityID.ToString();

            XmlNode departmentIDNode = xmlDoc.CreateElement("DepartmentID");
            departmentIDNode.InnerText = workRule.DepartmentID.ToString();

            XmlNode sortTypeNode = xmlDoc.CreateElement("SortType");
            sortTypeNode.InnerText = workRule.SortType.ToString();

            XmlNode admitTypeNode = xmlDoc.CreateElement("AdmitTypeID");
            admitTypeNode.InnerText = workRule.AdmitTypeID.ToString();

            XmlElement workRuleNode = xmlDoc.CreateElement("WorkRule");
            workRuleNode.AppendChild(ruleIDNode);
            workRuleNode.AppendChild(nameNode);
            workRuleNode.AppendChild(facilityIDNode);
            workRuleNode.AppendChild(departmentIDNode);
            workRuleNode.AppendChild(sortTypeNode);
            workRuleNode.AppendChild(admitTypeNode);
            return workRuleNode;
        }

        /// <summary>
        /// Unlike the other methods, this creates its own document with a WorkRuleCollection root
        /// and returns the serialized markup as a string. There is no XML declaration, and an empty
        /// list gives just the empty root element.
        /// </summary>
        public static string ToXml(this AnalystWorkRuleList workRuleList)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode workRulesListNode = xmlDoc.CreateElement("WorkRuleCollection");
            xmlDoc.AppendChild(workRulesListNode);

            for (int index = 0; index < workRuleList.Count; index++)
            {
                var workRule = workRuleList[index];
                // This resolves to the private per-rule overload. The WorkRule node is created by
                // the same xmlDoc, so it can be appended here, and rules appear in list index
                // order.
                workRulesListNode.AppendChild(workRule.ToXml(xmlDoc));
            }

            return xmlDoc.InnerXml;
        }

        #endregion AnalystWorkRule

        #region UITab

        /// <summary>
        /// A count of -1 means "show no count". Any other value, including zero, is appended to the
        /// tab text.
        /// </summary>
        public static XmlNode GetAsXML(
            this UITab uiTab,
            XmlDocument parentXmlDoc, long count)
        {
            XmlElement tabNode = parentXmlDoc.CreateElement("Tab");

            // Tab ID
            XmlNode tabID = parentXmlDoc.CreateElement("TabID");
            tabID.InnerText = Convert.ToString(uiTab.ID);
            tabNode.AppendChild(tabID);

            // Tab color
            XmlNode tabColor = parentXmlDoc.CreateElement("TabColor");
            tabColor.InnerText = Convert.ToString(uiTab.Color);
            tabNode.AppendChild(tabColor);

            // Tab Text
            XmlNode tabText = parentXmlDoc.CreateElement("TabText");
            string textValue = uiTab.Text;
            if (count != -1)
            {
                // Example: Text "Pending" with count 12 gives "Pending (12)", and count 0 gives
                // "Pending (0)".
                textValue = string.Format("{0} ({1})", uiTab.Text, count);
            }
            tabText.AppendChild(CDataEscape(parentXmlDoc, textValue));
            tabNode.AppendChild(tabText);

            // Tab type
            string typeValue = (uiTab.IsOtherTab || uiTab.IsPatientDocsTab)
                ? Convert.ToString(uiTab.Type)
                : "Regular";
            // TabType writes the Type's text only for other or patient-docs tabs; every other tab
            // is reported as "Regular" whatever its Type holds.
            XmlNode tabType = parentXmlDoc.CreateElement("TabType");
            tabType.AppendChild(CDataEscape(parentXmlDoc, typeValue));
            tabNode.AppendChild(tabType);

            return tabNode;
        }

        /// <summary>
        /// Retrieves UITab as Xml.  This method is specific to the extended tab type.  The TabCount is not included.
        /// </summary>
        internal static XmlNode GetAsXmlForExtendedTabType(
            this UITab uiTab,
            XmlDocument xmlDoc,
            bool isDefaultTab)
        {
            // Same Tab, TabID, TabColor and TabText elements as GetAsXML, but the text never gets
            // a count suffix, and a TabDefault flag is added.
            XmlElement tabNode = xmlDoc.CreateElement("Tab");

            // Tab ID
            XmlNode tabID = xmlDoc.CreateElement("TabID");
            tabID.InnerText = Convert.ToString(uiTab.ID);
            tabNode.AppendChild(tabID);

            // Tab color
            XmlNode tabColor = xmlDoc.CreateElement("TabColor");
            tabColor.InnerText = Convert.ToString(uiTab.Color);
            tabNode.AppendChild(tabColor);

            // Tab Text
            XmlNode tabText = xmlDoc.CreateElement("TabText");
            tabText.AppendChild(CDataEscape(xmlDoc, uiTab.Text));
            tabNode.AppendChild(tabText);

            // Default Tab

            XmlNode tabDefault = xmlDoc.CreateElement("TabDefault");
            // Convert.ToString of the bool gives "True" or "False".
            tabDefault.InnerText = Convert.ToString(isDefaultTab);
            tabNode.AppendChild(tabDefault);

            // Tab type
            XmlNode tabType = xmlDoc.CreateElement("TabType");
            // Here TabType always comes from Type, with no mapping to "Regular" as GetAsXML does.
            string typeValue = uiTab.Type.ToString();
            tabType.AppendChild(CDataEscape(xmlDoc, typeValue));
            tabNode.AppendChild(tabType);

            return tabNode;
        }

        #endregion

        /// <summary>
        /// Escapes the input string in CDATA format.
        /// </summary>
        /// <param name="xmlValue">The xml value.</param>
        public static XmlNode CDataEscape(this XmlDocument xmlDoc, string xmlValue)
        {
            // The CDATA node belongs to xmlDoc and must be appended under a node of that same
            // document. Callers in this class use it both as a static helper and as an extension
            // method.
            return xmlDoc.CreateCDataSection(xmlValue);
        }

    } // end class XmlExtensions
} // end namespace Meldanix.Core.MedicalRecords
