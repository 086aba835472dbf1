/*
 * Maps the HSCatalog environment value type onto the CATALOGPATH column of hscatalog for
 * IntRedactionCatalog migration items.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    internal class HSCatalog : StaticColumnValueDefinition
    {
        /// <summary>
        /// Overrides neither ValueRestrictions nor IsSensitiveValue, leaving both at the base
        /// defaults.
        /// </summary>
        public HSCatalog()
            : base(EnvironmentValueType.HSCatalog, MigrationItemType.IntRedactionCatalog, hscatalog.TableName,
               hscatalog.Columns.CATALOGPATH)
        {
        }
    }
}
