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
    /// Represents a physical medical record file in the Volume Tracking system.
    /// </summary>
    [VirtualColumn("prrecordtypename", DataType.NullableString, 100, Property = "_recordTypeName")]
    [VirtualColumn("repositoryname", DataType.NullableString, 100, Property = "_repositoryName")]
    public class Volume : CoreDataObjectContainerSessionBased<pritemlocation>
    {
        /// <summary>
        /// Used by the data layer to materialize rows; the session is supplied by the base type.
        /// </summary>
        public Volume()
            : base()
        {
        }

        /// <summary>
        /// Status and CurrentLocation are not read from the row; callers fill them in, for example
        /// from VolumeCheckout data.
        /// </summary>
        private VolumeCheckoutStatus _status;
        private string _currentLocation = String.Empty;
        /// <summary>
        /// Filled from the "prrecordtypename" virtual column, and stays empty when the query does
        /// not join the record type.
        /// </summary>
        private string _recordTypeName = String.Empty;
        /// <summary>
        /// Filled from the "repositoryname" virtual column, which is read up to 100 characters.
        /// </summary>
        private string _repositoryName = String.Empty;

        /// <summary>
        /// Gets the comment of the physical volume.
        /// </summary>
        public string Comment
        {
            get { return dataObject.prcomment; }
        }

        /// <summary>
        /// Gets the current location of the physical volume.
        /// </summary>
        public string CurrentLocation
        {
            get { return _currentLocation; }
            set { _currentLocation = value; }
        }

        /// <summary>
        /// Gets the current end date (the date that this record will need to be returned by)
        /// that this volume is scheduled for.
        /// </summary>
        public DateTime EndDate
        {
            get { return dataObject.enddate; }
        }

        /// <summary>
        /// Gets the ID of the Master Patient Index.
        /// </summary>
        public long MasterPatientIndexID
        {
            get { return dataObject.mpinum; }
        }

        /// <summary>
        /// Gets the ID of the Medical Record that this volume belongs to.
        /// </summary>
        public long MedicalRecordID
        {
            get { return dataObject.mrnum; }
        }

        /// <summary>
        /// Gets the ID of the type of record.
        /// </summary>
        public long RecordTypeID
        {
            get { return dataObject.prrecordtypenum; }
        }

        /// <summary>
        /// Gets the name of the type of record.  This is a virtual property.
        /// </summary>
        public string RecordTypeName
        {
            get { return this._recordTypeName; }
        }

        /// <summary>
        /// Gets the name of the repository.
        /// </summary>
        public string RepositoryName
        {
            get { return _repositoryName; }
        }

        /// <summary>
        /// Gets the ID of repository that this is filed in.
        /// </summary>
        public long RepositoryID
        {
            get { return dataObject.repositorynum; }
        }

        /// <summary>
        /// Gets the date that the volume was created on.
        /// </summary>
        public DateTime StartDate
        {
            get { return dataObject.startdate; }
        }

        /// <summary>
        /// Gets or sets the checkout status of the physical volume.
        /// </summary>
        public VolumeCheckoutStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }
        /// <summary>
        /// Gets the identifier for the physical record.
        /// </summary>
        public string UniqueID
        {
            get { return dataObject.pruniqueid; }
        }

        /// <summary>
        /// Gets the ID of the volume.
        /// </summary>
        public long VolumeID
        {
            get { return dataObject.itemnum; }
        }

        /// <summary>
        /// Obtains a VolumeList that is associated with a given Master Patient Index ID.
        /// </summary>
        /// <param name="session">Session that is used to access database.</param>
        /// <param name="mpi">ID of the Master Patient Index.</param>
        /// <returns>A list of volumes for a given MPI ID.</returns>
        public static VolumeList GetVolumesForMPI(Session session, long mpi)
        {
            VolumeDataAccess dataAccess = new VolumeDataAccess(session);
            // Returns every volume under that MPI across all its medical records.
            return dataAccess.GetVolumes(mpi);
        }
    }

    /// <summary>
    /// Represents a list of Volume objects
    /// </summary>
    public class VolumeList : DataObjectList<Volume>
    {
    }
}
