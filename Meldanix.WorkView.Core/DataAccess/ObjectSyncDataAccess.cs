/*
 * Looks up the sync record for one object in a named data source and wraps it in an ObjectSync,
 * returning null when there is no such record.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow;
using System.Linq;
using Meldanix.WorkView.Data;

namespace Meldanix.WorkView.Core.DataAccess
{
	internal class ObjectSyncDataAccess : DataAccessBase<rmobjectsync>, IObjectSyncDataAccess
	{
		private IQuery _getObjectSyncByObjectID;

		#region CTOR
		public ObjectSyncDataAccess(IDBCommandDataAccess dbCommandDataAccess)
			: base(dbCommandDataAccess)
		{
			// Built once per instance; it selects every column and has one Value slot, bound to
			// the object id.
			_getObjectSyncByObjectID = Select.Columns(rmobjectsync.Columns.All)
				.From<rmobjectsync>()
				.Where.Column(rmobjectsync.Columns.OBJECTID).Equals.Value
				.EndQuery;
		}
		#endregion

		#region IObjectSyncDataAccess Functions
		public IObjectSync GetObjectSyncByObjectID(string dataSourceName, long objectID)
		{
			Common.Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			var dbContext = GetNewDatabaseContext(dataSourceName);
			// Only the first matching row is used, and a missing row yields null rather than an
			// exception.
			var aggObj = dbContext.Execute(_getObjectSyncByObjectID, objectID).FirstOrDefault();
			if (aggObj != null)
			{
				return new ObjectSync(dataSourceName, aggObj.GetDataObject<rmobjectsync>());
			}
			else
			{
				return null;
			}
		}
		#endregion
	}
}
