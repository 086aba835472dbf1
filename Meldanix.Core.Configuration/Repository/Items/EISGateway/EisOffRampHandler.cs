/*
 * Manages EIS off-ramps. The off-ramp row keeps only the number of its external credentials, held
 * by OffRampExternalAuthenticator, and the number of its contract blob, stored as an
 * eisofframpcfgblob row. Serialize emits each off-ramp and adds the stored username when one can
 * be found. ExecuteCommand stamps the row, allocates its number and restores omitted references
 * from the stored row, and only then runs add, update or delete, because the update branch decides
 * between creating and overwriting by those references.
 */
namespace Meldanix.Core.Configuration.Repository.Items.EISGateway
{
    using System;
    using System.IO;

    using Meldanix.Configuration.Repository;
    using Meldanix.Configuration.Shared;
    using Meldanix.Integrations;
    using Meldanix.Integrations.Messaging;
    using Meldanix.Integrations.Messaging.OffRamp;
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Common.Core.Integrations;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Core.Configuration.Repository.Data;
    using FenteLor;

    [RepositoryItem(RepositoryItemTypeGroup.EIS, RepositoryItemType.EisOffRamp, typeof(eisofframp),
        Constants.EisOffRamp.EisOffRampNum,
        Constants.EisOffRamp.OffRampName)]
    [RepositoryCommand(RepositoryCommandType.AddEisOffRamp)]
    [RepositoryCommand(RepositoryCommandType.UpdateEisOffRamp)]
    [RepositoryCommand(RepositoryCommandType.DeleteEisOffRamp)]
    class EisOffRampHandler : EISGWRepositoryItemBase
    {
        /// <summary>
        /// Property names for credentials sent on update and for the flag that clears them; the
        /// password is only read from commands and never serialized.
        /// </summary>
        private const string UsernamePropName = "_username";
        private const string PasswordPropName = "_password";
        private const string ClearAuthPropName = "_clearAuthentication";

        private const string ContractBufferPropName = "_newContractData";

        public EisOffRampHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
        }

        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            // The authenticator is fetched once and used for every off-ramp in the loop.
            var externalAuthenticator = OffRampExternalAuthenticator.GetExternalEisAuthenticator(session.DataSourceName);
            var retVal = new RepositoryItemDataList(this.ItemType);

            var where = BuildInitialSerializeWhereClause(context);

            foreach (var offRamp in dataAccess.LoadAll2<eisofframp>(where))
            {
                try
                {
                    var offRampData = new ServerRepositoryItemData(offRamp.eisofframpnum);
                    offRampData.AddDataObject(offRamp, Constants.EisOffRamp.EisOffRamp_Binding);
                    string username;
                    // A username is added only for a positive authentication number that the
                    // authenticator can resolve; the password is never returned.
                    if (offRamp.eisextrnalauthnum > 0 && externalAuthenticator.TryGetUsername(offRamp.eisextrnalauthnum, out username))
                    {
                        offRampData.SetProperty(UsernamePropName, username);
                    }
                    retVal.AddItem(offRampData);
                }
                catch (Exception ex)
                {
                    ConfigurationLog.Write($"An error occured while serializing {this.ItemType} with ID: {offRamp.eisofframpnum}");
                    ConfigurationLog.Write(ex);
                    throw;
                }
            }

            return retVal;
        }

        public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException)
        {
            var hasWorkflowLicense = WorkflowServerUtils.IsEisOffRampLicensed(session.DataSourceName);
            if (!hasWorkflowLicense && throwException)
            {
                throw new Exception("OffRamp is not licensed.");
            }

            var hasPrivilege = true;

            return hasWorkflowLicense && hasPrivilege;
        }

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, System.Threading.CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            var commandResults = new ExecuteCommandResults();

            var dataAccess = context.GetDataAccess<EISGWRepositoryDataAccess>();                        
            
            var offRamp = commandData.GetDataObject<eisofframp>(Constants.EisOffRamp.EisOffRamp_Binding);
            // The timestamp and ID allocation run before the switch, so they apply to delete as
            // well.
            offRamp.lastmodified = dataAccess.GetDatabaseDateTime();
            offRamp.eisofframpnum = context.AllocateIDIfRequired(RepositoryItemType.EisOffRamp, default, offRamp.eisofframpnum);

            // Must run after allocation, which provides the number used to read the stored row.
            // Example: the client sends contract number 0 while the stored row has 15, so 15 is
            // restored and a new contract stream overwrites blob 15 instead of creating another.
            EnsurePreviousIDsArePresent(dataAccess, offRamp);

            switch (command)
            {
                case RepositoryCommandType.AddEisOffRamp:
                    // A missing contract stream leaves the contract number at 0.
                    offRamp.offrampcontractblobnum = insertBlobFromProperty(ContractBufferPropName, commandData, dataAccess);
                    
                    dataAccess.CreateGISGWDatabaseObject(offRamp);
                    LogRepositoryItemChange(context, offRamp.eisofframpnum, ExecuteCommandResults.None, RepositoryItemChangeType.Created);
                    commandResults.RefreshClientItem(RepositoryItemType.EisOffRamp, offRamp.eisofframpnum);
                    break;
                case RepositoryCommandType.UpdateEisOffRamp:
                    // Clearing removes the credentials and zeroes the reference; because the
                    // contract handling sits in the else branch, a contract sent with the clear
                    // flag is ignored.
                    if (commandData.GetProperty(ClearAuthPropName, false))
                    {
                        dataAccess.DeleteOffRampEisExternalAuthentication(offRamp);
                        offRamp.eisextrnalauthnum = 0;
                    }
                    else
                    {
                        var username = commandData.GetProperty(UsernamePropName, string.Empty);
                        var password = commandData.GetProperty(PasswordPropName, string.Empty);
                        // Both username and password must be non-empty; if either is missing the
                        // credentials are left as stored.
                        if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password))
                        {
                            offRamp.eisextrnalauthnum = updateExternalAuth(context, username, password, offRamp.eisextrnalauthnum);
                            LogRepositoryItemChange(context, offRamp.eisextrnalauthnum, ExecuteCommandResults.None, RepositoryItemChangeType.Created);
                        }
                        // An existing contract blob is overwritten in place under its current
                        // number. Otherwise a new blob is created and its number is stored on the
                        // off-ramp.
                        if(commandData.HasBlobStream(ContractBufferPropName))
                        {
                            if (offRamp.offrampcontractblobnum > 0)
                            {
                                updateBlobFromProperty(ContractBufferPropName, offRamp.offrampcontractblobnum, commandData, dataAccess);
                            }
                            else
                            {
                                offRamp.offrampcontractblobnum = insertBlobFromProperty(ContractBufferPropName, commandData, dataAccess);
                            }
                        }

                    }
                    // The row is written on both update paths, so the cleared or new
                    // authentication number and contract number are saved.
                    dataAccess.Update(offRamp);
                    LogRepositoryItemChange(context, offRamp.eisofframpnum, ExecuteCommandResults.None, RepositoryItemChangeType.Created);
                    break;
                case RepositoryCommandType.DeleteEisOffRamp:
                    // Delete writes no change log entry and requests no client refresh.
                    dataAccess.DeleteEisOffRamp(offRamp);
                    break;
                default:
                    // Any other command routed here is rejected.
                    throw new NotImplementedException(command.ToString());
            }

            return commandResults;
        }

        /// <summary>
        /// Returns 0 when there is no stream. Otherwise the stream is read into a string, stored as
        /// a new blob row, and its number is read back from the data object after the create.
        /// </summary>
        private long insertBlobFromProperty(
            string propName,
            ServerRepositoryCommandData commandData,
            EISGWRepositoryDataAccess dataAccess)
        {
            var templateBlobNum = default(long);

            if (commandData.HasBlobStream(propName))
            {
                using (Stream templateStream = commandData.GetBlobStream(propName))
                {
                    eisofframpcfgblob data = new eisofframpcfgblob
                    {
                        obblobdata = MessagingUtilities.GenerateStringFromStream(templateStream)
                    };

                    dataAccess.CreateGISGWDatabaseObject(data);
                    templateBlobNum = data.offrampcfgblobnum;
                }
            }

            return templateBlobNum;
        }

        /// <summary>
        /// Called only after HasBlobStream was checked. Writes a blob object under the existing
        /// number holding the full new content, so the previous contract text is replaced.
        /// </summary>
        private void updateBlobFromProperty(
            string propName,
            long existingID,
            ServerRepositoryCommandData commandData,
            EISGWRepositoryDataAccess dataAccess)
        {
            using (Stream templateStream = commandData.GetBlobStream(propName))
            {
                eisofframpcfgblob data = new eisofframpcfgblob
                {
                    offrampcfgblobnum = existingID,
                    obblobdata = MessagingUtilities.GenerateStringFromStream(templateStream)
                };
                dataAccess.Update(data);
            }
        }

        /// <summary>
        /// A positive authNum is updated in place and kept; otherwise new credentials are created
        /// and their new number returned.
        /// </summary>
        private long updateExternalAuth(SaveContext context, string username, string password, long authNum)
        {
            var authenticator = OffRampExternalAuthenticator.GetExternalEisAuthenticator(context.Session.DataSourceName);
            if (authNum > 0)
            {
                authenticator.UpdateOffRampCredentials(authNum, username, password);
                return authNum;
            }
            return authenticator.CreateOffRampCredentials(username, password);
        }

        /// <summary>
        /// Does nothing for an off-ramp with no stored row. Only zero values are replaced, so a
        /// non-zero number sent by the client always wins over the stored one.
        /// </summary>
        private void EnsurePreviousIDsArePresent(EISGWRepositoryDataAccess dataAccess, eisofframp current)
        {
            var previous = dataAccess.GetGISGWDatabaseObjectByID<eisofframp>(eisofframp.Columns.EISOFFRAMPNUM, current.eisofframpnum);
            if (previous == null)
            {
                return;
            }
            if (current.offrampcontractblobnum == 0)
            {
                current.offrampcontractblobnum = previous.offrampcontractblobnum;
            }
            if (current.eisextrnalauthnum == 0)
            {
                current.eisextrnalauthnum = previous.eisextrnalauthnum;
            }
        }
    }
}
