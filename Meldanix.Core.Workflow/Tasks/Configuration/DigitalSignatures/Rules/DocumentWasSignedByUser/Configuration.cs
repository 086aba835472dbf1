/*
 * Converts the document-was-signed-by-user rule between stored reader/writer values and the
 * generic task configuration. ReadOverride reads SignStoreType to learn who may sign, then reads
 * the one value that matters for that choice and stores it under a task configuration key;
 * WriteOverride does the reverse. Store keys and configuration keys pair as
 * SignStoreType/SignedByType, UserNum/SigningUser, UserGroupNum/SigningUG, SignKeyType/KeywordType
 * and PropertyName/UserPropertyName.
 */
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Strings = Meldanix.Localization.Strings;


namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Rules.DocumentWasSignedByUser
{
    /// <summary>
    /// Configuration for DocumentWasSignedByUser.
    /// </summary>
    public class Configuration : GenericTaskConfigurationBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <b>Configuration</b> class.
        /// </summary>
        public Configuration()
        {
        }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            // A missing SignStoreType falls back to SignedByType.User.
            var signerEnum = (SignedByType)reader.Get("SignStoreType", (long)SignedByType.User);
            TaskConfiguration.Set("SignedByType", (long)signerEnum);

            

            // Only the branch that matches the signer type is read, and values for other types are
            // ignored. An unknown type stores just SignedByType.
            switch (signerEnum)
            {
                case SignedByType.User:
                    var userNum = reader.Get("UserNum", 0L);
                    // A number of 0 or below means not set, so no SigningUser entry is created;
                    // the group and keyword type branches follow the same rule.
                    if (userNum > 0)
                    {
                        // Wraps the number as an ItemID of repository type User, so a UserNum of
                        // 42 becomes a User item with number 42.
                        TaskConfiguration.Set("SigningUser", new ItemID(Meldanix.Common.Core.Repository.RepositoryItemType.User, userNum));
                    }
                    break;

                case SignedByType.Group:
                    var userGroupNum = reader.Get("UserGroupNum", 0L);
                    if (userGroupNum > 0)
                    {
                        TaskConfiguration.Set("SigningUG", new ItemID(Meldanix.Common.Core.Repository.RepositoryItemType.UserGroup, userGroupNum));
                    }
                    break;

                case SignedByType.KeywordType:
                    //Specified by keyword
                    var keywordType = reader.Get("SignKeyType", 0L);
                    if (keywordType > 0)
                    {
                        TaskConfiguration.Set("KeywordType", new ItemID(Meldanix.Common.Core.Repository.RepositoryItemType.KeywordType, keywordType));
                    }
                    break;

                case SignedByType.Property:
                    // The property name is copied as it is, with an empty string as the fallback.
                    TaskConfiguration.Set("UserPropertyName", reader.Get("PropertyName", string.Empty));
                    break;
            }
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            long signerTypeNum;
            // Whatever TryGetValue assigns is written as SignStoreType and selects the branch
            // below.
            TaskConfiguration.TryGetValue("SignedByType", out signerTypeNum);
            writer.Set("SignStoreType", signerTypeNum);
            var signerEnum = (SignedByType)signerTypeNum;

            switch (signerEnum)
            {
                case SignedByType.User:
                    IItemID signingUser;
                    if (TaskConfiguration.TryGetValue("SigningUser", out signingUser))
                    {
                        // Writes the item's ID back under the same store key that ReadOverride
                        // took it from; when the item is absent, nothing is written.
                        writer.Set("UserNum", signingUser.ID);
                    }
                    break;

                case SignedByType.Group:
                    IItemID signingGroup;
                    if (TaskConfiguration.TryGetValue("SigningUG", out signingGroup))
                    {
                        writer.Set("UserGroupNum", signingGroup.ID);
                    }
                    break;

                case SignedByType.KeywordType:
                    //Specified by keyword
                    IItemID keywordType;
                    if (TaskConfiguration.TryGetValue("KeywordType", out keywordType))
                    {
                        writer.Set("SignKeyType", keywordType.ID);
                    }
                    break;

                case SignedByType.Property:
                    // The property name is read with the indexer and cast to string.
                    writer.Set("PropertyName", (string)TaskConfiguration["UserPropertyName"]);
                    break;
            }
        }
    }

    #endregion
}
