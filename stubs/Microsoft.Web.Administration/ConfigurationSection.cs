// Stand-in for Microsoft.Web.Administration (not served by any registry here).
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    /// <summary>
    /// A section of a configuration file.
    /// </summary>
    public class ConfigurationSection : ConfigurationElement
    {
        internal ConfigurationSection(XElement element)
            : base(element)
        {
        }
    }
}
