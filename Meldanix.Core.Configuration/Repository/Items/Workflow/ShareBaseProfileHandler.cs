/*
 * Exposes ShareBase profiles to the configuration repository for export, validation, permission
 * checks and saving. Serialize loads the filtered rows, decrypts each stored auth token onto a
 * clone, and adds one entry per profile. ExecuteCommand runs the reverse path: it assigns the
 * profile number, sets the flags, encrypts the token with that number and stores the crypto
 * details, then inserts, updates or deletes the row. The profile number is passed to both Encrypt
 * and Decrypt, so the ID must be settled before encrypting. Access depends on the
 * workflow-configuration permission.
 */
using System;
using System.Threading;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using Meldanix.Core.License;
using Meldanix.Core.ShareBase;
using Meldanix.Core.Security;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow.Services;
using CryptoFactory = Meldanix.Core.Security.CryptoFactory;

namespace Meldanix.Core.Configuration.Repository.Items.Workflow
{
    /// <summary>
    /// The ShareBase Profile repository type handler.
    /// </summary>
    [RepositoryItemAttribute(
    RepositoryItemTypeGroup.ShareBase,
    RepositoryItemType.SHAREBASE_PROFILE,
    typeof(sharebaseprofile),
    "sbprofilenum",
    "profilename")]
    [RepositoryCommandAttribute(RepositoryCommandType.INSERT)]
    [RepositoryCommandAttribute(RepositoryCommandType.DELETE)]
    [RepositoryCommandAttribute(RepositoryCommandType.UPDATE)]
    internal class ShareBaseProfileHandler : WFRepositoryItemBase
    {
        /// <inheritdoc />
        public ShareBaseProfileHandler(RepositoryItemAttribute attrib) : base(attrib) { }

        /// <inheritdoc />
        public override RepositoryItemDataList Serialize(
            Session session,
            RepositoryDataAccess dataAccess,
            SerializationContext context)
        {
            RepositoryItemDataList list = new RepositoryItemDataList(ItemType);
            // The filter comes from the serialization context through the base class; this handler
            // adds no conditions of its own.
            WhereClause filter = BuildInitialSerializeWhereClause(context);
            foreach (var item in dataAccess.LoadAll2<sharebaseprofile>(filter))
            {
                try
                {
                    var cloneItem = (sharebaseprofile)item.Clone();
                    // Rows with a null or empty token skip decryption, so the clone keeps the
                    // value as loaded.
                    if (StringUtils.IsNotNullOrEmpty(item.authtoken))
                    {
                        // Decryption uses the IV data, crypto type and profile number stored on
                        // the row, and the result is written to the clone rather than to the
                        // loaded item.
                        ShareBaseCryptographyService service = new ShareBaseCryptographyService(dataAccess.DataSourceName);
                        cloneItem.authtoken = service.Decrypt(item.authtoken, item.initvectordata, item.cryptotype, item.sbprofilenum);
                    }
                    // Each entry is keyed by the profile number.
                    var data = new ServerRepositoryItemData(item.sbprofilenum);
                    data.AddDataObject(cloneItem, "");
                    list.AddItem(data);
                }
                catch (Exception ex)
                {
                    // Logs which profile failed and then rethrows, so one bad row stops the whole
                    // serialization instead of being skipped.
                    ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + Convert.ToInt64(item.sbprofilenum));
                    ConfigurationLog.Write(ex);
                    throw;
                }
            }
            return list;
        }

        /// <inheritdoc />
        public override CommandValidationError Validate(
            RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context,
            RepositoryCommandData commandData)
        {

            // Only INSERT checks for a duplicate name; any other command falls through to null,
            // which means no validation error.
            if (command == RepositoryCommandType.INSERT)
            {
                if (IsUniqueNameViolation<sharebaseprofile>(context, commandData, out var innerExResult))
                {
                    return innerExResult;
                }
            }

            // No validation is required for DELETE and UPDATE
            return null;
        }

        public override bool ValidateLicensesAndPrivileges(
            Session session,
            RepositoryCommandType commandType,
            RepositoryCommandData commandData,
            bool throwException)
        {
            // The check is a workflow-configuration permission from the service provider, not a
            // product license.
            var isValid = Common.Core.ServiceProvider
                .GetRequiredService<IPermissionService>()
                .CanConfigureWorkflow(session);

            // When throwException is false, a failed check returns false instead of throwing.
            if (!isValid && throwException)
            {
                throw new NotEnoughPermissionException();
            }

            return isValid;
        }

        /// <inheritdoc />
        public override ExecuteCommandResults ExecuteCommand(
            RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context,
            ServerRepositoryCommandData commandData,
            CancellationToken cancellation,
            IProgress<RepositoryProgressInfo> progress)
        {
            
            ExecuteCommandResults toReturn = ExecuteCommandResults.None;

            var dataAccess = context.GetDataAccess<RepositoryDataAccess>();
            sharebaseprofile dataObject = commandData.GetDataObject<sharebaseprofile>();

            if (dataObject != null)
            {
                // The ID is allocated first because the profile number is an input to Encrypt
                // below, and Serialize later passes the same number to Decrypt.
                dataObject.sbprofilenum = context.AllocateIDIfRequired(RepositoryItemType.SHAREBASE_PROFILE, 0, dataObject.sbprofilenum);

                // Every saved profile is marked enabled whatever the command; the bits are OR'd
                // in, so existing flags are kept.
                dataObject.flags |= (long)sharebaseprofile.Flags.ENABLED;

                if (command == RepositoryCommandType.INSERT)
                {
                    // IMPORTED is added only on insert, so updates do not gain it.
                    dataObject.flags |= (long)sharebaseprofile.Flags.IMPORTED;
                }

                // The token is re-encrypted on every command that carries a data object, and the
                // algorithm ID and entropy are stored as the cryptotype and initvectordata that
                // Serialize reads back.
                CryptoFactory.CryptoProperties properties = new ShareBaseCryptographyService(dataAccess.DataSourceName).Encrypt(dataObject.authtoken, dataObject.sbprofilenum);
                dataObject.authtoken = properties.EncryptedValue;
                // A missing algorithm ID is stored as 0.
                dataObject.cryptotype = properties.AlgorithmID ?? 0;
                dataObject.initvectordata = properties.Entropy;
                // The webhook URL is always cleared before the row is written.
                dataObject.webhookurl = String.Empty;
            }

            switch (command)
            {
                case RepositoryCommandType.INSERT:
                    dataAccess.Insert(dataObject);
                    break;
                case RepositoryCommandType.UPDATE:
                    dataAccess.Update(dataObject);
                    break;
                case RepositoryCommandType.DELETE:
                    dataAccess.Delete(dataObject);
                    break;
            }
            // The result stays None for all three commands.
            return toReturn;
        }
    }
}
