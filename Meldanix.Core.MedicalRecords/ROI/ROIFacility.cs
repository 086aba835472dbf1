using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Core.MedicalRecords.ROI.Data;
using Meldanix.DocumentComposition.Core.Modules;
using System.CodeDom;
using Meldanix.Common.Core;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary> 
    /// Class Description
    /// </summary>
    public class ROIFacility : CoreDataObjectContainerDataSourceBased<roimedfacility>, IDataIndexedById
    {
        /// <summary>
        /// Backing row for ID and Name; the ROI row and the medfacility row share the same facility
        /// number, so both must describe the same facility.
        /// </summary>
        private medfacility _medfacilityDO;

        public ROIFacility()
            : base()
        { }

        /// <summary>
        /// All three arguments are required; ID and Name read straight through _medfacilityDO, so a
        /// null here would fail on first access.
        /// </summary>
        internal ROIFacility(string dataSourceName, roimedfacility roimedfacilityDO, medfacility medfacilityDO)
        {
            Guard.VerifyArgumentNotNull(roimedfacilityDO, "roimedfacilityDO");
            Guard.VerifyArgumentNotNull(medfacilityDO, "medfacilityDO");
            Guard.VerifyArgumentNotNull(dataSourceName, "dataSourceName");

            DataSourceName = dataSourceName;
            dataObject = roimedfacilityDO;
            _medfacilityDO = medfacilityDO;
        }

        /// <summary> ID of the ROIFacility record. Note, this is one and the same with the medfacility ID</summary>
        public long ID
        {
            get { return _medfacilityDO.facilitynum; }
            set { _medfacilityDO.facilitynum = value; }
        }

        /// <summary>
        /// Name of the ROI Facility
        /// </summary>
        public string Name
        {
            get { return _medfacilityDO.facilityname; }
            set { _medfacilityDO.facilityname = value; }
        }

        /// <summary> Cost of each page copied using this facility. </summary>
        public decimal PageCost
        {
            // Stored as a whole number of hundredths. A stored 125 reads back as 1.25.
            get { return ((decimal)dataObject.costperpage) / 100; }
            // Convert.ToInt64 rounds to the nearest even value at the midpoint, so 0.125 is stored
            // as 12 and reads back as 0.12, not 0.13.
            set { dataObject.costperpage = Convert.ToInt64(value * 100); }
        }

        /// <summary>
        /// Flags that control how ROI functions at this facility
        /// </summary>
        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        /// <summary>
        /// Should the processor of this request require senior-level approval?
        /// </summary>
        public bool RequireApproval
        {
            get { return FlagUtility.IsFlagSet(Flags, ROIFacilityFlags.REQUIRE_APPROVAL); }
        }

        /// <summary>
        /// This will determine if this facility is using ROI System setting for the RequireApproval field
        /// </summary>
        public bool OverrideRequireApproval
        {
            get { return FlagUtility.IsFlagSet(Flags, ROIFacilityFlags.OVERRIDE); }
        }

        /// <summary>
        /// When SYSTEM_PUSH_RESOLVEDDATE is set, the facility's own FACILITY_PUSH_RESOLVEDDATE flag
        /// decides; otherwise the value falls back to the system-wide OnHoldPushesDueDate setting.
        /// </summary>
        public bool OnHoldPushesDueDateResolved
        {
            get
            {
                bool res;
                if (FlagUtility.IsFlagSet(Flags, ROIFacilityFlags.SYSTEM_PUSH_RESOLVEDDATE))
                    res = FlagUtility.IsFlagSet(Flags, ROIFacilityFlags.FACILITY_PUSH_RESOLVEDDATE);
                else
                    res = ROISystemSettings.GetROISystemSettings(DataSourceName).OnHoldPushesDueDate;

                return res;
            }
        }

        /// <summary>
        /// Days Until Due
        /// </summary>
        /// <remarks>Null is returned when not applicable.</remarks>
        public long? DaysUntilDue
        {
            // A stored -1 marks "not applicable" and is returned as null; every other stored
            // value, including 0, is returned as is.
            get { return (dataObject.daysuntildue == -1) ? (long?)null : dataObject.daysuntildue; }
        }
        /// <summary>
        /// Returns true unless IGNORE_BUSINESS_CALENDAR is set.
        /// </summary>
        public bool RespectBusinessCalendar
        {
            get { return !FlagUtility.IsFlagSet(Flags, ROIFacilityFlags.IGNORE_BUSINESS_CALENDAR); }
        }

        /// <summary>
        /// Should a packet include all data for the request, or only specific keywords/other metadata?
        /// </summary>
        public bool ArchiveFullPacket
        {
            get { return FlagUtility.IsFlagSet(Flags, ROIFacilityFlags.ARCHIVEFULLPACKET); }
        }

        /// <summary> Document Composition Template ID used to render the rejection letter. If set to zero, no rejection document is generated.</summary>
        public long RejectTemplateID
        {
            get { return dataObject.rejecttemplatenum; }
            set { dataObject.rejecttemplatenum = value; }
        }

        /// <summary> Document Composition Template ID used to render the **fee notice** letter if any fees are associated with the request. If set to zero, no bill document is generated. </summary>
        public long BillTemplateID
        {
            get { return dataObject.billtemplatenum; }
            set { dataObject.billtemplatenum = value; }
        }

        /// <summary> Document Composition Template ID used to render the cover page. If set to zero, no cover page is generated. </summary>
        public long CoverTemplateID
        {
            get { return dataObject.covertemplatenum; }
            set { dataObject.covertemplatenum = value; }
        }

        /// <summary> Document Composition Template ID used to render the material manifest. If set to zero, no cover manifest is generated. </summary>
        public long InventoryTemplateID
        {
            get { return dataObject.inventorytemplatenum; }
            set { dataObject.inventorytemplatenum = value; }
        }

        /// <summary> Document type ID used to determine fields of "composite keyword types" of values for document printing, if blank, uses ROISystemSettings.PacketDocumentTypeID. </summary>
        private long PacketDocumentTypeID
        {
            get { return dataObject.printitemtypenum; }
            set { dataObject.printitemtypenum = value; }
        }

        // This is the effective document type ID that will be used given fallbacks and can be used everywhere
        public long PacketDocumentTypeIDResolved
        {
            get
            {
                // Zero means the facility has no document type of its own, and the system-wide
                // PacketDocumentTypeID is used instead.
                var printItemTypeId = PacketDocumentTypeID;
                if (printItemTypeId == 0)
                {
                    printItemTypeId = ROISystemSettings.GetROISystemSettings(DataSourceName).PacketDocumentTypeID;
                }

                return printItemTypeId;
            }
        }

        public long PacketTemplateID
        {
            get { return dataObject.roipackettmpltnum; }
            set { dataObject.roipackettmpltnum = value; }
        }

        /// <summary> Keyword type ID on the ROI Request document, used to store the visible Request ID. </summary>
        public long RequestIDKeywordID
        {
            get { return dataObject.roirequestnumkt; }
            set { dataObject.roirequestnumkt = value; }
        }

        /// <summary> Workflow lifecycle ID to start on the workflow. Leaving this blank means the workflow will not be started. </summary>
        public long WorkflowLifecycleID
        {
            get { return dataObject.lcnum; }
            set { dataObject.lcnum = value; }
        }

        /// <summary> Message ID used for the HL" integration.  Leaving this at 0 will effectively disable HL7 integration for this facility. </summary>
        public long HL7MessageID
        {
            get { return dataObject.hl7messagenum; }
            set { dataObject.hl7messagenum = value; }
        }

        /// <summary> Destination ID used for the HL" integration.  Leaving this at 0 will effectively disable HL7 integration for this facility. </summary>
        public long HL7DestinationID
        {
            get { return dataObject.hl7destnum; }
            set { dataObject.hl7destnum = value; }
        }

        /// <summary>
        /// Read-only here; unlike the other template IDs, this one has no setter.
        /// </summary>
        public long ChartCoverTemplateID
        {
            get { return dataObject.chtcovertemplatenum; }
        }

        public long ChartInventoryTemplateID
        {
            get { return dataObject.chtinventorytemplatenum; }
        }

        /// <summary>
        /// These four are filled in only by GetFacilities and GetAuthorizedFacilities, from the
        /// referenced template's ForcePreview. They stay false when the template ID is zero or
        /// negative, or when the object was built another way.
        /// </summary>
        public bool RejectTemplateForcePreview { get; private set; }
        public bool BillTemplateForcePreview    { get; private set; }
        public bool CoverTemplateForcePreview   { get; private set; }
        public bool InventoryTemplateForcePreview { get; private set; }

        /// <summary>
        /// Retrieves a list of all ROI facilitiess that the user has access to.
        /// </summary>
        /// <param name="session">Active Session object</param>
        public static ROIFacilityList GetAuthorizedFacilities(Session session)
        {
            return GetAuthorizedFacilities(session, session.User.ID);
        }

        /// <summary>
        /// Looks the ID up in the cached list of all facilities, not only the ones the user is
        /// authorized for. The not-found result is whatever Find gives for a missing ID.
        /// </summary>
        public static ROIFacility FromID(Session session, long id)
        {
            return GetFacilities(session).Find(id);
        }

        /// <summary>
        /// Retrieves a list of all ROI facilities.
        /// </summary>
        /// <param name="session">Active Session object</param>
        public static ROIFacilityList GetFacilities(Session session)
        {
            // The loader runs only when nothing is cached under CacheKey.ROIFacilityAll for this
            // data source. The ForcePreview values are therefore fixed when the list is loaded and
            // are not read again on later calls.
            return CoreUtility.GetDatasourceCollection(session.DataSourceName, s =>
            {
                ROIFacilityDataAccess da = new ROIFacilityDataAccess(s);
                ROIFacilityList list = da.All();
                ConfigModule configModule = new ConfigModule(session);

                list.Action(f =>
                {
                    // A template ID of zero means that document is not generated, so no template
                    // lookup is made for it.
                    if (f.RejectTemplateID > 0)
                        f.RejectTemplateForcePreview = configModule.GetTemplate(f.RejectTemplateID).ForcePreview;

                    if (f.BillTemplateID > 0)
                        f.BillTemplateForcePreview = configModule.GetTemplate(f.BillTemplateID).ForcePreview;

                    if (f.CoverTemplateID > 0)
                        f.CoverTemplateForcePreview = configModule.GetTemplate(f.CoverTemplateID).ForcePreview;

                    if (f.InventoryTemplateID > 0)
                        f.InventoryTemplateForcePreview = configModule.GetTemplate(f.InventoryTemplateID).ForcePreview;
                });

                return list;
            }, CacheKey.ROIFacilityAll);
        }

        /// <summary>
        /// Retrieves a list of all ROI facilitiess that the user has access to.
        /// </summary>
        /// <param name="session">Active Session object</param>
        /// <param name="userID">ROI User Id</param>
        public static ROIFacilityList GetAuthorizedFacilities(Session session, long userID)
        {
            // Each user gets a separate cache entry, so one user's authorized list is never served
            // to another user.
            string specificKey = "AuthFacilities_" + userID.ToString();

            // This repeats the ForcePreview setup in GetFacilities; any change to one loop must be
            // made in the other as well.
            return CoreUtility.GetDatasourceCollection(session.DataSourceName, s =>
            {
                ROIFacilityDataAccess da = new ROIFacilityDataAccess(s);
                ROIFacilityList list = da.GetAuthorizedFacilities(userID);
                ConfigModule configModule = new ConfigModule(session);

                list.Action(f =>
                {
                    if (f.RejectTemplateID > 0)
                        f.RejectTemplateForcePreview = configModule.GetTemplate(f.RejectTemplateID).ForcePreview;

                    if (f.BillTemplateID > 0)
                        f.BillTemplateForcePreview = configModule.GetTemplate(f.BillTemplateID).ForcePreview;

                    if (f.CoverTemplateID > 0)
                        f.CoverTemplateForcePreview = configModule.GetTemplate(f.CoverTemplateID).ForcePreview;

                    if (f.InventoryTemplateID > 0)
                        f.InventoryTemplateForcePreview = configModule.GetTemplate(f.InventoryTemplateID).ForcePreview;
                });

                return list;
            }, CacheKey.ROIFacilityAuthorized, specificKey);
        }

        /// <summary>
        /// Determines if the specified user has access to the specified facility. 
        /// </summary>
        /// <param name="session">Active session object.</param>
        /// <param name="userID">ID of the user.</param>
        /// <param name="facilityID">ID of the facility.</param>
        /// <returns>True if the user has access, false otherwise.</returns>
        public static bool HasAccessToFacility(Session session, long userID, long facilityID)
        {
            // Goes through the per-user cached list, so no database round trip happens once that
            // user's list is cached.
            return GetAuthorizedFacilities(session, userID).Any(f => f.ID == facilityID);
        }

        /// <summary>
        /// Determines if the current authenticated user has access to the specified facility. 
        /// </summary>
        /// <param name="session">Active session object.</param>
        /// <param name="facilityID">ID of the facility.</param>
        /// <returns>True if the user has access, false otherwise.</returns>
        public static bool HasAccessToFacility(Session session, long facilityID)
        {
            return GetAuthorizedFacilities(session).Any(f => f.ID == facilityID);
        }
    }
}
