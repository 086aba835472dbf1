/*
 * Declares the SAP barcode gateway host setting as a ConditionalGlobalValueDefinition over
 * sapbarcodeconfig, with NotConfigured as its item type.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class SapBarcodeGatewayHost : ConditionalGlobalValueDefinition
    {
        /// <summary>
        /// Same PROPVALUE and PROPERTY columns as the other barcode definitions. Only the literal
        /// "GatewayHost" and the value type set this one apart.
        /// </summary>
        public SapBarcodeGatewayHost() : base(
            EnvironmentValueType.SAPBarcodeGatewayHost,
            MigrationItemType.NotConfigured,
            sapbarcodeconfig.TableName,
            sapbarcodeconfig.Columns.PROPVALUE,
            sapbarcodeconfig.Columns.PROPERTY, 
            "GatewayHost")
        {
        }
    }
}
