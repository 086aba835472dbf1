/*
 * Maps the HL7DefaultDumppath environment value onto the hl7defaultdumppath column of
 * hl7systemsettings as a global value with no migration item type.
 */
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class HL7SystemSettingsDefaultDumppath : StaticGlobalValueDefinition
    {
        public HL7SystemSettingsDefaultDumppath()
            : base(EnvironmentValueType.HL7DefaultDumppath, hl7systemsettings.TableName, "hl7defaultdumppath")
        {
        }
    }
}
