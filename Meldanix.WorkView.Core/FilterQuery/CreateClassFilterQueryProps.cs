/*
 * Holds the settings for a filter query over one class: the class, optional data addresses, and
 * optional active-status matching, default-sort suppression, base class and object ids, and query
 * construction props. Each constructor sets Class plus the values it takes, and everything else
 * keeps what the base constructor gives it. The public setters let callers change Class,
 * DataAddresses and SuppressDefaultViewAttributes afterwards.
 */
using Meldanix.WorkView.FilterQuery;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.FilterQuery
{
    /// <summary>
    /// Settings for a filter query built straight from a class, optionally limited to given data
    /// addresses.
    /// </summary>
    public class CreateClassFilterQueryProps : CreateFilterQueryPropsBase, ICreateClassFilterQueryProps
    {
        public IClass Class { get; set; }
        /// <summary>
        /// Null unless one of the dataAddresses overloads or the setter assigns it; those overloads
        /// store the sequence as given, null included.
        /// </summary>
        public IEnumerable<string> DataAddresses { get; set; }
        public CreateClassFilterQueryProps(Meldanix.ISession session, IClass wvClass)
            : base(session,  false)
        {
            this.Class = wvClass;
        }
        public CreateClassFilterQueryProps(Meldanix.ISession session, IClass wvClass, ObjectStatus activeStatusMatch)
            : base(session, false)
        {
            this.Class = wvClass;
            ActiveStatusMatch = activeStatusMatch;
        }
        public CreateClassFilterQueryProps(Meldanix.ISession session, IClass wvClass, bool supressDefaultSort)
            : base(session, false)
        {
            SuppressDefaultSort = supressDefaultSort;
            this.Class = wvClass;
        }
        /// <summary>
        /// Only this overload forwards base class and object ids; every other overload uses the
        /// two-argument base constructor.
        /// </summary>
        public CreateClassFilterQueryProps(Meldanix.ISession session, IClass wvClass, long baseClassId, long baseObjectId)
            : base(session, baseClassId, baseObjectId, false)
        {
            this.Class = wvClass;
        }
        /// <summary>
        /// No constructor here sets this flag, so it stays false unless a caller assigns it after
        /// construction.
        /// </summary>
        public bool SuppressDefaultViewAttributes { get; set; }
        public CreateClassFilterQueryProps(Meldanix.ISession session, IClass wvClass, IEnumerable<string> dataAddresses)
            : base(session, false)
        {
            this.Class = wvClass;
            this.DataAddresses = dataAddresses;
        }
        /// <summary>
        /// A null queryConstructionProps is replaced with a fresh default instance, so the property
        /// is never null after this constructor.
        /// </summary>
        public CreateClassFilterQueryProps(Meldanix.ISession session, IClass wvClass, IEnumerable<string> dataAddresses, ObjectStatus activeStatusMatch, IQueryConstructionProps queryConstructionProps = null)
            : base(session, false)
        {
            this.Class = wvClass;
            this.DataAddresses = dataAddresses;
            ActiveStatusMatch = activeStatusMatch;
            if (null != queryConstructionProps)
            {
                this.QueryConstructionProps = queryConstructionProps;
            }
            else
            {
                this.QueryConstructionProps = new QueryConstructionProps();
            }
        }
    }
}
