/*
 * Registers the ODBC data source of document composition bulk queries as the odbcdatasource column
 * of the dcodbcinput table, tied to DocCompBulkQuery.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class DocumentCompositionQueryODBCDataSource : Helpers.StaticColumnValueDefinition
    {
        public DocumentCompositionQueryODBCDataSource() : base(EnvironmentValueType.DocumentCompositionQueryODBCDataSource, MigrationItemType.DocCompBulkQuery, dcodbcinput.TableName, "odbcdatasource")
        {
        }
    }
}
