/*
 * Event data for a lifecycle. The lifecycle is also handed to the base class, so RepositoryItem
 * and LifeCycle return the same object.
 */
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Events
{
    public class LifeCycleEventArgs : RepositoryItemEventArgs
    {
        private WFLifeCycle _lifeCycle;
        public LifeCycleEventArgs(WFLifeCycle lifeCycle)
            : base(lifeCycle)
        {
            _lifeCycle = lifeCycle;
        }

        public WFLifeCycle LifeCycle
        {
            get
            {
                return this._lifeCycle;
            }
        }
    }
}
