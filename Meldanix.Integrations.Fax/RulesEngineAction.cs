namespace Meldanix.Integrations.Fax
{
    /// <summary>
    /// What the rules engine is doing.
    /// </summary>
    public enum RulesEngineAction
    {
        Idle,
        /// <summary>Running the rules over the fax server's faxes.</summary>
        Polling,
        /// <summary>Archiving the faxes the rules claimed.</summary>
        Archiving
    }
}
