/*
 * Reads physician group rows, either one group by its number or every group in which a given user
 * has the cover-for-others flag set to Yes. Each method runs a prebuilt static query on a fresh
 * data operation and passes values in the order the query's placeholders appear.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Data.Legacy.Extensions;
using System;
using System.Collections.Generic;
using Meldanix.Data.StaticQuery;
using Meldanix.Data;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class PhysicianGroupDataAccess : DataAccessBase
    {
        public PhysicianGroupDataAccess(string datasourceName) : base(datasourceName) { }

        /// <summary>
        /// Select a PhysicianGroup record by its specific groupID
        /// </summary>
        public PhysicianGroup GetPhysicianGroup(long groupID)
        {
            // The group number fills the query's single placeholder, which is compared with
            // PHYSMEDGROUPNUM.
            var result = _getPhysicianGroupByGroupIDQuery
                .ExecuteAs<PhysicianGroup>(NewDataOperation(), groupID);

            return result;
        }

        /// <summary>
        /// Built once for the type and shared by every call, so it holds no per-instance values.
        /// </summary>
        private static IQuery _getPhysicianGroupByGroupIDQuery = Select
            .From<physmedgroup>()
            .Where.Column(physmedgroup.Columns.PHYSMEDGROUPNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Select all PhysicianGroups that the supplied UserID is configured to be covered by someone else for.
        /// </summary>
        public PhysicianGroupList GetPhysicianGroupsForPhysician(long userID)
        {
            var returnCollection = new PhysicianGroupList();
            // Values bind in placeholder order: the CoverForByOthers.Yes value, converted to int,
            // matches COVERFOROTHERS, then userID matches USERNUM. Swapping them would filter on
            // the wrong columns.
            var groupCollection = _getPhysicianGroupsForPhysicianQuery
                .ExecuteList(NewDataOperation(), Convert.ToInt32(CoverForByOthers.Yes), userID);
            // Each joined row becomes a PhysicianGroup built from its physmedgroup columns. The
            // physmedgroupxuser part of the same row is attached to it, so callers get the user's
            // membership settings along with the group.
            returnCollection.AddRange(groupCollection.As<physmedgroup, PhysicianGroup>((a, p) => { p.physmedgroupxuser = a.GetDataObject<physmedgroupxuser>(); }));

            return returnCollection;
        }

        /// <summary>
        /// All columns of both tables are selected so that each row carries the data that the
        /// conversion above needs.
        /// </summary>
        private static IQuery _getPhysicianGroupsForPhysicianQuery = Select
            .Columns(physmedgroupxuser.Columns.All, physmedgroup.Columns.All)
            .From<physmedgroup>()
            .InnerJoin<physmedgroupxuser>()
            .On.Column(physmedgroupxuser.Columns.PHYSMEDGROUPNUM)
            .Equals.Column(physmedgroup.Columns.PHYSMEDGROUPNUM)
            .Where.Column(physmedgroupxuser.Columns.COVERFOROTHERS).Equals.Value
            .And.Column(physmedgroupxuser.Columns.USERNUM).Equals.Value
            .EndQuery;
    }
}
