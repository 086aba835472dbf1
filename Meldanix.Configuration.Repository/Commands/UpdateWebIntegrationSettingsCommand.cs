namespace Meldanix.Configuration.Repository.Commands
{
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;

    /// <summary>
    /// Command to update Web Integration Settings
    /// </summary>
    public class UpdateWebIntegrationSettingsCommand : UpdateCommandBase<WebIntegrationSettings>
    {
        /// <summary>
        /// UpdateWebIntegrationSettingsCommand
        /// </summary>
        /// <param name="webIntSettings"></param>
        public UpdateWebIntegrationSettingsCommand(WebIntegrationSettings webIntSettings)
            : base(RepositoryCommandType.UpdateWebIntegrationSettings, webIntSettings, serializeCreatedItemDataObjects: true)
        { }
    }
}
