/*
 * Maps the IHECommunityRepositoryID environment value type onto the IHEREPOSITORYID column of
 * ihecommunity for IHECommunity migration items.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    internal class IHECommunityRepositoryID : StaticColumnValueDefinition
    {
        /// <summary>
        /// Each ihecommunity row thus yields separate environment values for community, repository
        /// and source id.
        /// </summary>
        public IHECommunityRepositoryID()
            : base(EnvironmentValueType.IHECommunityRepositoryID, MigrationItemType.IHECommunity,
               ihecommunity.TableName, ihecommunity.Columns.IHEREPOSITORYID)
        {
        }
    }
}
