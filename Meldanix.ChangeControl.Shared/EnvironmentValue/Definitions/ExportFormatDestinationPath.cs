/*
 * Registers the export format destination path as the destpath column of the exportformat table,
 * tied to InternationalExportFormat.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class ExportFormatDestinationPath : Helpers.StaticColumnValueDefinition
    {
        public ExportFormatDestinationPath() : base(EnvironmentValueType.ExportFormatDestinationPath, MigrationItemType.InternationalExportFormat, exportformat.TableName, "destpath")
        {
        }
    }
}
