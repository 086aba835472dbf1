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
    /// Represents a command to set the upload document types for a Work View class
    /// see <see cref="Meldanix.Configuration.Repository.Items.WVClass.UploadDocumentTypes" /> for details.
    /// </summary>
    /// <seealso cref="Meldanix.Configuration.Repository.Commands.CommandBase" />
    /// <seealso cref="ICommandInternal" />
    public class SetClassUploadDocumentTypesCommand : CommandBase, ICommandInternal
    {
        #region Private Fields
        private WVClass _class;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SetClassUploadDocumentTypesCommand" /> class.
        /// </summary>
        /// <param name="cls">The class whose upload document types are being set.</param>
        public SetClassUploadDocumentTypesCommand(WVClass cls)
            : base(RepositoryCommandType.SetWorkViewClassUploadDocTypes, CommandScope.None)
        {
            _class = cls;
        }
        #endregion

        #region CommandBase Overrides
        /// <inheritdoc />
        public override bool AllowMultiple
        {
            // One pending command per class is enough, because the type list is read only when
            // serializing.
            get { return false; }
        }

        /// <inheritdoc />
        public override bool IsEqualTo(ICommand command)
        {
            var c = command as SetClassUploadDocumentTypesCommand;
            // Later changes to the same class match this command, so only one upload-types command
            // per class is kept pending.
            return c != null && c._class == _class;
        }

        /// <inheritdoc />
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_class, cancellation);
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if (removeIDList.Contains(_class.ID))
            {
                return true;
            }

            return false;
        }
        #endregion

        #region ICommandInternal Implementation
        /// <summary>
        /// The document types are already set on the class before this runs, so execution has
        /// nothing left to do.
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
            command.SetProperty("ClassID",
                Utility.GetItemIDAsPropertyValue(_class.ID));
            // The list is read from the class at serialization time, so it holds the latest
            // selection; if no types are selected, an empty array is sent.
            command.SetProperty("IDList",
                _class.UploadDocumentTypes.Select(o => o.ID.GetItemIDAsInt64PropertyValue()).ToArray());
            return Task.FromResult(command);
        }
        #endregion
    }
}
