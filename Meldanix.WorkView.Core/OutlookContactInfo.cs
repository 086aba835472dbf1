using System.Collections.Generic;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Provides a container for contact schema fields and their respective values.
    /// </summary>
    public class OutlookContactInfo : Dictionary<string, object>, IOutlookContactInfo
    {
        /// <inheritdoc />
        public object GetProperty(string name)
        {
            return this[name];
        }

        /// <inheritdoc />
        public bool ContainsProperty(string name)
        {
            return ContainsKey(name);
        }
    }
}
