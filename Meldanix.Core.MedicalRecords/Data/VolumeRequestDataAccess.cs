/*
 * Writes single volume requests. Insert, Update and Delete each run on a new data operation, while
 * Save hands the request to the base class. None of the four returns a result, so callers cannot
 * learn from them whether a row changed. A session passed to the second constructor is held for
 * the Session property and for OnSessionAttach.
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
    /// <summary>
    /// Writes volume requests. Delete discards the data layer's result.
    /// </summary>
    internal class VolumeRequestDataAccess : DataAccessBase
    {
        public VolumeRequestDataAccess(string datasourceName)
            : base(datasourceName)
        {
        }

        public VolumeRequestDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        protected Session Session => this._session;

        internal void Delete(VolumeRequest request)
        {
            this.NewDataOperation().Delete<VolumeRequest>(request);
        }

        internal void Insert(VolumeRequest request)
        {
            // Always takes the insert path, whatever state the request is in. Use Save to let that
            // state choose between insert and update.
            this.NewDataOperation().Insert<VolumeRequest>(request);
        }

        /// <summary>
        /// Base Save picks insert or update from the request's state. Insert and Update force one
        /// path.
        /// </summary>
        internal void Save(VolumeRequest request)
        {
            base.Save<VolumeRequest>(request);
        }

        internal void Update(VolumeRequest request)
        {
            // Always takes the update path. For a request that was never stored, call Insert or
            // Save instead.
            this.NewDataOperation().Update<VolumeRequest>(request);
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
