/*
 * A filter constraint for one full-text search condition that records whether it is a free-text or
 * a field search; FullTextDynamicConstraint builds its dtSearch query from these.
 */
using System;
using Meldanix.Types;
using Meldanix.WorkView;
using Meldanix.WorkView.FilterQuery;
using Meldanix.WorkView.FullText;

namespace Meldanix.WorkView.Core.FullText
{
    internal class FullTextFilterConstraint : Core.FilterConstraint, Meldanix.WorkView.FullText.IFullTextFilterConstraint
    {
        public FullTextFilterConstraint(IDataObjectHelper dataObjectHelper, string datasourceName, FullTextEntryConstraintType type, string dottedAddress, wvOperator op, string value, wvConnector connector, Meldanix.Data.ConstraintScope scope = 0)
            : base(datasourceName, dataObjectHelper)
        {
            //constructor properties:
            FilterID = 0;
            DataAddress = dottedAddress;
            this.Operator = op;
            this.AttributeValue = value;
            this.ConnectorFlags = connector;
            // Uses no grouping parentheses. The connector passed in decides whether the next
            // constraint is joined with AND or OR in the dtSearch query.
            this.GroupingFlags = wvGrouping.NoParens;

            this.ConstraintScope = scope;
            this.Type = type;
        }

        #region IFullTextFilterConstraint Members

        public FullTextEntryConstraintType Type
        {
            get;
            set;
        }
        #endregion IFullTextFilterConstraint Members
    }
}
