/*
 * Defines the AUTHTOKEN column of sharebaseprofile as a sensitive environment value for
 * WorkflowShareBaseProfile items. Through IEncryptedValue it names the
 * ShareBaseAuthenticationToken context and the same table's CRYPTOTYPE column.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class ShareBaseProfileAuthenticationToken : StaticColumnValueDefinition, IEncryptedValue
    {
        /// <inheritdoc />
        public override bool IsSensitiveValue => true;

        /// <summary>
        /// Context and TypeColumn are the IEncryptedValue members, and each returns one fixed
        /// value.
        /// </summary>
        public CryptoContext Context => CryptoContext.ShareBaseAuthenticationToken;

        /// <inheritdoc />
        public Data.DatabaseColumn TypeColumn => sharebaseprofile.Columns.CRYPTOTYPE;

        /// <summary>
        /// The profile URL and webhook URL definitions use the same table and item type without
        /// sensitivity.
        /// </summary>
        public ShareBaseProfileAuthenticationToken() : base(
            EnvironmentValueType.ShareBaseProfileAuthenticationToken,
            MigrationItemType.WorkflowShareBaseProfile, 
            sharebaseprofile.TableName,
            sharebaseprofile.Columns.AUTHTOKEN)
        {
        }
    }
}
