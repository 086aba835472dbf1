using System.Collections.Generic;
using Meldanix.Workflow;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// Compares work items by identity: the same work item type and the same ID.
    /// </summary>
    public class WorkItemComparer : IEqualityComparer<IWorkItem>
    {
        public bool Equals(IWorkItem x, IWorkItem y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }
            return x.WorkItemType == y.WorkItemType && x.ID == y.ID;
        }

        public int GetHashCode(IWorkItem obj)
        {
            return obj == null ? 0 : obj.ID.GetHashCode() ^ obj.WorkItemType.GetHashCode();
        }
    }
}
