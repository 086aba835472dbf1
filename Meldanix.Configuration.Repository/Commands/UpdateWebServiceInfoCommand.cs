namespace Meldanix.Configuration.Repository.Commands
{
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;

    /// <summary>
    /// Updates the webserviceinfo.
    /// </summary>
    public class UpdateWebServiceInfoCommand : UpdateCommandBase<WebServiceInfo>
    {
        /// <summary>
        /// Creates a new instance of the <see cref="UpdateWebServiceInfoCommand"/> command.
        /// </summary>
        /// <param name="webServiceInfo">The <see cref="WebServiceInfo"/> to update.</param>
        public UpdateWebServiceInfoCommand(WebServiceInfo webServiceInfo)
            : base(RepositoryCommandType.UpdateWebServiceInfo, webServiceInfo, true)
        { }
    }
}
