/*
 * Maps the SourceId environment value type onto the IHESOURCEID column of ihecommunity for
 * IHECommunity migration items.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    internal class IHECommunitySourceID : StaticColumnValueDefinition
    {
        /// <summary>
        /// The value type is the general SourceId, not one named after the community table.
        /// </summary>
        public IHECommunitySourceID()
            : base(EnvironmentValueType.SourceId, MigrationItemType.IHECommunity,
               ihecommunity.TableName, ihecommunity.Columns.IHESOURCEID)
        {
        }
    }
}
