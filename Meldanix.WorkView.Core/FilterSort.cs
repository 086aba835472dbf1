using System;

using FenteLor;
using Meldanix.WorkView.Internal;
using Meldanix.Common;
using Meldanix.Common.Core.WorkView;
using Meldanix.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Define how the filter results are sorted. 
    /// This class supports the product infrastructure and is not intended to be used directly from your code.
    /// In B-Scan, use <see cref="Meldanix.Unity.StatelessFilterContainer"/> to sort the view attributes 
    /// by another attribute in ascending or descending order.
    /// </summary>
    internal class FilterSort : FilterSortProperties, IFilterSort
    {
        /// <summary>
        /// Allow results to be sorted.
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="dataObject">The data object to initialize with.</param>
        /// <param name="dataObjectHelper"></param>
        internal FilterSort(string dataSourceName, rmfiltersort dataObject, IDataObjectHelper dataObjectHelper) : base(dataObject)
        {
            // The helper may be null; the guard below then reports ProviderAccess as the missing
            // argument.
            Guard.StringIsNotNullOrEmpty(dataSourceName, "dataSourceName");

            DataSourceName = dataSourceName;

            _providerAccess = dataObjectHelper != null ? dataObjectHelper.ProviderAccess : null;
            Guard.VerifyArgumentNotNull(_providerAccess, "ProviderAccess");
        }

        public string DataSourceName { get; private set; }

        /// <summary>
        /// Gets the MeldanixData order type the sort represents (ascending or descending).
        /// </summary>
        public OrderType MeldanixDataOrder
        {
            // Anything other than Ascending maps to DESC, including values with no named member.
            get { return (SortDirection == SortType.ASC ? OrderType.ASC : OrderType.DESC); }
        }

        /// <inheritdoc />
        public long UserNum
        {
            get
            {
                // A missing filter yields user number 0 instead of throwing.
                var filter = _providerAccess.FilterProvider.FromID(DataSourceName, FilterID, false);
                return filter != null ? filter.UserNum : 0;
            }
        }

        /// <summary>
        /// Get DataAddress with all Attribute IDs replaced by the names of attributes.
        /// </summary>
        public string GetNamedDataAddress(Meldanix.ISession session)
        {
            // Name data address has not been set
            if (String.IsNullOrEmpty(_namedDottedAddress))
            {
                //extract attribute
                IClass currentClass = null;
                // This uses the session's data source, not DataSourceName, so the two must match
                // for the right filter to be found.
                var filter = _providerAccess.FilterProvider.FromID(session.DataSourceName, FilterID, false);
                
                if (filter != null)
                {
                    // A deleted filter leaves the class null, and the address is then resolved
                    // without a class.
                    currentClass = filter.Class;
                }
                DottedAddress d = new DottedAddress(session, currentClass, DataAddress, _providerAccess);
                // The named form is cached after the first call. A later DataAddress change, or a
                // different session, is not reflected. An empty result is not cached and is worked
                // out again.
                _namedDottedAddress = d.NamedDottedAddress;
            }
            return _namedDottedAddress;
        }

        private readonly IProviderAccess _providerAccess;
        private string _namedDottedAddress;
    }
}
