using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using Meldanix.Core.MedicalRecords.Data;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Provides access to the data objects that hold which physicians
    /// have been marked as Carbon Copy recipients.
    /// </summary>
    public class CarbonCopyPhysician : Meldanix.Data.Legacy.CoreDataObjectContainerDataSourceBased<FenteLor.mrphysiciancc>
    {

        #region Constructors

        public CarbonCopyPhysician() : base() { }

        #endregion

        #region Properties

        /// <summary>
        /// The ID of the document that a physician has been marked as a
        /// Carbon Copy recipient for.
        /// </summary>
        public long DocumentID
        {
            // DocumentID is stored in the itemnum field of the mrphysiciancc record, so setting it
            // changes that column.
            get { return base.dataObject.itemnum; }
            set { base.dataObject.itemnum = value; }
        }

        /// <summary>
        /// The ID of the user who has been marked as a Carbon Copy
        /// recipient for a document.
        /// </summary>
        public long UserID
        {
            // UserID is stored in the usernum field of the mrphysiciancc record.
            get { return base.dataObject.usernum; }
            set { base.dataObject.usernum = value; }
        }

        #endregion

        #region public methods
        /// <summary>
        /// Remove all users who have been designated for Carbon Copy on
        /// a given document.
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="documentID">The ID of the document</param>
        public static void Delete(Session session, long documentID)
        {
            // Each call builds its own data access object from the session's data source name, so
            // all three static methods work against whichever data source the session names.
            CarbonCopyPhysicianDataAccess access = new CarbonCopyPhysicianDataAccess(session.DataSourceName);
            access.Delete(documentID);
        }

        /// <summary>
        /// Save a list of users who have been designated as Carbon Copy users
        /// on a given document.
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="documentID">The ID of the document</param>
        /// <param name="userIDs">A list of User IDs</param>
        public static void Save(Session session, long documentID, List<long> userIDs)
        {
            // The whole list is passed in one call together with the document ID; how existing
            // recipients for the document are treated is decided by the data access layer.
            CarbonCopyPhysicianDataAccess access = new CarbonCopyPhysicianDataAccess(session.DataSourceName);
            access.Save(documentID, userIDs);
        }

        /// <summary>
        /// Retrieves all users that have been designated as Carbon Copy users
        /// on a given document.
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="documentID">The ID of the document</param>
        /// <returns>A select list of users that have been designated as
        /// Carbon Copy users</returns>
        public static CarbonCopyPhysicianList Find(Session session, long documentID)
        {
            // Returns what the data access layer produces for this document, as a
            // CarbonCopyPhysicianList rather than single containers.
            CarbonCopyPhysicianDataAccess access = new CarbonCopyPhysicianDataAccess(session.DataSourceName);
            return access.Find(documentID);
        }
        #endregion
    }

    /// <summary>
    /// A list of CarbonCopyPhysician data containers.
    /// </summary>
    public class CarbonCopyPhysicianList : Meldanix.Data.Legacy.DataObjectList<Meldanix.Core.MedicalRecords.CarbonCopyPhysician>
    {
        /// <summary>
        /// The parameterless constructor is the only one declared, so every list starts empty.
        /// </summary>
        public CarbonCopyPhysicianList() { }
    }
}
