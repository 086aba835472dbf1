/*
 * Declares the SAP barcode system setting as a ConditionalGlobalValueDefinition over
 * sapbarcodeconfig, with NotConfigured as its item type.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class SapBarcodeSystem : ConditionalGlobalValueDefinition
    {
        /// <summary>
        /// Passes the literal "System" with the PROPERTY column. Everything else matches the other
        /// barcode definitions.
        /// </summary>
        public SapBarcodeSystem() : base(
            EnvironmentValueType.SAPBarcodeSystem,
            MigrationItemType.NotConfigured,
            sapbarcodeconfig.TableName,
            sapbarcodeconfig.Columns.PROPVALUE,
            sapbarcodeconfig.Columns.PROPERTY, 
            "System")
        {
        }
    }
}
