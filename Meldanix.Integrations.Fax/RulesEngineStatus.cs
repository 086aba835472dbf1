namespace Meldanix.Integrations.Fax
{
    /// <summary>
    /// Counters of the rules engine's runs.
    /// </summary>
    public class RulesEngineStatus
    {
        /// <summary>What the engine is doing now.</summary>
        public RulesEngineAction Action { get; set; }

        /// <summary>How many users the current poll processes.</summary>
        public int TotalUserCount { get; set; }

        /// <summary>How many users have been processed.</summary>
        public int CurrentUserCount { get; set; }

        /// <summary>How many unmarked faxes the rules have been run over.</summary>
        public int FaxesProcessed { get; set; }

        /// <summary>How many faxes were archived since the last poll started.</summary>
        public int SinceLastPollFaxesArchived { get; set; }
    }
}
