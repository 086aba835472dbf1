/*
 * Reports a failed attempt to set a rule's configuration, keeping the original exception as the
 * inner exception and putting the rule's ID and name in the message.
 */
using System;

using Meldanix.Types;

namespace Meldanix.Core.Configuration.Repository.Workflow
{
    /// <summary>
    /// Thrown when SetRuleConfiguration fails
    /// </summary>
    [Serializable]
    public class SetRuleConfigurationException : MeldanixException
    {
        public SetRuleConfigurationException(long id, String name, Exception innerException)
            : base(CreateMessage(id, name), @"WFRULE_FAILED_TO_SET_CONFIG", innerException)
        {
        }

        private static String CreateMessage(long id, String name)
        {
            // For id 42 and name "Escalate" the message reads: Failed to set the configuration of
            // rule '[42] Escalate'.
            return String.Format("Failed to set the configuration of rule '[{0}] {1}'", id, name);
        }
    }
}
