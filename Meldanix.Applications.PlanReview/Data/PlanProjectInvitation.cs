/*
 * Wraps one eplaninvitation row so a project or project group can be shared with an email address
 * at a set privilege level. Most properties map straight onto the row's columns. The project,
 * group, identifier and user name strings are plain fields that only the serializer reads. Static
 * methods open a PlanProjectInvitationDataAccess for the given session and delegate to it, and the
 * create methods reuse a revoked invitation instead of adding another. Instance methods check and
 * change privilege flags, and GrantPrivilege saves its change at once.
 */
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Services;
using Meldanix.Types.Serialization;
using System.Text;

namespace Meldanix.Applications.PlanReview.Data
{
    public class PlanProjectInvitation : CoreDataObjectContainerSessionBased<eplaninvitation>
    {
        public PlanProjectInvitation()
        {
        }

        /// <summary>
        /// Chains to the session constructor first, then replaces the data object with the given
        /// row.
        /// </summary>
        public PlanProjectInvitation(Session session, eplaninvitation dataObject) : this(session)
        {
            this.dataObject = dataObject;
        }

        public PlanProjectInvitation(Session session)
        {
            Session = session;
        }

        #region Serialization
        /// <summary>
        /// Exposes Privileges and Status as their long values, and Status a second time as
        /// localized text through GetProjectInviteStatusAsString.
        /// </summary>
        static ElementSerializer<PlanProjectInvitation> projectInvitationSerializer =
            ElementSerializerFactory.BuildSerializer<PlanProjectInvitation>()
                    .AddValue("ID", g => g.ID)
                    .AddValue("Project", g => g.Project)
                    .AddValue("ProjectID", g => g.ProjectID)
                    .AddValue("Email", g => g.EmailAddress)
                    .AddValue("ResolvedUserName", g => g.ResolvedUserName)
                    .AddValue("Privileges", g => (long)g.Privileges)
                    .AddValue("StatusID", g => (long)g.Status)
                    .AddValue("Status", g => GetProjectInviteStatusAsString(g))
                    .AddValue("InvitationType", g => g.InvitationType)
                    .AddValue("ProjectGroup", g => g.ProjectGroup)
                    .AddValue("ProjectIdentifier", g => g.ProjectIdentifier)
                    .CreateSerializer();

        public static ElementSerializer<PlanProjectInvitation> Serializer
        {
            get { return projectInvitationSerializer; }
        }
        #endregion

        #region Properties
        public long ID
        {
            get
            {
                return dataObject.epinvitationnum;
            }
            set
            {
                dataObject.epinvitationnum = value;
            }
        }

        public long PortalUserID
        {
            get
            {
                return dataObject.ecusernum;
            }
            set
            {
                dataObject.ecusernum = value;
            }
        }

        public long ProjectID
        {
            get
            {
                return dataObject.epprojectnum;
            }
            set
            {
                dataObject.epprojectnum = value;
            }
        }

        public string EmailAddress
        {
            get
            {
                return dataObject.eprequestemail;
            }
            set
            {
                dataObject.eprequestemail = value;
            }
        }

        public long PortalGroupID
        {
            get
            {
                return dataObject.ecgroupnum;
            }
            set
            {
                dataObject.ecgroupnum = value;
            }
        }

        /// <summary>
        /// Casts to and from the stored long without a range check, so a stored value outside the
        /// defined InvitationStatus members still comes back as an enum value.
        /// </summary>
        public InvitationStatus Status
        {
            get
            {
                return (InvitationStatus)dataObject.status;
            }
            set
            {
                dataObject.status = (long)value;
            }
        }

        public long ProjectGroupID
        {
            get
            {
                return dataObject.epprojectgroupnum;
            }
            set
            {
                dataObject.epprojectgroupnum = value;
            }
        }

        /// <summary>
        /// Flags stored as one long; HasPrivilege and GrantPrivilege combine them bitwise.
        /// </summary>
        public PlanProjectPrivileges.Privilege Privileges
        {
            get
            {
                return (PlanProjectPrivileges.Privilege)dataObject.epprivileges;
            }
            set
            {
                dataObject.epprivileges = (long)value;
            }
        }

        /// <summary>
        /// These four strings are not backed by the row, so they hold values only when the code
        /// that loads the invitation sets them.
        /// </summary>
        public string Project { get; set; }
        public string ProjectGroup { get; set; }
        public string ProjectIdentifier { get; set; }
        public string ResolvedUserName { get; set; }

        /// <summary>
        /// A positive group ID marks a group invitation. The create methods store 0 for the side
        /// not used, so a project invitation has group ID 0 and shows the project label.
        /// </summary>
        public string InvitationType
        {
            get
            {
                if (ProjectGroupID > 0)
                {
                    return Strings.GetString("STR_EP_PROJECTGROUP_LABEL");
                }
                else
                {
                    return Strings.GetString("STR_EP_PROJECT");
                }
            }
        }
        #endregion

        #region Static methods
        /// <summary>
        /// Returns true only when it writes. With no invitation for this project and email, it
        /// creates one with group number 0. A revoked one is reopened as Pending with the new owner
        /// and privileges. A Pending, Accepted or Granted invitation is left as it is, and false
        /// comes back.
        /// </summary>
        public static bool CreateProjectInvitation(Session session, long portalUserId, long projectID, string emailAddress, PlanProjectPrivileges.Privilege privileges)
        {
            bool inviteCreated = false;
            PlanProjectInvitationDataAccess da = new PlanProjectInvitationDataAccess(session);
            PlanProjectInvitation invitation = da.GetProjectInvitation(projectID, emailAddress);
            if (invitation == null)
            {
                da.Create(portalUserId, projectID, emailAddress, 0, privileges);
                inviteCreated = true;
            }
            else if (invitation.Status == InvitationStatus.Revoked)
            {
                invitation.Status = InvitationStatus.Pending;
                invitation.PortalUserID = portalUserId;
                invitation.Privileges = privileges;
                da.Update(invitation);
                inviteCreated = true;
            }
            return inviteCreated;
        }

        /// <summary>
        /// Same rules as CreateProjectInvitation, keyed on the group instead, with project number 0
        /// stored.
        /// </summary>
        public static bool CreateProjectGroupInvitation(Session session, long portalUserId, long projectGroupID, string emailAddress, PlanProjectPrivileges.Privilege privileges)
        {

            bool inviteCreated = false;
            PlanProjectInvitationDataAccess da = new PlanProjectInvitationDataAccess(session);
            PlanProjectInvitation invitation = da.GetProjectGroupInvitation(projectGroupID, emailAddress);
            if (invitation == null)
            {
                da.Create(portalUserId, 0, emailAddress, projectGroupID, privileges);
                inviteCreated = true;
            }
            else if (invitation.Status == InvitationStatus.Revoked)
            {
                invitation.Status = InvitationStatus.Pending;
                invitation.PortalUserID = portalUserId;
                invitation.Privileges = privileges;
                da.Update(invitation);
                inviteCreated = true;
            }
            return inviteCreated;
        }

        public static PlanProjectInvitation GetProjectInvitation(Session session, long invitationID)
        {
            PlanProjectInvitationDataAccess da = new PlanProjectInvitationDataAccess(session);
            return da.GetProjectInvitation(invitationID);
        }

        public static PlanProjectInvitationList GetGrantedProjectGroupInvitations(Session session, long portalUserId)
        {
            PlanProjectInvitationDataAccess da = new PlanProjectInvitationDataAccess(session);
            return da.GetGrantedProjectGroupInvitations(portalUserId);
        }

        public static PlanProjectList GetInvitedProjectsForUser(Session session, long portalUserId)
        {
            PlanProjectInvitationDataAccess da = new PlanProjectInvitationDataAccess(session);
            return da.GetInvitedProjectsForUser(portalUserId);
        }

        /// <summary>
        /// Loads the project first so its group ID can be passed along with the project ID.
        /// </summary>
        public static PlanProjectInvitationList GetProjectInvitations(Session session, long portalUserId, long projectID)
        {
            PlanProject project = PlanProject.GetProject(session, projectID);
            PlanProjectInvitationDataAccess da = new PlanProjectInvitationDataAccess(session);
            return da.GetProjectInvitations(portalUserId, projectID, project.ProjectGroupID);
        }
        /// <summary>
        /// Looks up waiting invitations by email address rather than by user ID.
        /// </summary>
        public static PlanProjectInvitationList GetProjectInvitations(Session session, string userEmail)
        {
            PlanProjectInvitationDataAccess da = new PlanProjectInvitationDataAccess(session);
            return da.GetWaitingProjectInvitations(userEmail);
        }

        public static PlanProjectInvitationList GetUserProjectInvitations(Session session, long userID)
        {
            PlanProjectInvitationDataAccess da = new PlanProjectInvitationDataAccess(session);
            return da.GetUserProjectInvitations(userID);
        }
        /// <summary>
        /// Returns null when no invitation matches both the email and the ID; otherwise loads the
        /// project named by the invitation's project number.
        /// </summary>
        public static PlanProject GetPlanProjectForInvitation(Session session, string userEmail, long invitationID)
        {
            PlanProjectInvitationDataAccess da = new PlanProjectInvitationDataAccess(session);
            PlanProjectInvitation inv = da.GetProjectInvitation(userEmail, invitationID);
            if (inv == null)
            {
                return null;
            }
            return PlanProject.GetProject(session, inv.ProjectID);
        }

        public static long GetOwner(Session session, long invitationID)
        {
            PlanProjectInvitationDataAccess da = new PlanProjectInvitationDataAccess(session);
            return da.GetProjectInvitation(invitationID).PortalUserID;
        }

        #endregion

        #region Functions
        public bool CanUpload()
        {
            return HasPrivilege(PlanProjectPrivileges.Privilege.UploadPlanDocuments);
        }

        /// <summary>
        /// None needs its own test because x &amp; 0 equals 0 for any x, so checking None succeeds
        /// only when no flag is set. Otherwise every requested bit must be present. With View and
        /// Upload held, asking for Upload gives true, while asking for Upload plus a flag that is
        /// not held gives false.
        /// </summary>
        public bool HasPrivilege(PlanProjectPrivileges.Privilege privilegeToCheck)
        {
            bool hasPriv = false;
            if (privilegeToCheck == PlanProjectPrivileges.Privilege.None)
            {
                hasPriv = (Privileges == PlanProjectPrivileges.Privilege.None);
            }
            else
            {
                hasPriv = (Privileges & privilegeToCheck) == privilegeToCheck;
            }
            return hasPriv;
        }

        /// <summary>
        /// Any invitation not yet Granted becomes Granted with its flags cleared first, so flags
        /// from its earlier state do not carry over. The exact ViewOnly value and the exact
        /// five-flag upload set replace the current flags; any other value is OR-ed in. For
        /// example, a Granted invitation holding ViewProject that is given ViewPlanDocuments ends
        /// with both, while one given ViewOnly ends with ViewOnly alone. The change is written
        /// through Update straight away.
        /// </summary>
        public void GrantPrivilege(long privilege)
        {
            if (Status != InvitationStatus.Granted)
            {
                Status = InvitationStatus.Granted;
                Privileges = PlanProjectPrivileges.Privilege.None;
            }
            PlanProjectPrivileges.Privilege priv = (PlanProjectPrivileges.Privilege)privilege;
            if (priv == PlanProjectPrivileges.Privilege.ViewOnly ||
                priv == (PlanProjectPrivileges.Privilege.UploadPlanDocuments | PlanProjectPrivileges.Privilege.ViewApprovedDocuments |
                    PlanProjectPrivileges.Privilege.ViewProject | PlanProjectPrivileges.Privilege.ViewReviewDocuments |
                    PlanProjectPrivileges.Privilege.ViewPlanDocuments))
            {
                Privileges = (PlanProjectPrivileges.Privilege)privilege;
            }
            else
            {
                Privileges = Privileges | (PlanProjectPrivileges.Privilege)privilege;
            }

            PlanProjectInvitationDataAccess da = new PlanProjectInvitationDataAccess(Session);
            da.Update(this);
        }

        /// <summary>
        /// Hands the invitation ID, the accepting user's email and a group ID to the data access
        /// and returns its result.
        /// </summary>
        public static bool Accept(Session session, long invitationID, string userEmail, long groupID)
        {
            PlanProjectInvitationDataAccess da = new PlanProjectInvitationDataAccess(session);
            return da.Accept(invitationID, userEmail, groupID);
        }

        /// <summary>
        /// Revokes using the invitation's own PortalUserID, while RevokeUserInvitation passes a
        /// caller-given user ID with the same invitation ID.
        /// </summary>
        public void Revoke()
        {
            PlanProjectInvitationDataAccess da = new PlanProjectInvitationDataAccess(Session);
            da.Revoke(PortalUserID, ID);
        }

        public void RevokeUserInvitation(long userID)
        {
            PlanProjectInvitationDataAccess da = new PlanProjectInvitationDataAccess(Session);
            da.Revoke(userID, ID);
        }

        /// <summary>
        /// True when the given ID equals the stored PortalUserID, the same value Revoke passes.
        /// </summary>
        public bool IsUserOwner(long portalUserId)
        {
            return (PortalUserID == portalUserId);
        }

        /// <summary>
        /// Granted is split by the upload flag into upload-access or view-access text. A status not
        /// named in the switch returns an empty string.
        /// </summary>
        private static string GetProjectInviteStatusAsString(PlanProjectInvitation invitation)
        {
            string status = string.Empty;
            switch (invitation.Status)
            {
                case InvitationStatus.Pending:
                    status = Strings.GetString("STR_EP_PLANPROJECTINVITE_PENDING");
                    break;
                case InvitationStatus.Accepted:
                    status = Strings.GetString("STR_RC_PLANPROJECTINVITE_ACCEPTED");
                    break;
                case InvitationStatus.Granted:
                    {
                        if (invitation.HasPrivilege(PlanProjectPrivileges.Privilege.UploadPlanDocuments))
                        {
                            status = Strings.GetString("STR_RC_PLANPROJECTINVITE_UPLOADACCESS");
                        }
                        else
                        {
                            status = Strings.GetString("STR_RC_PLANPROJECTINVITE_VIEWACCESS");
                        }
                        break;
                    }
                case InvitationStatus.Revoked:
                    status = Strings.GetString("STR_RC_PLANPROJECTINVITE_REVOKED");
                    break;
            }
            return status;
        }
        #endregion
    }

    /// <summary>
    /// Typed list returned by the invitation list lookups.
    /// </summary>
    public class PlanProjectInvitationList : DataObjectList<PlanProjectInvitation>
    {
        public PlanProjectInvitationList()
        {
        }
    }
}
