/*
 * Reads every volume request code as one VolumeRequestCodeList through a parameterless SelectList
 * on a new data operation. A session given to the second constructor is kept for the protected
 * Session property and for OnSessionAttach, which sets it on each object passed in. With the
 * name-only constructor, both see null.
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
    /// Reads volume request codes, unfiltered and unordered, as the table returns them.
    /// </summary>
    internal class VolumeRequestCodeDataAccess : DataAccessBase
    {
        public VolumeRequestCodeDataAccess(string datasourceName)
            : base(datasourceName)
        {
        }

        public VolumeRequestCodeDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        protected Session Session => this._session;

        internal VolumeRequestCodeList GetVolumeRequestCodes()
        {
            DataOperation result = NewDataOperation();
            return result.SelectList<VolumeRequestCodeList>();
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // A null stored session skips the assignment instead of clearing SessionObject.
            if (this._session != null)
            {
                obj.SessionObject = this._session;
            }
        }

        private Session _session;
    }
}
