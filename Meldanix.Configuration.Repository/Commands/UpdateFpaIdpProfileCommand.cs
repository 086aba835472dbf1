namespace Meldanix.Configuration.Repository.Commands
{
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;

    /// <summary>
    /// Command to produce or update an FPA Idp Profile.
    /// </summary>
    public class UpdateFpaIdpProfileCommand : UpdateCommandBase<FpaIdpProfile>
    {
        /// <summary>
        /// UpdateFpaIdpProfileCommand
        /// </summary>
        /// <param name="fpaIdpProfile"></param>
        public UpdateFpaIdpProfileCommand(FpaIdpProfile fpaIdpProfile)
            : base(RepositoryCommandType.UpdateFpaIdpProfile, fpaIdpProfile, serializeCreatedItemDataObjects: true)
        { }
    }
}
