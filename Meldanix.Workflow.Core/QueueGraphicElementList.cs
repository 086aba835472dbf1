/*
 * Adds linear lookups by ID or by name to a list of graphic elements. Each lookup scans in list
 * order and returns the first match, or null when none matches.
 */
using System.Collections.Generic;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core
{
    internal class QueueGraphicElementList : List<QueueGraphicElement>
    {
        public QueueGraphicElement Find(long id)
        {
            Guard.DoNotVerify(id);
            QueueGraphicElement result = null;
            foreach (QueueGraphicElement element in this)
            {
                if (element.ID == id)
                {
                    result = element;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// string.CompareTo uses the current culture, so the match is case-sensitive and follows
        /// culture rules. A null name matches nothing, since CompareTo(null) is positive.
        /// </summary>
        public QueueGraphicElement Find(string name)
        {
            Guard.DoNotVerify(name);
            QueueGraphicElement result = null;
            foreach (QueueGraphicElement element in this)
            {
                if (element.Name.CompareTo(name) == 0)
                {
                    result = element;
                    break;
                }
            }
            return result;
        }
    }
}
