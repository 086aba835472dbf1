/*
 * Exposes workflow web service entries to the configuration repository for export, validation,
 * permission checks and saving. Serialize hands all rows to the shared base helper. Validate
 * checks name uniqueness on every command, not only on insert as the other handlers do. Access
 * depends on the workflow-configuration permission. ExecuteCommand sets the web service number
 * through the save context and then inserts, updates or deletes the row.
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

namespace Meldanix.Core.Configuration.Repository.Items.Workflow
{
    /// <summary>
    /// The WebServiceInfo type handler.
    /// </summary>
    [RepositoryItemAttribute(
    RepositoryItemTypeGroup.WFTypes,
    RepositoryItemType.WEB_SERVICE_INFO,
    typeof(wfwebserviceinfo),
    "webservicenum",
    "webservicename")]
    [RepositoryCommandAttribute(RepositoryCommandType.INSERT)]
    [RepositoryCommandAttribute(RepositoryCommandType.DELETE)]
    [RepositoryCommandAttribute(RepositoryCommandType.UPDATE)]
    internal class WebServiceInfoHandler : WFRepositoryItemBase
    {
        /// <inheritdoc />
        public WebServiceInfoHandler(RepositoryItemAttribute attrib) : base(attrib) { }

        /// <inheritdoc />
        public override RepositoryItemDataList Serialize(
            Session session,
            RepositoryDataAccess dataAccess,
            SerializationContext context)
        {
            // No per-row processing is needed, so the base class serializes the rows directly.
            return SerializeAllRows<wfwebserviceinfo>(session, dataAccess, context);
        }

        /// <inheritdoc />
        public override CommandValidationError Validate(
            RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context,
            RepositoryCommandData commandData)
        {

            // The unique-name check runs for every command, including UPDATE and DELETE, not only
            // INSERT.
            if (IsUniqueNameViolation<wfwebserviceinfo>(context, commandData, out var innerExResult))
            {
                return innerExResult;
            }
            return null;
        }

        public override bool ValidateLicensesAndPrivileges(
            Session session,
            RepositoryCommandType commandType,
            RepositoryCommandData commandData,
            bool throwException)
        {
            // Access depends on the workflow-configuration permission from the service provider.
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

            var dataAccess = context.GetDataAccess<RepositoryDataAccess>();
            wfwebserviceinfo dataObject = commandData.GetDataObject<wfwebserviceinfo>();

            if (dataObject != null)
            {
                // The number returned by the context replaces the one on the object, so the write
                // below uses the settled ID.
                dataObject.webservicenum = context.AllocateIDIfRequired(RepositoryItemType.WEB_SERVICE_INFO, 0, dataObject.webservicenum);
            }

            // Commands other than these three write nothing and still return None.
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
            return ExecuteCommandResults.None;
        }
    }
}
