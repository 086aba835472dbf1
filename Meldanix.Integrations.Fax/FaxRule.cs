using System;
using System.Collections.Generic;
using Meldanix.Integrations.Fax.Interfaces;

namespace Meldanix.Integrations.Fax
{
    /// <summary>
    /// One rule of faxrules.xml: the users and groups it applies to, the fax property values a fax
    /// must have for the rule to claim it, and the archive settings its faxes are archived with.
    /// </summary>
    public class FaxRule
    {
        public string Name { get; set; }

        public FaxPermissions Permissions { get; } = new FaxPermissions();

        /// <summary>Fax property name to the value it must have (compared without regard to case).</summary>
        public Dictionary<string, string> Conditions { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The archive settings handed to the pending archive with the rule's faxes.</summary>
        public object ArchivalInfo { get; set; }

        /// <summary>
        /// The faxes of the list that meet every condition (all of them when the rule has none),
        /// the same instances as given. Stops early when the engine's run is aborted.
        /// </summary>
        public List<IFax> Execute(RulesEngine engine, List<IFax> faxes)
        {
            var claimed = new List<IFax>();
            foreach (IFax fax in faxes)
            {
                if (engine.AbortProcessing)
                {
                    break;
                }

                bool matches = true;
                foreach (KeyValuePair<string, string> condition in Conditions)
                {
                    if (!string.Equals(fax.GetPropertyValue(condition.Key), condition.Value, StringComparison.OrdinalIgnoreCase))
                    {
                        matches = false;
                        break;
                    }
                }

                if (matches)
                {
                    claimed.Add(fax);
                }
            }
            return claimed;
        }
    }
}
