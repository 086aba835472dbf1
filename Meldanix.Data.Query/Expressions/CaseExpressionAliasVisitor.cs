/*
 * Rewrites the columns inside CASE expression conditions so they point at the form a TableMap
 * gives back for them. Each Visit overload handles one condition kind and replaces either its
 * single column or its left and right columns in place. A column is replaced only when it has a
 * TableDefinition. Every replacement goes through GetAliasedDatabaseColumn, which asks the table
 * map for the mapped column and rejects it if it carries an alias. Because the conditions are
 * changed in place, a visited condition holds the mapped columns afterwards, not the ones it was
 * built with.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Query.Expressions
{
    internal class CaseExpressionAliasVisitor : ICaseExpressionVisitor
    {
        /// <summary>
        /// Table map used for every column lookup; it is set only by the constructor.
        /// </summary>
        private TableMap _tableMap;

        internal CaseExpressionAliasVisitor( TableMap tableMap )
        {
            _tableMap = tableMap;
        }

        public void Visit( CaseColumnEqualsCondition condition )
        {
            // A column with no TableDefinition is kept as it is and never passed to the table map.
            if( condition.DatabaseColumn.TableDefinition != null )
            {
                condition.DatabaseColumn = GetAliasedDatabaseColumn( condition.DatabaseColumn );
            }
        }
        public void Visit( CaseColumnEqualsColumnCondition condition )
        {
            // The two sides are checked separately, so one side can be replaced while the other
            // keeps its original column.
            if( condition.LeftDatabaseColumn.TableDefinition != null )
            {
                condition.LeftDatabaseColumn = GetAliasedDatabaseColumn( condition.LeftDatabaseColumn );
            }
            if( condition.RightDatabaseColumn.TableDefinition != null )
            {
                condition.RightDatabaseColumn = GetAliasedDatabaseColumn( condition.RightDatabaseColumn );
            }
        }

        public void Visit( CaseColumnGreaterThanColumnCondition condition )
        {
            if( condition.LeftDatabaseColumn.TableDefinition != null )
            {
                condition.LeftDatabaseColumn = GetAliasedDatabaseColumn( condition.LeftDatabaseColumn );
            }
            if( condition.RightDatabaseColumn.TableDefinition != null )
            {
                condition.RightDatabaseColumn = GetAliasedDatabaseColumn( condition.RightDatabaseColumn );
            }
        }

        public void Visit( CaseColumnGreaterThanCondition condition )
        {
            if( condition.DatabaseColumn.TableDefinition != null )
            {
                condition.DatabaseColumn = GetAliasedDatabaseColumn( condition.DatabaseColumn );
            }
        }

        /// <summary>
        /// The null checks follow the same single-column rule as the comparison conditions: only
        /// the column reference changes, not the test.
        /// </summary>
        public void Visit( CaseColumnIsNotNullCondition condition )
        {
            if( condition.DatabaseColumn.TableDefinition != null)
            {
                condition.DatabaseColumn = GetAliasedDatabaseColumn( condition.DatabaseColumn);
            }
        }
        public void Visit( CaseColumnGreaterThanEqualsCondition condition )
        {
            if( condition.DatabaseColumn.TableDefinition != null )
            {
                condition.DatabaseColumn = GetAliasedDatabaseColumn( condition.DatabaseColumn );
            }
        }

        public void Visit( CaseColumnIsNullCondition condition )
        {
            if( condition.DatabaseColumn.TableDefinition != null )
            {
                condition.DatabaseColumn = GetAliasedDatabaseColumn( condition.DatabaseColumn );
            }
        }

        public void Visit( CaseColumnGreaterThanEqualsColumnCondition condition )
        {
            if( condition.LeftDatabaseColumn.TableDefinition != null )
            {
                condition.LeftDatabaseColumn = GetAliasedDatabaseColumn( condition.LeftDatabaseColumn );
            }
            if( condition.RightDatabaseColumn.TableDefinition != null )
            {
                condition.RightDatabaseColumn = GetAliasedDatabaseColumn( condition.RightDatabaseColumn );
            }
        }
        /// <summary>
        /// The less-than variants mirror the greater-than ones, with the same TableDefinition guard
        /// on each column.
        /// </summary>
        public void Visit( CaseColumnLessThanCondition condition )
        {
            if( condition.DatabaseColumn.TableDefinition != null )
            {
                condition.DatabaseColumn = GetAliasedDatabaseColumn( condition.DatabaseColumn );
            }
        }
        public void Visit( CaseColumnLessThanEqualsCondition condition )
        {
            if( condition.DatabaseColumn.TableDefinition != null )
            {
                condition.DatabaseColumn = GetAliasedDatabaseColumn( condition.DatabaseColumn );
            }
        }

        /// <summary>
        /// Both columns of a column-to-column comparison go through the same alias check, so either
        /// side can raise the exception.
        /// </summary>
        public void Visit( CaseColumnLessThanColumnCondition condition )
        {
            if( condition.LeftDatabaseColumn.TableDefinition != null )
            {
                condition.LeftDatabaseColumn = GetAliasedDatabaseColumn( condition.LeftDatabaseColumn );
            }
            if( condition.RightDatabaseColumn.TableDefinition != null )
            {
                condition.RightDatabaseColumn = GetAliasedDatabaseColumn( condition.RightDatabaseColumn );
            }
        }
        public void Visit( CaseColumnLessThanEqualsColumnCondition condition )
        {
            if( condition.LeftDatabaseColumn.TableDefinition != null )
            {
                condition.LeftDatabaseColumn = GetAliasedDatabaseColumn( condition.LeftDatabaseColumn );
            }
            if( condition.RightDatabaseColumn.TableDefinition != null )
            {
                condition.RightDatabaseColumn = GetAliasedDatabaseColumn( condition.RightDatabaseColumn );
            }
        }

        /// <summary>
        /// Looks up the mapped column and throws QueryBuildingException if its Alias is non-empty.
        /// A null or empty Alias passes, and the mapped column is returned in place of the input.
        /// </summary>
        internal DatabaseColumn GetAliasedDatabaseColumn( DatabaseColumn column )
        {
            DatabaseColumn inlineViewColumn = _tableMap.GetAliasedDatabaseColumn( column );
            // string.IsNullOrEmpty treats a null Alias and an empty Alias alike, so only a real
            // alias name triggers the exception.
            if( !string.IsNullOrEmpty( inlineViewColumn.Alias ) )
            {
                throw new QueryBuildingException( "Columns cannot be aliased in a CASE expression condition referenced by an inline view." );
            }

            return inlineViewColumn;
        }
    }
}
