/*
 * Reads facilities together with their optional ROI settings rows, either for all facilities or
 * for those a user can reach through group membership. Both public paths left-join roimedfacility
 * onto medfacility, wrap each row in an ROIFacility and skip facility IDs already added. They then
 * return a new list sorted by name. GetROIMedFacilityDO supplies the settings object and
 * overwrites its due-day value when its facility number is zero.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.ROI.Data
{
    internal class ROIFacilityDataAccess : DataAccessBase
    {
        /// <summary>
        /// This value is written into daysuntildue for settings objects whose facilitynum is zero.
        /// </summary>
        internal const int DefaultDaysUntilDue = -1;

        /// <summary>
        /// Joins through usergfacility, userxusergroup and usergroup, so a facility appears once
        /// for every group of the user that grants it. The single Value parameter is the user
        /// number.
        /// </summary>
        private IQuery _facilitiesByUserID = Select.Columns(medfacility.Columns.All, roimedfacility.Columns.All)
													.From<medfacility>()
													.LeftOuterJoin<roimedfacility>()
													.On
													.Column(roimedfacility.Columns.FACILITYNUM)
													.Equals
													.Column(medfacility.Columns.FACILITYNUM)
													.InnerJoin<usergfacility>()
													.On
													.Column(medfacility.Columns.FACILITYNUM)
													.Equals
													.Column(usergfacility.Columns.FACILITYNUM)
													.InnerJoin<userxusergroup>()
													.On
													.Column(usergfacility.Columns.USERGROUPNUM)
													.Equals
													.Column(userxusergroup.Columns.USERGROUPNUM)
													.InnerJoin<usergroup>()
													.On
													.Column(userxusergroup.Columns.USERGROUPNUM)
													.Equals
													.Column(usergroup.Columns.USERGROUPNUM)
													.Where
													.Column(userxusergroup.Columns.USERNUM)
													.Equals
													.Value
													.EndQuery;

		private IQuery _allFacilities = Select.Columns(roimedfacility.Columns.All, medfacility.Columns.All)
													.From<medfacility>()
													.LeftOuterJoin<roimedfacility>()
													.On
													.Column(roimedfacility.Columns.FACILITYNUM)
													.Equals
													.Column(medfacility.Columns.FACILITYNUM)
													.EndQuery;

        internal ROIFacilityDataAccess(string dataSource) : base(dataSource)
        {
        }

		internal ROIFacilityList GetAuthorizedFacilities(long userID)
        {
			IEnumerable<AggregateDataObject> list = this._facilitiesByUserID.ExecuteList(NewDataOperation(), userID);

			ROIFacilityList returnFacilities = new ROIFacilityList();
			list.Action(item =>
			{
				ROIFacility facility = new ROIFacility(this.DataSourceName, GetROIMedFacilityDO(item), item.GetDataObject<medfacility>());

				// Keeps the first row for each facility ID. For example, a user in two groups that
				// both grant facility 4 yields two rows, and the second is dropped. The check
				// scans the whole list on every row.
				if (!returnFacilities.Where(a => a.ID == facility.ID).HasItems())
				{
					returnFacilities.Add(facility);
				}
			});

			ROIFacilityList orderedReturnFacilities = new ROIFacilityList();
			// Sorts by Name ascending into a fresh list after de-duplication.
			orderedReturnFacilities.AddRange(returnFacilities.OrderBy(a => a.Name));
			return orderedReturnFacilities;
        }

		internal ROIFacilityList All()
		{
			var list = this._allFacilities.ExecuteList(NewDataOperation());

			ROIFacilityList returnFacilities = new ROIFacilityList();
			list.Action(item =>
			{
				ROIFacility facility = new ROIFacility(this.DataSourceName, GetROIMedFacilityDO(item), item.GetDataObject<medfacility>());

				// A facility repeats when the left join matches more than one roimedfacility row
				// for it, and only the first such row is kept.
				if (!returnFacilities.Where(a => a.ID == facility.ID).HasItems())
				{
					returnFacilities.Add(facility);
				}
			});

			ROIFacilityList orderedReturnFacilities = new ROIFacilityList();
			orderedReturnFacilities.AddRange(returnFacilities.OrderBy(a => a.Name));
			return orderedReturnFacilities;
		}

		private static roimedfacility GetROIMedFacilityDO(AggregateDataObject ado)
        {
			roimedfacility roiFacility = ado.GetDataObject<roimedfacility>();

			// A zero facility number replaces daysuntildue with -1. This changes the data object
			// taken from the row before ROIFacility receives it.
			if (roiFacility.facilitynum == 0)
            {
				roiFacility.daysuntildue = DefaultDaysUntilDue;
            }

			return roiFacility;
		}
    }
}
