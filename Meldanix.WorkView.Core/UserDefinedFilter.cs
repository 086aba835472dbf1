/*
 * A filter whose view attributes, fixed constraints, entry attributes and fixed sorts start as
 * empty lists, created in memory on first read. Each of the four collections is created with
 * double-checked locking on one shared lock object. The fields are volatile, so a thread that
 * skips the lock still sees the list another thread published. Setters replace a list directly
 * without taking the lock.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using FenteLor;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core
{
    class UserDefinedFilter : Filter
    {
        /// <summary>
        /// Null means the list has not been created yet, and the getter fills it in.
        /// </summary>
        private volatile ICoreObjectList<IFilterViewAttribute> _viewAttributes;

        private volatile ICoreObjectList<IFilterConstraint> _fixedConstraints;

        private volatile ICoreObjectList<IFilterEntryAttribute> _entryAttributes;

        private volatile ICoreObjectList<IFilterSort> _fixedSorts;

        private readonly object _lockSync = new object();

        public UserDefinedFilter(string dataSourceName, rmfilter dataObject, IDataObjectHelper dataObjectHelper)
            : base(dataSourceName, dataObject, dataObjectHelper, true)
        {
        }

        public override ICoreObjectList<IFilterViewAttribute> ViewAttributes
        {
            get
            {
                // The unlocked check is the fast path once the list exists, and the locked recheck
                // keeps two first readers from each creating a list, which would lose items one of
                // them added.
                if (_viewAttributes == null)
                {
                    lock (_lockSync)
                    {
                        if (_viewAttributes == null)
                        {
                            _viewAttributes = new CoreObjectList<IFilterViewAttribute>();
                        }
                    }
                }

                return _viewAttributes;
            }

            // Assigning null makes the next read create a fresh empty list.
            set { _viewAttributes = value; }
        }

        public override ICoreObjectList<IFilterConstraint> FixedConstraints
        {
            get
            {
                // Same double-checked creation as ViewAttributes, sharing _lockSync, so only one
                // of the four lists is created at a time.
                if (_fixedConstraints == null)
                {
                    lock (_lockSync)
                    {
                        if (_fixedConstraints == null)
                        {
                            _fixedConstraints = new CoreObjectList<IFilterConstraint>();
                        }
                    }
                }

                return _fixedConstraints;
            }

            // As with ViewAttributes, a null assignment is replaced by a new empty list on the
            // next read.
            set { _fixedConstraints = value; }
        }

        public override ICoreObjectList<IFilterEntryAttribute> EntryAttributes
        {
            get
            {
                if (_entryAttributes == null)
                {
                    lock (_lockSync)
                    {
                        if (_entryAttributes == null)
                        {
                            _entryAttributes = new CoreObjectList<IFilterEntryAttribute>();
                        }
                    }
                }

                return _entryAttributes;
            }

            // Any list assigned here is returned as is by the getter, with no copy.
            set { _entryAttributes = value; }
        }

        public override ICoreObjectList<IFilterSort> FixedSorts
        {
            get
            {
                if (_fixedSorts == null)
                {
                    lock (_lockSync)
                    {
                        if (_fixedSorts == null)
                        {
                            _fixedSorts = new CoreObjectList<IFilterSort>();
                        }
                    }
                }

                return _fixedSorts;
            }

            set { _fixedSorts = value; }
        }
    }
}
