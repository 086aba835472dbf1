/*
 * Declares four global environment values that carry no migration item type. Three read
 * SETTINGVALUE from systemsettings, each picking its row by comparing SETTINGNUM with one
 * SystemSetting member; the fourth reads a fixed column of obimportconfig with no row condition.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class ApplicationServerGlobalDataSource : ConditionalGlobalValueDefinition
    {
        public ApplicationServerGlobalDataSource()
            : base(EnvironmentValueType.AppServerDataSource, MigrationItemType.None, systemsettings.TableName,
                systemsettings.Columns.SETTINGVALUE, systemsettings.Columns.SETTINGNUM, SystemSetting.ElementWebServiceUrl.ToString("D"))
        {
        }
    }

    public class ApplicationServerGlobalUrl : ConditionalGlobalValueDefinition
    {
        /// <summary>
        /// Same table and columns as the data source definition; only the SystemSetting key selects
        /// a different row.
        /// </summary>
        public ApplicationServerGlobalUrl()
           : base(EnvironmentValueType.AppServerUrl, MigrationItemType.None, systemsettings.TableName,
               systemsettings.Columns.SETTINGVALUE, systemsettings.Columns.SETTINGNUM, SystemSetting.ElementWorkServiceUrl.ToString("D"))
        {
        }
    }

    public class EvmUrlValueDefinition : ConditionalGlobalValueDefinition
    {
        public EvmUrlValueDefinition()
            : base(EnvironmentValueType.EvmUrlType, MigrationItemType.None, systemsettings.TableName,
                systemsettings.Columns.SETTINGVALUE, systemsettings.Columns.SETTINGNUM, SystemSetting.EVMUrl.ToString("D"))
        {
        }
    }

    public class ObjectImportConfigExternalFileDirectory : StaticGlobalValueDefinition
    {
        public ObjectImportConfigExternalFileDirectory()
            : base(EnvironmentValueType.ObjectImportConfigFileDir, obimportconfig.TableName, "externalfiledir")
        {
        }
    }
}
