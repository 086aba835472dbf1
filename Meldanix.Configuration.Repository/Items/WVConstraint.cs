using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Repository;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Contains a constraint and grouping information for a specific <see cref="WVFilter"/>.
    /// </summary>
    public class WVConstraint
    {
        /// <summary>
        /// The repository argument is not kept; the constraint is only a read-only view over the
        /// row.
        /// </summary>
        public WVConstraint(Repository repository, rmconstraint dbObject)
        {
            _dataObject = dbObject;
        }

        private rmconstraint _dataObject;

        #region Public Properties

        /// <summary>
        /// The DataObject backing this <see cref="WVConstraint"/>which represents the constraint and grouping
        /// information.
        /// </summary>
        public rmconstraint DataObject
        {
            get { return _dataObject; }
        }

        /// <summary>
        /// The database ID of this constraint.
        /// </summary>
        public long ID
        {
            get { return DataObject.rmconstraintid; }
        }

        /// <summary>
        /// The sequence of datanum that creates this constraint when applied to a <see cref="WVIndex"/> in
        /// <see cref="WVIndex.GetDataObject(System.Collections.Generic.IEnumerable{long})"/>
        /// </summary>
        public IEnumerable<long> DataAddress
        {
            // The stored string is parsed on every read, so each call returns a fresh sequence.
            get { return RepositoryUtils.ConvertStringToDataAddress(DataObject.dataaddress, false); }
        }

        /// <summary>
        /// The value that constrolls how the data in this constraint is used.
        /// </summary>
        public string Value
        {
            get { return DataObject.attributevalue; }
        }

        /// <summary>
        /// The constraint used by this constraint.
        /// </summary>
        public wvOperator Operator
        {
            // The stored number is cast without range checks, so an unknown value yields an
            // undefined enum member.
            get { return (wvOperator)DataObject.rmoperator; }
        }

        /// <summary>
        /// Determines which connector separates the constraint from the rest of the filter.
        /// </summary>
        public FilterFixedConstraintConnectorFlags ConnectorFlags
        {
            // Flags are cast straight from the stored value; combinations pass through unchanged.
            get { return (FilterFixedConstraintConnectorFlags)DataObject.connectorflags; }
        }

        /// <summary>
        /// Where the grouping for this constraint begins and ends.
        /// </summary>
        public FilterFixedConstraintGroupingFlags GroupingFlags
        {
            get { return (FilterFixedConstraintGroupingFlags)DataObject.groupingflags; }
        }

        /// <summary>
        /// The sequence this constraint's data occurs in the database.
        /// </summary>
        public long SequenceID
        {
            // Gives this constraint's position among the filter's constraints, which the connector
            // and grouping flags depend on.
            get { return DataObject.sequenceid; }
        }

        #endregion
    }
}
