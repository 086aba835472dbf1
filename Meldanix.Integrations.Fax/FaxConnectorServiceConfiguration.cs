using System.IO;
using System.Xml.Serialization;

namespace Meldanix.Integrations.Fax
{
    /// <summary>
    /// The fax connector service's configuration: the fax server it connects to and the
    /// credentials it connects with, the DMS it archives to, and whether it processes on start.
    /// Kept as XML (config.xml beside the service).
    /// </summary>
    public class FaxConnectorServiceConfiguration
    {
        public FaxConnectorServiceConfiguration()
        {
        }

        /// <summary>
        /// Reads a configuration saved by <see cref="SaveToXML"/>; no XML (no saved configuration)
        /// gives a new, empty one.
        /// </summary>
        public FaxConnectorServiceConfiguration(string configXML)
        {
            if (string.IsNullOrEmpty(configXML))
            {
                IsNew = true;
                return;
            }

            FaxConnectorServiceConfiguration saved;
            using (StringReader reader = new StringReader(configXML))
            {
                saved = (FaxConnectorServiceConfiguration)new XmlSerializer(typeof(FaxConnectorServiceConfiguration)).Deserialize(reader);
            }
            ServerName = saved.ServerName;
            RightFaxUserName = saved.RightFaxUserName;
            RightFaxPassword = saved.RightFaxPassword;
            UseNTAuthentication = saved.UseNTAuthentication;
            ProcessOnStart = saved.ProcessOnStart;
            OnBaseURL = saved.OnBaseURL;
            OnBaseUserName = saved.OnBaseUserName;
            OnBasePassword = saved.OnBasePassword;
            OnBaseDataSource = saved.OnBaseDataSource;
        }

        public string ServerName { get; set; }

        public string RightFaxUserName { get; set; }

        public string RightFaxPassword { get; set; }

        /// <summary>When set, the service's Windows account signs in and no password is sent.</summary>
        public bool UseNTAuthentication { get; set; }

        /// <summary>Whether the service starts processing when it starts (else it pauses).</summary>
        public bool ProcessOnStart { get; set; }

        /// <summary>The URL of the DMS application server the faxes are archived to.</summary>
        public string OnBaseURL { get; set; }

        public string OnBaseUserName { get; set; }

        public string OnBasePassword { get; set; }

        public string OnBaseDataSource { get; set; }

        /// <summary>True when no configuration has been saved yet.</summary>
        [XmlIgnore]
        public bool IsNew { get; set; }

        public string SaveToXML()
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(typeof(FaxConnectorServiceConfiguration)).Serialize(writer, this);
                return writer.ToString();
            }
        }
    }
}
