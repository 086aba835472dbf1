/*
 * Carries the settings for a query driven by a saved filter. Every overload ends in one of two
 * root constructors, one taking base class and object ids and one taking a pseudo object. Both
 * roots store the filter and switch ActiveStatusMatch to ActiveOnly when the filter carries the
 * ActiveStatusMatch flag. Overloads with extra values assign them after chaining, so an explicit
 * status overrides the flag.
 */
using Meldanix.Common;
using Meldanix.WorkView.FilterQuery;

namespace Meldanix.WorkView.Core.FilterQuery
{
    public class CreateFilterQueryProps : CreateFilterQueryPropsBase, ICreateFilterQueryProps
    {
        public IFilter Filter { get; private set; }
        public bool IsFullTextSearchEnabled { get; private set; }
        #region Constructors

        /// <summary>
        /// The simple overloads default to no base class or object (0, 0) and set caching on.
        /// </summary>
        public CreateFilterQueryProps(ISession session, IFilter filter) 
            : this(session, filter, 0, 0, true)
        {
        }

        /// <summary>
        /// A call with a single bool after the filter binds to the isCacheable overload, because C#
        /// prefers the candidate that needs no default-filled parameters; sort suppression is
        /// reached only by passing both bools.
        /// </summary>
        public CreateFilterQueryProps(ISession session, IFilter filter, bool supressDefaultSort, bool isCacheable = false) 
            : this(session, filter, 0, 0, isCacheable)
        {
            SuppressDefaultSort = supressDefaultSort;
        }

        public CreateFilterQueryProps(ISession session, IFilter filter, bool isCacheable) 
            : this(session, filter, 0, 0, isCacheable)
        {
        }

        public CreateFilterQueryProps(ISession session, IFilter filter, long baseClassId, long baseObjectId)
            : this(session, filter, baseClassId, baseObjectId, true)
        {
        }

        /// <summary>
        /// The optional isCacheable here defaults to false, unlike the two-argument overload.
        /// </summary>
        public CreateFilterQueryProps(ISession session, IFilter filter, long baseClassId, long baseObjectId, bool isCacheable = false, bool isFullTextSearchEnabled = false)
            : this(session, filter, baseClassId, baseObjectId, isCacheable)
        {
            // The chained five-argument root sets this to false, so it is assigned again here.
            // This overload is chosen only when isFullTextSearchEnabled is supplied, since four or
            // five arguments bind to the overloads without optional parameters.
            IsFullTextSearchEnabled = isFullTextSearchEnabled;
        }
        
        /// <summary>
        /// Passes isCacheable as false, unlike the four-argument id overload, which passes true.
        /// </summary>
        public CreateFilterQueryProps(ISession session, IFilter filter, long baseClassId, long baseObjectId, ObjectStatus activeStatusMatch)
            : this(session, filter, baseClassId, baseObjectId, false)
        {
            ActiveStatusMatch = activeStatusMatch;
        }

        /// <summary>
        /// filter must not be null, since its Flags are read below.
        /// </summary>
        public CreateFilterQueryProps(ISession session, IFilter filter, long baseClassId, long baseObjectId, bool isCacheable) 
            : base(session, baseClassId, baseObjectId, isCacheable)
        {
            IsFullTextSearchEnabled = false;
            this.Filter = filter;
            // The filter's ActiveStatusMatch flag forces active-only matching; overloads that pass
            // an explicit status set it after this and replace it.
            if (filter.Flags.IsFlagSet(Meldanix.WorkView.FilterFlags.ActiveStatusMatch))
            {
                ActiveStatusMatch = ObjectStatus.ActiveOnly;
            }
        }

        /// <summary>
        /// Root for pseudo-object queries; unlike the id root, it takes the full-text setting from
        /// its parameter instead of forcing false.
        /// </summary>
        public CreateFilterQueryProps(ISession session, IFilter filter, PseudoObjectModel pseudoObject, bool isCacheable = false, bool isFullTextSearchEnabled = false) 
            : base(session, pseudoObject, isCacheable)
        {
            this.Filter = filter;
            IsFullTextSearchEnabled = isFullTextSearchEnabled;

            if (filter.Flags.IsFlagSet(Meldanix.WorkView.FilterFlags.ActiveStatusMatch))
            {
                ActiveStatusMatch = ObjectStatus.ActiveOnly;
            }
        }

        public CreateFilterQueryProps(ISession session, IFilter filter, PseudoObjectModel pseudoObject, ObjectStatus activeStatusMatch, bool isCacheable = false, bool isFullTextSearchEnabled = false) 
            : this(session, filter, pseudoObject, isCacheable, isFullTextSearchEnabled)
        {
            // Runs after the chained constructor, so the explicit status wins over the filter
            // flag.
            ActiveStatusMatch = activeStatusMatch;
        }

        #endregion

       
    }
}
