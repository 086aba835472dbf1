using System;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Utils;
using System.Collections.Generic;

namespace Meldanix.Data.Query.Expressions
{
    /// <summary>
    /// Provides an if / then / else construct with a simple case (i.e. driving column) CASE expression
    /// </summary>
    public sealed class SimpleCaseStatement : CaseStatement, IEquatable<SimpleCaseStatement>
    {
        #region Class Implementation

        internal DatabaseColumn DrivingDatabaseColumn { get; set; }

        /// <summary>
        /// The Searched Case Column
        /// </summary>
        public IDatabaseColumn DrivingColumn
        {
            get { return Guard.CastDatabaseColumnTo<IDatabaseColumn>(DrivingDatabaseColumn, "Driving Column"); }
        }

        /// <summary>
        /// Gets the case expressions.
        /// </summary>
        /// <value>
        /// The case expressions.
        /// </value>
        public List<SimpleCaseExpression> CaseExpressions { get; internal set; }

        internal SimpleCaseStatement()
        {

        }
        internal SimpleCaseStatement(DatabaseColumn assignmentColumn)
            : base(assignmentColumn)
        {
        }

        /// <summary>
        /// Rewrites columns in place on the existing case expressions. Columns without a
        /// TableDefinition, such as literals, are left as they are.
        /// </summary>
        internal override void AliasColumns(CaseExpressionAliasVisitor caseExpressionAliasVisitor)
        {
            DrivingDatabaseColumn = caseExpressionAliasVisitor.GetAliasedDatabaseColumn(DrivingDatabaseColumn);
            foreach (var caseExpression in CaseExpressions)
            {
                // The columns in the COALESCE can be something other than a real database column (for example string literals or dates).   
                // These columns do not define a table so cant be aliased.
                // Only call the visitor for database columns.
                if (caseExpression.WhenDatabaseColumn.TableDefinition != null)
                    caseExpression.WhenDatabaseColumn = caseExpressionAliasVisitor.GetAliasedDatabaseColumn(caseExpression.WhenDatabaseColumn);
                if (caseExpression.ThenDatabaseColumn.TableDefinition != null)
                    caseExpression.ThenDatabaseColumn = caseExpressionAliasVisitor.GetAliasedDatabaseColumn(caseExpression.ThenDatabaseColumn);
            }
            // With no ELSE there is nothing to alias. An ELSE literal without a table is skipped
            // like the WHEN/THEN literals.
            if (ElseColumn != null && ElseDatabaseColumn.TableDefinition != null)
                ElseDatabaseColumn = caseExpressionAliasVisitor.GetAliasedDatabaseColumn(ElseDatabaseColumn);
        }

        /// <summary>
        /// <para>Accepts the specified visitor.</para>
        /// </summary>
        /// <param name="sqlExpressionVisitor">
        /// <para>The visitor.</para>
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="sqlExpressionVisitor"/> is null.</para>
        /// </exception>
        public override void Accept(ISqlExpressionVisitor sqlExpressionVisitor)
        {
            Guard.VerifyArgumentNotNull(sqlExpressionVisitor, "sqlExpressionVisitor");

            sqlExpressionVisitor.Visit(this);
        }

        /// <summary>
        /// Determines whether the specified <see cref="Meldanix.Data.Query.Expressions.SimpleCaseStatement"/> is equal to the current <see cref="Meldanix.Data.Query.Expressions.SimpleCaseStatement"/>.
        /// </summary>
        /// <returns><c>true</c> if the specified <see cref="Meldanix.Data.Query.Expressions.SimpleCaseStatement"/> is equal to the current
        /// <see cref="Meldanix.Data.Query.Expressions.SimpleCaseStatement"/>; otherwise, <c>false</c>.</returns>
        /// <param name="other">The <see cref="Meldanix.Data.Query.Expressions.SimpleCaseStatement"/> to compare with the current
        /// <see cref="Meldanix.Data.Query.Expressions.SimpleCaseStatement"/>.</param>
        /// <filterpriority>2</filterpriority>
        public bool Equals(SimpleCaseStatement other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // A missing driving column is passed as a null IDatabaseColumn instead of going
            // through the DrivingColumn getter. Case expressions are compared in sequence, so the
            // same pairs in another order are not equal.
            return EqualsHelper.SequenceEqualTo(CaseExpressions, other.CaseExpressions) && EqualsHelper.EqualTo(ElseColumn, other.ElseColumn) && EqualsHelper.EqualTo(DrivingDatabaseColumn == null ? null as IDatabaseColumn : DrivingColumn, other.DrivingDatabaseColumn == null ? null as IDatabaseColumn : other.DrivingColumn);
        }

        /// <summary>
        /// <para>Determines whether the specified <see cref="object"/> is equal to the current
        /// <see cref="Meldanix.Data.Query.Expressions.SimpleCaseStatement"/>.</para>
        /// </summary>
        /// <returns><para><c>true</c> if the specified <see cref="object"/> is equal to the current
        /// <see cref="Meldanix.Data.Query.Expressions.SimpleCaseStatement"/>; otherwise, <c>false</c>.</para></returns>
        /// <param name="obj">The <see cref="object"/> to compare with the current
        /// <see cref="Meldanix.Data.Query.Expressions.SimpleCaseStatement"/>.</param>
        /// <filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            return Equals(obj as SimpleCaseStatement);
        }

        /// <summary>
        /// Returns a value that indicates whether the current instance is equal to a specified object.
        /// </summary>
        /// <returns>
        /// true if <paramref name="other"/> is equal to the current instance; otherwise, false.
        /// </returns>
        /// <param name="other">An <see cref="T:Meldanix.Data.DataProvider.QueryBuilder.IProjectedColumn"/> that is compared to the current instance
        /// for equality.</param><filterpriority>2</filterpriority>
        public override bool Equals(IProjectedColumn other)
        {
            return Equals(other as SimpleCaseStatement);
        }

        /// <summary>
        /// <para>Serves as a hash function for a particular type</para>
        /// </summary>
        /// <remarks>
        /// This method is compatible with the <see cref="M:Meldanix.Data.Query.Expressions.SimpleCaseStatement.Equals(System.Object)"/>
        /// </remarks>
        /// <returns><para>A hash code for the current
        /// <see cref="Meldanix.Data.Query.Expressions.SimpleCaseStatement"/>.</para></returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            // Only the case expressions feed the hash. Statements that differ only in ELSE or
            // driving column hash alike, and Equals still tells them apart.
            HashCodeHelper combinedHashCodeValue = new HashCodeHelper();
            foreach (var c in CaseExpressions)
            {
                combinedHashCodeValue.Add(c);
            }
            return combinedHashCodeValue.ToHashCode();
        }

        /// <summary>
        /// The clone is re-pointed at the inline view's table and takes the view's column alias.
        /// </summary>
        internal override DatabaseColumn CopyAsReferenceToInlineViewColumn(TableDefinition tableDefinition, string columnAlias)
        {
            var copy = (SimpleCaseStatement)Clone();
            copy.TableDefinition = tableDefinition;
            copy.Alias = columnAlias;
            return copy;
        }

        /// <summary>
        /// Consumes the queue in a fixed order: each literal THEN value in list order, then the
        /// ELSE value. Once the queue is empty, the remaining literals keep their current values
        /// instead of throwing.
        /// </summary>
        internal SimpleCaseStatement CopyWithConstantValues(Queue<object> dynamicParameters)
        {
            // MemberwiseClone is shallow, so a fresh list is built below and the original
            // statement's CaseExpressions list is never modified.
            SimpleCaseStatement copy = (SimpleCaseStatement)MemberwiseClone();

            var copiedExpressions = new List<SimpleCaseExpression>();
            foreach (var exp in CaseExpressions)
            {
                // Expressions without a literal THEN, or left over after the queue runs out, are
                // shared with the original rather than copied.
                var copiedExp = exp;
                if (exp.ThenDatabaseColumn is LiteralColumn<Object> && dynamicParameters.Count > 0)
                {
                    copiedExp = copiedExp.CopyWithConstantValues(dynamicParameters);
                }
                copiedExpressions.Add(copiedExp);
            }

            if (ElseDatabaseColumn is LiteralColumn<Object> && dynamicParameters.Count > 0)
            {
                // As for THEN, the ELSE literal takes its value's own type.
                var value = dynamicParameters.Dequeue();
                copy.ElseDatabaseColumn = LiteralColumn<Object>.CreateWithConstantValue(
                    value == null ? DrivingDatabaseColumn.DataType : LiteralColumn<Object>.GetDataTypeFromType(value.GetType()), value);
            }

            copy.CaseExpressions = copiedExpressions;
            return copy;

        }

        internal override CaseStatement CopyWithAssignment(DatabaseColumn assignmentColumn)
        {
            // The new statement shares the CaseExpressions list and its expression objects with
            // this one, so AliasColumns on either one rewrites the WHEN/THEN columns seen by both.
            var simpleCaseStatement = new SimpleCaseStatement(assignmentColumn) { CaseExpressions = CaseExpressions, ElseDatabaseColumn = ElseDatabaseColumn, DrivingDatabaseColumn = DrivingDatabaseColumn };
            simpleCaseStatement.ValidateColumnWithElse(assignmentColumn);
            return simpleCaseStatement;
        }
        #endregion

    }
}
