namespace Meldanix.Common.Core.ProcessMonitor
{
    /// <summary>
    /// The process a heartbeat reports on: what kind of server it is (Role), the data source it
    /// serves, the name it shows, and the process data sent with each heartbeat.
    /// </summary>
    public abstract class ServerRole
    {
        protected ServerRole()
        {
            Data = new ProcessData();
        }

        /// <summary>
        /// The kind of server, the same for every process of that kind.
        /// </summary>
        public abstract string Role { get; }

        public string DataSourceName { get; set; }

        public string FriendlyName { get; set; }

        /// <summary>
        /// The process data of the last heartbeat.
        /// </summary>
        public ProcessData Data { get; }
    }
}
