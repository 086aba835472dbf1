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
using Meldanix.Core.MedicalRecords.Data;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// This object tracks which confidentiality codes are assigned to the
    /// security group associated with a user.
    /// </summary>
    public class UserGroupXConfidentialityCode : CoreDataObjectContainerSessionBased<mrusergxconfcode>
    {
        /// <summary>
        /// ID of the confidentiality code associated with the specified security group.
        /// </summary>
        public long ConfidentialityCodeID
        {
            get
            {
                return this.dataObject.confcodenum;
            }
        }

        /// <summary>
        /// The user group ID associated with the confidentiality code.
        /// </summary>
        public long UserGroup
        {
            get
            {
                return this.dataObject.usergroupnum;
            }
        }

        /// <summary>
        /// Parameterless constructor.
        /// </summary>
        public UserGroupXConfidentialityCode() : base()
        {
        }

        /// <summary>
        /// Sets the session but no data object, so the ID properties need data loaded later before
        /// they are read.
        /// </summary>
        public UserGroupXConfidentialityCode(Session session)
        {
            this.Session = session;
        }

        /// <summary>
        /// The set allows fast lookup of the codes granted through the current user's groups.
        /// </summary>
        internal static HashSet<long> GetConfidentialityCodeIDsForCurrentUser(Session session)
        {
            UserGroupXConfidentialityCodeDataAccess da = new UserGroupXConfidentialityCodeDataAccess(session.DataSourceName);
            return da.GetConfidentialityCodeIDsForCurrentUser(session.User.ID);
        }
    }
}
