using System;
using System.Configuration;
using System.Xml;

namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// Defines configuration options for the web browser.
    /// </summary>
    public class WebBrowserConfiguration : ConfigurationSection
    {
        /// <summary>
        /// The current web browser configuration.
        /// </summary>
        /// <remarks>
        /// If no web browser configuration has been set, then a default will be returned.
        /// </remarks>
        public static WebBrowserConfiguration Settings =>
            (WebBrowserConfiguration)ConfigurationManager.GetSection("Meldanix.WebBrowser.Common") ?? new WebBrowserConfiguration();

        /// <summary>
        /// Determines whether remote debugging is enabled.
        /// </summary>
        public bool RemoteDebuggingEnabled { get; private set; }

        /// <summary>
        /// The port to use for remote debugging.
        /// </summary>
        public int RemoteDebuggingPort { get; private set; }

        /// <summary>
        /// Reads configurations from a configuration file.
        /// </summary>
        protected override void DeserializeElement(XmlReader reader, bool serializeCollectionKey)
        {
            // Only RemoteDebugging elements are read, wherever they appear in the section. A later
            // element overrides an earlier one attribute by attribute.
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (string.Equals(reader.Name, "RemoteDebugging", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // An attribute that is absent or does not parse keeps the earlier
                            // value, so a missing section leaves false and 0.
                            if (bool.TryParse(reader.GetAttribute("enabled"), out var remoteDebuggingEnabled))
                            {
                                RemoteDebuggingEnabled = remoteDebuggingEnabled;
                            }

                            // Any integer that parses is taken as the port, as written.
                            if (int.TryParse(reader.GetAttribute("port"), out var remoteDebuggingPort))
                            {
                                RemoteDebuggingPort = remoteDebuggingPort;
                            }
                        }
                        break;
                    case XmlNodeType.EndElement:
                        break;
                }
            }
        }
    }
}
