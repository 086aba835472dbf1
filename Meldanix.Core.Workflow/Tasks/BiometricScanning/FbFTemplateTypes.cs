namespace Meldanix.Core.Workflow.Tasks.BiometricScanning
{
    /// <summary>
    /// The fingerprint template format the biometric scanner is asked for: the display action picks
    /// ISO for scanner type 4 and ANSI for every other. No caller or data gives the numbers the
    /// client reads, so they follow declaration order.
    /// </summary>
    public enum FbFTemplateTypes
    {
        ANSI = 0,
        ISO = 1,
    }
}
