namespace Meldanix.Integrations.EISWorkflowMessaging
{
    /// <summary>
    /// Implementations return the input unchanged unless they need to handle it, so callers can
    /// always pass every payload through.
    /// </summary>
    public interface IAutoConverter
    {
        /// <summary>
        /// Convert the inputMessage based on information derived making the determination
        /// </summary>
        /// <param name="inputMessage"></param>
        /// <returns>Same message unless handling required in derived class implementation</returns>
        string ConvertMessagePayload(string inputMessage);
    }
}
