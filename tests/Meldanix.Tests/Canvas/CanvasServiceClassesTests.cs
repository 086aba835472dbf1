using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Meldanix.Services;
using Meldanix.Workflow.Shared;
using Xunit;

namespace Meldanix.Tests.Canvas
{
    /// <summary>
    /// The Canvas service classes (parts 033 and 127) as Service.asmx reaches them: the service item
    /// cache scans the built assembly, registers each [ServiceClass] under its provider's name, and
    /// Handler.HandleRequest looks a request's "provider\class\method" up there.
    /// </summary>
    public class CanvasServiceClassesTests
    {
        public static IEnumerable<object[]> CanvasServiceClasses() =>
            typeof(ServiceClassSkeleton).Assembly.GetLoadableTypes()
                .Where(t => t.Namespace != null && t.Namespace.StartsWith("Meldanix.Canvas.", StringComparison.Ordinal)
                            && !t.IsAbstract && t.IsSubclassOf(typeof(ServiceClassSkeleton))
                            && t.GetCustomAttributes(typeof(ServiceClassAttribute), false).Length == 1
                            // Its type initializer reads a section of the site's configuration:
                            // the next test.
                            && t.Name != "DocumentServiceClass")
                .OrderBy(t => t.FullName)
                .Select(t => new object[] { t.FullName });

        [Theory]
        [MemberData(nameof(CanvasServiceClasses))]
        public void EachCanvasServiceClassIsFoundUnderItsProviderAndPath(string typeName)
        {
            Type type = typeof(ServiceClassSkeleton).Assembly.GetType(typeName);
            var attribute = (ServiceClassAttribute)type.GetCustomAttributes(typeof(ServiceClassAttribute), false)[0];
            string provider = ((ServiceProviderSkeleton)Activator.CreateInstance(attribute.Provider)).Name;

            MethodInfo getServiceClass = typeof(ServiceItemCache).GetMethod("GetServiceClass", BindingFlags.NonPublic | BindingFlags.Static);
            object found = getServiceClass.Invoke(null, new object[] { provider, attribute.ClassName + @"\Method" });

            Assert.NotNull(found);
            Assert.IsType(type, found);
            // The class's static serializers, which its first request builds.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
        }
    
        [Fact]
        public void TheDocumentServiceClassIsFoundUnderTheApplicationServerSitesConfiguration()
        {
            // The test's own configuration (its binding redirects) with the sections the
            // application server's Web.config declares.
            XDocument site = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "..", "..", "..", "..", "..", "Meldanix.Services", "site", "Web.config"));
            XDocument xml = XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            XElement sections = xml.Root.Element("configSections");
            if (sections == null)
                xml.Root.AddFirst(sections = new XElement("configSections"));
            sections.Add(site.Root.Element("configSections").Elements());
            string config = Path.Combine(Path.GetTempPath(), "appserver-" + Guid.NewGuid().ToString("N") + ".config");
            xml.Save(config);
            AppDomain domain = AppDomain.CreateDomain("appserver", null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                var lookup = (Lookup)domain.CreateInstanceAndUnwrap(typeof(Lookup).Assembly.FullName, typeof(Lookup).FullName);
                Assert.Equal("Meldanix.Canvas.Services.DocumentServiceClass", lookup.RegisterAndFind("Meldanix.Canvas.Services.DocumentServiceClass", "CANVAS", @"Core\Document\GetNoteTypes"));
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }

        /// <summary>Runs inside the application server's domain.</summary>
        public class Lookup : MarshalByRefObject
        {
            /// <summary>
            /// The scan's registration step for one class (the scan itself may be answered from
            /// the service cache file an earlier run left), then Handler's lookup.
            /// </summary>
            public string RegisterAndFind(string typeName, string provider, string name)
            {
                Type type = typeof(ServiceClassSkeleton).Assembly.GetType(typeName);
                var attribute = (ServiceClassAttribute)type.GetCustomAttributes(typeof(ServiceClassAttribute), false)[0];
                var providers = new Dictionary<Type, ServiceProviderSkeleton> { [attribute.Provider] = (ServiceProviderSkeleton)Activator.CreateInstance(attribute.Provider) };
                typeof(ServiceItemCache).GetMethod("processServiceClass", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { type, providers });
                return typeof(ServiceItemCache).GetMethod("GetServiceClass", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { provider, name })?.GetType().FullName;
            }
        }
    }
}
