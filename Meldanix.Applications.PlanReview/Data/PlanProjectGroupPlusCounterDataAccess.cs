/*
 * Lists a user's plan project groups together with how many projects each one holds.
 * GetProjectGroupsForUser runs the same user-to-portal-group join used for plain group lookup and
 * wraps each row in a PlanProjectGroup. It then runs a second query per group to fetch that
 * group's projects, and copies ID, name, portal group and the row count into a
 * PlanProjectGroupPlusCounter.
 */
using System;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using System.Linq;
using StaticQuery = Meldanix.Data.StaticQuery;
using Schema = FenteLor;


namespace Meldanix.Applications.PlanReview.Data
{
    public class PlanProjectGroupPlusCounterDataAccess : DataAccessBase
    {
        /// <summary>
        /// Passed to OnSessionAttach and to each PlanProjectGroup built from query rows.
        /// </summary>
        private Session _session;

        public PlanProjectGroupPlusCounterDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }

        #region Data Access methods


        /// <summary>
        /// Issues one project query per returned group besides the list query, so a user in five
        /// groups costs six queries. A group with three projects ends up with Counter 3, and one
        /// with none ends up with Counter 0. Order follows the name sort of the list query.
        /// </summary>
        internal PlanProjectGroupPlusCounterList GetProjectGroupsForUser(long userID)
        {
            var aggregateList = _findProjectGroupsForUser.ExecuteList(NewDataOperation(), userID);
            PlanProjectGroupPlusCounterList groupList = new PlanProjectGroupPlusCounterList();
            foreach (var item in aggregateList)
            {
               PlanProjectGroupPlusCounter ppgC = new PlanProjectGroupPlusCounter();
               PlanProjectGroup ppg =  new PlanProjectGroup(_session, item.GetDataObject<Schema.eplanprojectgroup>());
               var projectCountList = _findProjectCount.ExecuteList(NewDataOperation(), ppg.ID);
               ppgC.EcGroupID = ppg.EcGroupID;
               ppgC.ID = ppg.ID;
               ppgC.Name = ppg.Name; 
               ppgC.Counter = projectCountList.Count();
               groupList.Add(ppgC);
            }
            return groupList;
        }

        /// <summary>
        /// Selects every counter row through the generic list select; the per-group project query
        /// is not run here.
        /// </summary>
        public PlanProjectGroupPlusCounterList GetProjectGroups()
        {
            return NewDataOperation().SelectList<PlanProjectGroupPlusCounterList>();
        }

        #endregion

        #region Static Queries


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
        /// Fetches every project row of the bound group number. Only the number of rows is used,
        /// through LINQ Count.
        /// </summary>
        private static StaticQuery.IQuery _findProjectCount =
           Select.From<Schema.eplanproject>()
               .Where.Column(Schema.eplanproject.Columns.EPPROJECTGROUPNUM)
               .Equals.Value
           .EndQuery;

    }
    #endregion
}
