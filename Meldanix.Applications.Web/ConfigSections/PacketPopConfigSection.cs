/*
 * Names the PacketPop section on top of the shared PopConfigSection attributes and adds a getter
 * that loads it by its type string.
 */
using System.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
    public class PacketPopConfigSection : PopConfigSection
    {
        public PacketPopConfigSection()
        {
            handler = "Meldanix.Applications.Web.ConfigSections.PacketPopConfigSection, Meldanix.Applications.Web";
            tabName = "PacketPop";
            parent = "Integrations";
            checkboxName = "protectedencryptPacketPop";
            type = "Meldanix.Web.PacketPop";
        }

        public static PacketPopConfigSection GetPacketPopSettings()
        {
            // Returns null when the section is missing.
            return ConfigurationManager.GetSection("Meldanix.Web.PacketPop") as PacketPopConfigSection;
        }
    }
}
