using System;
using Meldanix.Common;

namespace Meldanix.Core.Scheduler
{
    /// <summary>
    /// This class contains methods related to the permissions for the Scheduler.
    /// </summary>
    public static class PermissionsManager
    {
        /// <summary>
        /// Determines if the given ISession has the login to schedule permission.
        /// </summary>
        /// <param name="session">The session to check the permissions for.</param>
        /// <returns>Whether or not the given "session" has login to scheduler permissions</returns>
        public static bool CanLoginToScheduler(Session session)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            // Managers and administrators pass without any privilege check. The same shortcut is
            // in every check below except CanUserViewServiceAndDataSourceNames.
            if (session.User.IsManagerOrAdministrator)
            {
                return true;
            }

            return session.HasPermission(ClientPrivilege.Schedule_Log_In);
        }

        /// <summary>
        /// Throw exception if the given ISession does NOT have the login to scheduler permission.
        /// </summary>
        /// <param name="session">The session to check the permissions for.</param>
        public static void VerifyCanLoginToScheduler(Session session)
        {
            if(!CanLoginToScheduler(session))
            {
                // Reached only after CanLoginToScheduler has guarded the session against null, so
                // session.User can be read here.
                throw new Exception(string.Format("User [{0}] {1} is attempting to log into the scheduler but does not have the required permissions", session.User.ID, session.User.Name));
            }
        }

        /// <summary>
        /// Determines if the given ISession has the Scheduler_View_Audit_Log permission.
        /// </summary>
        /// <param name="session">The session to check the permissions for.</param>
        /// <returns>Whether or not the given "session" has Scheduler_View_Audit_Log permissions</returns>
        public static bool CanViewAuditLog(Session session)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            if (session.User.IsManagerOrAdministrator)
            {
                return true;
            }

            return session.HasPermission(ClientPrivilege.Schedule_View_Audit_Log);
        }

        /// <summary>
        /// Determines if the given ISession has the Scheduler_Purge_Audit_Log permission.
        /// </summary>
        /// <param name="session">The session to check the permissions for.</param>
        /// <returns>Whether or not the given "session" has Scheduler_Purge_Audit_Log permissions</returns>
        public static bool CanPurgeAuditLog(Session session)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            if (session.User.IsManagerOrAdministrator)
            {
                return true;
            }

            return session.HasPermission(ClientPrivilege.Schedule_Purge_Audit_Log);
        }

        /// <summary>
        /// Throws exception if the given ISession does NOT have the Scheduler_View_Audit_Log permission.
        /// </summary>
        /// <param name="session">The session to check the permissions for.</param>
        public static void VerifyCanViewAuditLog(Session session)
        {
            if (!CanViewAuditLog(session))
            {
                throw new Exception(
                    $"User [{session.User.ID}] {session.User.Name} is attempting to view the scheduler audit log but does not have the required permissions");
            }
        }

        /// <summary>
        /// Determines if the given ISession has the Scheduler_Tasks_Configure permission.
        /// </summary>
        /// <param name="session">The session to check the permissions for.</param>
        /// <returns>Whether or not the given "session" has Scheduler_Tasks_Configure permissions</returns>
        public static bool CanConfigureAllTasks(Session session)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            if (session.User.IsManagerOrAdministrator)
            {
                return true;
            }

            return session.HasPermission(ClientPrivilege.Schedule_Tasks_Configure);
        }

        /// <summary>
        /// Determines if the given ISession has the Scheduler_View_DataSource_and_Service_Names permission.
        /// </summary>
        /// <param name="session">The session to check the permissions for.</param>
        /// <returns>Whether or not the given "session" has Scheduler_View_DataSource_and_Service_Names permissions</returns>
        public static bool CanUserViewServiceAndDataSourceNames(Session session)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            // There is no manager or administrator shortcut here, so such users need the privilege
            // explicitly.
            return session.HasPermission(ClientPrivilege.Schedule_View_DataSource_and_Service_Names);
        }

        /// <summary>
        /// Determines if the given ISession has the Scheduler_Tasks_Configure permission.
        /// </summary>
        /// <param name="session">The session to check the permissions for.</param>
        /// <returns>Whether or not the given "session" has Scheduler_Tasks_Configure permissions</returns>
        public static bool CanUserImportExport(Meldanix.ISession session)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            if (session.User.IsManagerOrAdministrator)
            {
                return true;
            }

            // Uses the same privilege as CanConfigureAllTasks, but takes the ISession interface
            // instead of Session.
            return session.HasPermission(ClientPrivilege.Schedule_Tasks_Configure);
        }

    }
}
