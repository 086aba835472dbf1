namespace Meldanix.Configuration.Repository.Commands
{
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;

    /// <summary>
    /// Command to update a SAP Content Server
    /// </summary>
    public class UpdateSAPContentServerCommand : UpdateCommandBase<SAPContentServer>
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="UpdateSAPContentServerCommand"/> command.
        /// </summary>
        /// <param name="server">The <see cref="SAPContentServer"/> to update.</param>
        public UpdateSAPContentServerCommand(SAPContentServer server)
            : base(RepositoryCommandType.UpdateSAPContentServer, server, true)
        {
        }
    }
}
