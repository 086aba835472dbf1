/*
 * Gives plan-review services a data access base for a named data source, with a check that treats
 * every database provider except SQLite as sortable.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Core.License;
using FenteLor;
using Meldanix.Applications.PlanReview.Data;

namespace Meldanix.Applications.PlanReview.Services
{
	public class DataAccess : Meldanix.Data.Legacy.DataAccessBase
    {
		public DataAccess(string datasource)
			: base(datasource)
		{
		}

        public bool IsSortableDatabase()
        {
            if (Database.Properties.DatabaseProvider == Meldanix.Data.DatabaseProvider.SQLite)
                return false;

            return true;
        }

		private enum ExternalSource
		{
			None = 0,
			Accela = 1
		}
	}
}
