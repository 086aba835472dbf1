/*
 * Carries a fixed SQL string with no parameters. Since it has no state to change, DeepCopy and
 * SuppressParameterization return the same instance, and parameterization is always reported as
 * suppressed.
 */
using Meldanix.Data.DataProvider.DatabaseOperation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Data.Oracle.DatabaseOperation
{
    internal class OracleStringCompiledQuery : OracleCompiledQuery
    {
        public OracleStringCompiledQuery(string sqltext)
        {
            SqlText = sqltext;
        }

        public override string SqlText { get; }

        public override IEnumerable<DatabaseParameter> Parameters => Enumerable.Empty<DatabaseParameter>();

        public override bool IsSuppressedParameterization => true;

        internal override IEnumerable<OracleDatabaseParameter> OracleParameters => Enumerable.Empty<OracleDatabaseParameter>();

        public override CompiledQuery DeepCopy()
        {
            return this;
        }

        public override void SetParameterValues(IEnumerable<object> values)
        {
            // An empty sequence is accepted and ignored, while any value throws and a null
            // sequence throws from Any.
            if (values.Any())
            {
                throw new InvalidOperationException("OracleStringCompiledQuery does not support parameters");
            }
        }

        public override CompiledQuery SuppressParameterization()
        {
            return this;
        }
    }
}
