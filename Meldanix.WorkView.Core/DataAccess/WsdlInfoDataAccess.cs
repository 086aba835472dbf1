/*
 * Loads WSDL configuration rows from a data source and wraps each one as a WsdlInfo tied to that
 * data source name. Two lookups return a single match or null, and GetWsdlInfos returns every row.
 * Each call opens a new database context.
 */
using Meldanix.Common;
using Meldanix.Data.StaticQuery;
using Meldanix.Common.Core;
using FenteLor;
using Meldanix.WorkView.Data;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
	internal class WsdlInfoDataAccess : DataAccessBase, IWsdlInfoDataAccess
	{
		#region Queries
		private IQuery _fromObjectTypeAndID =
			Select.From<rmwsdlinfo>()
				.Where.Column(rmwsdlinfo.Columns.OBJECTTYPE).Equals.Value
					.And.Column(rmwsdlinfo.Columns.OBJECTID).Equals.Value
			.EndQuery;

		private IQuery _fromID =
			Select.From<rmwsdlinfo>()
				.Where.Column(rmwsdlinfo.Columns.WSDLCONFIGID).Equals.Value
			.EndQuery;

		private IQuery _getWsdlInfos =
			Select.From<rmwsdlinfo>()
			.EndQuery;
		#endregion

		public WsdlInfoDataAccess()
		{
		}

		public IWsdlInfo FromObjectTypeAndID(string dataSourceName, long objectType, long objectID)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			var databaseContext = GetNewDatabaseContext(dataSourceName);
			// The arguments fill the query's Value placeholders in order: object type, then object
			// ID. Only the first returned row is used, and no row gives null.
			AggregateDataObject ado = databaseContext.Execute(_fromObjectTypeAndID, objectType, objectID).FirstOrDefault();
			if (ado != null)
				return new WsdlInfo(dataSourceName, ado.GetDataObject<rmwsdlinfo>());

			return null;
		}

		public IWsdlInfo FromID(string dataSourceName, long wsdlConfigID)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			var databaseContext = GetNewDatabaseContext(dataSourceName);
			// Only the first matching row is wrapped. With no match the method returns null.
			AggregateDataObject ado = databaseContext.Execute(_fromID, wsdlConfigID).FirstOrDefault();
			if (ado != null)
				return new WsdlInfo(dataSourceName, ado.GetDataObject<rmwsdlinfo>());

			return null;
		}
		public ICoreObjectList<IWsdlInfo> GetWsdlInfos(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			var databaseContext = GetNewDatabaseContext(dataSourceName);
			var wsdlconfigs = new CoreObjectList<IWsdlInfo>();
			// Every row in the table becomes one entry, so an empty table gives an empty list
			// rather than null.
			foreach (var ado in databaseContext.Execute(_getWsdlInfos))
			{
				var wsdl = new WsdlInfo(dataSourceName, ado.GetDataObject<rmwsdlinfo>());
				wsdlconfigs.Add(wsdl);
			}
			return wsdlconfigs;
		}
	}
}
