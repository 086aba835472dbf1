using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.DynamicQuery;
using FenteLor;
using Meldanix.Data.StaticQuery;
using Join = Meldanix.Data.DynamicQuery.Join;

namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Provides data methods for the PlanProject data object.
    /// </summary>
    public class PlanProjectDataAccess : DataAccessBase
    {
        private Session _session;

        public PlanProjectDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // The session is handed to session state only when one was provided.
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }

        #region Static IQueries

        private static IModifierQuery<eplanproject> _deleteProject = Meldanix.Data.Delete<eplanproject>.Where.Column(eplanproject.Columns.EPPROJECTNUM).Equals.Value.EndQuery;
        private static IQuery _findProjectQueryByID = Meldanix.Data.StaticQuery.Select.Columns(new DatabaseColumn[] { eplanproject.Columns.All, eplanprojectgroup.Columns.EPPROJECTGROUPNUM, eplanprojectgroup.Columns.EPPROJECTGROUPNAME }).From<eplanproject>().LeftOuterJoin<eplanprojectgroup>().On.Column(eplanprojectgroup.Columns.EPPROJECTGROUPNUM).Equals.Column(eplanproject.Columns.EPPROJECTGROUPNUM).Where.Column(eplanproject.Columns.EPPROJECTNUM).Equals.Value.EndQuery;
        private static IQuery _findProjectsQueryByIDs = Meldanix.Data.StaticQuery.Select.From<eplanproject>().Where.Column(eplanproject.Columns.EPPROJECTNUM).In.Values.EndQuery;
        private static IQuery _findProjectQuery = Meldanix.Data.StaticQuery.Select.Columns(new DatabaseColumn[] { eplanproject.Columns.All, eplanprojectgroup.Columns.EPPROJECTGROUPNUM, eplanprojectgroup.Columns.EPPROJECTGROUPNAME }).From<eplanproject>().LeftOuterJoin<eplanprojectgroup>().On.Column(eplanprojectgroup.Columns.EPPROJECTGROUPNUM).Equals.Column(eplanproject.Columns.EPPROJECTGROUPNUM).Where.Column(eplanproject.Columns.EPPROJIDENTIFIER).Equals.Value.EndQuery;
        private static IQuery _findProjectLocationsQuery = Meldanix.Data.StaticQuery.Select.From<eplanprojectxlocation>().Where.Column(eplanprojectxlocation.Columns.EPPROJECTNUM).Equals.Value.EndQuery;
        private static IModifierQuery<eplanlocation> _deletePlanLocation = Meldanix.Data.Delete<eplanlocation>.Where.Column(eplanlocation.Columns.EPLOCATIONNUM).In.Values.EndQuery;
        private static IModifierQuery<eplanlocationparcel> _deletePlanLocationParcel = Meldanix.Data.Delete<eplanlocationparcel>.Where.Column(eplanlocationparcel.Columns.EPLOCATIONNUM).In.Values.EndQuery;
        private static IModifierQuery<eplanprojectxlocation> _deletePlanProjectxLocation = Meldanix.Data.Delete<eplanprojectxlocation>.Where.Column(eplanprojectxlocation.Columns.EPPROJECTNUM).Equals.Value.EndQuery;
        private static IQuery _findProjectCommentsQuery = Meldanix.Data.StaticQuery.Select.From<eplancomment>().Where.Column(eplancomment.Columns.EPPROJECTNUM).Equals.Value.EndQuery;
        private static IModifierQuery<eplanresolvedcomment> _deletePlanResolvedComment = Meldanix.Data.Delete<eplanresolvedcomment>.Where.Column(eplanresolvedcomment.Columns.EPLANCOMMENTNUM).In.Values.EndQuery;
        private static IModifierQuery<eplanusercomment> _deletePlanUserComment = Meldanix.Data.Delete<eplanusercomment>.Where.Column(eplanusercomment.Columns.EPLANCOMMENTNUM).In.Values.EndQuery;
        private static IModifierQuery<eplancommentlog> _deletePlanCommentLog = Meldanix.Data.Delete<eplancommentlog>.Where.Column(eplancommentlog.Columns.EPCOMMENTNUM).In.Values.EndQuery;
        private static IModifierQuery<eplancomment> _deletePlanComment = Meldanix.Data.Delete<eplancomment>.Where.Column(eplancomment.Columns.EPPROJECTNUM).Equals.Value.EndQuery;
        private static IModifierQuery<eplanaddress> _deletePlanAddress = Meldanix.Data.Delete<eplanaddress>.Where.Column(eplanaddress.Columns.EPADDRESSNUM).Equals.Value.EndQuery;
        private static IModifierQuery<eplanhistory> _deletePlanHistory = Meldanix.Data.Delete<eplanhistory>.Where.Column(eplanhistory.Columns.EPPROJECTNUM).Equals.Value.EndQuery;
        private static IModifierQuery<eplaninvitation> _deletePlanInvitation = Meldanix.Data.Delete<eplaninvitation>.Where.Column(eplaninvitation.Columns.EPPROJECTNUM).Equals.Value.EndQuery;
        private static IModifierQuery<eplancommentkey> _deletePlanCommentKey = Meldanix.Data.Delete<eplancommentkey>.Where.Column(eplancommentkey.Columns.EPPROJECTNUM).Equals.Value.EndQuery;
        private static IModifierQuery<eplangroupxproject> _deletePlanGroupxProject = Meldanix.Data.Delete<eplangroupxproject>.Where.Column(eplangroupxproject.Columns.EPPROJECTNUM).Equals.Value.EndQuery;
        private static IModifierQuery<eplanprojectxperson> _deletePlanProjectxPerson = Meldanix.Data.Delete<eplanprojectxperson>.Where.Column(eplanprojectxperson.Columns.EPPROJECTNUM).Equals.Value.EndQuery;
        private static IModifierQuery<eplanreviewcycle> _deletePlanReviewCycle = Meldanix.Data.Delete<eplanreviewcycle>.Where.Column(eplanreviewcycle.Columns.EPPROJECTNUM).Equals.Value.EndQuery;
        private static IModifierQuery<eplanproject> _deletePlanProject = Meldanix.Data.Delete<eplanproject>.Where.Column(eplanproject.Columns.EPPROJECTNUM).Equals.Value.EndQuery;
        private static IModifierQuery<eplanproject> _updateProjectFlags = Meldanix.Data.Update<eplanproject>.Set.Column(eplanproject.Columns.FLAGS).Equals.Value.Where.Column(eplanproject.Columns.EPPROJECTNUM).Equals.Value.EndQuery;
        private static IQuery _findProjectForGroupIDQuery = Meldanix.Data.StaticQuery.Select.From<eplanproject>().InnerJoin<eplangroupxproject>().On.Column(eplangroupxproject.Columns.EPPROJECTNUM).Equals.Column(eplanproject.Columns.EPPROJECTNUM)
            .Where.Column(eplangroupxproject.Columns.ECGROUPNUM).Equals.Value.And.Column(eplangroupxproject.Columns.EPPROJECTNUM).Equals.Value.EndQuery;
        private static IQuery _queryAddressForProject = Meldanix.Data.StaticQuery.Select.From<eplanaddress>().InnerJoin<eplanproject>().On.Column(eplanaddress.Columns.EPADDRESSNUM).Equals.Column(eplanproject.Columns.EPSITEADDRESSNUM)
            .Where.Column(eplanproject.Columns.EPPROJECTNUM).Equals.Value.EndQuery;
        private static IQuery _getAllProjectDocumentsQuery = Meldanix.Data.StaticQuery.Select.From<eplandoc>().Where.Column(eplandoc.Columns.EPPROJECTNUM).Equals.Value.EndQuery;
        private static IQuery _queryPersonsRelatedToProject = Meldanix.Data.StaticQuery.Select.Columns(eplanperson.Columns.All, eplanprojectxperson.Columns.EPROLENUM).From<eplanperson>().InnerJoin<eplanprojectxperson>().On.Column(eplanperson.Columns.EPPERSONNUM).Equals.Column(eplanprojectxperson.Columns.EPPERSONNUM)
            .Where.Column(eplanprojectxperson.Columns.EPPROJECTNUM).Equals.Value.EndQuery;
        private static IQuery _findProjectGroupsForProject = Meldanix.Data.StaticQuery.Select.From<eplanprojectgroup>().InnerJoin<eplanproject>().On.Column(eplanprojectgroup.Columns.EPPROJECTGROUPNUM).Equals.Column(eplanproject.Columns.EPPROJECTGROUPNUM)
            .Where.Column(eplanproject.Columns.EPPROJECTNUM).Equals.Value.EndQuery;
        #endregion Static IQueries


        /* Returns the projects matching the given search parameters. */
        public PlanProjectList FindProjects(string projectName, string projectId, OptionalProjectSearchParams additionalParams, PlanProject.SortKey sortKey, PlanProject.SortDir sortDir)
        {
            return FindProjects(projectName, projectId, additionalParams, sortKey, sortDir, null);
        }

        public class OptionalProjectSearchParams
        {
            public long? ProjectGroupID { get; set; }
            public List<long> ProjectGroupIDs { get; set; }
            public List<long> ProjectIDs { get; set; }
            public long? GroupID { get; set; }
            public long? ReviewType { get; set; }
            public long? Status { get; set; }
            public DateTime? FromDate { get; set; }
            public DateTime? ToDate { get; set; }
            public string ParcelID { get; set; }
            public PlanAddress SiteAddress { get; set; }
            public string ContactFirstName { get; set; }
            public string ContactLastName { get; set; }
            public string ContactCompany { get; set; }
            public PlanAddress ContactAddress { get; set; }
            public string ExternalID { get; set; }
            public string GroupName { get; set; }

            /// <summary>
            /// Setup the object with the optional parameters that we support for projects.
            /// </summary>
            public void SetOptionalParams(string parcelID,  string contactCompany, string contactFirstName, string contactLastName, PlanAddress siteAddress, PlanAddress contactAddress, string externalID, string groupName)
            {
                if (!string.IsNullOrEmpty(parcelID))
                {
                    ParcelID = parcelID;
                }

                if (!string.IsNullOrEmpty(contactCompany))
                {
                    ContactCompany = contactCompany;
                }

                if (!string.IsNullOrEmpty(contactFirstName))
                {
                    ContactFirstName = contactFirstName;
                }

                if (!string.IsNullOrEmpty(contactLastName))
                {
                    ContactLastName = contactLastName;
                }

                if (siteAddress != null)
                {
                    SiteAddress = siteAddress;
                }

                if (contactAddress != null)
                {
                    ContactAddress = contactAddress;
                }

                if(!string.IsNullOrEmpty(externalID))
                {
                    ExternalID = externalID;
                }

                if(!string.IsNullOrEmpty(groupName))
                {
                    GroupName = groupName;
                }
            }
        }

        /// <summary>
        /// Return the projects associated with the given user
        /// </summary>
        /// <param name="portalUserId">Users.HYUSERSID value</param>
        /// <param name="projectName">Optional project name searh param (may be null)</param>
        /// <param name="additionalParams">Additional parameters to search on</param>
        /// <param name="sortKey">How to sort the results.</param>
        /// <param name="sortDir">Which sort direction to use to sort the results</param>
        /// <returns>List of PlanProjects</returns>
        public PlanProjectList GetProjectsForUser(long portalUserId, 
                                                  string projectName, string projectID, 
                                                  OptionalProjectSearchParams additionalParams, 
                                                  PlanProject.SortKey sortKey, PlanProject.SortDir sortDir)
        {
            //First, get the projects that the user owns through their group membership
            PlanProjectList resultList = FindProjects(projectName, projectID, additionalParams, sortKey, sortDir);

            //Get the projects that the user has access to based on their group's membership to a project group
            PlanProjectList invitedProjGroupList = GetProjectsForInvitedProjectGroups(portalUserId, projectName, projectID, additionalParams, sortKey, sortDir);

            //Get the projects that the user has been directly invited to.
            PlanProjectList invitedProjects = GetInvitedProjectsForUser(portalUserId, projectName, projectID, additionalParams, sortKey, sortDir);

            //Clean up the invited projects as appropriate (combine privileges, remove dupes, sort, etc) and combine lists.
            resultList = MergeAndSortProjectLists(resultList, invitedProjGroupList, invitedProjects,
                                                        sortKey, sortDir);

            return resultList;
        }

        private PlanProjectList GetProjectsForInvitedProjectGroups(long portalUserId, 
                                                                  string projectName, string projectID,
                                                                  OptionalProjectSearchParams additionalParams, 
                                                                  PlanProject.SortKey sortKey, PlanProject.SortDir sortDir)
        {
            //Get all of the project_group ids that are available for this user
            PlanProjectInvitationList invitedGroups = PlanProjectInvitation.GetGrantedProjectGroupInvitations(_session, portalUserId);
            PlanProjectList invitedGroupProjects = new PlanProjectList();

            if (invitedGroups.Count > 0)
            {
                // A fresh parameter object is built here so that only the date range carries over;
                // the caller's name, status and contact filters are dropped for group-invited
                // projects, while projectName and projectID still apply.
                additionalParams = new OptionalProjectSearchParams()
                {
                    FromDate = additionalParams != null ? additionalParams.FromDate : null,
                    ToDate = additionalParams != null ? additionalParams.ToDate : null,
                }; 
                additionalParams.ProjectGroupIDs = new List<long>();

                Dictionary<long, PlanProjectPrivileges.Privilege> map = new Dictionary<long, PlanProjectPrivileges.Privilege>();
                foreach (PlanProjectInvitation inGroup in invitedGroups)
                {
                    additionalParams.ProjectGroupIDs.Add(inGroup.ProjectGroupID);
                    // Dictionary.Add throws if two granted invitations carry the same project
                    // group ID.
                    map.Add(inGroup.ProjectGroupID, inGroup.Privileges);

                }
                
                // The privilege map makes FindProjects set each row's ProjectAccess from the
                // invitation for that row's project group.
                invitedGroupProjects = FindProjects(projectName, projectID, additionalParams, sortKey, sortDir, map);
            }
            return invitedGroupProjects;
        }

        private PlanProjectList GetInvitedProjectsForUser(long portalUserId,
                                                                 string projectName, string projectID,
                                                                 OptionalProjectSearchParams additionalParams, 
                                                                 PlanProject.SortKey sortKey, PlanProject.SortDir sortDir)
        {
            //Get all of the projects that the user has been directly invited to.
            PlanProjectList invitedProjects = PlanProjectInvitation.GetInvitedProjectsForUser(_session, portalUserId);

            //If there are any invited projects, get rid of any project groups we may have invited as well.
            if (invitedProjects.Count > 0)
            {
                // As with group invitations, only the date range is carried over to the re-query
                // of directly invited projects.
                additionalParams = new OptionalProjectSearchParams()
                {
                    FromDate = additionalParams != null ? additionalParams.FromDate : null,
                    ToDate = additionalParams != null ? additionalParams.ToDate : null,
                }; 
                additionalParams.ProjectIDs = new List<long>();
                foreach (PlanProject invitedProj in invitedProjects)
                {
                    additionalParams.ProjectIDs.Add(invitedProj.ID);
                }
                
                //Blank the project list returned earlier and re-request from the database. (more efficent to de/serialize)
                invitedProjects.Clear();
                // If every invited project is filtered out here, an empty list is returned and the
                // user gets no direct-invite rows.
                invitedProjects = FindProjects(projectName, projectID, additionalParams, sortKey, sortDir);
            }

            return invitedProjects;
        }

        private PlanProjectList MergeAndSortProjectLists(PlanProjectList ownedProjects, PlanProjectList invitedGroupProjects, PlanProjectList invitedProjects,
                                                            PlanProject.SortKey sortKey, PlanProject.SortDir sortDir)
        {
            int listCount = 0;
            PlanProjectList returnList = new PlanProjectList();

            if (EnumerableUtils.HasItems(ownedProjects))
            {
                returnList.AddRange(ownedProjects);
                listCount++;
            }

            //If we have projects that are associated with our group's membership and ones to which we have been invited, 
            //  make sure there are no dupes with invited privileges.
            if (EnumerableUtils.HasItems(invitedGroupProjects) && EnumerableUtils.HasItems(invitedProjects))
            {
                foreach (PlanProject invitedProj in invitedProjects)
                {
                    //If the user's group is associated with the project as well as we've invited the same user, 
                    //  combine privileges and remove the dupe.
                    PlanProject groupInviteProj = invitedGroupProjects.Find(invitedProj.ID);
                    if (groupInviteProj != null)
                    {
                        invitedProj.ProjectAccess = groupInviteProj.ProjectAccess | invitedProj.ProjectAccess;
                        // Only the group-invited copy is removed; a project that also appears in
                        // ownedProjects is not de-duplicated, so it can be listed twice.
                        invitedGroupProjects.Remove(groupInviteProj);
                    }
                }
            }

            //Add any remaining group-invited projects to the results list.
            if (EnumerableUtils.HasItems(invitedGroupProjects))
            {
                returnList.AddRange(invitedGroupProjects);
                listCount++;
            }

            //Add any remaining user-invited projects (those with privileges they did not have through our group membership) to the results list.
            if (EnumerableUtils.HasItems(invitedProjects))
            {
                returnList.AddRange(invitedProjects);
                listCount++;
            }

            //If we now have more than one list, sort the result
            if (listCount > 1)
            {
                returnList.Sort(sortKey, sortDir);
            }

            return returnList;
        }

        /// <summary>
        /// Adds a SortOrder object to our DynamicQuery
        /// </summary>
        /// <typeparam name="Table"></typeparam>
        /// <param name="query">Our DynamicQuery</param>
        /// <param name="sortDir">The sort direction</param>
        /// <param name="columnName">The column to sort on</param>
        private static void AddProjectSort<Table>(DynamicQuery query, PlanProject.SortDir sortDir, DatabaseColumn columnName) where Table : DataObject, new()
        {
            if(sortDir == PlanProject.SortDir.Desc)
            {
                query.Add(Order.DescendingBy.Column(columnName).End);
            }
            else
            {
                query.Add(Order.AscendingBy.Column(columnName).End);
            }
        }

        /// <summary>
        /// Deletes the project identified by the project number.
        /// </summary>
        /// <param name="ProjectID">Project number of the project to delete.</param>
        public void Delete(long ProjectID)
        {
            using (TransactionScope transaction = ObtainTransactionScope())
            {
                // Removes only the eplanproject row; DeleteProjectData removes the related rows
                // too.
                _deleteProject.Execute(NewDataOperation(), ProjectID);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Gets a project identified by the project number.
        /// </summary>
        /// <param name="projectID">Project number of the project to get.</param>
        public PlanProject GetProject(long projectID)
        {
            AggregateDataObject ado = _findProjectQueryByID.Execute(NewDataOperation(), projectID);
            PlanProject returnObj = null;

            if (ado != null)
            {
                returnObj = new PlanProject(_session, ado.GetDataObject<eplanproject>());
                PlanProjectGroup projectGroup = new PlanProjectGroup(_session, ado.GetDataObject<eplanprojectgroup>());
                // The group name from the outer join is used only when the project has a group.
                if (returnObj.ProjectGroupID != 0)
                {
                    returnObj.ProjectGroupName = projectGroup.Name;
                }

                returnObj.Session = _session;
            }

            return returnObj;
        }

        /// <summary>
        /// Gets the projects identified by the project numbers.
        /// </summary>
        /// <param name="projectIDs">list of project numbers of the requested projects</param>
        public PlanProjectList GetProjects(List<long> projectIDs)
        {
            // An empty ID list gives an empty IN list, which may not be accepted by the query.
            InClauseList pIDs = new InClauseList(projectIDs);

            return _findProjectsQueryByIDs.ExecuteListAs<PlanProjectList>(NewDataOperation(), pIDs);
        }

        /// <summary>
        /// Gets a project identified by the project external identifier.
        /// </summary>
        /// <param name="projectIdentifier">External identifier for the project to get.</param>
        public PlanProject GetProject(string projectIdentifier)
        {
            AggregateDataObject ado = _findProjectQuery.Execute(NewDataOperation(), projectIdentifier);
            PlanProject returnObj = null;

            if (ado != null)
            {
                returnObj = new PlanProject(_session, ado.GetDataObject<eplanproject>());
                PlanProjectGroup projectGroup = new PlanProjectGroup(_session, ado.GetDataObject<eplanprojectgroup>());
                if( returnObj.ProjectGroupID != 0)
                {
                    returnObj.ProjectGroupName = projectGroup.Name;
                }
            }

            return returnObj;
        }

        /// <summary>
        /// Deletes all objects related to a project, including comments, locations, and address.
        /// If the project is to be deleted altogether, use Delete(ProjectID).
        /// </summary>
        /// <param name="ProjectID">Project number of the project to delete.</param>
        public void DeleteProjectData(long ProjectID)
        {
            using (TransactionScope transaction = this.ObtainTransactionScope())
            {
                //Remove locations.
                IEnumerable<AggregateDataObject> EnumList = _findProjectLocationsQuery.ExecuteList(NewDataOperation(), ProjectID);
                List<long> LocationIDs = new List<long>();

                //Step One: Grab the locations that require attention.
                foreach (AggregateDataObject ado in EnumList)
                {
                    PlanProjectxLocation projLocation = new PlanProjectxLocation(ado.GetDataObject<eplanprojectxlocation>());
                    LocationIDs.Add(projLocation.LocationID);
                }

                //Step Two: Delete eplanlocationparcel and eplanlocation entries.
                if (LocationIDs.Count > 0) //No need to execute these queries if there were no locations found.
                {
                    _deletePlanLocation.Execute(NewDataOperation(), new InClauseList(LocationIDs));
                    _deletePlanLocationParcel.Execute(NewDataOperation(), new InClauseList(LocationIDs));
                }

                //Step Three: Delete eplanprojectxlocation entries.
                _deletePlanProjectxLocation.Execute(NewDataOperation(), ProjectID);

                //Remove all comments and related strings.

                //Step One: Grab the comments so we can get their IDs.
                IEnumerable<AggregateDataObject> EnumList3 = _findProjectCommentsQuery.ExecuteList(NewDataOperation(), ProjectID);
                List<long> CommentKeys = new List<long>();

                foreach (AggregateDataObject ado in EnumList3)
                {
                    PlanComment comment = new PlanComment(_session, ado);
                    CommentKeys.Add(comment.ID);
                }

                //Step Two: Delete our comment data.
                if (CommentKeys.Count > 0) //No need to execute if no comments were found.
                {
                    _deletePlanResolvedComment.Execute(NewDataOperation(), new InClauseList(CommentKeys));
                    _deletePlanUserComment.Execute(NewDataOperation(), new InClauseList(CommentKeys));
                    _deletePlanCommentLog.Execute(NewDataOperation(), new InClauseList(CommentKeys));

                    _deletePlanComment.Execute(NewDataOperation(), ProjectID);
                }

                //Remove address.
                PlanProject proj = GetProject(ProjectID);

                if (proj.SiteAddressID > 0)
                {
                    _deletePlanAddress.Execute(NewDataOperation(), proj.SiteAddressID);
                }

                //Remove history.
                _deletePlanHistory.Execute(NewDataOperation(), ProjectID);

                //Remove associations with invitations.
                _deletePlanInvitation.Execute(NewDataOperation(), ProjectID);

                //Remove the commentkeys.
                _deletePlanCommentKey.Execute(NewDataOperation(), ProjectID);

                //Remove the relation to the group.
                _deletePlanGroupxProject.Execute(NewDataOperation(), ProjectID);

                //Remove the relation to the contacts.
                _deletePlanProjectxPerson.Execute(NewDataOperation(), ProjectID);

                //Remove review cycles.
                _deletePlanReviewCycle.Execute(NewDataOperation(), ProjectID);

                //Remove project information
                _deletePlanProject.Execute(NewDataOperation(), ProjectID);

                transaction.Commit();
            }

            return;
        }

        public void UpdateProjectFlags(long projectID, PlanProject.ProjectFlags mask, PlanProject.ProjectFlags value)
        {
            PlanProject project = GetProject(projectID);
            // Only the bits set in mask change: with Flags 0b1010, mask 0b0011 and value 0b0001
            // the result is 0b1001; when those bits already match nothing is written.
            if ((project.Flags & mask) != (value & mask))
            {
                //Mask off any bits that we have that we don't want to change
                project.Flags = (project.Flags & ~mask) | (value & mask);
                _updateProjectFlags.Execute(NewDataOperation(), project.Flags, projectID);
            }
        }

        /// <summary>
        /// This method gets a specific project associated with the user's group
        /// </summary>
        /// <param name="portalUserId"></param>
        /// <param name="projectID"></param>
        /// <returns></returns>
        public PlanProject GetProjectForUserID(long portalUserId, long projectID)
        {
            PlanReviewDataAccess dataAccess = new PlanReviewDataAccess(_session);
            AggregateDataObject ado = _findProjectForGroupIDQuery.Execute(NewDataOperation(), dataAccess.GetGroupIDFromUserID(portalUserId), projectID);
            PlanProject Proj = null;

            if (ado != null)
            {
                Proj = new PlanProject(_session, ado.GetDataObject<eplanproject>());
            }

            return Proj;
        }

        public bool Update(PlanProject project)
        {
            WhereClause clause = new WhereClause();
            clause.Add(eplanproject.Columns.EPPROJECTNUM, project.ID);
            NewDataOperation().Update(project, clause);

            return true;
        }

        public void RelateToGroup(long projectID, long groupID, PlanProjectPrivileges.Privilege privileges)
        {
            WhereClause rowLocator = new WhereClause();
            rowLocator.Add(eplangroupxproject.Columns.EPPROJECTNUM, projectID);
            rowLocator.Add(eplangroupxproject.Columns.ECGROUPNUM, groupID);

            eplangroupxproject joinee = NewDataOperation().Select<eplangroupxproject>(rowLocator);

            // An existing link is rewritten only when its privileges differ; otherwise nothing is
            // written.
            if (joinee == null)
            {
                joinee = new eplangroupxproject();
                joinee.ecgroupnum = groupID;
                joinee.epprojectnum = projectID;
                joinee.epprivileges = (long)privileges;

                NewDataOperation().Insert(joinee);
            }
            else
            {
                if (joinee.epprivileges != (long)privileges)
                {
                    joinee.epprivileges = (long)privileges;
                    NewDataOperation().Update(joinee, rowLocator);
                }
            }
        }

        public bool UpdateGroup(long projectID, long groupID, long newGroupID, PlanProjectPrivileges.Privilege privileges)
        {
            WhereClause rowLocator = new WhereClause();
            rowLocator.Add(eplangroupxproject.Columns.EPPROJECTNUM, projectID);
            rowLocator.Add(eplangroupxproject.Columns.ECGROUPNUM, groupID);

            eplangroupxproject joinee = new eplangroupxproject();
            joinee.epprojectnum = projectID;
            joinee.ecgroupnum = newGroupID;
            joinee.epprivileges = (long)privileges;

            // This moves the link row from groupID to newGroupID; false means no row existed for
            // the old pair.
            return (NewDataOperation().Update(joinee, rowLocator) > 0);
        }

        /// <summary>
        /// Link eplanproject to eplanaddress
        /// </summary>
        /// <param name="projectID">Project number</param>
        /// <param name="siteAddressID">Site address number</param>
        public void RelateToSiteAddress(long projectID, long siteAddressID)
        {
            DataOperation op = this.NewDataOperation();
            WhereClause rowLocator = new WhereClause();
            rowLocator.Add(eplanproject.Columns.EPPROJECTNUM, projectID);

            // Throws a null reference if no project has this number.
            eplanproject proj = op.Select<eplanproject>(rowLocator);
            proj.epsiteaddressnum = siteAddressID;

            op.Update(proj, rowLocator);
        }

        /// <summary>
        /// Gets the project's site address 
        /// <para>
        /// If no address is attached to the project, returns an empty PlanAddress object.
        /// </para>
        /// </summary>
        /// <param name="projectID">Project number</param>
        public PlanAddress GetAddress(long projectID)
        {
            AggregateDataObject ado = _queryAddressForProject.Execute(NewDataOperation(), projectID);

            // With no site address, an unsaved PlanAddress is returned instead of null.
            if (ado == null)
            {
                return new PlanAddress(_session); //New unsaved PlanAddress instance.
            }

            return new PlanAddress(_session, ado.GetDataObject<eplanaddress>());
        }

        /// <summary>
        /// Checks whether the user's group is linked to the project, or whether the user was invited to the project or its project group.
        /// </summary>
        /// <param name="portalUserId">The user whose access is checked</param>
        /// <returns>boolean</returns>
        public bool CanUserAccessProject(long portalUserId, long projectID)
        {
            bool returnVal = false; //Start with no access
            PlanReviewDataAccess dataAccess = new PlanReviewDataAccess(_session);
            AggregateDataObject ado = _findProjectForGroupIDQuery.Execute(NewDataOperation(), dataAccess.GetGroupIDFromUserID(portalUserId), projectID);

            //Does user's group have the requested project
            if (ado != null)
            {
                eplanproject dummyProj = ado.GetDataObject<eplanproject>();

                // The project number is checked again against the requested one before access is
                // granted.
                if (dummyProj != null && dummyProj.epprojectnum == projectID)
                {
                    returnVal = true;
                }
            }

            //Does the project item (or project group) match an invitation for this user
            if (!returnVal)
            {
                PlanProjectInvitationDataAccess inviteAccess = new PlanProjectInvitationDataAccess(_session);
                returnVal = inviteAccess.UserHasPrivilegesForProject(portalUserId, projectID);
                if (!returnVal)
                {
                    returnVal = inviteAccess.UserHasPrivilegesForProjectGroup(portalUserId, projectID);
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Checks whether the project's status is 1, meaning that actions
        /// to the project data should not be committed.
        /// </summary>
        /// <param name="projectID">Project ID</param>
        /// <returns>True if project is closed, otherwise false</returns>
        public bool IsProjectClosed(long projectID)
        {
            // Status 1 means closed; GetProject returns null for an unknown ID, so this throws for
            // a missing project.
            return (GetProject(projectID).Status == 1);
        }

        /// <summary>
        /// Marks the project as closed. This precludes any further annotations or version updates. I.E. In Review.
        /// </summary>
        /// <param name="projectID">ProjectNum, the Project ID</param>
        public void Close(long projectID)
        {
            PlanProject proj = new PlanProject(_session);
            proj.Status = 1;

            WhereClause clause = new WhereClause();
            clause.Add(eplanproject.Columns.EPPROJECTNUM, projectID);

            // Only the STATUS column is written, so the other fields of this blank PlanProject do
            // not overwrite the row.
            NewDataOperation().Update(proj, clause, eplanproject.Columns.STATUS);
        }

        /// <summary>
        /// Reopens a project identified by the project number.
        /// This allows a project to exit 'In Review' mode.
        /// </summary>
        /// <param name="projectID"></param>
        public void ReOpen(long projectID)
        {
            PlanProject proj = new PlanProject(_session);
            proj.Status = 0;

            WhereClause clause = new WhereClause();
            clause.Add(eplanproject.Columns.EPPROJECTNUM, projectID);

            // Only STATUS is written, setting the project back to 0, open.
            this.NewDataOperation().Update(proj, clause, eplanproject.Columns.STATUS);
        }

        /// <summary>
        /// Ensures the project is ready to update its versions, locations, etc.
        /// </summary>
        /// <returns></returns>
        public bool ProjectAcceptsUpdates(long projectID)
        {
            return !IsProjectClosed(projectID);
        }

        /// <summary>
        /// Returns a list of all documents associated with the project.
        /// </summary>
        /// <param name="ProjectID"></param>
        /// <returns></returns>
        public PlanDocumentList GetAllProjectDocuments(long ProjectID)
        {
            IEnumerable<AggregateDataObject> enumerable = _getAllProjectDocumentsQuery.ExecuteList(NewDataOperation(), ProjectID);

            PlanDocumentList result = new PlanDocumentList();
            foreach (AggregateDataObject ado in enumerable)
            {
                var doc = new PlanDocument(ado.GetDataObject<eplandoc>());
                result.Add(doc);
            }

            return result;
        }

        /// <summary>
        /// Returns a list of all persons associated with this project.
        /// </summary>
        /// <param name="projectID">Project ID</param>
        /// <returns>List of associated persons</returns>
        public PlanPersonList GetRelatedPersons(long projectID)
        {
            IEnumerable<AggregateDataObject> enumerable = _queryPersonsRelatedToProject.ExecuteList(NewDataOperation(), projectID);

            PlanPersonList result = new PlanPersonList();
            foreach (AggregateDataObject ado in enumerable)
            {
                eplanprojectxperson projxperson = ado.GetDataObject<eplanprojectxperson>();
                result.Add(new PlanPerson(ado.GetDataObject<eplanperson>()) { Session = _session, Role = projxperson.eprolenum });
            }

            return result;
        }

        /// <summary>
        /// Returns a list of all Groups associated with the project.
        /// </summary>
        /// <param name="projectID">Project ID</param>
        /// <returns>List of associated groups</returns>
        public PlanProjectGroupList GetProjectGroups(long projectID)
        {
            IEnumerable<AggregateDataObject> enumerable = _findProjectGroupsForProject.ExecuteList(NewDataOperation(), projectID);

            PlanProjectGroupList result = new PlanProjectGroupList();
            foreach (AggregateDataObject ado in enumerable)
            {
                result.Add(new PlanProjectGroup(_session, ado.GetDataObject<eplanprojectgroup>()));
            }

            return result;
        }

        /// <summary>
        /// Gets a list of projects that matches the give search details.
        /// </summary>
        /// <param name="projectName">The text to search for in the project's name.</param>
        /// <param name="sortKey">How to sort the projects in the result list</param>
        /// <param name="sortDir">The sort direction</param>
        /// <returns>List of projects ordered by the give sort key and direction</returns>
        private PlanProjectList FindProjects(string projectName, string projectId, OptionalProjectSearchParams additionalParams, PlanProject.SortKey sortKey, PlanProject.SortDir sortDir, Dictionary<long, PlanProjectPrivileges.Privilege> projectGroupPrivilegeMap)
        {
            DynamicQuery query = new DynamicQuery();

            //Step One: Determine what we are returning.
            List<DatabaseColumn> returnColumns = new List<DatabaseColumn>();
            returnColumns.Add(eplanproject.Columns.All);
            returnColumns.Add(eplanprojectgroup.Columns.EPPROJECTGROUPNUM);
            returnColumns.Add(eplanprojectgroup.Columns.EPPROJECTGROUPNAME);

            //Step Two: Join Table?
            if (additionalParams != null && additionalParams.ProjectGroupID.HasValue && additionalParams.ProjectGroupID.Value > 0)
            {
                Join joiningTable = InnerJoin.With<eplanprojectgroup>().On.Column(eplanprojectgroup.Columns.EPPROJECTGROUPNUM).Equals.Column(eplanproject.Columns.EPPROJECTGROUPNUM).End;
                query.Add(joiningTable);
                query.Add(Where.Column(eplanprojectgroup.Columns.EPPROJECTGROUPNUM).Equals.ConstantValue(additionalParams.ProjectGroupID.Value).End);
            }
            else if (additionalParams != null && additionalParams.ProjectGroupIDs != null && EnumerableUtils.HasItems(additionalParams.ProjectGroupIDs))
            {
                Join joiningTable = InnerJoin.With<eplanprojectgroup>().On.Column(eplanprojectgroup.Columns.EPPROJECTGROUPNUM).Equals.Column(eplanproject.Columns.EPPROJECTGROUPNUM).End;
                query.Add(joiningTable);
                query.Add(Where.Column(eplanproject.Columns.EPPROJECTGROUPNUM).In.ConstantValues(new InClauseList(additionalParams.ProjectGroupIDs)).End);
            }
            else if (additionalParams != null && !string.IsNullOrEmpty(additionalParams.GroupName))
            {
                //We have a group name to find, ensure we get the group name used in the query.
                Join joiningTable = InnerJoin.With<eplanprojectgroup>().On.Column(eplanprojectgroup.Columns.EPPROJECTGROUPNUM).Equals.Column(eplanproject.Columns.EPPROJECTGROUPNUM).End;
                query.Add(joiningTable);
                query.Add(Where.Column(eplanprojectgroup.Columns.EPPROJECTGROUPNAME).Like.ConstantValue(additionalParams.GroupName + "*").End);
            }
            else
            {
                //No group name required -- we'll need the group name not associated with the project for display, so make a left outer join
                Join joiningTable = LeftOuterJoin.With<eplanprojectgroup>().On.Column(eplanprojectgroup.Columns.EPPROJECTGROUPNUM).Equals.Column(eplanproject.Columns.EPPROJECTGROUPNUM).End;
                query.Add(joiningTable);
            }


            //Step Two(b - only applies when a group is given): Does the query return an extra.
            if(additionalParams != null)
            {
                //If the required optional param isn't null, limit the results to those that match
                //  This way, we can filter on the project ids in the project access table for the user
                if (additionalParams.GroupID.HasValue)
                {
                    returnColumns.Add(eplangroupxproject.Columns.EPPRIVILEGES);

                    Join joiningTable = InnerJoin.With<eplangroupxproject>().On.Column(eplangroupxproject.Columns.EPPROJECTNUM).Equals.Column(eplanproject.Columns.EPPROJECTNUM).End;
                    query.Add(joiningTable);
                    query.Add(Where.Column(eplangroupxproject.Columns.ECGROUPNUM).Equals.ConstantValue(additionalParams.GroupID.Value).End);
                }
            }

            //Step Three: Join tables for the optional filters.
            if (additionalParams != null)
            {

                if (!string.IsNullOrEmpty(additionalParams.ParcelID))
                {
                    Join projXLocation = InnerJoin.With<eplanprojectxlocation>().On.Column(eplanprojectxlocation.Columns.EPPROJECTNUM).Equals.Column(eplanproject.Columns.EPPROJECTNUM).End;
                    Join locationParcel = InnerJoin.With<eplanlocationparcel>().On.Column(eplanlocationparcel.Columns.EPLOCATIONNUM).Equals.Column(eplanprojectxlocation.Columns.EPLOCATIONNUM).End;

                    query.Add(projXLocation);
                    query.Add(locationParcel);

                    query.Add(Where.Column(eplanlocationparcel.Columns.EPPARCELIDENTIFIER).Like.ConstantValue(additionalParams.ParcelID + "*").End);
                }

                if (additionalParams.SiteAddress != null)
                {
                    Join siteAddress = InnerJoin.With<eplanaddress>().On.Column(eplanaddress.Columns.EPADDRESSNUM).Equals.Column(eplanproject.Columns.EPSITEADDRESSNUM).End;
                    query.Add(siteAddress);

                    this.AddWhereClauseForAddress(query, additionalParams.SiteAddress); //Needs query instance.
                }

                // The contact address and contact name filters each add their own join to
                // eplanprojectxperson, so setting both joins that table twice.
                if (additionalParams.ContactAddress != null)
                {
                    Join projXperson = InnerJoin.With<eplanprojectxperson>().On.Column(eplanprojectxperson.Columns.EPPROJECTNUM).Equals.Column(eplanproject.Columns.EPPROJECTNUM).End;
                    Join personxAddress = InnerJoin.With<eplanpersonxaddress>().On.Column(eplanpersonxaddress.Columns.EPPERSONNUM).Equals.Column(eplanprojectxperson.Columns.EPPERSONNUM).End;
                    Join contactAddress = InnerJoin.With<eplanaddress>().On.Column(eplanaddress.Columns.EPADDRESSNUM).Equals.Column(eplanpersonxaddress.Columns.EPADDRESSNUM).End;

                    query.Add(projXperson);
                    query.Add(personxAddress);
                    query.Add(contactAddress);

                    this.AddWhereClauseForAddress(query, additionalParams.ContactAddress); //Needs to know query instance.
                }

                if (!string.IsNullOrEmpty(additionalParams.ContactCompany) || !string.IsNullOrEmpty(additionalParams.ContactFirstName) || !string.IsNullOrEmpty(additionalParams.ContactLastName))
                {
                    Join projXperson = InnerJoin.With<eplanprojectxperson>().On
                        .Column(eplanprojectxperson.Columns.EPPROJECTNUM).Equals.Column(eplanproject.Columns.EPPROJECTNUM).End;

                    Join person = InnerJoin.With<eplanperson>().On
                        .Column(eplanperson.Columns.EPPERSONNUM).Equals.Column(eplanprojectxperson.Columns.EPPERSONNUM).End;

                    query.Add(projXperson);
                    query.Add(person);

                    if (!string.IsNullOrEmpty(additionalParams.ContactCompany))
                    {
                        Join perXorg = InnerJoin.With<eplanorgxperson>().On
                            .Column(eplanorgxperson.Columns.EPPERSONNUM).Equals.Column(eplanperson.Columns.EPPERSONNUM).End;

                        Join org = InnerJoin.With<eplanorg>().On
                            .Column(eplanorg.Columns.EPORGNUM).Equals.Column(eplanorgxperson.Columns.EPORGNUM).End;

                        query.Add(perXorg);
                        query.Add(org);

                        query.Add(Where.Column(eplanorg.Columns.EPORGNAME).Like
                            .ConstantValue(additionalParams.ContactCompany + "*").End);
                    }

                    if (!string.IsNullOrEmpty(additionalParams.ContactFirstName))
                    {
                        query.Add(Where.Column(eplanperson.Columns.EPFIRSTNAME).Like
                            .ConstantValue(additionalParams.ContactFirstName + "*").End);
                    }

                    if (!string.IsNullOrEmpty(additionalParams.ContactLastName))
                    {
                        query.Add(Where.Column(eplanperson.Columns.EPLASTNAME).Like
                           .ConstantValue(additionalParams.ContactLastName + "*").End);
                    }
                }
            }

            //Step Four: Filtering
            if (!string.IsNullOrEmpty(projectName))
            {
                query.Add(Where.Column(eplanproject.Columns.EPPROJNAME).Like.ConstantValue(projectName + "*").End);
            }

            if (!string.IsNullOrEmpty(projectId))
            {
                //If we also searched on a project name, AND that to the where clause.
                Where filter = Where.Column(eplanproject.Columns.EPPROJIDENTIFIER).Like.ConstantValue(projectId + "*").End;

                // Where clauses are combined with And either way; the connector is given
                // explicitly only after the project name filter.
                if (string.IsNullOrEmpty(projectName))
                {
                    query.Add(filter);
                }
                else
                {
                    query.Add(filter, Connector.And);
                }
            }

            //Step Four (b - only applies when we have additional params): Filtering
            if (additionalParams != null)
            {
                List<Where> whereClauses = new List<Where>();

                if (additionalParams.ProjectIDs != null && EnumerableUtils.HasItems(additionalParams.ProjectIDs))
                {
                    whereClauses.Add(Where.Column(eplanproject.Columns.EPPROJECTNUM).In.ConstantValues(new InClauseList(additionalParams.ProjectIDs)).End);
                }

                if (additionalParams.ReviewType.HasValue)
                {
                    // A value of -1 for ReviewType or Status means "any", so no clause is added.
                    if (additionalParams.ReviewType.Value != -1)
                    {
                        whereClauses.Add(Where.Column(eplanproject.Columns.EPREVIEWTYPENUM).Equals.ConstantValue(additionalParams.ReviewType.Value).End);
                    }
                }

                if (additionalParams.Status.HasValue)
                {
                    if (additionalParams.Status.Value != -1)
                    {
                        // The Status filter compares against the FLAGS column, not EPSTATUS, while
                        // the Status sort key orders by EPSTATUS.
                        whereClauses.Add(Where.Column(eplanproject.Columns.FLAGS).Equals.ConstantValue(additionalParams.Status.Value).End);
                    }
                }

                // A From date that is null or DateTime.MinValue still adds a lower bound of 1 Jan
                // 1800, so rows with a project date earlier than that are left out whenever
                // additionalParams is given.
                if (additionalParams.FromDate != null && additionalParams.FromDate != DateTime.MinValue)
                {
                    whereClauses.Add(Where.Column(eplanproject.Columns.EPPROJDATE).GreaterThanEquals.ConstantValue(additionalParams.FromDate).End);
                }
                else
                {
                    //Ensure date is above acceptable SQL datetime
                    DateTime dt = new DateTime(1800, 1, 1);
                    whereClauses.Add(Where.Column(eplanproject.Columns.EPPROJDATE).GreaterThanEquals.ConstantValue(dt).End);
                }

                // A To date that is null, DateTime.MaxValue or in year 9999 falls back to an upper
                // bound of 1 Jan 2400; otherwise a To date of 5 Mar becomes "before 6 Mar", so
                // every time on 5 Mar is included.
                if (additionalParams.ToDate != null && additionalParams.ToDate != DateTime.MaxValue && additionalParams.ToDate.Value.Year != 9999)
                {
                    //Since we're looking for a date range, we need to add
                    //one day for the end range to be inclusive.
                    DateTime toDate = additionalParams.ToDate.Value.AddDays(1);
                    whereClauses.Add(Where.Column(eplanproject.Columns.EPPROJDATE).LessThan.ConstantValue(toDate).End);
                }
                else
                {
                    //Ensure date is below acceptable SQL datetime
                    DateTime dt = new DateTime(2400, 1, 1);
                    whereClauses.Add(Where.Column(eplanproject.Columns.EPPROJDATE).LessThanEquals.ConstantValue(dt).End);
                }

                if (!string.IsNullOrEmpty(additionalParams.ExternalID))
                {
                    whereClauses.Add(Where.Column(eplanproject.Columns.EPPROJEXTID).Like.ConstantValue(additionalParams.ExternalID + "*").End);
                }

                foreach (Where where in whereClauses)
                {
                    query.Add(where);
                }
            }

            //Step Five: Sorting
            if(sortKey == PlanProject.SortKey.Group)
            {
                AddProjectSort<eplanprojectgroup>(query, sortDir, eplanprojectgroup.Columns.EPPROJECTGROUPNAME);
            } else if (sortKey == PlanProject.SortKey.Identifier)
            {
                AddProjectSort<eplanproject>(query, sortDir, eplanproject.Columns.EPPROJIDENTIFIER);
            } else if (sortKey == PlanProject.SortKey.Name)
            {
                AddProjectSort<eplanproject>(query, sortDir, eplanproject.Columns.EPPROJNAME);
            } else if (sortKey == PlanProject.SortKey.Status)
            {
                AddProjectSort<eplanproject>(query, sortDir, eplanproject.Columns.EPSTATUS);
            } else
            {
                AddProjectSort<eplanproject>(query, sortDir, eplanproject.Columns.EPPROJDATE);
            }

            //Step Six: Distinct Returns
            Meldanix.Data.DynamicQuery.Select selector = Meldanix.Data.DynamicQuery.Select.Distinct.Columns(returnColumns.ToArray()).From<eplanproject>().End;
            query.Add(selector);

            //Step Seven: Execute
            IEnumerable<AggregateDataObject> tblResults = query.Compile().ExecuteList(NewDataOperation());

            PlanProjectList projectBag = new PlanProjectList();
            foreach (AggregateDataObject ado in tblResults)
            {
                PlanProject project = new PlanProject(_session, ado.GetDataObject<eplanproject>());
                // A group ID of 0 means no group, so the name from the outer join is not read.
                if(project.ProjectGroupID != 0)
                {
                    PlanProjectGroup projectGroup = new PlanProjectGroup(ado.GetDataObject<eplanprojectgroup>());
                    project.ProjectGroupName = projectGroup.Name;
                }

                if (additionalParams != null)
                {
                    if (additionalParams.GroupID.HasValue)
                    {
                        PlanGroupXProject groupXProject = new PlanGroupXProject(ado.GetDataObject<eplangroupxproject>());
                        project.ProjectAccess = (long)groupXProject.Privileges;
                    }

                    //The project group with the invited project. we'll want to combine...
                    if(additionalParams.ProjectGroupIDs != null && EnumerableUtils.HasItems(additionalParams.ProjectGroupIDs) && projectGroupPrivilegeMap != null)
                    {
                        PlanProjectPrivileges.Privilege privs = PlanProjectPrivileges.Privilege.None;
                        // Only a project whose group is in the map gets access; any other keeps
                        // the value it already had.
                        if (projectGroupPrivilegeMap.TryGetValue(project.ProjectGroupID, out privs))
                        {
                            project.ProjectAccess = (long)privs;
                        }
                    }
                }

                projectBag.Add(project);
            }

            return projectBag;
        }

        /// <summary>
        /// Each address part that is set adds a prefix match against whichever eplanaddress join
        /// the caller has just added.
        /// </summary>
        private void AddWhereClauseForAddress(DynamicQuery query, PlanAddress address)
        {
            if (!string.IsNullOrEmpty(address.AddressNumber))
            {
                query.Add(Where.Column(eplanaddress.Columns.EPADDRESSNUMBER).Like.ConstantValue(address.AddressNumber + "*").End);
            }

            if (!string.IsNullOrEmpty(address.Address1))
            {
                query.Add(Where.Column(eplanaddress.Columns.EPADDRESS1).Like.ConstantValue(address.Address1 + "*").End);
            }

            if (!string.IsNullOrEmpty(address.Address2))
            {
                query.Add(Where.Column(eplanaddress.Columns.EPADDRESS2).Like.ConstantValue(address.Address2 + "*").End);
            }

            if (!string.IsNullOrEmpty(address.City))
            {
                query.Add(Where.Column(eplanaddress.Columns.EPCITY).Like.ConstantValue(address.City + "*").End);
            }

            if (!string.IsNullOrEmpty(address.State))
            {
                query.Add(Where.Column(eplanaddress.Columns.EPSTATE).Like.ConstantValue(address.State + "*").End);
            }

            if (!string.IsNullOrEmpty(address.ZipCode))
            {
                query.Add(Where.Column(eplanaddress.Columns.EPZIPCODE).Like.ConstantValue(address.ZipCode + "*").End);
            }

            if (!string.IsNullOrEmpty(address.Country))
            {
                query.Add(Where.Column(eplanaddress.Columns.EPCOUNTRY).Like.ConstantValue(address.Country + "*").End);
            }
        }
    }
}
