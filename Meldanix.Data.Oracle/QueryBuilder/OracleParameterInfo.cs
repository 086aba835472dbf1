/*
 * Immutable pair of an OracleDataType and a length, both fixed at construction.
 */
namespace Meldanix.Data.Oracle.QueryBuilder
{
    internal class OracleParameterInfo
    {
        internal OracleParameterInfo(OracleDataType dbType, long length)
        {
            DataType = dbType;
            Length = length;
        }

        internal OracleDataType DataType { get; }
        internal long Length { get; }
    }
}
