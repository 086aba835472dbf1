/*
 * Registers the ODBC user name of document composition bulk queries as the odbcusername column of
 * dcodbcinput, tied to DocCompBulkQuery.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class DocumentCompositionQueryUserName : Helpers.StaticColumnValueDefinition
    {
        public DocumentCompositionQueryUserName() : base(EnvironmentValueType.DocumentCompositionQueryUserName, MigrationItemType.DocCompBulkQuery, dcodbcinput.TableName, "odbcusername")
        {
        }
    }
}
