/*
 * Props for querying a sub-filter: its Filter is handed to the inherited props, and the sub-filter
 * itself is kept in SubFilter.
 */
using Meldanix.Unity;
using Meldanix.WorkView.FilterQuery;

namespace Meldanix.WorkView.Core.FilterQuery
{
    public class CreateSubFilterQueryProps: CreateFilterQueryProps, ICreateSubFilterQueryProps
    {
        #region Properties

        public ISubFilter SubFilter { get; private set; }

        #endregion

        #region Constructors
        /// <summary>
        /// subFilter must not be null, because subFilter.Filter is read in the base call before the
        /// body runs.
        /// </summary>
        public CreateSubFilterQueryProps(ISession session, ISubFilter subFilter)
            : base(session, subFilter.Filter, false)
        {
            SubFilter = subFilter;
        }
        public CreateSubFilterQueryProps(ISession session, ISubFilter subFilter, long baseClassId, long baseObjectId)
            : base(session, subFilter.Filter, baseClassId, baseObjectId, false)
        {
            SubFilter = subFilter;
        }
        #endregion
    }
}
