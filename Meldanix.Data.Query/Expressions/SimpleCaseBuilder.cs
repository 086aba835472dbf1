/*
 * Accumulates the parts of a simple CASE statement: one driving column, an ordered list of
 * WHEN/THEN expressions and an optional ELSE. On Build it type-checks them before handing them to
 * a SimpleCaseStatement. The setters only store values, so a later call overwrites an earlier
 * driving or ELSE column.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core;

namespace Meldanix.Data.Query.Expressions
{
    internal class SimpleCaseBuilder
    {
        private DatabaseColumn _drivingColumn;
        private DatabaseColumn _elseColumn;
        private List<SimpleCaseExpression> _caseExpressions = new List<SimpleCaseExpression>();

        internal SimpleCaseBuilder()
        {
        }

        /// <summary>
        /// Build can run repeatedly, and each statement receives this builder's own list rather
        /// than a copy, so expressions added afterward also appear in statements already built.
        /// </summary>
        internal SimpleCaseStatement Build()
        {
            // first ensure that all columns are of the same type.
            foreach (var caseExpr in _caseExpressions)
            {
                // A WHEN whose DataType is Unknown skips this check; otherwise it must equal the
                // driving column's type.
                if (caseExpr.WhenDatabaseColumn.DataType != DataType.Unknown &&
                    caseExpr.WhenDatabaseColumn.DataType != _drivingColumn.DataType)
                    throw new ArgumentException("Type mismatch in CASE Statement: WHEN/Column");

                // THEN types are compared only with a known ELSE type and never with each other,
                // so with no ELSE the THEN types go unchecked.
                if (_elseColumn != null &&
                    _elseColumn.DataType != DataType.Unknown &&
                    caseExpr.ThenDatabaseColumn.DataType != DataType.Unknown &&
                    caseExpr.ThenDatabaseColumn.DataType != _elseColumn.DataType) 
                    throw new ArgumentException("Type mismatch in CASE Statement: THEN/ELSE");
            }

            // now that they're all the same, build the statement
            var simpleCase = new SimpleCaseStatement
            {
                DrivingDatabaseColumn = _drivingColumn,
                ElseDatabaseColumn = _elseColumn,
                CaseExpressions = _caseExpressions
            };
            return simpleCase;
        }

        internal void SetDrivingColumn(DatabaseColumn databaseColumn)
            => _drivingColumn = databaseColumn;

        internal void AddCaseExpression(SimpleCaseExpression simpleCaseExpression)
            => _caseExpressions.Add(simpleCaseExpression);

        internal void SetElse(DatabaseColumn databaseColumn) => _elseColumn = databaseColumn;
    }
}
