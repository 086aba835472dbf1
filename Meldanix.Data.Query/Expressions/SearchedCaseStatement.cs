/*
 * Models a searched CASE statement: an ordered list of WHEN/THEN pairs plus the ELSE column held
 * by the CaseStatement base. AliasColumns rewrites table-bound columns to their aliased forms
 * through the alias visitor. CopyWithConstantValues binds queued constant values into a copy: the
 * pairs take them in list order, and the ELSE literal takes one last. Equality compares the pair
 * sequence and the ELSE column, while the hash code uses only the pairs.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Utils;

namespace Meldanix.Data.Query.Expressions
{
    /// <summary>
    /// A SearchedCaseStatement
    /// </summary>
    public sealed class SearchedCaseStatement : CaseStatement, IEquatable<SearchedCaseStatement>
    {
        /// <summary>
        /// The expressions
        /// </summary>
        public List<SearchedCaseExpression> CaseExpressions { get; internal set; }

        internal SearchedCaseStatement(DatabaseColumn assignmentColumn)
            : base(assignmentColumn)
        {
        }

        internal SearchedCaseStatement()
        {
        }

        public override void Accept(ISqlExpressionVisitor sqlExpressionVisitor)
        {
            sqlExpressionVisitor.Visit(this);
        }

        /// <summary>
        /// Every WHEN condition is visited. A THEN or ELSE column is replaced only when it belongs
        /// to a table, so columns with no TableDefinition stay untouched.
        /// </summary>
        internal override void AliasColumns(CaseExpressionAliasVisitor caseExpressionAliasVisitor)
        {
            foreach (var caseExpression in CaseExpressions)
            {
                caseExpression.WhenExpression.Accept(caseExpressionAliasVisitor);
                if (caseExpression.ThenDatabaseColumn.TableDefinition != null)
                {
                    caseExpression.ThenDatabaseColumn = caseExpressionAliasVisitor.GetAliasedDatabaseColumn(caseExpression.ThenDatabaseColumn);
                }
            }

            if (ElseDatabaseColumn != null && ElseDatabaseColumn.TableDefinition != null)
            {
                ElseDatabaseColumn = caseExpressionAliasVisitor.GetAliasedDatabaseColumn(ElseDatabaseColumn);
            }
        }

        public bool Equals(SearchedCaseStatement other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Pairs are compared in order, so the same pairs in a different order make the
            // statements unequal.
            return EqualsHelper.SequenceEqualTo(CaseExpressions, other.CaseExpressions)
                   && EqualsHelper.EqualTo(ElseColumn, other.ElseColumn);
        }

        public override bool Equals(IProjectedColumn other) { return Equals(other as SearchedCaseStatement); }

        public override bool Equals(object obj) { return Equals(obj as SearchedCaseStatement); }

        /// <summary>
        /// Only the pairs are hashed. Statements that differ only in ELSE share a hash, which still
        /// agrees with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            var caseStatement = new HashCodeHelper();
            foreach (var condition in CaseExpressions)
            {
                caseStatement.Add(condition);
            }

            return caseStatement.ToHashCode();
        }

        /// <summary>
        /// The copy keeps its CASE logic but is re-pointed at the inline view's table under the
        /// given alias.
        /// </summary>
        internal override DatabaseColumn CopyAsReferenceToInlineViewColumn(TableDefinition tableDefinition, string columnAlias)
        {
            var copy = (SearchedCaseStatement)Clone();
            copy.TableDefinition = tableDefinition;
            copy.Alias = columnAlias;
            return copy;
        }

        /// <summary>
        /// A fresh list is built so the source statement keeps its own pairs. Example: two pairs,
        /// each with a dynamic WHEN and a literal THEN, and a literal ELSE, with queue [a, b, c, d,
        /// e]: pair one takes a and b, pair two takes c and d, and ELSE takes e. Any literal
        /// reached after the queue runs out keeps its column.
        /// </summary>
        internal SearchedCaseStatement CopyWithConstantValues(Queue<object> dynamicParameters)
        {
            var caseStatement = (SearchedCaseStatement)MemberwiseClone();
            List<SearchedCaseExpression> caseExpressions = new List<SearchedCaseExpression>();
            foreach (var originalCaseExpression in CaseExpressions)
            {
                var newCaseExpression = originalCaseExpression.CopyWithConstantValues(DataType, dynamicParameters);
                caseExpressions.Add(newCaseExpression);
            }

            if (ElseDatabaseColumn is LiteralColumn<object> && dynamicParameters.Count > 0)
            {
                // The ELSE literal is typed with this statement's DataType, the same type passed
                // to each pair.
                caseStatement.ElseDatabaseColumn = LiteralColumn<object>.CreateWithConstantValue(DataType, dynamicParameters.Dequeue());
            }

            caseStatement.CaseExpressions = caseExpressions;
            return caseStatement;
        }

        internal override CaseStatement CopyWithAssignment(DatabaseColumn assignmentColumn)
        {
            // The new statement shares the same CaseExpressions list instance, so a later change
            // to that list shows in both statements.
            var caseStatement = new SearchedCaseStatement(assignmentColumn)
            {
                CaseExpressions = CaseExpressions,
                ElseDatabaseColumn = ElseDatabaseColumn
            };

            // The validation runs after the initializer has set ELSE, so the new statement is
            // fully populated when the assignment column is checked.
            caseStatement.ValidateColumnWithElse(assignmentColumn);
            return caseStatement;
        }
    }
}
