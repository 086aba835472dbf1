namespace Meldanix.Configuration.Repository.Commands
{
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;

    /// <summary>
    /// Command to produce or update an Share Base Profile.
    /// </summary>
    public class UpdateShareBaseProfileCommand : UpdateCommandBase<ShareBaseProfile>
    {
        /// <summary>
        /// Creates a new instance of the <see cref="UpdateShareBaseProfileCommand"/> command.
        /// </summary>
        /// <param name="sbProfile">The <see cref="ShareBaseProfile"/> to create or update.</param>
        public UpdateShareBaseProfileCommand(ShareBaseProfile sbProfile)
            : base(RepositoryCommandType.UpdateShareBaseProfile, sbProfile, serializeCreatedItemDataObjects: true)
        { }
    }
}
