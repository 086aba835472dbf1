/*
 * Declares an abstract source of system properties; GetSystemProperties returns a nullable value,
 * so callers must handle an empty result.
 */
using static Meldanix.Unity.Scripts.Runtime.ApplicationConfigurationAccess;

namespace Meldanix.Unity.Scripts.Engine
{
    internal abstract class SystemPropertiesService
    {
        public abstract Meldanix.Unity.Scripts.Runtime.ApplicationConfigurationAccess.SystemProperties? GetSystemProperties();
    }
}
