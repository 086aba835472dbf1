/*
 * Declares the SAP barcode user setting as a ConditionalGlobalValueDefinition over
 * sapbarcodeconfig, with NotConfigured as its item type.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class SapBarcodeUser : ConditionalGlobalValueDefinition
    {
        /// <summary>
        /// The literal "User" is paired with the PROPERTY column. Unlike the password, this value
        /// is not flagged sensitive.
        /// </summary>
        public SapBarcodeUser() : base(
            EnvironmentValueType.SAPBarcodeUser,
            MigrationItemType.NotConfigured,
            sapbarcodeconfig.TableName,
            sapbarcodeconfig.Columns.PROPVALUE,
            sapbarcodeconfig.Columns.PROPERTY, 
            "User")
        {
        }
    }
}
