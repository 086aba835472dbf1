/*
 * Reads every module association row from a data source and wraps each row in a ModuleAssociation
 * that shares the injected data object helper. The query is built once in the constructor and
 * reused by every call.
 */
using Meldanix.Common;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
    internal class ModuleAssociationDataAccess : DataAccessBase, IModuleAssociationDataAccess
    {
        private IQuery _getAllApplications;
        private readonly IDataObjectHelper _dataObjectHelper;

        public ModuleAssociationDataAccess(IDataObjectHelper dataObjectHelper)
        {
            // There is no Where clause, so every row in the table is returned. Ascending
            // SEQUENCEID fixes the order of the resulting list.
            _getAllApplications = Select
                .Columns(rmmoduleassociation.Columns.All)
                .From<rmmoduleassociation>()
                .OrderAscendingBy.Column(rmmoduleassociation.Columns.SEQUENCEID)
                .EndQuery;

            Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));

            _dataObjectHelper = dataObjectHelper;
        }

        public Meldanix.ICoreObjectList<IModuleAssociation> GetModuleAssociation(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            var results = new Meldanix.Common.Core.CoreObjectList<IModuleAssociation>();
            // A fresh database context is opened on each call. An empty table yields an empty
            // list, not null.
            var resultSet = GetNewDatabaseContext(dataSourceName).Execute(_getAllApplications);
            foreach (var result in resultSet)
            {
                results.Add(new ModuleAssociation(
                    dataSourceName, result.GetDataObject<rmmoduleassociation>(), _dataObjectHelper
                    ));
            }

            return results;
        }
    }
}
