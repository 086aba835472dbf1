using System.Collections.Generic;

using Meldanix.Keywords;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow
{
    /// <summary>
    /// Contains information about a specific instance of a keyword set and its keywords.
    /// </summary>
    public class KeywordSetInstance
    {
        /// <summary>
        /// Creates a new keyword set instance for the specified instance ID.
        /// </summary>
        /// <param name="instanceid">The instance id for this keyword set.</param>
        /// <exception cref="System.ArgumentNullException">If the argument string is null or contains empty whitespace.</exception>
        public KeywordSetInstance(string instanceid)
        {
            // The ID is required; the keyword list always starts empty and is filled through the
            // mutable list.
            Guard.StringIsNotNullOrWhitespace(instanceid, "instanceid");

            this.InstanceID = instanceid;
            this.Keywords = new List<IKeyword>();
        }

        /// <summary>
        /// The instance ID for this keyword set, a GUID in string format.
        /// </summary>
        public string InstanceID { get; private set; }

        /// <summary>
        /// List of the keywords corresponding to this keyword set.
        /// </summary>
        public IList<IKeyword> Keywords { get; private set; }
    }
}
