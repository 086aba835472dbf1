/*
 * Handles repository commands for workflow window titles. It serializes every windowtitle row,
 * rejects duplicate names on insert and modify, and requires workflow-configuration privilege. It
 * inserts, updates or deletes title rows, and for lifecycle and queue modifications it assigns
 * four title slots. Each ID read from command data goes through the save context's
 * AllocateIDIfRequired before it is written.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Common.Core;
using Meldanix.Workflow.Services;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Core.Configuration.Repository.Items.Workflow
{
    /// <summary>
    /// The lifecycle-definition and queue modification commands are registered here as well, so
    /// that editing either one also sets its window-title slots in ExecuteCommand.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.WorkflowConfiguration, RepositoryItemType.WindowTitle, typeof(windowtitle),
        "titlenum", "titletext")]
    [RepositoryCommand(RepositoryCommandType.InsertWFWindowTitle)]
    [RepositoryCommand(RepositoryCommandType.ModifyWFWindowTitle)]
    [RepositoryCommand(RepositoryCommandType.DeleteWFWindowTitle)]
    [RepositoryCommand(RepositoryCommandType.SetDefaultWFWindowTitle)]
    [RepositoryCommand(RepositoryCommandType.ModifyLCDefinition)]
    [RepositoryCommand(RepositoryCommandType.ModifyQueue)]
    internal class WFWindowTitleHandler : WFRepositoryItemBase
    {
        public WFWindowTitleHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
        }

        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess,
            SerializationContext context)
        {
            return SerializeAllRows<windowtitle>(session, dataAccess, context);
        }

        public override CommandValidationError Validate(RepositoryItemType commandItemType,
            RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            // Only insert and modify are checked for a duplicate name; every other command passes
            // validation by returning null.
            if (command == RepositoryCommandType.InsertWFWindowTitle ||
                command == RepositoryCommandType.ModifyWFWindowTitle)
            {
                if (IsUniqueNameViolation<windowtitle>(context, commandData,
                    out CommandValidationError err))
                {
                    return err;
                }
            }

            return null;
        }

        public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType,
            RepositoryCommandData commandData, bool throwException)
        {
            IPermissionService permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            var hasPrivileges = permissionService.CanConfigureWorkflow(session);

            // When privilege is missing and throwException is false, nothing is thrown and false
            // is returned, so callers must check the result themselves.
            if (!hasPrivileges)
            {
                if (throwException)
                {
                    throw new NotEnoughPermissionException();
                }
            }

            return hasPrivileges;
        }

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType,
            RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData,
            CancellationToken cancellation,
            IProgress<RepositoryProgressInfo> progress)
        {
            // Stays None for the direct title commands and for SetDefaultWFWindowTitle; only the
            // lifecycle and queue branches replace it.
            var result = ExecuteCommandResults.None;

            RepositoryDataAccess da = context.GetDataAccess<RepositoryDataAccess>();

            var dataObject = commandData.GetDataObject<windowtitle>();

            // The lifecycle, queue and default commands take their values from named properties
            // rather than a windowtitle object, so the object may be null and ID allocation is
            // skipped then.
            if (dataObject != null)
            {
                // titlenum is replaced by the allocated ID so the following insert, update or
                // delete uses the resolved key.
                dataObject.titlenum =
                    context.AllocateIDIfRequired(RepositoryItemType.WindowTitle, 0,
                        dataObject.titlenum);
            }

            switch (command)
            {
                case RepositoryCommandType.InsertWFWindowTitle:
                    da.Insert(dataObject);
                    break;
                case RepositoryCommandType.ModifyWFWindowTitle:
                    da.Update(dataObject);
                    break;
                case RepositoryCommandType.DeleteWFWindowTitle:
                    da.Delete(dataObject);
                    break;
                case RepositoryCommandType.ModifyLCDefinition:
                    // A command without a LifeCycleID property yields 0, which is then passed to
                    // allocation like any other ID.
                    long lifeCycleID =
                        context.AllocateIDIfRequired(RepositoryItemType.LifeCycleDefinition, 0,
                            commandData.GetProperty("LifeCycleID", 0L));

                    result = SetGlobalLifeCycleOrQueueWindowTitles(true, lifeCycleID, context, commandData);
                    break;
                case RepositoryCommandType.ModifyQueue:
                    long queueID =
                        context.AllocateIDIfRequired(RepositoryItemType.Queue, 0, commandData.GetProperty("QueueID", 0L));
                    result = SetGlobalLifeCycleOrQueueWindowTitles(false, queueID, context, commandData);
                    break;
                case RepositoryCommandType.SetDefaultWFWindowTitle:
                    // The ID -1 marks the global default rather than a specific lifecycle. The
                    // returned change info is discarded, so this command reports None.
                    SetGlobalLifeCycleOrQueueWindowTitles(true, -1, context, commandData);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Walks the four title types in a fixed order, reads each title ID from the property named
        /// after the type, and stores it on the lifecycle or on the queue. The item is logged as
        /// modified unless the ID is -1.
        /// </summary>
        private ExecuteCommandResults SetGlobalLifeCycleOrQueueWindowTitles(bool isLifeCycleID, long id,
            SaveContext context, RepositoryCommandData commandData)
        {
            var changeAffected = new ExecuteCommandResults();
            var da = context.GetDataAccess<WFRepositoryDataAccess>();

            // Property keys are the enum member names as text, so renaming a member changes which
            // command property is read.
            var titleTypeMap = new[]
            {
                new { PropertyName = WFWindowTitleEnum.Inbox.ToString(), TitleType = WFWindowTitleEnum.Inbox },
                new
                {
                    PropertyName = WFWindowTitleEnum.LifeCycleTree.ToString(),
                    TitleType = WFWindowTitleEnum.LifeCycleTree
                },
                new
                {
                    PropertyName = WFWindowTitleEnum.UserInteraction.ToString(),
                    TitleType = WFWindowTitleEnum.UserInteraction
                },
                new
                {
                    PropertyName = WFWindowTitleEnum.RelatedItems.ToString(),
                    TitleType = WFWindowTitleEnum.RelatedItems
                }
            };

            foreach (var titleType in titleTypeMap)
            {
                // For example, a property Inbox = 12 yields the allocation result for 12, while a
                // missing RelatedItems property yields the result for 0.
                long titleId = context.AllocateIDIfRequired(RepositoryItemType.WindowTitle, 0,
                    commandData.GetProperty(titleType.PropertyName, 0L));
                if (isLifeCycleID)
                {
                    da.SetLifeCycleWindowTitle(id, titleType.TitleType, titleId);
                }
                else
                {
                    da.SetQueueWindowTitle(id, titleType.TitleType, titleId);
                }
            }

            // The -1 sentinel from SetDefaultWFWindowTitle has no single lifecycle or queue to log
            // a change against, so logging is skipped.
            if (id != -1)
            {
                LogRepositoryItemChange(context,
                    isLifeCycleID ? RepositoryItemType.LifeCycleDefinition : RepositoryItemType.Queue, id,
                    changeAffected,
                    RepositoryItemChangeType.Modified);
            }

            return changeAffected;
        }
    }
}
