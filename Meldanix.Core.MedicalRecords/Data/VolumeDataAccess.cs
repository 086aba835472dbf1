/*
 * Builds the list of volumes for one MPI value from item location, repository, record type and
 * chart volume rows. It then overlays each volume's checkout status and location from the checkout
 * records. The joins are chained so that each later join takes the previous one as its left side.
 * The stored session is passed to the checkout lookup, so the session constructor supplies it.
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
    internal class VolumeDataAccess : DataAccessBase
    {
        public VolumeDataAccess(string datasourceName)
            : base(datasourceName)
        {
        }

        public VolumeDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        protected Session Session => this._session;

        /// <summary>
        /// Location rows are joined to their repository by REPOSITORYNUM and to their record type
        /// by PRRECORDTYPENUM. They are then joined to chartxvolume by ITEMNUM, and the result is
        /// filtered to the given MPINUM.
        /// </summary>
        internal VolumeList GetVolumes(long mpi)
        {
            var repositoryLocation = new JoinTable(typeof(pritemlocation));
            var repository = new JoinTable(typeof(prrepository));
            var recordType = new JoinTable(typeof(prrecordtype));
            var volume = new JoinTable(typeof(chartxvolume));

            Join firstJoin = new Join(repositoryLocation, repository);
            firstJoin.Condition.Add(repositoryLocation[pritemlocation.Columns.REPOSITORYNUM],
                repository[prrepository.Columns.REPOSITORYNUM]);

            Join secondJoin = new Join(firstJoin, recordType);
            secondJoin.Condition.Add(repositoryLocation[pritemlocation.Columns.PRRECORDTYPENUM],
                recordType[prrecordtype.Columns.PRRECORDTYPENUM]);

            Join thirdJoin = new Join(secondJoin, volume);
            thirdJoin.Condition.Add(repositoryLocation[pritemlocation.Columns.ITEMNUM],
                volume[chartxvolume.Columns.ITEMNUM]);

            // All location columns are selected, plus only the repository name and record type
            // name. DISTINCT keeps joins that fan out from producing duplicate volume rows.
            thirdJoin.AddSelectColumns(repositoryLocation.Columns);
            thirdJoin.AddSelectColumn(repository[prrepository.Columns.REPOSITORYNAME]);
            thirdJoin.AddSelectColumn(recordType[prrecordtype.Columns.PRRECORDTYPENAME]);
            thirdJoin.UseDistinct = true;

            var where = new JoinWhereClause();
            where.Add(repositoryLocation[pritemlocation.Columns.MPINUM], mpi);

            VolumeList volumes =
                this.NewDataOperation().SelectList<VolumeList>(thirdJoin, where);

            // Checkout information is fetched in one call for the whole volume list, not once per
            // volume.
            VolumeCheckoutList checkouts = VolumeCheckout.GetCheckedOutVolumeInfo(_session, volumes);

            // A volume with a matching checkout takes that checkout's status and current location.
            // A volume with no match keeps the values it was loaded with.
            foreach (Volume findVolume in volumes)
            {
                VolumeCheckout checkout = checkouts.FindByVolumeID(findVolume.VolumeID);

                if (checkout != null)
                {
                    findVolume.Status = checkout.CheckoutStatus;
                    findVolume.CurrentLocation = checkout.CurrentLocation;
                }
            }

            return volumes;
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (this._session != null)
            {
                obj.SessionObject = this._session;
            }
        }

        private Session _session;
    }
}
