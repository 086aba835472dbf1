/*
 * Section handler that returns the raw XML of its section, outer element included, as a string.
 */
using System.Xml;
using System.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
    class NavigationPanelConfigSection: System.Configuration.IConfigurationSectionHandler
    {
        public virtual object Create(object parent, object configContext, XmlNode section)
        {
            return section.OuterXml;
        }
    }
}
