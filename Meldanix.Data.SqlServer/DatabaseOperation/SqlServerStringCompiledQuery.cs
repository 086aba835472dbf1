/*
 * Wraps literal SQL text as a compiled query with no parameters. Because it holds only that text,
 * DeepCopy and SuppressParameterization return the same instance, and it always reports
 * parameterization as suppressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.DataProvider.DatabaseOperation;

namespace Meldanix.Data.SqlServer.DatabaseOperation
{
    internal sealed class SqlServerStringCompiledQuery : SqlServerCompiledQuery
    { 
        public SqlServerStringCompiledQuery(string query)
        {
            SqlText = query;
        }

        public override string SqlText { get; }

        public override IEnumerable<DatabaseParameter> Parameters => Enumerable.Empty<DatabaseParameter>();

        public override bool IsSuppressedParameterization => true;

        internal override IEnumerable<SqlServerDatabaseParameter> SqlParameters
        {
            get
            {
                return Enumerable.Empty<SqlServerDatabaseParameter>();
            }
        }

        public override CompiledQuery DeepCopy()
        {
            return this;
        }

        public override void SetParameterValues(IEnumerable<object> values)
        {
            // An empty value list is accepted and ignored, while any value at all throws
            // InvalidOperationException.
            if (values.Any())
            {
                throw new InvalidOperationException($"{nameof(SqlServerStringCompiledQuery)} does not support parameters");
            }
        }

        public override CompiledQuery SuppressParameterization()
        {
            return this;
        }
    }
}
