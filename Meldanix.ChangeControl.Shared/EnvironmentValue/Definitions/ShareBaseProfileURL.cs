/*
 * Binds the SHAREBASEURL column of sharebaseprofile for WorkflowShareBaseProfile items, with all
 * behaviour inherited.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class ShareBaseProfileURL : StaticColumnValueDefinition
    {
        /// <summary>
        /// Unlike the authentication token, this value is neither flagged sensitive nor an
        /// IEncryptedValue.
        /// </summary>
        public ShareBaseProfileURL() : base(
            EnvironmentValueType.ShareBaseProfileURL,
            MigrationItemType.WorkflowShareBaseProfile, 
            sharebaseprofile.TableName,
            sharebaseprofile.Columns.SHAREBASEURL)
        {
        }
    }
}
