/*
 * Declares the SAP barcode destination setting as a ConditionalGlobalValueDefinition over
 * sapbarcodeconfig, with NotConfigured as its item type.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class SapBarcodeDestination : ConditionalGlobalValueDefinition
    {
        /// <summary>
        /// The literal "Destination" follows the PROPERTY column and is passed exactly as written,
        /// so changing its casing changes what the base class receives.
        /// </summary>
        public SapBarcodeDestination() : base(
            EnvironmentValueType.SAPBarcodeDestination,
            MigrationItemType.NotConfigured,
            sapbarcodeconfig.TableName,
            sapbarcodeconfig.Columns.PROPVALUE,
            sapbarcodeconfig.Columns.PROPERTY, 
            "Destination")
        {
        }
    }
}
