/*
 * Wraps an ADO.NET SqlParameter and keeps it reachable as SqlParameter. DeepCopy wraps a clone
 * made through ICloneable, so setting the copy's value leaves the original parameter unchanged.
 */
using System.Data.SqlClient;
using Meldanix.Data.DataProvider.DatabaseOperation;

namespace Meldanix.Data.SqlServer.DatabaseOperation
{
    internal sealed class SqlServerDatabaseParameter : DatabaseParameter
    {
        internal SqlServerDatabaseParameter(SqlParameter parameter)
          : base(parameter)
        {
            SqlParameter = parameter;
        }

        internal SqlParameter SqlParameter { get; }

        public override DatabaseParameter DeepCopy() => new SqlServerDatabaseParameter((SqlParameter)((System.ICloneable)SqlParameter).Clone());
    }
}
