/*
 * Maps the DefFileName environment value type onto the DEFFILENAME column of extmedintegration for
 * PmedEz migration items.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    internal class ExtMedIntegrationDefFileName : StaticColumnValueDefinition
    {
        /// <summary>
        /// Like the other extmedintegration definitions, it overrides nothing from the base class.
        /// </summary>
        public ExtMedIntegrationDefFileName()
            : base(EnvironmentValueType.DefFileName, MigrationItemType.PmedEz, extmedintegration.TableName,
               extmedintegration.Columns.DEFFILENAME)
        {
        }
    }
}
