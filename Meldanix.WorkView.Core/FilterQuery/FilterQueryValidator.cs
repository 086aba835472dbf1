/*
 * Abstract base for filter query validators that stores the session given at construction;
 * subclasses read it through the protected field or the read-only Session property.
 */
using Meldanix.WorkView.FilterQuery;
using MeldanixSession = Meldanix;

namespace Meldanix.WorkView.Core.FilterQuery
{
    public abstract class FilterQueryValidator : IFilterQueryValidator
    {
        protected MeldanixSession.ISession _session;

        public FilterQueryValidator(MeldanixSession.ISession session)
        {
            _session = session;
        }

        public MeldanixSession.ISession Session
        {
            get { return _session; }
        }
    }
}
