/*
 * Looks up one description row by its id column in a named data source and wraps it in a
 * Description that carries the data source name and the data object helper. The select query is
 * built once per instance and reused, with the id bound to its single placeholder when FromID
 * executes it.
 */
using Meldanix.Common;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Data;
using System.Linq;
using Meldanix.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
    internal class DescriptionDataAccess : DataAccessBase<rmdescription>, IDescriptionDataAccess
    {
        #region Private Variables and Properties

        private readonly IDataObjectHelper _dataObjectHelper;

        private IQuery _getDescriptionByIdQuery = Select.From<rmdescription>()
          .Where.Column(rmdescription.Columns.RMDESCRIPTIONID).Equals.Value
          .EndQuery;

		#endregion

		#region Constructor
		public DescriptionDataAccess(IDataObjectHelper dataObjectHelper, IDBCommandDataAccess dbCommanddataAccess) : base(dbCommanddataAccess)
		{
			Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));

            _dataObjectHelper = dataObjectHelper;
		}
		#endregion

		#region IDescriptionDataAccess Members

		public IDescription FromID(string dataSourceName, long id)
		{
            //Do not attempt to look up common nulls.
			if (id <= 0)
				return null;

			// The id check comes first, so an id of zero or less returns null even when the data
			// source name is blank.
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));


			var objectMulti = GetNewDatabaseContext(dataSourceName).Execute(_getDescriptionByIdQuery, id).FirstOrDefault();

			if (objectMulti == null)
			{
				return null;
			}

			return new Description(dataSourceName, objectMulti.GetDataObject<rmdescription>(), _dataObjectHelper);
		}

		#endregion
    }

    
}
