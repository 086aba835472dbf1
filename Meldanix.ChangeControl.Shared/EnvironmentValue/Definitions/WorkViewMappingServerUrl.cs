/*
 * Defines the global environment value for the default WorkView mapping server URL. It is read
 * from the WVPROPVALUE column of the wvmappingtable row whose WVPROPNAME equals WVServerURL.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class WorkViewMappingServerUrl : ConditionalGlobalValueDefinition
    {
        /// <summary>
        /// This text is matched against WVPROPNAME to find the one row that holds the URL.
        /// </summary>
        private const string WVServerURL = "WVServerURLPath";

        public WorkViewMappingServerUrl()
            : base(
                EnvironmentValueType.WV_DEFAULT_MAPPING_SERVER_URL,
                MigrationItemType.None,
                wvmappingtable.TableName,
                wvmappingtable.Columns.WVPROPVALUE,
                wvmappingtable.Columns.WVPROPNAME,
                WVServerURL)
        {
        }
    }
}
