/*
 * Provides shared helpers for external-access task executions. getAdminServices hands out the
 * administration service only after a permission check. GetItemById loads an item of the
 * external-access entity type. getExternalUser chains the lookups: it loads the entity item whose
 * ID equals the work item's ID, reads its USERNUM value and finds that user through the
 * administration service passed in, such as one from getAdminServices.
 */
using Meldanix.Core.AdministrationServices;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.ExternalAccess
{
    /// <summary>
    /// The base class from which all ExternalAccess Task Executions should inherit.
    /// </summary>
    /// <typeparam name="Tconfig">The task configuration type which must derive from <see cref="ITaskTypeConfiguration"/>.</typeparam>
    /// <typeparam name="Tworkitem">The type of work item supported by this execution. Must derive from <see cref="IWorkItem"/>.</typeparam>
    internal abstract class ExternalAccessExecutionBase<Tconfig, Tworkitem> : ExecutionBase<Tconfig, Tworkitem> where Tconfig : class, ITaskTypeConfiguration where Tworkitem : class, IWorkItem
    {
        /// <summary>
        /// Entity type ID that GetItemById looks up in the type repository, so every item fetched
        /// through this class is read as this type.
        /// </summary>
        protected const long ENTITYTYPEID = 23011;

        /// <summary>
        /// Property names on the external-access entity item; USERNUM holds the user number that
        /// getExternalUser reads.
        /// </summary>
        protected const string USERNAME = "username";
        protected const string PASSWORD = "eacpassword";
        protected const string EMAILADDRESS = "emailaddress";
        protected const string FIRSTNAME = "eacfirstname";
        protected const string LASTNAME = "eaclastname";
        protected const string USERNUM = "usernum";
        protected const string EXTERNALCLIENTNUM = "externalclientnum";
        protected const string UNIQUEID = "obuniqueid";
        protected const string ALGORITHM = "pswdencrypttype";

        public ExternalAccessExecutionBase() : base() { }
        protected IAdministrationService getAdminServices(Session sess)
        {
            // The privilege check comes first, so callers without user account rights get an
            // ApplicationException and never reach the service.
            if (!User.AccessPermissions(sess, Meldanix.ConfigurationRight.UserAccountPrivileges))
                throw new ApplicationException("User does not have UserAccountAdmin rights.");
            // The override is disposed as this block exits on return, so it covers only the
            // GetAdministrationService call and not later use of the returned service.
            using (sess.Security.OverrideReauthenticationForUserAndUserGroupChanges())
            {
                IAdministrationService adminService = sess.GetAdministrationService();
                return adminService;
            }
        }

        protected Meldanix.Entity.EntityItem GetItemById(Session session, long id)
        {
            var repository = Meldanix.Entity.TypeRepository.GetRepository(session);
            //External access type
            var eat = repository.Types.Find(ENTITYTYPEID);
            return repository.GetItem(session, eat, id);
        }

        protected User getExternalUser(Session session, IWorkItem content, IAdministrationService administrationService)
        {
            // The work item's ID is used directly as the entity item ID, so the work item must
            // itself be an external-access entity item.
            var eat = GetItemById(session, content.ID);
            return administrationService.Users.Find(eat.GetLongValue(USERNUM));
        }
    }
}
