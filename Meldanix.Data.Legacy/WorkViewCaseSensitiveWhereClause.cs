/*
 * Writes one WHERE comparison for Oracle so that text columns match regardless of letter case. For
 * any other provider, or when no database is set, the item goes to the base WhereClause writer
 * instead. For Char and VarChar columns, the column is wrapped in NLS_UPPER, the placeholder
 * becomes NLS_UPPER(?) and the bound value is upper-cased, so both sides are compared in upper
 * case.
 */
using System;
using System.Globalization;
using Meldanix.Data.Database;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// <see cref="WorkViewCaseSensitiveWhereClause"/> class derived from the <see cref="WhereClause"/> class
    /// overrides the <see cref="WhereClause.appendClause"/> method that adds Oracle database specific case-sensitive comparison
    /// support for 'Contains'(%SOMETHING%) and 'Begins'(SOMETHING%) filtering.
    /// </summary>
    [Obsolete("This class has been deprecated.")]
    public class WorkViewCaseSensitiveWhereClause : WhereClause
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkViewCaseSensitiveWhereClause"/> class.
        /// </summary>
        [Obsolete("This class has been deprecated.")]
        public WorkViewCaseSensitiveWhereClause()
        {
        }
        /// <summary>
        /// Called by the base clause walker once per plain WhereItem; the caller writes nested
        /// clauses and the open and close parenthesis markers, and these do not reach this method.
        /// </summary>
        internal override void appendClause(QueryGenerationContext co, TableDefinition tableDef, WhereItem item)
        {
            // Check if the database exists, and the provider is an Oracle provider.
            if (co.Database == null || (co.Database != null && co.Database.Properties.DatabaseProvider != DatabaseProvider.ORACLE))
            {
                // Non-Oracle providers get the base SQL, including its constant-value and bit-mask
                // handling, which this override does not have.
                base.appendClause(co, tableDef, item);
                return;
            }
            // The leading space separates this comparison from the connector or parenthesis
            // already written.
            co.Builder.Append(" ");

            string colName = item.ColumnName;
            ColumnDefinition colDef = tableDef.GetColumnDefinition(item.ColumnName);
            bool handledTrim = false;
            switch (item.Op)
            {
                case Operator.Like:
                case Operator.NotLike:                    
                    // A null pattern is written as the trimmed-column query item, and the column
                    // name below is skipped.
                    if (item.ColumnValue == null)
                    {
                        co.CompactStringAndAddQueryItem(new QueryTrimColumnItem(item.ColumnName));
                        handledTrim = true;
                    }
                    else
                    {
                        // Example: for VarChar column NAME whose value needs right trimming, this
                        // writes rtrim( NLS_UPPER(NAME) ).
                        if (DBUtils.IsRightTrimNeeded(co.Database.Properties, item.ColumnValue.ToString()))
                        {   
                            // Check the data type of the column, and if it's a string related column, change the
                            // colName
                            if (colDef.DataType == DataType.Char || colDef.DataType == DataType.VarChar)
                            {
                                colName = "NLS_UPPER(" + item.ColumnName + ")";
                            }

                            co.Builder.Append("rtrim( ").Append(colName).Append(" )");
                            handledTrim = true;
                        }
                    }
                    break;
            }

            if (!handledTrim)
            {
                // Check the data type of the column, and if it's a string related column, change the
                // colName
                if (colDef.DataType == DataType.Char || colDef.DataType == DataType.VarChar)
                {
                    colName = "NLS_UPPER(" + item.ColumnName + ")";
                }

                co.Builder.Append(colName);
            }

            co.Builder.Append(" ");
            // IsNull items end here with IS NULL or IS NOT NULL and bind no value.
            if (item.IsNull)
            {
                switch (item.Op)
                {
                    case Operator.Equals:
                        co.Builder.Append("IS NULL");
                        break;
                    case Operator.NotEquals:
                        co.Builder.Append("IS NOT NULL");
                        break;
                    default:
                        throw new InvalidOperationException("Null clause was not Equals or NotEquals: " + item.Op);
                }
            }
            else
            {
                if (item.Op == Operator.Exists || item.Op == Operator.NotExists)
                {
                    if (item.ColumnValue is string)
                    {
                        string tmpSelect = item.ColumnValue.ToString();
                        // A string value longer than ten characters with SELECT and a space in its
                        // first ten is written as a subquery: its first character is dropped, the
                        // rest follows the operator, and no value is bound.
                        if (tmpSelect.Length > 10 && tmpSelect.Substring(0, 10).ToUpper(CultureInfo.InvariantCulture).Contains("SELECT "))
                        {
                            co.Builder.Append(DBUtils.GetOperatorString(item.Op) + " " + tmpSelect.Substring(1));
                            return;
                        }
                    }
                }

                if (colDef.DataType == DataType.Char || colDef.DataType == DataType.VarChar)
                {
                    // Example: VarChar column NAME with Equals and value abc writes
                    // NLS_UPPER(NAME), the operator string and NLS_UPPER(?), and binds ABC from
                    // below.
                    co.Builder.Append(DBUtils.GetOperatorString(item.Op)).Append(" NLS_UPPER(?)");
                }
                else
                {
                    co.Builder.Append(DBUtils.GetOperatorString(item.Op)).Append(" ?");
                }

                ColumnDefinition ColDef = tableDef.GetColumnDefinition(item.ColumnName);
                
                if (ColDef == null)
                {
                    throw new InvalidOperationException(
                        $"Column '{item.ColumnName}' does not exist on TableDefinition '{tableDef.TableName}'");
                }

                // Make the case sensitive.
                object value = item.ColumnValue;
                if (colDef.DataType == DataType.Char || colDef.DataType == DataType.VarChar)
                {
                    // A text column's value is bound as its ToString text upper-cased with the
                    // current culture, matching the NLS_UPPER on the placeholder.
                    value = item.ColumnValue.ToString().ToUpper(CultureInfo.CurrentCulture);
                }

                // The bound value takes the column's declared type and length and pairs with the
                // single placeholder appended above.
                co.AddWhereValue(item.Op, colDef.DataType, colDef.ColumnLength, value);
            }
        }
    }
}
