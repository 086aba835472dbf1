/*
 * Wraps an OracleParameter so the data layer can handle it as a DatabaseParameter while Oracle
 * code keeps typed access to it.
 */
using Meldanix.Data.DataProvider.DatabaseOperation;
using Oracle.ManagedDataAccess.Client;

namespace Meldanix.Data.Oracle.DatabaseOperation
{
    internal sealed class OracleDatabaseParameter : DatabaseParameter
    {
        public OracleDatabaseParameter(OracleParameter parameter)
            : base(parameter)
        {
            OracleParameter = parameter;
        }
        internal OracleParameter OracleParameter { get; }

        public override DatabaseParameter DeepCopy()
        {
            // Wraps a clone of the underlying parameter instead of sharing the same parameter.
            return new OracleDatabaseParameter((OracleParameter)((System.ICloneable)OracleParameter).Clone());
        }
    }
}
