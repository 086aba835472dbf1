/*
 * Part of the Repository class, this code finds pending commands made redundant by deletions
 * elsewhere in the same command list, maps old database IDs to current ones, checks item names by
 * item type, and writes log entries. GetRedundantCommandsAsync reads the shared _commands list in
 * several passes: life-cycle commands whose life cycle is deleted, delete commands paired with an
 * add, and chains of EISGW add commands whose created items (or their parents) are deleted. It
 * then gathers every deleted item ID through GetDeletedItemsInCommands and includes any command
 * whose RemoveDeletedItemsAsync call reports a change. ValidateNameAsync hands each item type to
 * that type's own static name check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Studio.Services;

using Meldanix.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Commands.Workflow;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Workflow;
using Meldanix.Configuration.Repository.Items.WorkView.Components;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Defines the base class for all repository types.
    /// </summary>
    public abstract partial class Repository : INotifyPropertyChanged,
        IRepository, ILicenseService,
        IRepositoryTest
    {
        #region Public Properties

        /// <summary>
        /// Gets the collection of modified <see cref="Commands"/> after all redundant commands have been removed.
        /// </summary>
        /// <remarks>
        /// NOTE:  use for testing only.
        /// </remarks>
        public async Task<IEnumerable<ICommand>> GetRedundantCommandsAsync()
        {
            // A set, so a command matched by several of the passes below, or by the same join more
            // than once, appears only once in the result.
            var resultList = new HashSet<ICommand>();

            var addLifeCycleCommandList = new List<ICommand>(
                _commands.OfType<AddLifeCycleCommand>());

            // Life cycles targeted by delete commands; the pass below matches them by ID, not by
            // reference.
            var deletedLifeCycleList = new List<WFLifeCycle>(
                _commands.OfType<DeleteLifeCycleCommand>().Select(
                o => o.LifeCycle));

            // Any life-cycle-scoped command other than a delete is redundant when its LifeCycleID
            // equals a deleted life cycle's ID. Example: a command with LifeCycleID 7 plus a
            // DeleteLifeCycleCommand for life cycle 7 puts the first command in the set; the
            // delete itself is excluded here.
            resultList.AddRange(_commands.Where(o => o.Scope == CommandScope.LifeCycle
                                                     && !(o is DeleteLifeCycleCommand)
                                                     && deletedLifeCycleList.Any(lc => lc.ID == o.LifeCycleID)));

            // A delete is included when an add command for the same LifeCycleID also exists.
            resultList.AddRange(_commands.OfType<DeleteLifeCycleCommand>().Where(o
                         => addLifeCycleCommandList.Any(
                             addcmd => addcmd.LifeCycleID == o.LifeCycleID)));

            // Join pairs each project add with each delete whose WebProject equals the added
            // project object; one add deleted twice yields two entries, which the result set
            // collapses.
            var addEISGWWebProjectCommandList =
                new List<AddEISGWWebProjectCommand>(
                    _commands.OfType<AddEISGWWebProjectCommand>()
                        .Join(
                            _commands.OfType<DeleteEISGWWebProjectCommand>(),
                            o => o.EISGWWebProject,
                            del => del.WebProject,
                            (o, del) => o));

            // Web-service adds whose service object is deleted directly.
            var addEISGWWebServiceCommandList =
                new List<AddEISGWWebServiceCommand>(
                    _commands.OfType<AddEISGWWebServiceCommand>()
                        .Join(
                            _commands.OfType<DeleteEISGWWebServiceCommand>(),
                            o => o.EISGWWebService,
                            del => del.WebService,
                            (o, del) => o));

            // Cascade one level down: a service add is also redundant when its EISGWWebProjectID
            // matches the ID of a project whose add is redundant. Example: project 5 is added then
            // deleted, and service S with EISGWWebProjectID 5 is added; S's add is included even
            // though nothing deletes S.
            addEISGWWebServiceCommandList.AddRange(
                _commands.OfType<AddEISGWWebServiceCommand>()
                    .Join(
                        addEISGWWebProjectCommandList,
                        addCmd => addCmd.EISGWWebService.EISGWWebProjectID,
                        delCmd => delCmd.EISGWWebProject.ID,
                        (addCmd, delCmd) => addCmd));

            addEISGWWebServiceCommandList = addEISGWWebServiceCommandList.Distinct().ToList();

            // Operation adds whose CreatedItem is the operation removed by a
            // DeleteEISGWWebOperationCommand.
            var addEISGWOperationCommandList =
                new List<AddEISGWOperationCommand>(
                    _commands.OfType<AddEISGWOperationCommand>()
                        .Join(
                            _commands.OfType<DeleteEISGWWebOperationCommand>(),
                            o => o.CreatedItem,
                            del => del.WebOperation,
                            (o, del) => o));

            // Second cascade level: operations whose EISWebServiceID matches a redundant service's
            // ID.
            addEISGWOperationCommandList.AddRange(
                _commands.OfType<AddEISGWOperationCommand>()
                    .Join(
                        addEISGWWebServiceCommandList,
                        addCmd => addCmd.CreatedItem.EISWebServiceID,
                        delCmd => delCmd.EISGWWebService.ID,
                        (addCmd, delCmd) => addCmd));

            addEISGWOperationCommandList = addEISGWOperationCommandList.Distinct().ToList();

            // On-ramp options are found only through the cascade from redundant operations; no
            // delete command for on-ramp options is joined here. Any duplicates are absorbed by
            // the result set.
            var addEISGWOnRampOptionsCommandList =
                new List<AddEISGWOnRampOptionsCommand>(
                    _commands.OfType<AddEISGWOnRampOptionsCommand>()
                        .Join(
                            addEISGWOperationCommandList,
                            addCmd => addCmd.CreatedItem.EISOperationID,
                            delCmd => delCmd.CreatedItem.ID,
                            (addCmd, delCmd) => addCmd));

            // Add EISGW InBound Navigation commands
            resultList.AddRange(addEISGWWebProjectCommandList);
            resultList.AddRange(addEISGWWebServiceCommandList);
            resultList.AddRange(addEISGWOperationCommandList);
            resultList.AddRange(addEISGWOnRampOptionsCommandList);

            // Union of item IDs deleted by any command, passed to every command below.
            var deletedIDList = GetDeletedItemsInCommands();

            // Every command is visited, including those already collected above; the set keeps
            // them single.
            foreach (var command in _commands)
            {
                // Awaited one command at a time in list order, so commands are never processed
                // concurrently. A true result means the command referred to a deleted item, and
                // the command is then included.
                var modifiedCommand = await command.RemoveDeletedItemsAsync(deletedIDList);
                if (modifiedCommand)
                {
                    resultList.Add(command);
                }
            }

            // Returned as the HashSet, so callers should not rely on the order of the commands.
            return resultList;
        }


        private IEnumerable<ItemID> GetDeletedItemsInCommands()
        {
            var deletedItemList = new HashSet<ItemID>();

            foreach (var command in _commands)
            {
                deletedItemList.AddRange(command.GetDeletedItems());
            }

            return deletedItemList;
        }
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Given an old database ID, find its new database ID, if one exists.
        /// </summary>
        /// <param name="repositoryItemType">Type of repository item.</param>
        /// <param name="oldDatabaseID">The old database ID</param>
        /// <param name="cancellation">cancellation token from API</param>
        /// <returns>The database ID of the item, updated for the current environment.</returns>
        public async Task<long?> TryGetUpdatedDatabaseIDAsync(RepositoryItemType repositoryItemType, long oldDatabaseID, CancellationToken cancellation = default)
        {
            // Loads the item dictionary for the given item type; the dictionary itself does the
            // old-to-new ID mapping.
            var itemDictionary = await _repositoryDataHandler.GetItemDictionaryAsync(repositoryItemType, CancellationToken.None);
            if (itemDictionary.TryGetUpdatedDatabaseID(oldDatabaseID, out var updatedDatabaseID))
            {
                return updatedDatabaseID;
            }

            // Null means no mapping exists for the old ID, which callers can tell apart from any
            // real database ID.
            return null;
        }


        /// <summary>
        /// Validates that the provided name can be used in the repository.
        /// </summary>
        /// <param name="repositoryItemType">The repository item type.</param>
        /// <param name="scopeIDList">The scope where the name should be validated.</param>
        /// <param name="ignoreItem">The item to ignore when validating the name.</param>
        /// <param name="name">The name to check.</param>
        /// <param name="cancellation">A cancellation token.</param>
        /// <returns>A result object that details whether the name is in use, invalid, or not usable.</returns>
        public async Task<ValidateNameResult> ValidateNameAsync(RepositoryItemType repositoryItemType, IEnumerable<ItemID> scopeIDList, RepositoryItem ignoreItem, string name, CancellationToken cancellation)
        {
            var result = new ValidateNameResult();
            // A null, empty or whitespace-only name such as "   " is rejected before any lookup,
            // with NameIsInUse left false.
            if (string.IsNullOrWhiteSpace(name))
            {
                result.NameIsInvalid = true;
                return result;
            }

            // Each case sets either NameIsInUse, or, for mobile apps, mobile components and
            // components, ErrorMessage with NameIsInvalid. An item type with no case returns the
            // default result, with neither flag set.
            switch (repositoryItemType)
            {
                case RepositoryItemType.Workflow_LifeCycle:
                    // Life cycles, like applications, web projects, messaging projects and the
                    // other cases without scopeIDList, are checked without a scope.
                    result.NameIsInUse = await WFLifeCycle.IsNameInUseAsync(this, ignoreItem, name, cancellation);
                    break;
                case RepositoryItemType.Workflow_Queue:
                    result.NameIsInUse = await WFQueue.IsNameInUseAsync(this, scopeIDList, ignoreItem, name, cancellation);
                    break;
                case RepositoryItemType.Workflow_Action:
                    result.NameIsInUse = await WFAction.IsNameInUseAsync(this, scopeIDList, ignoreItem, name, cancellation);
                    break;
                case RepositoryItemType.Workflow_Rule:
                    result.NameIsInUse = await WFRule.IsNameInUseAsync(this, scopeIDList, ignoreItem, name, cancellation);
                    break;
                case RepositoryItemType.Workflow_TaskList:
                    result.NameIsInUse = await WFTaskList.IsNameInUseAsync(this, scopeIDList, ignoreItem, name, cancellation);
                    break;
                case RepositoryItemType.Workflow_Timer:
                    result.NameIsInUse = await WFTimer.IsNameInUseAsync(this, scopeIDList, ignoreItem, name, cancellation);
                    break;
                case RepositoryItemType.WVApplication:
                    result.NameIsInUse = await WVApplication.IsNameInUseAsync(this, ignoreItem, name, cancellation);
                    break;
                case RepositoryItemType.WVClass:
                    result.NameIsInUse = await WVClass.IsNameInUseAsync(this, scopeIDList, ignoreItem, name, cancellation);
                    break;
                case RepositoryItemType.WVClassAggregate:
                    result.NameIsInUse = await WVClassAggregate.IsNameInUseAsync(this, scopeIDList, ignoreItem, name, cancellation);
                    break;
                case RepositoryItemType.WVMobileApp:
                    // NOTE: Mobile App names can be the same EXCEPT all punctuation and
                    // case differences are ignored.
                    var errors = await WVMobileApp.GetNameValidationErrorAsync(this, ignoreItem, name, cancellation);
                    // A null result means the name is acceptable; these three cases never set
                    // NameIsInUse, and report a problem only through NameIsInvalid and
                    // ErrorMessage.
                    if (errors != null)
                    {
                        result.ErrorMessage = errors.ErrorMessage;
                        result.NameIsInvalid = true;
                    }
                    break;
                case RepositoryItemType.WVMobileComponent:
                    // Uses the existing-item variant of the component check, scoped by scopeIDList
                    // and skipping ignoreItem.
                    var componentNameErrors = await WVMobileComponent.GetNameValidationErrorsForExistingItemAsync(this, scopeIDList, ignoreItem, name, cancellation);
                    if (componentNameErrors != null)
                    {
                        result.ErrorMessage = componentNameErrors.ErrorMessage;
                        result.NameIsInvalid = true;
                    }
                    break;
                case RepositoryItemType.WVComponent:
                    var nameErrors = await WVComponentBase.GetNameValidationErrorsAsync(this, scopeIDList, ignoreItem, name, cancellation);
                    if (nameErrors != null)
                    {
                        result.ErrorMessage = nameErrors.ErrorMessage;
                        result.NameIsInvalid = true;
                    }
                    break;

                case RepositoryItemType.WVMobileFloatingActionButton:
                    result.NameIsInUse = await WVMobileFloatingActionButton.IsNameInUseAsync(this, scopeIDList, ignoreItem, name, cancellation);
                    break;
                case RepositoryItemType.Workflow_Event:
                    result.NameIsInUse = await WFEvent.IsNameInUseAsync(this, scopeIDList, ignoreItem, name, cancellation);
                    break;
                case RepositoryItemType.EISGW_WebProject:
                    result.NameIsInUse = await EISGWWebProject.IsNameInUseAsync(this, ignoreItem, name, cancellation);
                    break;
                case RepositoryItemType.EISGW_WebService:
                    result.NameIsInUse = await EISGWWebService.IsNameInUseAsync(this, scopeIDList, ignoreItem, name, cancellation);
                    break;
                case RepositoryItemType.EISGW_Operation:
                    result.NameIsInUse = await EISGWOperation.IsNameInUseAsync(this, scopeIDList, ignoreItem, name, cancellation);
                    break;
                case RepositoryItemType.EIS_MessagingProject:
                    result.NameIsInUse = await EISMessagingProject.IsNameInUseAsync(this, ignoreItem, name, cancellation);
                    break;
                case RepositoryItemType.Misc_Notification:
                    // Only the first scope ID is used; an empty list gives the ItemID default. A
                    // null scopeIDList makes FirstOrDefault throw ArgumentNullException.
                    result.NameIsInUse = await Notification.IsNameInUseAsync(this, scopeIDList.FirstOrDefault(), ignoreItem, name, cancellation);
                    break;
                case RepositoryItemType.EIS_MessageItemType:
                    result.NameIsInUse = await EISMessageItemType.IsNameInUseAsync(this, ignoreItem, name, cancellation);
                    break;
                case RepositoryItemType.EIS_MessageItem_Transformation:
                    result.NameIsInUse = await EISMsgItemTransformation.IsNameInUseAsync(this, scopeIDList, ignoreItem, name, cancellation);
                    break;
                case RepositoryItemType.EIS_MessageItem_XPath:
                    result.NameIsInUse = await EISMessageItemTypeXPath.IsNameInUseAsync(this, scopeIDList.FirstOrDefault(), ignoreItem, name, cancellation);
                    break;
                case RepositoryItemType.EIS_OffRamp:
                    result.NameIsInUse = await EisOffRamp.IsNameInUseAsync(this, ignoreItem, name, cancellation);
                    break;
                case RepositoryItemType.SP_Timer:
                    result.NameIsInUse = await SPTimer.IsNameInUseAsync(this, scopeIDList.FirstOrDefault(), ignoreItem, name, cancellation);
                    break;
                case RepositoryItemType.Timer_Action:
                    // Timer actions take the ignored item's ID rather than the item, so a null
                    // ignoreItem passes a null ID through the conditional access.
                    result.NameIsInUse = await TimerAction.IsNameInUseAsync(this, scopeIDList.FirstOrDefault(), ignoreItem?.ID, name, cancellation);
                    break;
                case RepositoryItemType.EIS_SerializationType:
                    result.NameIsInUse = await EISSerializationType.IsNameInUseAsync(this, ignoreItem, name, cancellation);
                    break;
                case RepositoryItemType.EISGW_WebOperationOnRampOptions:
                    result.NameIsInUse = await EISGWOnRampOptions.IsNameInUseAsync(this, ignoreItem, name, cancellation);
                    break;
                case RepositoryItemType.ApiTask:
                    result.NameIsInUse = await WFApiTask.IsNameInUseAsync(this, ignoreItem, name, cancellation);
                    break;
            }

            // Both flags false signals the name is usable.
            return result;
        }
        #endregion Public Methods

        /// <inheritdoc cref="ConfigurationLog.Write(int, string, object[])"/>
        public void Log(string message, params object[] args)
        {
            // Passes a fixed skip count of 1 to ConfigurationLog.Write for calls made through this
            // overload.
            ConfigurationLog.Write(1, message, args);
        }

        /// <inheritdoc cref="ConfigurationLog.Write(int, string, object[])"/>
        public void Log(int skipStackFrames, string message, params object[] args)
        {
            // Adds one to the caller's count before forwarding, so a caller passing 0 gets the
            // same count of 1 as the overload above.
            ConfigurationLog.Write(++skipStackFrames, message, args);
        }
    }
}
