using System.Collections.Generic;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;
using FenteLor;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents a filter display column
    /// </summary>
    public class WVFilterDisplayColumn
    {
        private rmfilterviewattribute _dataObject;

        /// <summary>
        /// Constructor for the WVFilterDisplayColumn class.
        /// </summary>
        /// <param name="repository">The Repository that this item will belong to.</param>
        /// <param name="dbObject">The data object for this item.</param>
        public WVFilterDisplayColumn(Repository repository, rmfilterviewattribute dbObject)
        {
            _dataObject = dbObject;

            // A zero ID means the column has not been stored yet, so a fresh repository ID is
            // assigned. Nonzero IDs are kept as they are.
            if (_dataObject.filterviewattributeid == 0)
            {
                _dataObject.filterviewattributeid = repository.AllocateNewID(RepositoryItemType.FilterDisplayColumn);
            }
        }

        internal rmfilterviewattribute dataObject
        {
            get
            {
                return _dataObject;
            }
        }

        /// <summary>
        /// ID of FilterDisplayColumn, System.Int64
        /// </summary>
        public long ID
        {
            get
            {
                return _dataObject.filterviewattributeid;
            }
        }

        /// <summary>
        /// Heading name of FilterDisplayColumn, System.String
        /// </summary>
        public string Heading
        {
            get
            {
                return _dataObject.headingname;
            }
            set
            {
                _dataObject.headingname = value;
            }
        }

        /// <summary>
        /// DataAddress of FilterDisplayColumn, System.Collection<long>
        /// </summary>
        public IEnumerable<long> DataAddress
        {
            get
            {
                // The stored string is parsed again on every read, so changes made to the returned
                // sequence are not written back.
                return RepositoryUtils.ConvertStringToDataAddress(_dataObject.dataaddress);
            }
        }

        /// <summary>
        /// Flags of FilterDisplayColumn, Meldanix.WorkView.FilterDisplayColumnFlags
        /// </summary>
        public FilterDisplayColumnFlags Flags
        {
            get
            {
                // This is a raw cast, so values outside the enum's defined members pass through
                // unchecked.
                return (FilterDisplayColumnFlags)_dataObject.flags;
            }
        }

        /// <summary>
        /// Width of FilterDisplayColumn, System.Int64
        /// </summary>
        public long Width
        {
            get
            {
                return dataObject.width;
            }
            set
            {
                dataObject.width = value;
            }
        }

    }
}
