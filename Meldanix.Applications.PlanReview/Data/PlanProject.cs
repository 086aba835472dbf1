/*
 * Wraps one eplanproject record and exposes project operations. Many come as a static method
 * taking a Session plus an instance overload that passes the stored session and this project's ID.
 * Each static call creates its own data-access object, so the instance methods need a session set
 * through a constructor or the Session property before use. Create builds a new entity item, picks
 * the identifier from the creation options, rejects duplicates and saves the item. Flags and
 * status are stored on the record as numbers, helper properties read or toggle single flag bits,
 * and Close and ReOpen check a management privilege before changing state.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Entity;
using Meldanix.Impersonation;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.PDF;

using Meldanix.Applications.PlanReview.Services;
using Meldanix.Types.Emit;
using Meldanix.Common.Core;
namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Represents a record from the eplanproject table.
    /// </summary>
    [ElementClass(ElementSerialization.ByRef)]
    public class PlanProject : CoreDataObjectContainerDataSourceBased<eplanproject>, IDataIndexed
    {
        #region Enumerations

        /// <summary>
        /// Bits stored in the record's flags column; combine them with | and test them with &amp;.
        /// For example, 1|4 = 5 allows submitter uploads and marks the project for the internal
        /// viewer.
        /// </summary>
        [Flags]
		public enum ProjectFlags : long 
		{
			AllowSubmitterUploads = 1,
			ProjectOwnsPartyInfo  = 2,
            InternalViewer        = 4,
		}

        /// <summary>
        /// Open is 0 and Closed is 1; Status is compared against these values cast to long.
        /// </summary>
        public enum ProjectStatus
        {
           Open,
           Closed
        }

        /// <summary>
        /// Access right used for project with recipient uploads to the library.
        /// </summary>
        [Flags]
		public enum AccessRight : long
		{
			/// <summary>
			/// Powers of two, so several rights fit in one long; for example,
			/// ModifyMarkup|ManageProject = 9.
			/// </summary>
			ModifyMarkup			= 1,
			ModifyDocumentComment	= 2,
			ModifyProjectComment	= 4,
			ManageProject			= 8,
			ManageMarkups			= 16,
			ManageReviewComments    = 32
		}

        /// <summary>
        /// Bits read from CreateProjectOptions.CreateFlags. When both are set, Create uses the
        /// external ID, so CreateFlags 3 ignores the custom identifier.
        /// </summary>
        [Flags]
        public enum CreateProjectOptionsFlags
        {
            None = 0x0,
            UseExternalIDForIdentifier = 0x1,
            UseCustomProjectIdentifier = 0x2
        }

        /// <summary>
        /// Sort directions for pagination.
        /// </summary>
        [Flags]
        public enum SortDir : long
        {
            /// <summary>
            /// Marked as flags, but the list comparer checks only for Asc; any other value, a
            /// combined one included, sorts descending.
            /// </summary>
            Desc = 1,
            Asc = 2,
        }

        /// <summary>
        /// Sort keys for pagination.
        /// </summary>
        [Flags]
        public enum SortKey : long
        {
            /// <summary>
            /// The comparer switches on single values, so a combined key such as Name|Status (20)
            /// falls back to create date.
            /// </summary>
            Group = 1,
            Identifier = 2,
            Name = 4,
            CreateDate = 8,
            Status = 16
        }

        #endregion

        #region Accessors

        [ElementField]
        public long ID
        {
            get { return dataObject.epprojectnum; }
            set { dataObject.epprojectnum = value; }
        }

        [ElementField]
        public PlanProject.ProjectFlags Flags
        {
            get { return (PlanProject.ProjectFlags)(dataObject.flags); }
            set { dataObject.flags = (Int64)value; }
        }

        [ElementField]
        public string Name
        {
            get { return dataObject.epprojname; }
            set { dataObject.epprojname = value; }
        }

        [ElementField]
        public string ExternalID
        {
            get { return dataObject.epprojextid; }
            set { dataObject.epprojextid = value; }
        }

        [ElementField]
        public DateTime Date
        {
            get { return dataObject.epprojdate; }
            set { dataObject.epprojdate = value; }
        }

        [ElementField]
        public string Identifier
        {
            get { return dataObject.epprojidentifier; }
            set { dataObject.epprojidentifier = value; }
        }

        [ElementField]
        public long ReviewType
        {
            get { return dataObject.epreviewtypenum; }
            set { dataObject.epreviewtypenum = value; }
        }

        [ElementField]
        public string StatusText
        {
            get { return dataObject.epstatus; }
            set { dataObject.epstatus = value; }
        }

        [ElementField]
        public long SiteAddressID
        {
            get { return dataObject.epsiteaddressnum; }
            set { dataObject.epsiteaddressnum = value; }
        }

        [ElementField]
        public long Status
        {
            get { return dataObject.status; }
            set { dataObject.status = value; }
        }

        [ElementField]
        public long ProjectGroupID
        {
            get { return dataObject.epprojectgroupnum; }
            set { dataObject.epprojectgroupnum = value; }
        }

        [ElementField]
        public long FormID
        {
            get { return dataObject.formitemnum; }
            set { dataObject.formitemnum = value; }
        }

        /// <summary>
        /// Not backed by the record, so it is kept only in memory; the Group sort in
        /// PlanProjectList compares it.
        /// </summary>
        [ElementField]
        public string ProjectGroupName { get; set; }

        [ElementField]
        public bool IsInWorkflow { get; set; }

        /// <summary>
        /// Access right used for project with recipient uploads to the library.
        /// </summary>
        [ElementField]
        public long AccessRights { get; set; }

        /// <summary>
        /// Set/Get if the project is internally owned or owned by the applicant.
        /// </summary>
        public bool OwnsPartyInfo
        {
            get
            {
                // True only when bit 2 is set, whatever the other bits hold. For example, Flags 7
                // or 2 give true and 5 gives false.
                return ((Flags & PlanProject.ProjectFlags.ProjectOwnsPartyInfo) == PlanProject.ProjectFlags.ProjectOwnsPartyInfo);
            }
            set
            {
                // Changes only this bit (false on 7 gives 5) and only on the in-memory record.
                if (value)
                {
                    Flags |= PlanProject.ProjectFlags.ProjectOwnsPartyInfo;
                }
                else
                {
                    Flags &= ~PlanProject.ProjectFlags.ProjectOwnsPartyInfo;
                }
            }
        }

        /// <summary>
        /// Set/Get the internal viewer flag of the project.
        /// </summary>
        public bool InternalViewer
        {
            get
            {
                // Same pattern as OwnsPartyInfo, for bit 4: Flags 6 gives true and 3 gives false.
                return ((Flags & PlanProject.ProjectFlags.InternalViewer) == PlanProject.ProjectFlags.InternalViewer);
            }
            set
            {
                if (value)
                {
                    Flags |= PlanProject.ProjectFlags.InternalViewer;
                }
                else
                {
                    Flags &= ~PlanProject.ProjectFlags.InternalViewer;
                }
            }
        }

        /// <summary>
        /// Cache for GetUserPrivileges; 0 means no privilege has been remembered yet.
        /// </summary>
        [ElementField]
        public long ProjectAccess { get; set; }

        /// <summary>
        /// Returns a list of PlanDocument objects related to the project.
        /// </summary>
        public PlanDocumentList ProjectDocuments
        {
            // Runs a query on every read, passing 0 for both discipline and sheet type and using
            // the stored session.
            get { return GetProjectDocuments(ID, 0, 0); }
        }

        private Session _session;

        /// <summary>
        /// Returns the current session.
        /// </summary>
        public Session Session
        {
            get { return _session; }
            set { _session = value; }
        }
        #endregion

        #region Constructors
        [Obsolete]
        public PlanProject()
        {
        }

        /// <summary>
        /// Supplies both the record and the session that the instance methods need.
        /// </summary>
        public PlanProject(Session session, eplanproject dataObject)
        {
            _session = session;
            this.dataObject = dataObject;
        }

        /// <summary>
        /// Sets no session, so Session must be assigned before any instance call that reaches data
        /// access.
        /// </summary>
        public PlanProject(eplanproject obj)
        {
            dataObject = obj;
        }
        
		public PlanProject(Session session)
        {
            _session = session;
        }
        #endregion

        #region Static Methods
        
		/// <summary>
		/// Convenience overload that passes 0 as the form ID and discards the resulting identifier.
		/// </summary>
		public static long Create(Session session, string projectName, string externalID, DateTime projectDate, 
            long reviewTypeID, long projectGroupID, CreateProjectOptions options)
        {
            string projectIdentifier;
            return Create(session, projectName, externalID, projectDate, reviewTypeID, projectGroupID, 0, options, out projectIdentifier);
        }

        /// <summary>
        /// Create a new project with external ID sharing.
        /// </summary>
        public static long Create(Session session, string projectName, string externalID, DateTime projectDate, long reviewTypeID, 
            long projectGroupID, long formID, CreateProjectOptions options, out string projectIdentifier)
        {
            projectIdentifier = string.Empty;
            // Creates the item through the type repository of the session's data source, so Save
            // below runs that item's own save logic. The as-cast gives null if the repository
            // returns a different item type.
            EPlanProjectEntityItem project = TypeRepository.GetRepository(session.DataSourceName).GetType("eplanproject").CreateItem(session) as EPlanProjectEntityItem;
            EPlanReviewType reviewType = EPlanReviewType.GetReviewType(session, reviewTypeID);
            // Falls back to "PRJ-" when the review type is not found or its code is null or empty.
            // For example, code "BLD-" with key 1042 later gives "BLD-1042".
            string reviewTypeCode = reviewType != null && StringUtils.IsNotNullOrEmpty(reviewType.ReviewTypeCode) ? reviewType.ReviewTypeCode : "PRJ-";

            // precalculate id to use for our new project,

            // We cannot put these id calculations in our domain BizObj, not even in beforecreate with the custom useID method or the AppendID
            // overrride, both of these run after we need our projects id or id string.
            //
            //
            long projectIDComponent = KeyGenerator.GenerateLegacyKey(session.DataSourceName, LegacyKeys.EPProjectNum);
            // set project fields
            project.ProjectName = projectName;
            // Two bits are always forced on whatever the options say. For example,
            // options.ProjectFlags 1 becomes 1|2|4 = 7, so every new project owns its party info
            // and uses the internal viewer.
            project.Flags = options.ProjectFlags | (long)ProjectFlags.ProjectOwnsPartyInfo |(long)ProjectFlags.InternalViewer;
            //Identifier Logic
            //If External ID is selected - Project Identifier will use the External ID as Project Identifier as Input
            //Use Custom Identifier - Project Identifier will use custom identifier as Project Identifier as Input
            //No Flags Given or None, PRJ- + Project Unique ID 
            if ( (options.CreateFlags & (long)CreateProjectOptionsFlags.UseExternalIDForIdentifier) > 0)
            {
                // The external ID wins whenever its bit is set, even if the custom bit is set too.
                // It is used as given, including null or empty.
                project.ProjectIdentifier = externalID;
            }
            else if ( (options.CreateFlags & (long)CreateProjectOptionsFlags.UseCustomProjectIdentifier) > 0)
            {
                // Reached only when the external-ID bit is clear; the custom value is used as
                // given.
                project.ProjectIdentifier = options.CustomProjectIdentifier;
            }
            else
            {
                // Default identifier: the review type code followed by the precomputed key.
                project.ProjectIdentifier = reviewTypeCode + projectIDComponent.ToString();
            }
            project.ProjectDate = projectDate;
            project.ReviewTypeID = reviewTypeID;
            project.ProjectGroupID = projectGroupID;
            project.ExternalID = externalID;
            project.FormID = formID;
            // Passes the same precomputed key under _useID, so the number inside the default
            // identifier and the key handed to the item match.
            project.SetValue("_useID", projectIDComponent);           

                // Any existing project with the chosen identifier makes Create throw
                // SystemException before anything is saved. This covers caller-supplied external
                // and custom identifiers as well as generated ones.
                if (GetProject(session, project.ProjectIdentifier) != null)
                {
                    throw new SystemException(string.Format(
                        "Project Save failed: A project already exists with identifier {0}\r\n", 
                        project.ProjectIdentifier));
                }

            // Save returns false when validation fails. The issues go into the exception message,
            // and projectIdentifier is left empty.
            if (!project.Save()) //this is now the domain bizobj save 
            {
                throw new SystemException(string.Format(
                    "Project Save failed with warnings: {0}\r\n",
                    project.ValidationIssueList.ToString()));
            }
            projectIdentifier = project.ProjectIdentifier;

            // Returns the ID the saved item reports.
            return project.ID;
        }

        public static PlanProject GetProject(Session session, long projectID)
        {
            PlanProjectDataAccess dataAccess = new PlanProjectDataAccess(session);
            return dataAccess.GetProject(projectID);
        }

        public static PlanProject GetProject(Session session, string projectIdentifier)
        {
            PlanProjectDataAccess dataAccess = new PlanProjectDataAccess(session);
            return dataAccess.GetProject(projectIdentifier);
        }

        /// <summary>
        /// Returns the project only when it is tied to the given portal user; IsProjectOwner relies
        /// on this same lookup.
        /// </summary>
        public static PlanProject GetProject(Session session, long portalUserId, long projectID)
        {
            PlanProjectDataAccess dataAccess = new PlanProjectDataAccess(session);
            return dataAccess.GetProjectForUserID(portalUserId, projectID);
        }

        /// <summary>
        /// Find a list of projects based on the search parameters
        /// </summary>
        public static PlanProjectList FindProjects(Session session, string projectName, string projectID,
            PlanProjectDataAccess.OptionalProjectSearchParams additionalParams)
        {
            // Defaults to newest first by create date.
            return FindProjects(session, projectName, projectID, additionalParams, SortKey.CreateDate, SortDir.Desc);
        }

        /// <summary>
        /// Find a list of projects based on the search parameters
        /// </summary>
        public static PlanProjectList FindProjects(Session session, string projectName, string projectID,
            PlanProjectDataAccess.OptionalProjectSearchParams additionalParams, PlanProject.SortKey sortKey, PlanProject.SortDir sortDir)
        {
            PlanProjectDataAccess dataAccess = new PlanProjectDataAccess(session);
            return dataAccess.FindProjects(projectName, projectID, additionalParams, sortKey, sortDir);
        }

        /// <summary>
        /// Retrieve all the projects for the given user that match the search params
        /// </summary>
        public static PlanProjectList GetProjectsForUser(Session session, long portalUserId, string projectName, string projectID,
            PlanProjectDataAccess.OptionalProjectSearchParams additionalParams, PlanProject.SortKey sortKey, PlanProject.SortDir sortDir)
        {
            PlanProjectDataAccess dataAccess = new PlanProjectDataAccess(session);
            return dataAccess.GetProjectsForUser(portalUserId, projectName, projectID, additionalParams, sortKey, sortDir);
        }
        
        /// <summary>
        /// Returns -1 instead of throwing when no project has the identifier.
        /// </summary>
        public static long GetProjectID(Session session, string projectIdentifier)
        {
            PlanProjectDataAccess dataAccess = new PlanProjectDataAccess(session);
            PlanProject project = dataAccess.GetProject(projectIdentifier);
            
            if (project != null)
                return project.ID;

            return -1;
        }

        public static bool Update(Session session, PlanProject project)
        {
            PlanProjectDataAccess dataAccess = new PlanProjectDataAccess(session);
            return dataAccess.Update(project);
        }

        public bool Update()
        {
            // Uses the stored session, which must have been set through a constructor or Session.
            return Update(_session, this);
        }

        public static void Delete(Session session, long projectID)
        {
            PlanProjectDataAccess dataAccess = new PlanProjectDataAccess(session);
            dataAccess.Delete(projectID);
        }

        public void Delete()
        {
            Delete(_session, ID);
        }

        public static void DeleteProjectData(Session session, long projectID)
        {
            PlanProjectDataAccess dataAccess = new PlanProjectDataAccess(session);
            dataAccess.DeleteProjectData(projectID);
        }
        
        public static void Close(Session session, long projectID)
        {
            // Without the plan review management privilege the call throws
            // InvalidOperationException before any data is read.
            if (!PlanReviewPrivilege.HasPrivilege(session, PlanReviewPrivilegeType.EPlanReviewMgmtPriv))
            {
                throw new System.InvalidOperationException("User does not have required permissions.");
            }

            PlanProjectDataAccess dataAccess = new PlanProjectDataAccess(session);
            // Does nothing when the project is already closed or cannot be loaded, so a second
            // call changes nothing.
            if (!dataAccess.IsProjectClosed(projectID))
            {
                PlanProject project = GetProject(session, projectID);
                if (project != null)
                {
                    dataAccess.Close(projectID);

                    // copy person/org data when the project does not own its party info
                    if (!project.OwnsPartyInfo)
                    {
                        Meldanix.Applications.PlanReview.Services.PlanReviewMgr mgr = new Meldanix.Applications.PlanReview.Services.PlanReviewMgr(session);
                        mgr.CopyPersonOrgDataforProject(projectID);
                    }
                }
            }
        }

        public void Close()
        {
            Close(_session, ID);
        }

        public static void ReOpen(Session session, long projectID)
        {
            if (!PlanReviewPrivilege.HasPrivilege(session, PlanReviewPrivilegeType.EPlanReviewMgmtPriv))
            {
                throw new System.InvalidOperationException("User does not have required permissions.");
            }
            
            PlanProjectDataAccess dataAccess = new PlanProjectDataAccess(session);
            // Reopens only a closed project that can still be loaded; the loaded project serves
            // only as an existence check.
            if (dataAccess.IsProjectClosed(projectID))
            {
                PlanProject project = GetProject(session, projectID);
                if (project != null)
                {
                    dataAccess.ReOpen(projectID);
                }
            }
        }
        
        public static bool CanUserAccessProject(Session session, long portalUserId, long projectID)
        {
            PlanProjectDataAccess dataAccess = new PlanProjectDataAccess(session);

            // Denial is signalled by throwing a plain Exception, never by returning false, so
            // callers must catch it.
            if (!dataAccess.CanUserAccessProject(portalUserId, projectID))
            {
                throw new Exception("Access denied");
            }

            return true;
        }

        public bool CanUserAccessProject(long portalUserId)
        {
            return CanUserAccessProject(_session, portalUserId, ID);
        }

        public static bool IsProjectOwner(Session session, long portalUserId, long projectID)
        {
            PlanProjectDataAccess dataAccess = new PlanProjectDataAccess(session);
            // A user counts as owner when the user-scoped lookup finds the project.
            return dataAccess.GetProjectForUserID(portalUserId, projectID) != null;
        }

        public bool IsProjectOwner(long portalUserId)
        {
            return IsProjectOwner(_session, portalUserId, ID);
        }

        public static PlanProjectPrivileges.Privilege GetUserPrivileges(Session session, long portalUserId, long projectID)
        {
            // Owners get Full without any invitation check; everyone else gets whatever privilege
            // their invitation gives.
            if (IsProjectOwner(session, portalUserId, projectID))
            {
                return PlanProjectPrivileges.Privilege.Full;
            }

            PlanProjectInvitationDataAccess dataAccess = new PlanProjectInvitationDataAccess(session);
            return dataAccess.GetUserPrivilegesForProject(portalUserId, projectID);
        }

        public PlanProjectPrivileges.Privilege GetUserPrivileges(long portalUserId)
        {
            // The result is cached in ProjectAccess. A privilege of 0 is never remembered and is
            // looked up again on each call. The cache does not record portalUserId, so a later
            // call for another user on the same instance returns the first cached value.
            if (ProjectAccess == 0)
            {
                ProjectAccess = (long)GetUserPrivileges(_session, portalUserId, ID);
            }

            return (PlanProjectPrivileges.Privilege)ProjectAccess;
        }

        #region Address
        public static PlanAddress GetAddress(Session session, long projectID)
        {
            PlanProjectDataAccess dataAccess = new PlanProjectDataAccess(session);
            return dataAccess.GetAddress(projectID);
        }

        public PlanAddress GetAddress()
        {
            return GetAddress(_session, ID);
        }
        #endregion

        #region Persons
        public static PlanPersonList GetRelatedPersons(Session session, long projectID)
        {
            PlanProjectDataAccess dataAccess = new PlanProjectDataAccess(session);
            return dataAccess.GetRelatedPersons(projectID);
        }

        public PlanPersonList GetRelatedPersons()
        {
            return GetRelatedPersons(_session, ID);
        }
        #endregion

        #region Parties
        public static List<IPlanParty> GetRelatedParties(Session session, long projectID)
        {
            // Each PlanPerson is added as an IPlanParty, so the result holds persons only, in the
            // same order.
            PlanPersonList persons = GetRelatedPersons(session, projectID);
            List<IPlanParty> retList = new List<IPlanParty>();
            foreach (PlanPerson person in persons)
            {
                retList.Add(person);
            }
            return retList;
        }

        public List<IPlanParty> GetRelatedParties()
        {
            return GetRelatedParties(_session, ID);
        }
        #endregion

        public static void RelateToSiteAddress(Session session, long projectID, long siteAddressID)
        {
            PlanProjectDataAccess dataAccess = new PlanProjectDataAccess(session);
            dataAccess.RelateToSiteAddress(projectID, siteAddressID);
        }

        public void RelateToSiteAddress(long siteAddressID)
        {
            // Stores the relation first, then updates the in-memory SiteAddressID so the instance
            // matches.
            RelateToSiteAddress(_session, ID, siteAddressID);
            SiteAddressID = siteAddressID;
        }

        public static void RelateToGroup(Session session, long projectID, long groupID, PlanProjectPrivileges.Privilege privileges)
        {
            PlanProjectDataAccess dataAccess = new PlanProjectDataAccess(session);
            dataAccess.RelateToGroup(projectID, groupID, privileges);
        }

        public void RelateToGroup(long groupID, PlanProjectPrivileges.Privilege privileges)
        {
            RelateToGroup(_session, ID, groupID, privileges);
        }

        public static void UpdateProjectFlags(Session session, long projectID, PlanProject.ProjectFlags mask, PlanProject.ProjectFlags value)
        {
            PlanProjectDataAccess dataAccess = new PlanProjectDataAccess(session);
            // mask and value are passed on unchanged; only the stored row is updated, not this
            // instance's Flags.
            dataAccess.UpdateProjectFlags(projectID, mask, value);
        }

        public void UpdateProjectFlags(PlanProject.ProjectFlags mask, PlanProject.ProjectFlags value)
        {
            UpdateProjectFlags(_session, ID, mask, value);
        }

        #region Project Groups
        public static PlanProjectGroupList GetProjectGroups(Session session, long projectID)
        {
            PlanProjectDataAccess dataAccess = new PlanProjectDataAccess(session);
            return dataAccess.GetProjectGroups(projectID);
        }

        public PlanProjectGroupList GetProjectGroups()
        {
            return GetProjectGroups(_session, ID);
        }
        #endregion

        public static bool AcceptsSubmitterUploads(Session session, long projectID)
        {
            PlanProjectDataAccess dataAccess = new PlanProjectDataAccess(session);
            PlanProject thisProject = dataAccess.GetProject(projectID);
            // Delegates to the instance method on a freshly loaded copy of the project.
            return thisProject.AcceptsSubmitterUploads();
        }

        public bool AcceptsSubmitterUploads()
        {
            bool retVal = false;

            // Closed projects never accept uploads. During an open review cycle the
            // AllowSubmitterUploads bit decides (Flags 6 gives false, 7 gives true); in any other
            // cycle state uploads are accepted.
            if (Status != (long)ProjectStatus.Closed)
            {
                // Required out value of the cycle-status call; it is not used here.
                long cycle;
                PlanReviewDataAccess dataAccess = new PlanReviewDataAccess(_session);
                retVal = (dataAccess.GetProjectReviewCycleStatus(ID, out cycle) == PlanReviewCycle.ReviewCycleStatus.Open) ?
                    ((Flags & PlanProject.ProjectFlags.AllowSubmitterUploads) == PlanProject.ProjectFlags.AllowSubmitterUploads) : true;
            }

            return retVal;
        }

        /// <summary>
        /// Uses only the stored session; the answer comes from the document and revision, not from
        /// this project's ID.
        /// </summary>
        public long GetProjectID(long documentID, long revisionID)
        {
            PlanReviewDataAccess dataAccess = new PlanReviewDataAccess(_session);
            return dataAccess.GetProjectIDForPlanDocument(documentID, revisionID);
        }

        #region Project Documents
        /// <summary>
        /// Takes the project ID as an argument rather than using this project's ID, but relies on
        /// the stored session.
        /// </summary>
        public PlanDocumentList GetProjectDocuments(long projectID, long disciplineID, long sheetTypeID)
        {
            PlanDocumentDataAccess dataAccess = new PlanDocumentDataAccess(_session);
            return dataAccess.GetPlanDocuments(projectID, disciplineID, sheetTypeID);
        }
        
        public PlanDocumentList GetAllProjectDocuments(long projectID)
        {
            PlanProjectDataAccess dataAccess = new PlanProjectDataAccess(_session);
            return dataAccess.GetAllProjectDocuments(projectID);
        }
        #endregion

        /// <summary>
        /// Determines if the project is still accepting uploads.
        /// </summary>
        public bool AcceptsUpdates()
        {
            // Decided by the data layer, separately from IsClosed and AcceptsSubmitterUploads.
            PlanProjectDataAccess dataAccess = new PlanProjectDataAccess(_session);
            return dataAccess.ProjectAcceptsUpdates(ID);
        }

        /// <summary>
        /// Checks to see if the project is closed.
        /// </summary>
        public bool IsClosed()
        {
            // Reads the in-memory Status. Close and ReOpen change only the stored row, so this
            // instance reflects them only after being reloaded.
            return Status == (long)ProjectStatus.Closed;
        }

        /// <summary>
        /// Returns the disciplines of the project's review type.
        /// </summary>
        public PlanDisciplineList GetDisciplines()
        {
            // Load the cached list and find just the instances that pertain to this review type.
            EPlanReviewTypeXDisciplineList rTypeXdis = EPlanReviewTypeXDiscipline.GetAllReviewTypeXDisciplinesList(_session.DataSourceName);

            PlanDisciplineList dList = new PlanDisciplineList();

            foreach (EPlanReviewTypeXDiscipline rTypeXDis in rTypeXdis)
            {
                // Keeps only links for this review type and skips disciplines missing from the
                // cached list, so the result can be shorter than the number of links.
                if (rTypeXDis.ReviewTypeID == this.ReviewType)
                {
                    PlanDiscipline dis = PlanDiscipline.GetDisciplineByIDFromCachedList(_session, rTypeXDis.DisciplineID);
                    if (dis != null)
                    {
                        dList.Add(dis);
                    }
                }
            }
            return dList;
        }

        /// <summary>
        /// Retrieve a list of identifiers related to this project
        /// </summary>
        public List<string> GetParcelIDs(Session session)
        {
            List<string> parcelIDs = new List<string>();

            // Uses the session passed in, not the stored one, and only its data source name.
            PlanReviewDataAccess dataAccess = new PlanReviewDataAccess(session.DataSourceName);
            List<IPlanLocation> locations = dataAccess.GetLocationsForProjectID(this.ID);

            if (locations != null && locations.Count > 0)
            {
                foreach (IPlanLocation loc in locations)
                {
                    // Non-parcel locations are skipped, and a null or empty location list gives an
                    // empty result.
                    PlanParcelLocation ppl = loc as PlanParcelLocation;
                    if (ppl != null)
                    {
                        parcelIDs.Add(ppl.Identifier);
                    }
                }
            }

            return parcelIDs;
        }

        #endregion
    }
}
