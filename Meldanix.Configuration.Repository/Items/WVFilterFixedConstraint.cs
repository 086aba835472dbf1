using System.Collections.Generic;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;
using FenteLor;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents a filter fixed constraint
    /// </summary>
    public class WVFilterFixedConstraint
    {
        private rmfilterconstraint _dataObject;

        /// <summary>
        /// Constructor for the WVFilterFixedConstraint class.
        /// </summary>
        /// <param name="repository">The Repository that this item will belong to.</param>
        /// <param name="dbObject">The data object for this item.</param>
        public WVFilterFixedConstraint(Repository repository, rmfilterconstraint dbObject)
        {
            // The repository argument is not used, and no ID is allocated here, unlike the display
            // column.
            _dataObject = dbObject;
        }

        /// <summary>
        /// A dataobject for rmfilterconstraint
        /// </summary>
        public rmfilterconstraint DataObject
        {
            get
            {
                // This exposes the live data object publicly, so changes made to it go straight
                // into the stored row.
                return _dataObject;
            }
        }

        /// <summary>
        /// ID of WVFilterFixedConstraint, System.Int64
        /// </summary>
        public long ID
        {
            get
            {
                return _dataObject.filterconstraintid;
            }
        }

        /// <summary>
        /// DataAddress of WVFilterFixedConstraint, Collection<long>
        /// </summary>
        public IEnumerable<long> DataAddress
        {
            get
            {
                // This is parsed again from the stored string on each read.
                return RepositoryUtils.ConvertStringToDataAddress(_dataObject.dataaddress);
            }
        }

        /// <summary>
        /// Value of WVFilterFixedConstraint, System.String
        /// </summary>
        public string Value
        {
            get
            {
                return _dataObject.attributevalue;
            }
        }

        /// <summary>
        /// Operator of WVFilterFixedConstraint, Meldanix.WorkView.wvOperator
        /// </summary>
        public wvOperator Operator
        {
            get
            {
                // Raw casts; an undefined stored value comes back as an unnamed enum value rather
                // than throwing.
                return (wvOperator)_dataObject.rmoperator;
            }
        }

        /// <summary>
        /// Flags of WVFilterFixedConstraint,  Meldanix.WorkView.FilterFixedConstraintConnectorFlags
        /// </summary>
        public FilterFixedConstraintConnectorFlags ConnectorFlags
        {
            get
            {
                return (FilterFixedConstraintConnectorFlags)_dataObject.connectorflags;
            }
        }

        /// <summary>
        /// GroupingFlags of WVFilterFixedConstraint, Meldanix.WorkView.FilterFixedConstraintGroupingFlags
        /// </summary>
        public FilterFixedConstraintGroupingFlags GroupingFlags
        {
            get
            {
                return (FilterFixedConstraintGroupingFlags)_dataObject.groupingflags;
            }
        }

        /// <summary>
        /// The Sequence ID of the Filter Fixed Constraint
        /// </summary>
        public long SequenceID
        {
            get
            {
                // Read as stored; this wrapper does not check ordering or uniqueness.
                return _dataObject.sequenceid;
            }
        }
    }
}
