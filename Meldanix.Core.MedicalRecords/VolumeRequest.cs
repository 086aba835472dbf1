using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;

using Meldanix.Core.MedicalRecords.Data;

using Meldanix.Data;

using Meldanix.Data.Legacy;

using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Represents a volume request object, which is used to query a physical file
    /// for the given patient.  This object interacts with the volumerequest table
    /// in the database.
    /// </summary>
    public class VolumeRequest : CoreDataObjectContainerSessionBased<volumerequest>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VolumeRequest" /> class.
        /// </summary>
        /// <param name="session">The OBSession to perform data access interactions.</param>
        public VolumeRequest(Session session)
        {
            // Delete, Insert, Save and Update all build their data access from this session, so it
            // must be set before any of them are called.
            Session = session;
        }

        /// <summary>
        /// Creates a new instance of the VolumeRequest object for interaction with
        /// the dranerel.volumerequest table.
        /// </summary>
        public VolumeRequest()
            : base()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Get or sets the date that this volume was requested on.
        /// </summary>
        public DateTime DateRequested
        {
            get { return dataObject.requestdate; }
            set { dataObject.requestdate = value; }
        }

        /// <summary>
        /// Gets or sets the date that this volume is required by.
        /// </summary>
        public DateTime DateRequired
        {
            get { return dataObject.daterequired; }
            set { dataObject.daterequired = value; }
        }

        /// <summary>
        /// Gets or sets the delivery instructions for this request.
        /// </summary>
        public string DeliveryInstructions
        {
            get { return dataObject.delivinstructions; }
            set { dataObject.delivinstructions = value; }
        }
        
        /// <summary>
        /// Get or sets the destination unit for the request.
        /// </summary>
        public string DestinationLocation
        {
            get { return dataObject.chtdestlocation; }
            set { dataObject.chtdestlocation = value; }
        }

        /// <summary>
        /// Gets or sets the ID of the master patient index for which this volume pertains to.
        /// </summary>
        public long MasterPatientIndexID
        {
            get { return dataObject.mpinum; }
            set { dataObject.mpinum = value; }
        }

        /// <summary>
        /// Gets or sets the ID of the medical record for which this volume pertains to.
        /// </summary>
        public long MedicalRecordID
        {
            get { return dataObject.mrnum; }
            set { dataObject.mrnum = value; }
        }

        /// <summary>
        /// Gets or sets the number of days to fulfill this request for.
        /// </summary>
        public long NumberOfDays
        {
            get { return dataObject.numberofdays; }
            set { dataObject.numberofdays = value; }
        }

        /// <summary>
        /// Gets or sets the associated print ticket ID.
        /// </summary>
        public long PrintTicketID
        {
            get { return dataObject.printitemnum; }
            set { dataObject.printitemnum = value; }
        }
        /// <summary>
        /// Gets or sets the ID of the repository the requested volume is filed in.
        /// </summary>
        public long RepositoryID
        {
            get { return dataObject.repositorynum; }
            set { dataObject.repositorynum = value; }
        }

        /// <summary>
        /// Gets or sets the OnBase ID of the user making this request.
        /// </summary>
        public long RequestingUserID
        {
            get { return dataObject.requestingusernum; }
            set { dataObject.requestingusernum = value; }
        }

        /// <summary>
        /// Gets or sets the name of the requestor.
        /// </summary>
        public string RequestorName
        {
            get { return dataObject.vrrequestorname; }
            set { dataObject.vrrequestorname = value; }
        }

        /// <summary>
        /// Gets or sets the phone number of the requestor.
        /// </summary>
        public string RequestorPhoneNumber
        {
            get { return dataObject.vrrequestorphone; }
            set { dataObject.vrrequestorphone = value; }
        }

        /// <summary>
        /// Get or sets the request reason lookup ID.
        /// </summary>
        public long RequestTypeID
        {
            get { return dataObject.volumereqcodenum; }
            set { dataObject.volumereqcodenum = value; }
        }

        /// <summary>
        /// Get or sets the unit ID of the destination location.
        /// </summary>
        public long UnitID
        {
            get { return dataObject.unitnum; }
            set { dataObject.unitnum = value; }
        }

        /// <summary>
        /// Gets or sets the ID of the volume for which this request pertains to.
        /// </summary>
        public long VolumeID
        {
            get { return dataObject.itemnum; }
            set { dataObject.itemnum = value; }
        }

        #endregion

        #region Data Access Functions

        /// <summary>
        /// Deletes the current volume request from the database.
        /// </summary>
        public void Delete()
        {
            VolumeRequestDataAccess dataAccess = new VolumeRequestDataAccess(Session);
            // Each call builds a fresh data access object on the current Session; no state is
            // shared between calls.
            dataAccess.Delete(this);
        }

        /// <summary>
        /// Inserts the volume request into the database.
        /// </summary>
        public void Insert()
        {
            VolumeRequestDataAccess dataAccess = new VolumeRequestDataAccess(Session);
            dataAccess.Insert(this);
        }

        /// <summary>
        /// Saves the volume request to the database.
        /// </summary>
        public void Save()
        {
            VolumeRequestDataAccess dataAccess = new VolumeRequestDataAccess(Session);
            // Save leaves the choice between insert and update to the data access layer, while
            // Insert and Update force one path.
            dataAccess.Save(this);
        }

        /// <summary>
        /// Updates the volume request in the database.
        /// </summary>
        public void Update()
        {
            VolumeRequestDataAccess dataAccess = new VolumeRequestDataAccess(Session);
            dataAccess.Update(this);
        }

        #endregion
    }
}
