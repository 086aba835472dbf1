/*
 * Wraps Int and BigInt parameters in a node that emits a CAST to the converter's default integer
 * type, and creates a plain ParameterQueryNode for every other SqlDbType.
 */
using System.Data;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
  internal class ParameterNodeWithCastInfoFactory : ParameterNodeFactory
  {
    private DataTypeConverter _dataTypeConverter;

    internal ParameterNodeWithCastInfoFactory(DataTypeConverter dataTypeConverter)
    {
      _dataTypeConverter = dataTypeConverter;
    }

    internal override ParameterQueryNode Create(SqlDbType dbType, long columnLength, object parameterValue)
    {
      // The default integer type is requested on each Create call rather than stored when the
      // factory is constructed.
      if (dbType == SqlDbType.BigInt || dbType == SqlDbType.Int)
      {
        return new ParameterWithCastInfoQueryNode(
          dbType,
          columnLength,
          parameterValue,
          _dataTypeConverter.GetDefaultIntegerType());
      }

      return new ParameterQueryNode(dbType, columnLength, parameterValue);
    }
  }
}
