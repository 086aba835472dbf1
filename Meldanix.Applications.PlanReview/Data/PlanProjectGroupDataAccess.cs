/*
 * Reads and writes plan project groups for one Session. Each method builds a fresh data operation.
 * It either maps a row object directly or runs one of the static queries at the bottom, then wraps
 * each returned eplanprojectgroup or eplanproject row in a session-bound PlanProjectGroup or
 * PlanProject. Groups are tied to portal groups, so creation looks up the creator's group and the
 * per-user reads join through the user-to-group table. SaveProjectGroup routes to create or update
 * by ID, and deletion refuses while any project still points at the group.
 */
using Schema = FenteLor;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using StaticQuery = Meldanix.Data.StaticQuery;


namespace Meldanix.Applications.PlanReview.Data
{
    public class PlanProjectGroupDataAccess : DataAccessBase
    {
        /// <summary>
        /// Kept so OnSessionAttach can hand it to attached state and so returned objects carry it;
        /// the base constructor only receives the data source name.
        /// </summary>
        private Session _session;

        public PlanProjectGroupDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Leaves the state untouched when no session was given, rather than writing null over it.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }

        #region Data Access methods

        /// <summary>
        /// Stores the group under the portal group that ecUserID belongs to, looked up through
        /// PlanReviewDataAccess. ID starts at 0, and the value returned is whatever ID the object
        /// holds once Insert has run.
        /// </summary>
        public long CreateProjectGroup(string groupName, long ecUserID)
        {
            PlanReviewDataAccess da = new PlanReviewDataAccess(_session);
            PlanProjectGroup ppg = new PlanProjectGroup
            {
                ID = 0,
                Name = groupName,
                EcGroupID = da.GetGroupIDFromUserID(ecUserID)
            };

            NewDataOperation().Insert(ppg);
            return ppg.ID;
        }

        /// <summary>
        /// Writes only the name column on the row whose group number matches, so the other fields
        /// of the blank object are not part of the update; an unknown ID changes no row.
        /// </summary>
        public void UpdateProjectGroup(long projectGroupID, string groupName)
        {
            PlanProjectGroup ppg = new PlanProjectGroup(_session);
            ppg.Name = groupName;

            WhereClause wc = new WhereClause();
            wc.Add(Schema.eplanprojectgroup.Columns.EPPROJECTGROUPNUM, projectGroupID);
            NewDataOperation().Update(ppg, wc, Schema.eplanprojectgroup.Columns.EPPROJECTGROUPNAME);
        }

        /// <summary>
        /// Returns false and deletes nothing while any project row still references the group. For
        /// example, a group with two projects stays, while one with none is removed and true comes
        /// back. The check and the delete run as two separate operations.
        /// </summary>
        public bool DeleteProjectGroup(long projectGroupID)
        {
            bool deleted = false;
            WhereClause wc = new WhereClause();
            wc.Add(Schema.eplanproject.Columns.EPPROJECTGROUPNUM, projectGroupID);
            PlanProjectList dop = NewDataOperation().SelectList<PlanProjectList>(wc);
            if (dop == null || dop.Count == 0)
            {
                _deleteProjectGroup.Execute(NewDataOperation(), projectGroupID);
                deleted = true;
            }
            return deleted;
        }

        /// <summary>
        /// An ID of 0 means a new group. SaveProjectGroup(0, "A", 7) inserts and returns the new
        /// ID, while SaveProjectGroup(42, "A", 7) renames group 42, ignores the user ID and returns
        /// 42.
        /// </summary>
        public long SaveProjectGroup(long id, string name, long ecUserID)
        {
            if (id == 0)
            {
                id = CreateProjectGroup(name, ecUserID);
            }
            else
            {
                UpdateProjectGroup(id, name);
            }
            return id;
        }

        internal PlanProjectGroupList GetProjectGroupsForUser(long userID)
        {
            var aggregateList = _findProjectGroupsForUser.ExecuteList(NewDataOperation(), userID);
            PlanProjectGroupList groupList = new PlanProjectGroupList();
            foreach (var item in aggregateList)
            {
                groupList.Add(new PlanProjectGroup(_session, item.GetDataObject<Schema.eplanprojectgroup>()));
            }
            return groupList;
        }

        /// <summary>
        /// Returns an empty PlanProjectGroup rather than null when the user is not in the group's
        /// portal group or the ID does not exist, so callers get a non-null object either way.
        /// </summary>
        internal PlanProjectGroup GetProjectGroupForUser(long userID, long projectGroupID)
        {
            var aggregateData = _findProjectGroupForUserByID.Execute(NewDataOperation(), userID, projectGroupID);
            if (aggregateData == null)
            {
                return new PlanProjectGroup();
            }
            return new PlanProjectGroup(_session, aggregateData.GetDataObject<Schema.eplanprojectgroup>());
        }

        /// <summary>
        /// The query reads only project number, name and identifier, ordered by project name, so
        /// each PlanProject built here is filled from those three columns only.
        /// </summary>
        public PlanProjectList GetProjectNamesAndIdentifiers(long projectGroupNum)
        {
            var aggregateList = _findProjectsForProjectGroupQuery.ExecuteList(NewDataOperation(), projectGroupNum);
            PlanProjectList projList = new PlanProjectList();
            foreach (var item in aggregateList)
            {
                PlanProject p = new PlanProject(_session, item.GetDataObject<Schema.eplanproject>());
                projList.Add(p);
            }

            return projList;
        }

        /// <summary>
        /// Returns every group with no user filter.
        /// </summary>
        public PlanProjectGroupList GetProjectGroups()
        {
            return NewDataOperation().SelectList<PlanProjectGroupList>();
        }

        #endregion

        #region Static Queries

        /// <summary>
        /// Deletes rows whose group number equals the single bound value; DeleteProjectGroup binds
        /// the group ID.
        /// </summary>
        private static IModifierQuery<Schema.eplanprojectgroup> _deleteProjectGroup =
            Meldanix.Data.Delete<Schema.eplanprojectgroup>
                .Where.Column(Schema.eplanprojectgroup.Columns.EPPROJECTGROUPNUM)
                .Equals.Value
            .EndQuery;

        /// <summary>
        /// Joins groups to user memberships on the portal group number and keeps rows for the bound
        /// user number. Distinct collapses repeats of a group that the join returns more than once,
        /// and results come sorted by group name.
        /// </summary>
        private static StaticQuery.IQuery _findProjectGroupsForUser =
            Select.Distinct.From<Schema.eplanprojectgroup>()
                .InnerJoin<Schema.ecuserxgroup>()
                .On.Column(Schema.eplanprojectgroup.Columns.ECGROUPNUM)
                .Equals.Column(Schema.ecuserxgroup.Columns.ECGROUPNUM)
                .Where.Column(Schema.ecuserxgroup.Columns.ECUSERNUM)
                .Equals.Value
                .OrderAscendingBy.Column(Schema.eplanprojectgroup.Columns.EPPROJECTGROUPNAME)
            .EndQuery;

        /// <summary>
        /// Same join as the query above with a second bound value for the group number.
        /// GetProjectGroupForUser passes the user ID then the group ID, matching the order of the
        /// two Value placeholders.
        /// </summary>
        private static StaticQuery.IQuery _findProjectGroupForUserByID =
            Select.Distinct.From<Schema.eplanprojectgroup>()
                .InnerJoin<Schema.ecuserxgroup>()
                .On.Column(Schema.eplanprojectgroup.Columns.ECGROUPNUM)
                .Equals.Column(Schema.ecuserxgroup.Columns.ECGROUPNUM)
                .Where.Column(Schema.ecuserxgroup.Columns.ECUSERNUM)
                .Equals.Value
                .And.Column(Schema.eplanprojectgroup.Columns.EPPROJECTGROUPNUM)
                .Equals.Value
                .OrderAscendingBy.Column(Schema.eplanprojectgroup.Columns.EPPROJECTGROUPNAME)
            .EndQuery;

        /// <summary>
        /// Projects joined to their group and filtered by the bound group number, sorted by project
        /// name. Because this is an inner join, a project is returned only when a matching group
        /// row exists.
        /// </summary>
        private static StaticQuery.IQuery _findProjectsForProjectGroupQuery =
            Select.Columns(Schema.eplanproject.Columns.EPPROJECTNUM, Schema.eplanproject.Columns.EPPROJNAME, Schema.eplanproject.Columns.EPPROJIDENTIFIER)
                .From<Schema.eplanproject>()
                .InnerJoin<Schema.eplanprojectgroup>()
                .On.Column(Schema.eplanprojectgroup.Columns.EPPROJECTGROUPNUM)
                .Equals.Column(Schema.eplanproject.Columns.EPPROJECTGROUPNUM)
                .Where.Column(Schema.eplanprojectgroup.Columns.EPPROJECTGROUPNUM)
                .Equals.Value
                .OrderAscendingBy.Column(Schema.eplanproject.Columns.EPPROJNAME)
            .EndQuery;
        #endregion
    }
}
