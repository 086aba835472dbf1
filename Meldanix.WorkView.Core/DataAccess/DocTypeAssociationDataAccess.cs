/*
 * Reads every doc type association row from a named data source, ordered ascending by sequence id,
 * and wraps each row in a DocTypeAssociation that carries the data source name and the shared data
 * object helper. The query is built once per instance and has no placeholders, so each call
 * returns the whole table.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Data;
using Meldanix.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
    internal class DocTypeAssociationDataAccess : DataAccessBase, IDocTypeAssociationDataAccess
    {
        #region Private Variables and Properties

        private readonly IDataObjectHelper _dataObjectHelper;

        private IQuery _getAllDocTypeAssociations = Select.Columns(rmdoctypeassociation.Columns.All)
                                                           .From<rmdoctypeassociation>()
                                                           .OrderAscendingBy.Column(rmdoctypeassociation.Columns.SEQUENCEID)
                                                           .EndQuery;


		#endregion

		#region Constructor
		public DocTypeAssociationDataAccess(IDataObjectHelper dataObjectHelper)
		{
			Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));

			_dataObjectHelper = dataObjectHelper;
		}
		#endregion
		#region IDocTypeAssociationDataAccess Members

		/// <summary>
		/// Returns back doctypeassocation objects.
		/// </summary>
		/// <param name="dataSourceName"></param>
		/// <returns></returns>
		public ICoreObjectList<IDocTypeAssociation> GetDocTypeAssocations(string dataSourceName)
		{
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // An empty table gives an empty list, not null.
            var datacol = new CoreObjectList<IDocTypeAssociation>();

			// Each call opens a new database context; rows arrive in sequence id order and are
			// added in that order, so the list keeps it.
			foreach (var row in GetNewDatabaseContext(dataSourceName).Execute(_getAllDocTypeAssociations))
			{

				datacol.Add(new DocTypeAssociation(dataSourceName, row.GetDataObject<rmdoctypeassociation>(), _dataObjectHelper));
			}

			return datacol;
		}

		#endregion
    }

    
}
