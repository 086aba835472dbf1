/*
 * Reaches the internal default configuration service by reflection and reads its SystemProperties
 * object. It then applies an update that carries only an empty list of configuration items.
 * Assert.Same checks reference identity, so the test fails if the update replaces the system
 * properties object, even with an equal copy.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

namespace Meldanix.Tests.Unity
{
    /// <summary>
    /// The Unity Script engine's application configuration, which each update changes only in
    /// the parts it carries.
    /// </summary>
    public class ApplicationConfigurationServiceTests
    {
        [Fact]
        public void AnUpdateOfConfigurationItemsKeepsTheSystemProperties()
        {
            Assembly core = typeof(Meldanix.Core.Session).Assembly;
            Type serviceType = core.GetType("Meldanix.Unity.Scripts.Runtime.Default.DefaultApplicationConfigurationService", true);
            // The true argument lets Activator use a non-public constructor.
            object service = Activator.CreateInstance(serviceType, true);
            object systemProperties = serviceType.GetProperty("SystemProperties").GetValue(service);
            Assert.NotNull(systemProperties);

            object update = Activator.CreateInstance(core.GetType("Meldanix.Unity.Scripts.Runtime.ApplicationConfigurationService+Update", true));
            Type itemType = core.GetType("Meldanix.Unity.ConfigurationItem", true);
            // The list type is built from the item type at run time, because ConfigurationItem is
            // reached only by name.
            update.GetType().GetProperty("ConfigurationItems").SetValue(update, Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType)));
            serviceType.GetMethod("UpdateConfiguration").Invoke(service, new[] { update });

            Assert.Same(systemProperties, serviceType.GetProperty("SystemProperties").GetValue(service));
        }
    }
}
