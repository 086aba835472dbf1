namespace Meldanix.Core.Workflow.Common
{
    /// <summary>
    /// Encodes and decodes the stored passwords of task configurations.
    /// </summary>
    public static class EncryptionUtility
    {
    }
}
