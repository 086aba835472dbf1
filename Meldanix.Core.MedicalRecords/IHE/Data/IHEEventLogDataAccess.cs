/*
 * Records IHE event log entries by passing the data object held in an IHEEventLog to the context's
 * Insert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.IHE.Data {
	internal class IHEEventLogDataAccess: IEventLogDataAccess {
		private readonly DatabaseContext
			_databaseContext;
		public IHEEventLogDataAccess ( DatabaseContext context ) {
			this._databaseContext = context;
		}
		public void InsertEventLog ( IHEEventLog eventLog ) {
			// Only the wrapped EventLog object goes to the database, and a null eventLog throws on
			// the property access before Insert is reached.
			this._databaseContext.Insert ( eventLog.EventLog );
		}
	}
}
