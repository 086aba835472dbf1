namespace Meldanix.Unity.Automation
{
    /// <summary>
    /// Email integration/sending option.
    /// </summary>
    public enum EmailOption
    {
        /// <summary>
        /// Enable email integration/sending.
        /// </summary>
        EnableEmailSending,
        /// <summary>
        /// Disable email integration/sending.
        /// </summary>
        DisableEmailSending,
    }
}
