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
    /// Represents a command to set the position of a WV page on the layout of the mobile mobile app manager
    /// </summary>
    /// <seealso cref="CommandBase" />
    public class SetPagePositionOnLayoutCommand : CommandBase
    {
        #region Private Fields
        private WVMobileApp _mobileApp;
        private WVMobileAppPage _page;
        private long _xPos;
        private long _yPos;
        private long _width;
        private long _height;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="SetPagePositionOnLayoutCommand" /> class.
        /// </summary>
        /// <param name="repository">The repository under which we will attempt to execute.</param>
        /// <param name="app">the application that we are updating the layout for</param>
        /// <param name="page">the page that we need to update the layout for</param>
        /// <param name="xPos">The value of the left position</param>
        /// <param name="yPos">The value of the bottom position</param>
        /// <param name="width">The width of the page</param>
        /// <param name="height">The height of the page</param>
        public SetPagePositionOnLayoutCommand(Repository repository, WVMobileApp app,
            WVMobileAppPage page, long xPos, long yPos, long width, long height)
        : base(RepositoryItemType.WVMobileApp,RepositoryCommandType.SetMobileAppPagePositionOnLayout, CommandScope.None)
        {
            _mobileApp = app;
            _page = page;
            _xPos = xPos;
            _yPos = yPos;
            _width = width;
            _height = height;
        }
        #endregion

        #region CommandBase Overrides
        /// <inheritdoc />
        public override bool AllowMultiple
        {
            // Only one pending layout per app and page pair is kept, so repeated moves and resizes
            // replace each other.
            get { return false; }
        }

        /// <inheritdoc />
        public override bool IsEqualTo(ICommand command)
        {
            // Equality ignores position and size, so the newest geometry for a page wins.
            var c = command as SetPagePositionOnLayoutCommand;
            return c != null &&
                   c._mobileApp == _mobileApp &&
                   c._page == _page;
        }

        /// <inheritdoc />
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // Both items are marked dirty directly, without walking up to their parents.
            return Task.FromResult<IEnumerable<RepositoryItem>>(new RepositoryItem[] { _mobileApp, _page });
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // The command is dropped if either the app or the page is deleted.
            return removeIDList.Contains(_mobileApp.ID) ||
                removeIDList.Contains(_page.ID);
        }

        /// <inheritdoc />
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty("AppID", _mobileApp.ID.GetItemIDAsPropertyValue());
            command.SetProperty("PageID", _page.ID.GetItemIDAsPropertyValue());
            // All four values are sent as given; zero or negative width and height are not
            // rejected here.
            command.SetProperty("XPos", _xPos);
            command.SetProperty("YPos", _yPos);
            command.SetProperty("Width", _width);
            command.SetProperty("Height", _height);
            return Task.FromResult(command);
        }
        #endregion
    }
}
