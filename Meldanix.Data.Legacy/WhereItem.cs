/*
 * Holds one condition of a legacy where clause as public fields: the column, value, operator,
 * connector and constraint scope, plus flags for null, constant, multi-value IN and subquery.
 */
using System;

using Meldanix.Data.Database;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Data.Legacy
{
    internal class WhereItem
    {
        public String ColumnName;
        public Object ColumnValue;
        public Connector Connector;
        public Operator Op;
        public Boolean IsNull;
        public Boolean IsConstant;
        public ConstraintScope ConstraintScope;
        internal TableDefinition ParentTable;
        internal Boolean IsMultiValueIn;
        internal Boolean IsSubQuery;

        public WhereItem()
        {
        }
    }
}
