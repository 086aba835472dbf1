namespace Meldanix.Integrations.Fax
{
    /// <summary>
    /// The fax connector service's configuration: the fax server it connects to and the
    /// credentials it connects with.
    /// </summary>
    public class FaxConnectorServiceConfiguration
    {
        public string ServerName { get; set; }

        public string RightFaxUserName { get; set; }

        public string RightFaxPassword { get; set; }

        /// <summary>When set, the service's Windows account signs in and no password is sent.</summary>
        public bool UseNTAuthentication { get; set; }
    }
}
