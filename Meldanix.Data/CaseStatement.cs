using System;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Query.Expressions;

namespace Meldanix.Data
{
    /// <summary>
    /// Builds a case expression, both searched and simple, in the database.  Supports nested case expressions
    /// </summary>
    public abstract class CaseStatement : SQLExpression, ICloneable, ICaseStatement, ISqlExpression
    {
        internal CaseStatement(DatabaseColumn column)
            : base(column)
        {
            // CaseLength is fixed at construction from the driving column's length and has no
            // setter afterwards.
            CaseLength = column.Length;
        }

        /// <summary>
        /// Searched CASE has no driving column, so CaseLength stays at zero here.
        /// </summary>
        internal CaseStatement()
        {
        }

        /// <summary>
        /// Visits the column using the given <see cref="ISqlExpressionVisitor"/>
        /// </summary>
        /// <param name="sqlExpressionVisitor">visitor that will visit this object</param>
        public abstract void Accept(ISqlExpressionVisitor sqlExpressionVisitor);

        #region Implementation of IProjectedColumn

        /// <summary>
        /// Visits the column using the given <see cref="IProjectedColumnVisitor"/>
        /// </summary>
        /// <param name="projectedColumnVisitor">Visitor that will visit this object</param>
        public void Accept(IProjectedColumnVisitor projectedColumnVisitor)
        {
            Guard.VerifyArgumentNotNull(projectedColumnVisitor, "projectedColumnVisitor");
            projectedColumnVisitor.Visit(this);
        }

        /// <summary>
        /// Determines if this instance equals the given <see cref="IProjectedColumn"/>
        /// </summary>
        /// <param name="other">The <see cref="IProjectedColumn"/> to compare</param>
        /// <returns><c>true</c> if the instance equals the given object and <c>false</c> otherwise</returns>
        public abstract bool Equals(IProjectedColumn other);
        #endregion


        /// <summary>
        /// Lets each concrete CASE assign aliases to the columns inside its branches, including
        /// nested CASE expressions.
        /// </summary>
        internal abstract void AliasColumns(CaseExpressionAliasVisitor caseExpressionAliasVisitor);


        /// <summary>
        /// Checks only the ELSE branch; when there is no ELSE, nothing is checked and the call
        /// passes.
        /// </summary>
        internal void ValidateColumnWithElse(DatabaseColumn assignmentColumn)
        {
            if (ElseDatabaseColumn != null)
            {
                // An ELSE of Unknown type is let through, so an untyped value such as a literal
                // can sit beside any assignment column.
                if (ElseDatabaseColumn.DataType != DataType.Unknown && ElseDatabaseColumn.DataType != assignmentColumn.DataType)
                    throw new ArgumentException("Type mismatch in CASE Statement: ELSE/Column");
            }
        }

        /// <summary>
        /// Concrete cases return a copy bound to the assignment column rather than changing this
        /// instance.
        /// </summary>
        internal abstract CaseStatement CopyWithAssignment(DatabaseColumn assignmentColumn);

        /// <summary>
        /// The actual length of the CASE - will vary depending on the assignment and resulting values
        /// </summary>
        public long CaseLength { get; }


        internal DatabaseColumn ElseDatabaseColumn { get; set; }


        /// <summary>
        /// Returns the ELSE portion of the Case statement
        /// </summary>
        public ICaseColumn ElseColumn
        {
            get
            {
                // Null means the CASE has no ELSE branch, so the database yields NULL when no WHEN
                // matches.
                if (ElseDatabaseColumn == null)
                    return null;

                // The stored ELSE is a plain DatabaseColumn; it must also implement ICaseColumn,
                // which the guard enforces.
                return Guard.CastDatabaseColumnTo<ICaseColumn>(ElseDatabaseColumn, "ELSE Column");
            }
        }
    }
}
