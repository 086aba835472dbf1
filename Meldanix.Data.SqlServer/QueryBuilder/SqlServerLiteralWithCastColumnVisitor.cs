using System.Data;
using Meldanix.Data.SqlServer.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    /// <summary>
    /// Column visitor that adds literals with cast information
    /// </summary>
    class SqlServerLiteralWithCastColumnVisitor : SqlServerLiteralColumnVisitor
    {
        /// <summary>
        /// Initialize a new instance of <see cref="SqlServerLiteralWithCastColumnVisitor"/> class
        /// </summary>
        /// <param name="builder">The query node builder</param>
        /// <param name="dataTypeConverter">Data type converter for this visitor</param>
        internal SqlServerLiteralWithCastColumnVisitor(QueryNodeBuilder builder, DataTypeConverter dataTypeConverter)
            : base(builder, dataTypeConverter)
        {
        }

        /// <summary>
        /// Delayed parameters also take the cast-info path, so both overrides attach this visitor's
        /// converter.
        /// </summary>
        internal override void AddDelayedParameter()
        {
            Builder.AddDelayedParameterWithCastInfo(DataTypeConverter);
        }

        internal override void AddParameter(object value, SqlDbType sqlDbType, long length)
        {
            // The builder takes type and length before the value, the reverse of this method's
            // parameter order.
            Builder.AddParameterWithCastInfo(sqlDbType, length, value, DataTypeConverter);
        }
    }
}
