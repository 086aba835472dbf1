// Stand-in for Microsoft.Web.Administration (not served by any registry here).
using System;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    /// <summary>
    /// One configuration file.
    /// </summary>
    public sealed class Configuration
    {
        private readonly XDocument _document;

        internal Configuration(XDocument document)
        {
            _document = document;
        }

        /// <summary>
        /// The section at a path of element names below the root, such as
        /// "system.applicationHost/sites"; throws when the file has none.
        /// </summary>
        public ConfigurationSection GetSection(string sectionPath)
        {
            XElement element = _document.Root;
            foreach (string name in sectionPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                element = element?.Element(name);
            }

            if (element == null)
            {
                throw new ArgumentException("The configuration section '" + sectionPath + "' was not found.", nameof(sectionPath));
            }

            return new ConfigurationSection(element);
        }
    }
}
