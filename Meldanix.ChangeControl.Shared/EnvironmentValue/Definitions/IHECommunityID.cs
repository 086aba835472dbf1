/*
 * Maps the CommunityId environment value type onto the IHECOMMUNITYID column of ihecommunity for
 * IHECommunity migration items.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    internal class IHECommunityID : StaticColumnValueDefinition
    {
        /// <summary>
        /// Sibling definitions read the repository and source id columns of the same table.
        /// </summary>
        public IHECommunityID()
            : base(EnvironmentValueType.CommunityId, MigrationItemType.IHECommunity,
               ihecommunity.TableName, ihecommunity.Columns.IHECOMMUNITYID)
        {
        }
    }
}
