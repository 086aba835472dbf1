namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// The console's own server manager: its Application, ApplicationPool and VirtualDirectory
    /// wrappers reach IIS through the late-bound Microsoft.Web.Administration server manager it
    /// holds.
    /// </summary>
    public sealed class ServerManager
    {
        private readonly LateBinding.ServerManager _microsoftServerManager;

        /// <summary>
        /// Manages the local installation of IIS.
        /// </summary>
        public ServerManager()
        {
            _microsoftServerManager = new LateBinding.ServerManager();
        }

        internal LateBinding.ServerManager MicrosoftServerManager
        {
            get { return _microsoftServerManager; }
        }
    }
}
