/*
 * Handles text messaging service settings, stored as webintegrationsettings records, for the
 * configuration repository. Serialize exports each matching record as an item keyed by
 * webintsettingsnum. Validate, ValidateLicensesAndPrivileges and ExecuteCommand serve the create,
 * update and delete commands declared on the class. On execution the record's ID is first passed
 * through the save context's ID allocation, and the record is then inserted, updated or deleted
 * through the context's RepositoryDataAccess. The license check reports whether TextMessaging is
 * licensed and can throw instead of returning false.
 */
using System;
using System.Threading;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Items.Workflow;
using Meldanix.Core.License;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Services.Client;

namespace Meldanix.Core.Configuration.Repository.Items
{
    /// <summary>
    /// Registers the handler in the IntegrationServices group, bound to webintegrationsettings with
    /// webintsettingsnum and serverurl as the column names passed, and declares the three commands
    /// that ExecuteCommand switches on.
    /// </summary>
    [RepositoryItem(
        RepositoryItemTypeGroup.IntegrationServices,
        RepositoryItemType.TextMessagingServiceSettings,
        typeof(webintegrationsettings),
        "webintsettingsnum",
        "serverurl")]
    [RepositoryCommand(RepositoryCommandType.TextMessageSvcBkr_Create)]
    [RepositoryCommand(RepositoryCommandType.TextMessageSvcBkr_Delete)]
    [RepositoryCommand(RepositoryCommandType.TextMessageSvcBkr_Update)]
    internal class TextMessagingBrokerWISHandler : WFRepositoryItemBase
    {
        public TextMessagingBrokerWISHandler(RepositoryItemAttribute attribute)
            : base(attribute)
        {
        }

        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            RepositoryItemDataList repositoryItemDataList = new RepositoryItemDataList(this.ItemType);

            WhereClause whereClause = this.BuildInitialSerializeWhereClause(context);

            foreach (webintegrationsettings dataObject in dataAccess.LoadAll2<webintegrationsettings>(whereClause))
            {
                try
                {
                    // The clone is what gets attached to the item, while the item's ID is read
                    // from the loaded record.
                    webintegrationsettings copiedDataObject = (webintegrationsettings)dataObject.Clone();

                    ServerRepositoryItemData data = new ServerRepositoryItemData(dataObject.webintsettingsnum);
                    data.AddDataObject(copiedDataObject, string.Empty);
                    repositoryItemDataList.AddItem(data);
                }
                catch (Exception exception)
                {
                    ConfigurationLog.Write("An error occurred while serializing" + this.ItemType + "with ID: " + Convert.ToInt64(dataObject.webintsettingsnum));
                    ConfigurationLog.Write(exception);
                    // Logged and rethrown, so a failure on one record stops the export of all of
                    // them.
                    throw;
                }
            }

            return repositoryItemDataList;
        }

        public override CommandValidationError Validate(
            RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            CommandValidationError error;
            // Only create is checked for a unique-name clash; update and delete always pass, since
            // the method returns null when no error applies.
            if (command == RepositoryCommandType.TextMessageSvcBkr_Create
                && IsUniqueNameViolation<webintegrationsettings>(context, commandData, out error))
            {
                return error;
            }

            return null;
        }

        public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException)
        {
            bool hasPermissiveLicense = LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.TextMessaging);
            // With throwException false the caller just receives false for an unlicensed data
            // source; with it true the same case throws NotEnoughPermissionException.
            if (!hasPermissiveLicense && throwException)
            {
                throw new Core.Configuration.Repository.Exceptions.NotEnoughPermissionException();
            }

            return hasPermissiveLicense;
        }

        public override ExecuteCommandResults ExecuteCommand(
            RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context,
            ServerRepositoryCommandData commandData,
            CancellationToken cancellation,
            System.IProgress<RepositoryProgressInfo> progress)
        {
            ExecuteCommandResults executeCommandResults = ExecuteCommandResults.None;

            RepositoryDataAccess dataAccess = context.GetDataAccess<RepositoryDataAccess>();
            webintegrationsettings dataObject = commandData.GetDataObject<webintegrationsettings>();
            if (dataObject != null)
            {
                // The incoming ID is replaced by whatever AllocateIDIfRequired returns for this
                // item type, so the insert, update or delete below works on that value.
                dataObject.webintsettingsnum = context.AllocateIDIfRequired(RepositoryItemType.TextMessagingServiceSettings, 0, dataObject.webintsettingsnum);
            }

            // A command other than the three listed changes nothing, and the result is None in
            // every case.
            switch (command)
            {
                case RepositoryCommandType.TextMessageSvcBkr_Create:
                    dataAccess.Insert(dataObject);
                    break;

                case RepositoryCommandType.TextMessageSvcBkr_Update:
                    dataAccess.Update(dataObject);
                    break;

                case RepositoryCommandType.TextMessageSvcBkr_Delete:
                    dataAccess.Delete(dataObject);
                    break;
            }

            return executeCommandResults;
        }
    }
}
