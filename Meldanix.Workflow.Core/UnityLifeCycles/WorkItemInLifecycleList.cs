using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.UnityLifeCycles
{
    /// <summary>
    /// DO NOT USE THIS CLASS - Sorting can only be done on the database side - I recommend that you implement methods on the LifeCycleData class so that you can sort on the db side instead
    /// </summary>
    internal class WorkItemInLifecycleList : DataObjectList<UnityWorkItem>
    {
        /// <summary>
        /// Sorting belongs on the database side, so this list should not be used for ordering queue
        /// entries.
        /// </summary>
        public WorkItemInLifecycleList()
        {
        }

        /// <summary>
        /// The sequence is copied to a list once, so a lazy query runs only here.
        /// </summary>
        public WorkItemInLifecycleList(IEnumerable<UnityWorkItem> enumerator) : base(enumerator.ToList())
        {
            Guard.DoNotVerify(enumerator);
        }

        public WorkItemInLifecycleList(List<UnityWorkItem> list) : base(list)
        {
            Guard.DoNotVerify(list);
        }
    }
}
