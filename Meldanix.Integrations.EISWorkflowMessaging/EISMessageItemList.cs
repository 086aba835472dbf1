using Meldanix.Data.Legacy;
using System.Collections.Generic;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    /// <summary>
    /// List of message items loaded from storage.
    /// </summary>
    public class EISMessageItemList : DataObjectList<EISMessageItem>
    {
        /// <summary>
        /// Returns a list of IDs for message items
        /// </summary>
        public IEnumerable<long> GetIDs()
        {
            // IDs come out in list order, duplicates included.
            List<long> list = new List<long>();
            foreach (EISMessageItem eisMessageItem in this)
                list.Add(eisMessageItem.ID);
            return list;
        }
    }
}
