/*
 * Declares two sensitive sapconfig settings, passed with the literals "password" and
 * "pbaPassword". Each overrides GetDefaultValue with the same fixed string constant that
 * SapBarcodePassword returns. The classes share no state: both pass PROPVALUE and the PROPERTY
 * column and differ only in value type and literal.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class SapConfigPassword : ConditionalGlobalValueDefinition
    {
        /// <inheritdoc cref="SensitiveValueDescriptionAttribute" />
        public override bool IsSensitiveValue => true;

        /// <summary>
        /// Reads from sapconfig, not sapbarcodeconfig, so this is a separate value from
        /// SapBarcodePassword even though the default string matches.
        /// </summary>
        public SapConfigPassword() : base(
            EnvironmentValueType.SAPConfigPassword,
            MigrationItemType.NotConfigured,
            sapconfig.TableName,
            sapconfig.Columns.PROPVALUE,
            sapconfig.Columns.PROPERTY, 
            "password")
        {
        }

        /// <inheritdoc />
        public override string GetDefaultValue() => "L3SEifQYNkA=";
    }

    public class SapConfigPbaPassword : ConditionalGlobalValueDefinition
    {
        /// <inheritdoc cref="SensitiveValueDescriptionAttribute" />
        public override bool IsSensitiveValue => true;

        /// <summary>
        /// "pbaPassword" is mixed case, while the other sapconfig literals ("password",
        /// "datasource", "username") are all lower case. Each is passed exactly as written.
        /// </summary>
        public SapConfigPbaPassword() : base(
            EnvironmentValueType.SAPConfigPbaPassword,
            MigrationItemType.NotConfigured,
            sapconfig.TableName,
            sapconfig.Columns.PROPVALUE,
            sapconfig.Columns.PROPERTY, 
            "pbaPassword")
        {
        }

        /// <inheritdoc />
        public override string GetDefaultValue() => "L3SEifQYNkA=";
    }
}
