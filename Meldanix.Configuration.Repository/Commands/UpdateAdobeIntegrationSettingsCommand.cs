namespace Meldanix.Configuration.Repository.Commands
{
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;

    /// <summary>
    /// Command to update Adobe Integration Settings
    /// </summary>
    public class UpdateAdobeIntegrationSettingsCommand : UpdateCommandBase<AdobeIntegrationSettings>
    {
        /// <summary>
        /// UpdateAdobeIntegrationSettingsCommand 
        /// </summary>
        /// <param name="webIntSettings"></param>
        public UpdateAdobeIntegrationSettingsCommand(AdobeIntegrationSettings webIntSettings)
            : base(RepositoryCommandType.UpdateAdobeIntegrationSettings, webIntSettings, serializeCreatedItemDataObjects: true)
        { }
    }
}
