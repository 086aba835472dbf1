using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.IHE.Data {
	/// <summary>
	/// Writes event log rows through the shared database context.
	/// </summary>
	internal class IHEEventLogDataAccess: IEventLogDataAccess {
		private readonly DatabaseContext
			_databaseContext;
		public IHEEventLogDataAccess ( DatabaseContext context ) {
			this._databaseContext = context;
		}
		/// <summary>
		/// Inserts the row wrapped by the event log; nothing here checks the argument for null.
		/// </summary>
		public void InsertEventLog ( IHEEventLog eventLog ) {
			this._databaseContext.Insert ( eventLog.EventLog );
		}
	}
}
