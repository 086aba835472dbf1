/*
 * Loads every medical service row as a ServiceList, sorted by description. The query is built once
 * in a static field and run on a new data operation for each call.
 */
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Healthcare.Data
{
	internal class ServiceDataAccess : DataAccessBase
	{
		public ServiceDataAccess(string dataSourceName)
			: base(dataSourceName)
		{
		}

		internal ServiceList GetServices()
		{
			return _getServices.ExecuteListAs<ServiceList>(this.NewDataOperation());
		}

		static IQuery _getServices = Select.From<medservice>().OrderAscendingBy.Column(medservice.Columns.MEDSERVICEDESC).EndQuery;
	}
}
