/*
 * Builds a command that marks a WorkView mobile app as published. It has no local execute step.
 * SerializeAsync fills the command data from the mobile app's data objects rather than from ID
 * properties. Matching, the dirty set and the deleted-item check all use the one mobile app.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    /// <summary>
    /// Sets the given <see cref="WVMobileApp" /> to <see cref="ApplicationStatusType.Published"/>.
    /// </summary>
    public class SetMobileAppAsPublishedCommand : CommandBase
    {
        #region Protected Fields
        /// <summary>
        /// The mobile app that will be published
        /// </summary>
        protected readonly WVMobileApp _mobileApp;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes an new instance of the <see cref="SetMobileAppAsPublishedCommand"/> class.
        /// </summary>
        /// <param name="mobileApp">The mobile application.</param>
        public SetMobileAppAsPublishedCommand(WVMobileApp mobileApp)
            : base(RepositoryItemType.WVMobileApp, RepositoryCommandType.SetMobileApplicationPublished, CommandScope.None)
        {
            // The field is protected, so derived commands reach the same app. Being readonly, the
            // reference cannot be reassigned after construction.
            _mobileApp = mobileApp;
        }
        #endregion

        #region CommandBase Overrides
        /// <inheritdoc />
        public override bool AllowMultiple
        {
            get { return false; }
        }

        /// <inheritdoc />
        public override bool IsEqualTo(ICommand command)
        {
            var c = command as SetMobileAppAsPublishedCommand;
            // Two commands match when they target the same app, compared with ==. A null argument
            // or another command type gives false.
            return c != null && c._mobileApp == _mobileApp;
        }

        /// <inheritdoc />
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_mobileApp, cancellation);
        }

        /// <inheritdoc />
        public override Task<bool> RemoveDeletedItemsAsync(IEnumerable<ItemID> removeIDList)
        {
            // Unlike the other commands here, this overrides the asynchronous deleted-item check.
            // It completes at once with whether the app's ID is in the list.
            return Task.FromResult(removeIDList.Contains(_mobileApp.ID));
        }

        /// <inheritdoc />
        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);

            // This is awaited so the app's data objects are in the command before it is returned.
            await command.AddDataObjectsAsync(_mobileApp);

            return command;
        }
        #endregion
    }
}
