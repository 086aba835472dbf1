using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.WorkView;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    /// <summary>
    /// Represents a command to set the IsActive flag for a Unity script event.
    /// </summary>
    /// <remarks>
    /// The IsActive flag and the Script and ScriptType properties are the three properties
    /// that make up a Unity script event.
    /// </remarks>
    /// <seealso cref="Meldanix.Configuration.Repository.Commands.CommandBase" />
    /// <seealso cref="ICommandInternal" />
    public class SetUnityScriptEventActiveStatusCommand : CommandBase, ICommandInternal
    {
        #region Private Fields
        private RepositoryItem _eventSource;
        private UnityScriptType _scriptType;
        private bool _setActive;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SetUnityScriptEventActiveStatusCommand" /> class.
        /// </summary>
        /// <param name="eventSource">The object that contains the unity script events.</param>
        /// <param name="scriptType">The type of event whose active status is being changed</param>
        /// <param name="setActive">if set to <c>true</c>, sets the event to the active state.</param>
        public SetUnityScriptEventActiveStatusCommand(RepositoryItem eventSource,
            UnityScriptType scriptType, bool setActive)
            : base(eventSource.RepositoryItemType,
                RepositoryCommandType.SetWorkViewUnityScriptEventActiveStatus, CommandScope.None)
        {
            _eventSource = eventSource;
            _scriptType = scriptType;
            _setActive = setActive;
        }
        #endregion

        #region CommandBase Overrides
        /// <inheritdoc />
        public override bool AllowMultiple
        {
            // Only one pending status per event source and script type is kept, so toggling twice
            // leaves just the last requested state.
            get { return false; }
        }

        /// <inheritdoc />
        public override bool IsEqualTo(ICommand command)
        {
            var c = command as SetUnityScriptEventActiveStatusCommand;
            // The active flag is left out of equality, so activating and then deactivating the
            // same event counts as one command.
            return c != null && c._eventSource == _eventSource && c._scriptType == _scriptType;
        }

        /// <inheritdoc />
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // Any repository item can act as the event source, so the parents marked dirty depend
            // on that item's own type.
            return ReturnItemAndParentsAsync(_eventSource, cancellation);
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if (removeIDList.Contains(_eventSource.ID))
            {
                return true;
            }

            return false;
        }
        #endregion

        #region ICommandInternal Implementation
        /// <summary>
        /// Nothing changes locally, so the active state takes effect only through the serialized
        /// data.
        /// </summary>
        Task ICommandInternal.ExecuteAsync(Repository connector,
            ExecuteCommandContext context, CancellationToken cancellation)
        {
            // all the work is done during serialization, so we don't do anything else here
            return Task.CompletedTask;
        }
        #endregion

        #region CommandBase Overrides
        /// <inheritdoc />
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty("ID",
                Utility.GetItemIDAsPropertyValue(_eventSource.ID));
            // The script type is sent as its underlying number, so renumbering the enum members
            // would change what the server receives.
            command.SetProperty("ScriptType", (long)_scriptType);
            command.SetProperty("SetActive", _setActive);
            return Task.FromResult(command);
        }
        #endregion
    }
}
