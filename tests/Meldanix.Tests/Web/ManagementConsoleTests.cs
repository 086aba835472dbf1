/*
 * Tests the console against files shipped beside it. IISUtilities.GetVirtualDirs lists the
 * applications in applicationHost.config, XmlEditor reads and adds keys in a Web.config, and
 * ApplicationConfiguration with AssemblyProxy recognises an application server site. The listing
 * test points two environment variables at the console folder, then runs in a fresh AppDomain. The
 * two editing tests work on copies of the services site's Web.config in unique temporary folders,
 * which are deleted afterwards.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Meldanix.Web.ManagementConsole;
using Xunit;

namespace Meldanix.Tests.Web
{
    /// <summary>
    /// 089's web management console: the applications its window lists come from IIS's
    /// applicationHost.config (the one shipped beside the program), and its XML editor writes a
    /// setting into an application's Web.config.
    /// </summary>
    public class ManagementConsoleTests
    {
        /// <summary>
        /// Five folders up from the test binaries, where the project folders sit.
        /// </summary>
        private static readonly string Root = Path.GetFullPath(Path.Combine(
            AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", ".."));

        /// <summary>
        /// Holds applicationHost.config and the registry folder that the first test points at.
        /// </summary>
        private static readonly string ConsoleFolder = Path.Combine(Root, "Meldanix.Web.ManagementConsole");

        [Fact]
        public void TheApplicationsListedFromTheShippedApplicationHostAreTheTwoSites()
        {
            // As the console's start sets them: IIS's configuration file, and the Mono registry
            // holding IIS's version, which a domain reads once.
            string oldConfig = Environment.GetEnvironmentVariable("IIS_APPLICATIONHOST_CONFIG");
            // The previous values are kept so the finally block can restore them; restoring a null
            // removes the variable again.
            string oldRegistry = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
            Environment.SetEnvironmentVariable("IIS_APPLICATIONHOST_CONFIG", Path.Combine(ConsoleFolder, "applicationHost.config"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(ConsoleFolder, "registry"));
            // The domain is created after the variables change, so its first registry read sees
            // the console's registry folder.
            AppDomain domain = AppDomain.CreateDomain("console", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // Returns a proxy; VirtualDirectories runs inside the new domain.
                var console = (ConsoleDomain)domain.CreateInstanceAndUnwrap(typeof(ConsoleDomain).Assembly.FullName, typeof(ConsoleDomain).FullName);
                // Assert.Equal compares the arrays element by element, so AppServer must be listed
                // before ArchiveLink, each as name, space, full local path.
                Assert.Equal(
                    new[]
                    {
                        "AppServer " + Path.Combine(Root, "Meldanix.Services", "site"),
                        "ArchiveLink " + Path.Combine(Root, "ArchiveLink", "site"),
                    },
                    console.VirtualDirectories());
            }
            finally
            {
                // The domain ends first, then the variables return to what they were before the
                // test.
                AppDomain.Unload(domain);
                Environment.SetEnvironmentVariable("IIS_APPLICATIONHOST_CONFIG", oldConfig);
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", oldRegistry);
            }
        }

        [Fact]
        public void AKeyAddedThroughTheEditorIsWrittenToTheApplicationsWebConfigAndReadBack()
        {
            // A unique temporary folder acts as the site, so the shipped Web.config is never
            // written.
            string sitePath = Path.Combine(Path.GetTempPath(), "console-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sitePath);
            try
            {
                File.Copy(Path.Combine(Root, "Meldanix.Services", "site", "Web.config"), Path.Combine(sitePath, "Web.config"));
                var configuration = new ApplicationConfiguration("AppServer", sitePath);
                // No AssemblyProxy is passed here, and the site folder has no bin.
                var editor = new XmlEditor(configuration.WebConfigPath, null, configuration.CustomSections);
                // This baseline is checked again after the add, to show that adding a key leaves
                // existing settings as they were.
                Assert.Equal("false", editor.GetWebConfigValue("AllowSharingAppPool", null));

                editor.AddKeyToWebConfig("RequestQueueLimit", "int");

                // A second editor reads the file again, so "0" comes from the written Web.config;
                // it is the value an added key of type "int" gets.
                Assert.Equal("0", new XmlEditor(configuration.WebConfigPath, null, configuration.CustomSections).GetWebConfigValue("RequestQueueLimit", null));
                Assert.Equal("false", editor.GetWebConfigValue("AllowSharingAppPool", null));
            }
            finally
            {
                Directory.Delete(sitePath, true);
            }
        }

        [Fact]
        public void TheApplicationServerSiteIsKnownByTheSchemaItsMeldanixCoreEmbedsWhichNamesTheSettingsOfItsWebConfig()
        {
            string sitePath = Path.Combine(Path.GetTempPath(), "console-" + Guid.NewGuid().ToString("N"));
            // The bin folder receives the assembly that defines AdminConsole, copied under the
            // name Meldanix.Core.dll.
            Directory.CreateDirectory(Path.Combine(sitePath, "bin"));
            try
            {
                File.Copy(Path.Combine(Root, "Meldanix.Services", "site", "Web.config"), Path.Combine(sitePath, "Web.config"));
                File.Copy(typeof(AdminConsole).Assembly.Location, Path.Combine(sitePath, "bin", "Meldanix.Core.dll"));

                // ConfigType and IsValid come from the copied Web.config and bin folder.
                var configuration = new ApplicationConfiguration("AppServer", sitePath);
                Assert.Equal(ConfigurationType.ApplicationServer, configuration.ConfigType);
                Assert.True(configuration.IsValid);

                // The using block disposes the proxy once the schema reads are done.
                using (var assembly = new AssemblyProxy(configuration.AssemblyPath))
                {
                    Assert.True(assembly.IsAppServerOrWebServer);
                    var editor = new XmlEditor(configuration.WebConfigPath, assembly, configuration.CustomSections);
                    // The tabs come from the XSD in the copied assembly, in this order.
                    Assert.Equal(new[] { "Application Server", "Integrations" }, editor.GetTabsFromXSD());
                    string[] keys = editor.GetKeysFromCategory("Application Server");
                    Assert.NotEmpty(keys);
                    // Each key of the "Application Server" category must hold a non-empty value in
                    // the copied Web.config.
                    Assert.All(keys, key => Assert.NotEmpty(editor.GetWebConfigValue(key, null)));
                }
            }
            finally
            {
                // Recursive delete also removes bin and the copied dll.
                Directory.Delete(sitePath, true);
            }
        }

        /// <summary>
        /// The console's IISUtilities in a domain of its own, whose registry is the one its start
        /// names.
        /// </summary>
        public class ConsoleDomain : MarshalByRefObject
        {
            /// <summary>
            /// Finds IISUtilities by name in the console assembly and invokes its static
            /// GetVirtualDirs with no arguments. Each ApplicationConfiguration is formatted as
            /// Name, a space, then LocalPath.
            /// </summary>
            public string[] VirtualDirectories()
            {
                var directories = (IEnumerable)typeof(AdminConsole).Assembly
                    .GetType("Meldanix.Web.ManagementConsole.IISUtilities")
                    .GetMethod("GetVirtualDirs")
                    .Invoke(null, null);
                return directories.Cast<ApplicationConfiguration>().Select(c => c.Name + " " + c.LocalPath).ToArray();
            }
        }
    }
}
