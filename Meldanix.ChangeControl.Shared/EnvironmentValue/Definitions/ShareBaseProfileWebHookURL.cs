/*
 * Binds the WEBHOOKURL column of sharebaseprofile for WorkflowShareBaseProfile items, with all
 * behaviour inherited.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class ShareBaseProfileWebHookURL : StaticColumnValueDefinition
    {
        /// <summary>
        /// Uses the same table and item type as the profile URL. Only the column differs.
        /// </summary>
        public ShareBaseProfileWebHookURL() : base(
            EnvironmentValueType.ShareBaseProfileWebHookURL,
            MigrationItemType.WorkflowShareBaseProfile, 
            sharebaseprofile.TableName,
            sharebaseprofile.Columns.WEBHOOKURL)
        {
        }
    }
}
