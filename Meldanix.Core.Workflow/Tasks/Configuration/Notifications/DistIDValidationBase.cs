/*
 * Shared validation checks for the notification task types.
 */
using Meldanix.Core.Workflow.Common;
using Meldanix.Common.Core.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Notifications
{
    abstract class DistIDValidationBase : ValidationServiceBase
    {
        public DistIDValidationBase(ConfigurationModule module) : base(module) { }

        /// <summary>
        /// Returns true unless the value is an ItemID other than None, so null and every other type
        /// count as invalid.
        /// </summary>
        public bool KWInvalid(object itemID)
        {
            bool result = true;

            if (itemID is Meldanix.Common.Core.Configuration.ItemID id)
            {
                if(!id.Equals(Meldanix.Common.Core.Configuration.ItemID.None))
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// A null or empty string, or any value that is not a string, is invalid; a string of only
        /// whitespace passes.
        /// </summary>
        public bool PropInvalid(object propName)
        {
            bool result = false;

            if (propName is string)
            {
                result = string.IsNullOrEmpty((string)propName);
            }
            else
            {
                result = true;
            }

            return result;
        }
    }
}
