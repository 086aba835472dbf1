namespace Meldanix.Configuration.Repository.Commands
{
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;

    /// <summary>
    /// Command to produce or update a ContentComposer Profile.
    /// </summary>
    public class UpdateContentComposerProfileCommand : UpdateCommandBase<ContentComposerProfile>
    {
        /// <summary>
        /// Creates a new instance of the <see cref="UpdateContentComposerProfileCommand"/> command.
        /// </summary>
        /// <param name="ccProfile">The <see cref="ContentComposerProfile"/> to create or update.</param>
        public UpdateContentComposerProfileCommand(ContentComposerProfile ccProfile)
            : base(RepositoryCommandType.UpdateContentComposerProfile, ccProfile, serializeCreatedItemDataObjects: true)
        { }
    }
}
