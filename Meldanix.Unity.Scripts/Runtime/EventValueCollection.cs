using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Meldanix.Unity.Scripts.Runtime
{
    /// <summary>
    /// The named values passed into a script run as parameters and handed back as results.
    /// </summary>
    [Serializable]
    public sealed class EventValueCollection : Dictionary<string, object>
    {
        public EventValueCollection()
        {
        }

        private EventValueCollection(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Gets the value stored under the name when it is of the requested type. A missing name
        /// or a value of another type returns false and the type's default; a stored null
        /// succeeds for reference types.
        /// </summary>
        public bool TryGetValue<TValue>(string name, out TValue value)
        {
            object item;
            if (TryGetValue(name, out item) && (item is TValue || (item == null && default(TValue) == null)))
            {
                value = (TValue)item;
                return true;
            }

            value = default(TValue);
            return false;
        }
    }
}
