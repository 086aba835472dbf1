/*
 * Five workstation platform values; Unknown is zero, the value of an unset field.
 */
namespace Meldanix.Common.Core
{
    public enum WorkstationPlatformType
    {
        Unknown,
        Native,
        ApplicationServer,
        WindowsClient,
        WindowsTerminalClient,
    }
}
