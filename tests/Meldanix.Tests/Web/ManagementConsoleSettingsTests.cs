/*
 * Tests the console's XmlEditor on two paths. In the first, ChangeValueAttribute rewrites a value
 * attribute in a Web.config that has been loaded into an XmlDocument. In the second, EditAppConfig
 * stores a preference, and ConfigurationManager then reads it back. The second test runs in a
 * separate AppDomain whose configuration file is a temporary copy of the console's App.config, so
 * its writes never touch the shipped file.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Xml;
using Meldanix.Applications.Web.ConfigSections;
using Meldanix.Web.ManagementConsole;
using Xunit;

namespace Meldanix.Tests.Web
{
    /// <summary>
    /// 089's XML editor: the settings it writes into an application's Web.config and the
    /// preferences it keeps in the console's own config file.
    /// </summary>
    public class ManagementConsoleSettingsTests
    {
        /// <summary>
        /// Climbs five folders up from the test binaries to the folder that holds the project
        /// folders, such as Meldanix.Services.
        /// </summary>
        private static readonly string Root = Path.GetFullPath(Path.Combine(
            AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", ".."));

        [Fact]
        public void ASettingHoldingAnAmpersandIsSavedAsItsText()
        {
            var doc = new XmlDocument();
            doc.Load(Path.Combine(Root, "Meldanix.Services", "site", "Web.config"));
            XmlNodeList nodes = doc.SelectSingleNode("configuration/appSettings").ChildNodes;

            // The document and node list are handed in directly, so the editor is built with null
            // arguments and no custom sections.
            new XmlEditor(null, null, new List<CustomConfigSection>()).ChangeValueAttribute(doc, nodes, "dmsDataSource", "R&D <East>");

            // An attribute's Value is its unescaped text, so a string escaped before assignment
            // would read back as R&amp;D &lt;East&gt;.
            Assert.Equal("R&D <East>", doc.SelectSingleNode("configuration/appSettings/add[@key='dmsDataSource']/@value").Value);
        }

        [Fact]
        public void APreferenceStoredByTheConsoleIsReadBackInTheSameRun()
        {
            // A new Guid in the name keeps concurrent runs apart; the domain reads and writes only
            // this copy.
            string configPath = Path.Combine(Path.GetTempPath(), "console-" + Guid.NewGuid().ToString("N") + ".config");
            File.Copy(Path.Combine(Root, "Meldanix.Web.ManagementConsole", "App.config"), configPath);
            // Only ConfigurationFile changes, so the new domain loads assemblies as the test
            // domain does but reads its settings from the copy.
            AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
            setup.ConfigurationFile = configPath;
            AppDomain domain = AppDomain.CreateDomain("console", null, setup);
            try
            {
                // ConsoleDomain derives from MarshalByRefObject, so this returns a proxy and
                // StoreTwice runs inside the new domain.
                var console = (ConsoleDomain)domain.CreateInstanceAndUnwrap(typeof(ConsoleDomain).Assembly.FullName, typeof(ConsoleDomain).FullName);
                Assert.Equal("/srv/R&D exports", console.StoreTwice("ExportDirectoryPath", "/srv/exports", "/srv/R&D exports"));
            }
            finally
            {
                // The domain that uses the copy ends before the copy is deleted.
                AppDomain.Unload(domain);
                File.Delete(configPath);
            }
        }

        /// <summary>
        /// The editor in a domain whose config file is a copy of the console's.
        /// </summary>
        public class ConsoleDomain : MarshalByRefObject
        {
            /// <summary>
            /// Returns what AppSettings shows after two writes to one key. ConfigurationManager
            /// caches sections, so this returns the second value only if the write is visible in
            /// the same run.
            /// </summary>
            public string StoreTwice(string key, string first, string second)
            {
                var editor = new XmlEditor(null, null, new List<CustomConfigSection>());
                editor.EditAppConfig(key, first);
                editor.EditAppConfig(key, second);
                return ConfigurationManager.AppSettings[key];
            }
        }
    }
}
