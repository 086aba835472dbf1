using System.Collections.Concurrent;
using System.Collections.Generic;
using Meldanix.Integrations.Fax.Interfaces;

namespace Meldanix.Integrations.Fax
{
    /// <summary>
    /// The fax connector's rules (faxrules.xml) and the state of their run: the fax server's
    /// ExecuteRules runs each rule over the faxes of its permitted users, and hands the faxes a
    /// rule claims to the pending archive with the rule's archive settings.
    /// </summary>
    public class RulesEngine
    {
        public List<FaxRule> Rules { get; } = new List<FaxRule>();

        public RulesEngineStatus Status { get; } = new RulesEngineStatus();

        /// <summary>Set to stop the current run after the user being processed.</summary>
        public bool AbortProcessing { get; set; }

        /// <summary>
        /// The faxes waiting to be archived, each batch with the archive settings of the rule that
        /// claimed it.
        /// </summary>
        public ConcurrentQueue<KeyValuePair<object, List<IFax>>> PendingArchive { get; } = new ConcurrentQueue<KeyValuePair<object, List<IFax>>>();

        /// <summary>What the engine last did.</summary>
        public string Activity { get; set; }

        public void AddToPendingArchive(object archivalInfo, List<IFax> faxes)
        {
            PendingArchive.Enqueue(new KeyValuePair<object, List<IFax>>(archivalInfo, faxes));
        }
    }
}
