/*
 * Builds the configuration report rows for the dequeue-and-send action. GetSettingItems is an
 * iterator, so the settings are read only as the caller enumerates. Each of five keys gives a
 * label and value row in a fixed order: property name, LOB broker server, data source, operation
 * and XPath.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Actions.DeQueueAndSendMessageToLOBBroker
{
    /// <summary>
    /// Produces report rows lazily, and only for the settings that are present.
    /// </summary>
    internal class ConfigurationReportService
      : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(
          ConfigurationModule module,
          ITaskTypeService taskTypeService )
          : base( module, taskTypeService )
        {
        }

        /// <summary>
        /// Because of yield, args is not touched until enumeration starts. An empty configuration
        /// yields no rows, and settingValue is overwritten by each lookup in turn.
        /// </summary>
        public override IEnumerable<ConfigReportSetting> GetSettingItems( ConfigurationArgs args )
        {
            string settingValue;
            if (args.Configuration.TryGetValue("eismsgnum_holder", out settingValue))
                yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY_NAME"), settingValue);
            // The server entry is read as a string here, although it is stored as an item ID.
            if( args.Configuration.TryGetValue( "lobbroker_server_uri", out settingValue ) )
            {
              yield return new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_LOCAL_LOB_BROKER" ), settingValue );
            }
            // Only presence is tested, so the default empty data source still gives a row with an
            // empty value.
            if( args.Configuration.TryGetValue( "lobbroker_datasourcename", out settingValue ) )
            {
              yield return new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_DATA_SOURCE" ), settingValue );
            }
            if( args.Configuration.TryGetValue( "lobbroker_operationname", out settingValue ) )
            {
              yield return new ConfigReportSettingNameValuePair( Strings.GetString( "STR_OS_OPERATION" ), settingValue );
            }
            // ConfigurationService sets no default for this key, so the row appears only after the
            // XPath is configured.
            if( args.Configuration.TryGetValue( "dataerr_extract_xpath", out settingValue ) )
            {
              yield return new ConfigReportSettingNameValuePair( Strings.GetString( "STR_XPATHEXPRESSION" ), settingValue );
            }
        }
    }
}
