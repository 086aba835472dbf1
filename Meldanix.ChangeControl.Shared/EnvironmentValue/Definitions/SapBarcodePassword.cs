/*
 * Declares the SAP barcode password setting over sapbarcodeconfig. It is flagged sensitive and
 * overrides GetDefaultValue to return a fixed string constant.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class SapBarcodePassword : ConditionalGlobalValueDefinition
    {
        /// <inheritdoc cref="SensitiveValueDescriptionAttribute" />
        public override bool IsSensitiveValue => true;

        /// <summary>
        /// The literal "Password" is capitalised, like most barcode literals. The default returned
        /// below is the same constant used by both sapconfig password definitions.
        /// </summary>
        public SapBarcodePassword() : base(
            EnvironmentValueType.SAPBarcodePassword,
            MigrationItemType.NotConfigured,
            sapbarcodeconfig.TableName,
            sapbarcodeconfig.Columns.PROPVALUE,
            sapbarcodeconfig.Columns.PROPERTY, 
            "Password")
        {
        }

        /// <inheritdoc />
        public override string GetDefaultValue() => "L3SEifQYNkA=";
    }
}
