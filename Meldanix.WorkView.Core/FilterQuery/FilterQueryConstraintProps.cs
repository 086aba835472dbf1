/*
 * Describes one filter constraint by dotted address, operator and string value, plus how it joins
 * neighbouring constraints and what kind it is. Every overload ends in the seven-argument
 * constructor, which sets every flag. Unspecified parts default to no connector, no parentheses,
 * not a user entry, not a data set search and ConstraintScope.None.
 */
using Meldanix.Data;

namespace Meldanix.WorkView.Core.FilterQuery
{
    public class FilterQueryConstraintProps : IFilterQueryConstraintProps
    {
        #region Properties

        public string DottedAddress { get; set; }
        public wvOperator Operator { get; set; }
        public string Value { get; set; }
        public wvConnector Connector { get; set; }
        public wvGrouping Grouping { get; set; }
        public bool IsUserEntryConstraint { get; set; }
        public bool IsFilterDataSetSearchConstraint { get; set; }
        public bool IsFullTextConstraint { get; set; }
        public ConstraintScope Scope { get; set; }
        public FullTextEntryConstraintType FullTextEntryConstraintType { get; set; }

        #endregion

        #region Constructors
        public FilterQueryConstraintProps(string dottedAddress, wvOperator wvOperator, string value)
            : this(dottedAddress, wvOperator, value, wvConnector.None, wvGrouping.NoParens, false)
        {
        }
        public FilterQueryConstraintProps(string dottedAddress, wvOperator wvOperator, string value, wvConnector connector)
            : this(dottedAddress, wvOperator, value, connector, wvGrouping.NoParens, false)
        {
        }
        public FilterQueryConstraintProps(string dottedAddress, wvOperator wvOperator, string value, wvConnector connector, wvGrouping grouping)
            : this(dottedAddress, wvOperator, value, connector, grouping, false)
        {
        }
        /// <summary>
        /// Told apart from the grouping overload by the type of its fifth argument. It chains with
        /// no parentheses, then marks the constraint as full text with the given entry type.
        /// </summary>
        public FilterQueryConstraintProps(string dottedAddress, wvOperator wvOperator, string value, wvConnector connector, FullTextEntryConstraintType fullTextType)
            : this(dottedAddress, wvOperator, value, connector)
        {
            this.FullTextEntryConstraintType = fullTextType;
            IsFullTextConstraint = true;
            Scope = ConstraintScope.None;
        }
        /// <summary>
        /// A call with six arguments ending in a bool binds here with
        /// isFilterDataSetSearchConstraint false, not to the scope overload below.
        /// </summary>
        public FilterQueryConstraintProps(string dottedAddress, wvOperator wvOperator, string value, wvConnector connector, wvGrouping grouping, bool isUserEntryConstraint, bool isFilterDataSetSearchConstraint = false)
        {
            DottedAddress = dottedAddress;
            Operator = wvOperator;
            Value = value;
            Connector = connector;
            Grouping = grouping;
            IsUserEntryConstraint = isUserEntryConstraint;
            IsFilterDataSetSearchConstraint = isFilterDataSetSearchConstraint;
            Scope = ConstraintScope.None;
        }
        public FilterQueryConstraintProps(string dottedAddress, wvOperator wvOperator, string value, wvConnector connector, wvGrouping grouping, bool isUserEntryConstraint, ConstraintScope scope)
            : this(dottedAddress, wvOperator, value, connector, grouping, isUserEntryConstraint)
        {
            // Scope is assigned after the chained constructor has reset it to None, and this order
            // is what keeps the given scope.
            Scope = scope;
        }
        #endregion
    }
}
