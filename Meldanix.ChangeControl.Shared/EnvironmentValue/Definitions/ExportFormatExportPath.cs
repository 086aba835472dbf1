/*
 * Registers the export path as the exportpath column of the exportformat table, also tied to
 * InternationalExportFormat.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class ExportFormatExportPath : Helpers.StaticColumnValueDefinition
    {
        public ExportFormatExportPath() : base(EnvironmentValueType.ExportFormatExportPath, MigrationItemType.InternationalExportFormat, exportformat.TableName, "exportpath")
        {
        }
    }
}
