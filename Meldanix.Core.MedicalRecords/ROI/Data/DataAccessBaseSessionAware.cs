/*
 * Data-access base that keeps the Session it was built with. The constructor hands the session's
 * data source name to the base class. The attach hook then copies the stored session onto each
 * state object passed to it, and the Session property exposes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Data.Legacy;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.ROI.Data {
	internal class DataAccessBaseSessionAware : DataAccessBase {

		private Session _session;

		internal DataAccessBaseSessionAware(Session session) : base(session.DataSourceName)  {
			Guard.VerifyArgumentNotNull<Session>(session, "Session");
			_session = session;
		}

		/// <summary>
		/// Hook overridden from DataAccessBase: it always supplies the constructor's session, not
		/// one chosen per call.
		/// </summary>
		protected internal override void OnSessionAttach(ISessionState obj) {
			obj.SessionObject = _session;
		}

		internal Session Session {
			get {
				return _session;
			}
		}
	}
}
