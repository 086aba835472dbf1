/*
 * Finds the current checkout records for a set of volumes. Each record is joined with the name of
 * the unit that holds it. A single query is built, combining a group of item-number conditions
 * joined by OR with a checked-out test. A session given to the constructor is copied onto each
 * object the instance attaches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class VolumeCheckoutDataAccess : DataAccessBase
    {
        public VolumeCheckoutDataAccess(string datasourceName)
            : base(datasourceName)
        {
        }

        public VolumeCheckoutDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }

        protected Session Session => this._session;

        internal VolumeCheckoutList GetCheckedOutVolumes(VolumeList volumes)
        {
            VolumeCheckoutList result = new VolumeCheckoutList();
            // An empty volume list returns an empty result without querying, so the OR group below
            // is never built empty.
            if (volumes.Count > 0)
            {
                // SELECT vc.*, mu.unitname FROM volumecheckout vc 
                // LEFT OUTER JOIN medunit mu ON vc.unitnum = mu.unitnum
                // WHERE (vc.itemnum=[volumeid] OR...) AND vc.checkedout > 0                

                var volumeCheckout = new JoinTable(typeof(volumecheckout));
                var medUnit = new JoinTable(typeof(medunit));
                var volumeWhere = new JoinWhereClause();
                var checkedOutWhere = new JoinWhereClause();

                // Each volume adds one ITEMNUM condition with the Or connector into the nested
                // clause. Volumes 7 and 9, for example, give ITEMNUM = 7 OR ITEMNUM = 9.
                foreach (Volume volume in volumes)
                {
                    checkedOutWhere.Add(volumeCheckout[volumecheckout.Columns.ITEMNUM],
                        volume.VolumeID,
                        Connector.Or);
                }

                // The OR group is nested as one unit, and the CHECKEDOUT > 0 test is then applied
                // to the whole group, so it does not bind to only the last ITEMNUM term.
                volumeWhere.Add(checkedOutWhere);
                volumeWhere.Add(volumeCheckout[volumecheckout.Columns.CHECKEDOUT], 0, Operator.GreaterThan);

                // The left outer join keeps checkouts whose unit number matches no medunit row;
                // UNITNAME is empty for those. DISTINCT removes duplicate result rows.
                Join join = new Join(volumeCheckout, medUnit, JoinType.LeftOuter);
                join.Condition.Add(volumeCheckout[volumecheckout.Columns.UNITNUM],
                    medUnit[medunit.Columns.UNITNUM]);
                join.AddSelectColumns(volumeCheckout.Columns);
                join.AddSelectColumn(medUnit[medunit.Columns.UNITNAME]);
                join.UseDistinct = true;

                result = this.NewDataOperation().SelectList<VolumeCheckoutList>(join, volumeWhere);
            }

            return result;
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (this._session != null)
            {
                obj.SessionObject = this._session;
            }
        }

        #region Fields
        private Session _session;
        #endregion
    }
}
