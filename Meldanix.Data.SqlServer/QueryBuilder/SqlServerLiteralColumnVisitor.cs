/*
 * Turns a literal value in a query into a parameter on the builder. VisitLiteral picks the SQL
 * type through the converter and, for character types, the length. The two virtual Add methods are
 * where a subclass can change how the parameter is added.
 */
namespace Meldanix.Data.SqlServer.QueryBuilder
{
    using System.Data;
    using DataProvider.QueryBuilder;
    using Meldanix.Data.Query.Expressions;

    internal class SqlServerLiteralColumnVisitor
    {
        protected QueryNodeBuilder Builder { get; }
        protected DataTypeConverter DataTypeConverter { get; }

        internal SqlServerLiteralColumnVisitor(QueryNodeBuilder builder, DataTypeConverter dataTypeConverter)
        {
            Builder = builder;
            DataTypeConverter = dataTypeConverter;
        }

        public void Visit<T>(LiteralColumn<T> column)
        {
            VisitLiteral(column.DataType, column.Value);
        }

        internal void VisitLiteral(DataType dataType, object value)
        {
            // Unknown gets no SQL type here. The builder receives the converter instead and adds
            // the parameter as delayed.
            if (dataType == DataType.Unknown)
            {
                AddDelayedParameter();
            }
            else
            {
                var sqlDbType = DataTypeConverter.Convert(dataType);
                long length = 0;
                switch (sqlDbType)
                {
                    case SqlDbType.Char:
                    case SqlDbType.NChar:
                    case SqlDbType.VarChar:
                    case SqlDbType.NVarChar:
                        // The length is the text length, so "hello" gives 5. A null value for a
                        // character type would throw at ToString.
                        length = value.ToString().Length;
                        break;
                }
                AddParameter(value, sqlDbType, length);
            }
        }

        internal virtual void AddDelayedParameter()
        {
            Builder.AddDelayedParameter(DataTypeConverter);
        }

        internal virtual void AddParameter(object value, SqlDbType sqlDbType, long length)
        {
            Builder.AddParameter(sqlDbType, length, value);
        }
    }
}
