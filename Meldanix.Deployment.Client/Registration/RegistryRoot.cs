/*
 * Two registry hive choices; HKLM is the zero default value.
 */
namespace Meldanix.Deployment.Client.Registration
{
    public enum RegistryRoot
    {
        HKLM,
        HKCU
    }
}
