/*
 * Writes CAST expressions for where and join conditions. Visit passes the cast's column, target
 * DataType, length, precision and scale to VisitCast. VisitCast maps the DataType through the
 * injected DataTypeConverter, picks a size suffix, and writes CAST(column AS TYPE(suffix)). The
 * column text comes from the injected column visitor, which may be the plain or the
 * case-insensitive one.
 */
namespace Meldanix.Data.Oracle.QueryBuilder
{
    using System;
    using Meldanix.Data.DataProvider.QueryBuilder;
    using Meldanix.Data.Query.Expressions;
    using global::Oracle.ManagedDataAccess.Client;

    /// <summary>
    /// Writes Oracle sql to the query builder for where/join
    /// conditions when Cast functions are used.
    /// </summary>
    internal class OracleCondtionSqlExpressionVisitor : IWhereSqlExpressionVisitor, IJoinSqlExpressionVisitor
    {
        private readonly QueryNodeBuilder _builder;
        /// <summary>
        /// Either converter subclass. With Unicode on, the OnBase one turns ASCII and TextChar into
        /// NVarchar2 and NChar, which changes the suffix branch taken in VisitCast.
        /// </summary>
        private readonly DataTypeConverter _converter;
        private readonly IDatabaseColumnVisitor _databaseColumnVisitor;
        /// <summary>
        /// Caps written when a requested length exceeds 1000; the NVARCHAR2 cap is half the
        /// VARCHAR2 one.
        /// </summary>
        private const int MAX_VARCHAR2_LENGTH = 4000;
        private const int MAX_NVARCHAR2_LENGTH = 2000;

        internal OracleCondtionSqlExpressionVisitor(QueryNodeBuilder builder, DataTypeConverter converter, IDatabaseColumnVisitor databaseColumnVisitor)
        {
            _builder = builder;
            _converter = converter;
            _databaseColumnVisitor = databaseColumnVisitor;
        }

        public void Visit(CastFunction function)
        {
            VisitCast(function.OriginalDatabaseColumn, function.DataType, function.ColumnLength, function.Precision,
                function.Scale);
        }

        /// <summary>
        /// A length above 1000 is replaced by the cap, so 1500 gives (4000). A length of 1000 or
        /// less is written unchanged, so 255 gives (255).
        /// </summary>
        private static string getVarchar2LengthSuffix(long length)
        {
            return length > 1000 ? $"({MAX_VARCHAR2_LENGTH})" : $"({length})";
        }

        /// <summary>
        /// Same threshold of 1000 but capped at 2000: 1500 gives (2000), while 300 gives (300).
        /// </summary>
        private static string getNVarchar2LengthSuffix(long length)
        {
            return length > 1000 ? $"({MAX_NVARCHAR2_LENGTH})" : $"({length})";
        }

        internal void VisitCast(IDatabaseColumn column, DataType dataType, long length, int precision, int scale)
        {
            var oracleDataType = _converter.Convert(dataType);
            string dataTypeSuffix = string.Empty;
            if (oracleDataType == OracleDataType.Varchar2)
            {
                dataTypeSuffix = getVarchar2LengthSuffix(length);
            }
            else if (oracleDataType == OracleDataType.NVarchar2)
            {
                dataTypeSuffix = getNVarchar2LengthSuffix(length);
            }
            else if (oracleDataType == OracleDataType.Char || oracleDataType == OracleDataType.NChar)
            {
                dataTypeSuffix = $"({length})";
            }
            else if (oracleDataType == OracleDataType.Decimal && precision > 0)
            {
                // Precision 10 and scale 2 give NUMBER(10, 2). A precision of 0 leaves plain
                // NUMBER, and types such as Double or Date get no suffix.
                dataTypeSuffix = $"({precision}, {scale})";
            }
            // The opening text goes first, the column visitor writes the column, and the closing
            // text follows, so the result nests only if that visitor appends to this same builder.
            // Example with the plain visitor: ASCII, length 50 and no Unicode give CAST(t.NAME AS
            // VARCHAR2(50)).
            _builder.Append("CAST(");
            column.Accept(_databaseColumnVisitor);
            _builder.Append(" AS " + convertToOracleSqlString(oracleDataType.DbType) + dataTypeSuffix + ")");
        }

        /// <summary>
        /// Maps the driver enum to the SQL type name written after AS. Double becomes FLOAT(53) and
        /// Decimal becomes NUMBER, and any value not listed throws ArgumentOutOfRangeException.
        /// </summary>
        private static string convertToOracleSqlString(OracleDbType type)
        {
            switch (type)
            {
                case OracleDbType.BFile:
                    return "BFILE";
                case OracleDbType.Blob:
                    return "BLOB";
                case OracleDbType.Byte:
                    return "byte";
                case OracleDbType.Char:
                    return "CHAR";
                case OracleDbType.Clob:
                    return "CLOB";
                case OracleDbType.Date:
                    return "DATE";
                case OracleDbType.Decimal:
                    return "NUMBER";
                case OracleDbType.Double:
                    return "FLOAT(53)";
                case OracleDbType.Int16:
                    return "NUMBER(5)";
                case OracleDbType.Int32:
                    return "NUMBER(10)";
                case OracleDbType.Int64:
                    return "NUMBER(19)";
                case OracleDbType.IntervalDS:
                    return "INTERVAL DAY TO SECOND";
                case OracleDbType.IntervalYM:
                    return "INTERVAL YEAR TO MONTH";
                case OracleDbType.Long:
                    return "LONG";
                case OracleDbType.LongRaw:
                    return "LONG RAW";
                case OracleDbType.NChar:
                    return "NCHAR";
                case OracleDbType.NClob:
                    return "NCLOB";
                case OracleDbType.NVarchar2:
                    return "NVARCHAR2";
                case OracleDbType.Raw:
                    return "RAW";
                case OracleDbType.RefCursor:
                    return "REF CURSOR";
                case OracleDbType.Single:
                    return "FLOAT(23)";
                case OracleDbType.TimeStamp:
                    return "TIMESTAMP";
                case OracleDbType.TimeStampLTZ:
                    return "TIMESTAMP WITH LOCAL TIME ZONE";
                case OracleDbType.TimeStampTZ:
                    return "TIMESTAMP WITH TIME ZONE";
                case OracleDbType.Varchar2:
                    return "VARCHAR2";
                case OracleDbType.XmlType:
                    return "XMLType";
            }
            throw new ArgumentOutOfRangeException($"Unknown OracleDbType value: {type.ToString()}");
        }
    }
}
