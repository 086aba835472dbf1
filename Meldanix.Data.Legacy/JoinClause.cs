namespace Meldanix.Data.Legacy
{
    using System;

    /// <summary>The JoinClause Class is the primary object
    /// used for passing information for a Join. This Class
    /// is used to create joins on Two Tables. For larger joins
    /// use the normal BaseJoin Class.</summary>
    [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
#pragma warning disable CA1724 // Type names should not match namespaces
    public sealed class JoinClause : JoinClauseBase
#pragma warning restore CA1724 // Type names should not match namespaces
    {
        /// <summary>Initializes a new instance of the JoinClause class.</summary>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public JoinClause()
        {
        }

        /// <summary>Used to specify Join Constraints for a Table. This Method
        /// should only be used for JoinTables that are inner joins.</summary>
        /// <param name="type">The Type of the Table.</param>
        /// <param name="column">The name of the column.</param>
        /// <param name="colValue">The value of the column.</param>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void JoinOn(Type type, string column, object colValue)
        {
            // Adds a column = value condition to the join that already exists; JoinOn with two
            // tables must be called first, or Join is null here.
            this.JoinOn(type, column, colValue, Operator.Equal);
        }

        /// <summary>Used to specify Join Constraints for a Table. This Method
        /// should only be used for JoinTables that are inner joins.</summary>
        /// <param name="type">The Type of the Table.</param>
        /// <param name="column">The name of the column.</param>
        /// <param name="colValue">The value of the column.</param>
        /// <param name="op">The comparative operator for the condition.</param>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void JoinOn(Type type, string column, object colValue, Operator op)
        {
            // The value condition is AND-ed onto the current join condition. Unsupported operators
            // throw in JoinCondition.Add.
            this.Join.Condition.Add(this.getTable(type)[column], colValue, op);
        }

        /// <summary>Used to specify a Join for two tables.</summary>
        /// <param name="leftTable">The Left Table.</param>
        /// <param name="rightTable">The Right Table.</param>
        /// <param name="type">The JoinType.</param>
        /// <param name="leftCol">The column in the Left Table to join on.</param>
        /// <param name="rightCol">The column in the Right Table to join on.</param>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void JoinOn(Type leftTable, string leftCol, Type rightTable, string rightCol, JoinType type)
        {
            this.JoinOn(leftTable, leftCol, rightTable, rightCol, type, Operator.Equal);
        }

        /// <summary>Used to specify a Join for two tables.</summary>
        /// <param name="leftTable">The Left Table.</param>
        /// <param name="rightTable">The Right Table.</param>
        /// <param name="type">The JoinType.</param>
        /// <param name="leftCol">The column in the Left Table to join on.</param>
        /// <param name="rightCol">the column in the Right Table to join on.</param>
        /// <param name="op">The comparative operator for the condition.</param>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void JoinOn(
            Type leftTable,
            string leftCol,
            Type rightTable,
            string rightCol,
            JoinType type,
            Operator op)
        {
            // A clause holds exactly one two-table join, so a second call is rejected rather than
            // replacing the first join and its condition.
            if (this.Join != null)
            {
                throw new ApplicationException(
                    "JoinOn(Type, string, Type, string, JoinType, Operator) " +
                    "has already been called for this JoinClause");
            }

            JoinTable lt = this.getTable(leftTable);
            JoinTable rt = this.getTable(rightTable);
            // Assigning through the Join property copies any UseDistinct value set before this
            // call onto the new join.
            this.Join = new Join(lt, rt, type);
            // Both columns are looked up by name on their tables; the join condition is the single
            // column comparison given here.
            this.Join.Condition.Add(lt[leftCol], rt[rightCol], op);
        }
    }
}
