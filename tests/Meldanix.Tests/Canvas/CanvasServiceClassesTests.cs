using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Meldanix.Services;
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
            LoadableTypes()
                .Where(t => t.Namespace != null && t.Namespace.StartsWith("Meldanix.Canvas.", StringComparison.Ordinal)
                            && !t.IsAbstract && t.IsSubclassOf(typeof(ServiceClassSkeleton))
                            && t.GetCustomAttributes(typeof(ServiceClassAttribute), false).Length == 1
                            // Its type initializer reads the "Meldanix.Web.AppServerPop" section,
                            // which the test host does not declare.
                            && t.Name != "DocumentServiceClass")
                .OrderBy(t => t.FullName)
                .Select(t => new object[] { t.FullName });

        private static IEnumerable<Type> LoadableTypes()
        {
            // Under Mono a few types of the assembly name framework types Mono does not ship.
            try { return typeof(ServiceClassSkeleton).Assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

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
        }
    }
}
