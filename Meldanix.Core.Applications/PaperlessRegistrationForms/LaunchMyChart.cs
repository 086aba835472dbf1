namespace Meldanix.Core.Applications.PaperlessRegistrationForms
{
    /// <summary>
    /// This enum represents the users choice regarding whether their PaperlessRegistrationForms survey should re-launch MyChart upon completion.
    /// </summary>
    public enum LaunchMyChart
    {
        /// <summary>
        /// Survey will NOT re-launch MyChart upon completion.
        /// </summary>
        No,
        /// <summary>
        /// Survey WILL re-launch MyChart upon completion.
        /// </summary>
        Yes
    }
}
