/*
 * Declares the SAP barcode client setting as a ConditionalGlobalValueDefinition over
 * sapbarcodeconfig. Its item type is MigrationItemType.NotConfigured.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class SapBarcodeClient : ConditionalGlobalValueDefinition
    {
        /// <summary>
        /// Passes PROPVALUE, then the PROPERTY column and the literal "Client". Most sibling
        /// barcode definitions differ only in this literal and the value type.
        /// </summary>
        public SapBarcodeClient() : base(
            EnvironmentValueType.SAPBarcodeClient,
            MigrationItemType.NotConfigured,
            sapbarcodeconfig.TableName,
            sapbarcodeconfig.Columns.PROPVALUE,
            sapbarcodeconfig.Columns.PROPERTY, 
            "Client")
        {
        }
    }
}
