/*
 * Loads every medical unit row, ordered by unit number, as a UnitList, using a query built once in
 * a static field.
 */
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Healthcare.Data
{
	internal class UnitDataAccess : DataAccessBase
	{
		public UnitDataAccess(string dataSourceName)
			: base(dataSourceName)
		{
		}

		public UnitList GetUnits()
		{
			return _getUnits.ExecuteListAs<UnitList>(this.NewDataOperation());
		}

		static IQuery _getUnits = Select.From<medunit>().OrderAscendingBy.Column(medunit.Columns.UNITNUM).EndQuery;
	}
}
