/*
 * Registers the export database path as the exportdbpath column of the exportformat table, sharing
 * the InternationalExportFormat migration item type.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class ExportFormatExportDatabasePath : Helpers.StaticColumnValueDefinition
    {
        public ExportFormatExportDatabasePath() : base(EnvironmentValueType.ExportFormatExportDatabasePath, MigrationItemType.InternationalExportFormat, exportformat.TableName, "exportdbpath")
        {
        }
    }
}
