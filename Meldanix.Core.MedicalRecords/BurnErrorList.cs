/*
 * Holds a list of BurnError objects along with an optional session. The Session property is typed
 * as object and keeps the value only if it is a Session. Assigning anything else stores null.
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
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
	public class BurnErrorList : DataObjectList<BurnError>
	{
		private Session _session;

		public object Session
		{
			get
			{
				return _session;
			}
			set
			{
				_session = (value as Session);
			}
		}

		public BurnErrorList()
		{
		}

		public BurnErrorList(Session session)
		{
			_session = session;
		}
	}
}
