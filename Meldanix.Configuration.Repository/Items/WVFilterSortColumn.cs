using System.Collections.Generic;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents a filter sort column
    /// </summary>
    public class WVFilterSortColumn
    {
        private rmfiltersort _dataObject;

        /// <summary>
        /// Constructor for the WVFilterSortColumn class.
        /// </summary>
        /// <param name="repository">The Repository that this item will belong to.</param>
        /// <param name="dbObject">The data object for this item.</param>
        public WVFilterSortColumn(Repository repository, rmfiltersort dbObject)
        {
            // The repository argument is not used.
            _dataObject = dbObject;
        }

        internal rmfiltersort dataObject
        {
            get
            {
                return _dataObject;
            }
        }

        /// <summary>
        /// ID of WVFilterSortColumn, System.Int64
        /// </summary>
        public long ID
        {
            get
            {
                return _dataObject.filtersortid;
            }
        }

        /// <summary>
        /// DataAddress of WVFilterSortColumn, Collection<long>
        /// </summary>
        public IEnumerable<long> DataAddress
        {
            get
            {
                return RepositoryUtils.ConvertStringToDataAddress(_dataObject.dataaddress);
            }
        }

        /// <summary>
        /// SortAscending of WVFilterSortColumn, System.Boolean
        /// </summary>
        public bool SortAscending
        {
            get
            {
                // Only 1 means ascending. Zero and any other stored value read as descending.
                return _dataObject.bascending == 1;
            }
        }
    }
}
