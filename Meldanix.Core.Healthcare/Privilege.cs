/*
 * Wraps one medrecprivs record, exposing its two privilege words as longs, and offers static
 * checks of a session's medical-records privileges. HasPrivilege builds a PrivilegeService for the
 * session and asks it. CheckPrivilege calls HasPrivilege and, on a false result, writes a message
 * naming the user and the privilege to the error viewer and then throws.
 */
#region Using Directives

using System;
using Meldanix.Common.Core;
using Meldanix.Core.Healthcare.Services;
using Meldanix.Logging;
using FenteLor;

#endregion Using Directives

namespace Meldanix.Core.Healthcare
{
    /// <summary>
    /// A class that wraps the medrecprivs table.
    /// </summary>
	public class Privilege : CoreDataObjectContainerSessionBased<medrecprivs>
    {
        #region Constructors (1) 

        public Privilege(medrecprivs medrecprivs)
        {
            dataObject = medrecprivs;
        }

        #endregion Constructors 

        #region Properties (2) 

        public long UserPrivilege0
        {
            get
            {
                return dataObject.userprivilege0;
            }
        }

        public long UserPrivilege1
        {
            get
            {
                return dataObject.userprivilege1;
            }
        }

        #endregion Properties 

        #region Methods (2) 

        // Public Methods (2) 

        public static void CheckPrivilege(Session session, MedicalRecordsPrivilegeType privilege)
        {
            // Verify the user has the privilege.
            if (!HasPrivilege(session, privilege))
            {
                string message = string.Format("User {0} ({1}) does not have rights to the {2} privilege.", session.User.Name, session.User.ID, Enum.GetName(privilege.GetType(), privilege));
                ErrorViewerWriter.WriteMessage(message);
                // The message is written to the error viewer before the throw, so it is recorded
                // even when a caller catches the exception.
                throw new Exception(message);
            }
        }

        public static bool HasPrivilege(Session session, MedicalRecordsPrivilegeType privilege)
        {
            // A new service is built on each call; repeat calls stay cheap because
            // PrivilegeService keeps the merged privilege words in the session cache.
            return new PrivilegeService(session).HasPrivilege(privilege);
        }

        #endregion Methods 
    }
}
