/*
 * Reports a failed attempt to set an action's configuration, keeping the original exception as the
 * inner exception and putting the action's ID and name in the message.
 */
using System;

using Meldanix.Types;

namespace Meldanix.Core.Configuration.Repository.Workflow
{
    /// <summary>
    /// Thrown when SetActionConfiguration fails
    /// </summary>
    [Serializable]
    public class SetActionConfigurationException : MeldanixException
    {
        public SetActionConfigurationException(long id, String name, Exception innerException)
            : base(CreateMessage(id, name), @"WFACTION_FAILED_TO_SET_CONFIG", innerException)
        {
        }

        private static String CreateMessage(long id, String name)
        {
            // For id 42 and name "Notify" the message reads: Failed to set the configuration of
            // action '[42] Notify'.
            return String.Format("Failed to set the configuration of action '[{0}] {1}'", id, name);
        }
    }
}
