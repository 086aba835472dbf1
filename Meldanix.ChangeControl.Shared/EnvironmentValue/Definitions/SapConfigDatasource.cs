/*
 * Declares the sapconfig data source setting as a ConditionalGlobalValueDefinition with
 * NotConfigured as its item type.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class SapConfigDatasource : ConditionalGlobalValueDefinition
    {
        /// <summary>
        /// Uses the sapconfig table rather than sapbarcodeconfig. The lower-case literal
        /// "datasource" is passed as written.
        /// </summary>
        public SapConfigDatasource() : base(
            EnvironmentValueType.SAPConfigDatasource,
            MigrationItemType.NotConfigured,
            sapconfig.TableName,
            sapconfig.Columns.PROPVALUE,
            sapconfig.Columns.PROPERTY, 
            "datasource")
        {
        }
    }
}
