namespace Meldanix.Applications.Web
{
    /// <summary>
    /// A struct to hold the specific information about the our client's computer
    /// </summary>
    public struct ClientMachineInfo
    {
        /// <summary>
        /// The name of the client's computer
        /// </summary>
        public string clientComputerName;

        /// <summary>
        /// The name of the client's computer's mac address
        /// </summary>
        public string clientMACAddress;

        /// <summary>
        /// The id of the terminal session
        /// </summary>
        public string terminalSessionID;

        /// <summary>
        /// The id formed from a combination of computer name and mac address
        /// </summary>
        public string machineID;
    }
}
