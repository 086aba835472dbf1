using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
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
    /// Represents a command to set the position of a WV class on the layout of the application manager
    /// </summary>
    /// <seealso cref="CommandBase" />
    public class SetClassPositionOnLayoutCommand : CommandBase
    {
        #region Private Fields
        private WVApplication _application;
        private WVClass _class;
        private long _xPos;
        private long _yPos;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="SetClassPositionOnLayoutCommand" /> class.
        /// </summary>
        /// <param name="repository">The repository under which we will attempt to execute.</param>
        /// <param name="app">the application that we are updating the layout for</param>
        /// <param name="cls">the class that we need to update the layout for</param>
        /// <param name="xPos">The value of the left position</param>
        /// <param name="yPos">The value of the bottom position</param>
        public SetClassPositionOnLayoutCommand(Repository repository, WVApplication app,
            WVClass cls, long xPos, long yPos)
        : base(RepositoryCommandType.SetClassPositionOnLayout, CommandScope.None)
        {
            _application = app;
            _class = cls;
            _xPos = xPos;
            _yPos = yPos;
        }
        #endregion

        #region CommandBase Overrides
        /// <inheritdoc />
        public override bool AllowMultiple
        {
            // Only one pending position per application and class pair is kept, so repeated drags
            // collapse into a single command.
            get { return false; }
        }

        /// <inheritdoc />
        public override bool IsEqualTo(ICommand command)
        {
            // Equality ignores the coordinates, so a newer position for the same pair counts as a
            // duplicate of the older one.
            var c = command as SetClassPositionOnLayoutCommand;
            return c != null && 
                   c._application == _application && 
                   c._class == _class;
        }

        /// <inheritdoc />
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // Both items are marked dirty directly, without walking up to their parents.
            return Task.FromResult<IEnumerable<RepositoryItem>>(new RepositoryItem[] { _application, _class });
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // The command is dropped if either the application or the class is deleted, because
            // the layout entry needs both.
            return removeIDList.Contains(_application.ID) ||
                removeIDList.Contains(_class.ID);
        }

        /// <inheritdoc />
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty("AppID", _application.ID.GetItemIDAsPropertyValue());
            command.SetProperty("ClassID", _class.ID.GetItemIDAsPropertyValue());
            // The coordinates are sent unchecked, so negative or very large values pass straight
            // through to the server.
            command.SetProperty("XPos", _xPos);
            command.SetProperty("YPos", _yPos);
            return Task.FromResult(command);
        }
        #endregion
    }
}
