/*
 * Represents a constant value as a column, tagged with a DataType, for use in query building.
 * Create infers the DataType from T through GetDataTypeFromType. CreateWithConstantValue works the
 * other way: it starts from a requested DataType and converts an untyped value into the matching
 * CLR type. Two literals are equal when their DataType and Value match, and the hash is built from
 * the same pair. A literal cannot be loaded from result rows, and it reaches case-column visitors
 * through Accept.
 */
using System;
using System.Globalization;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Utils;

namespace Meldanix.Data
{
    /// <summary>
    /// Returns the constant value provided.
    /// </summary>
    public sealed partial class LiteralColumn<T> : DatabaseColumn<T>, ICaseColumn, IEquatable<ICaseColumn>, IEquatable<LiteralColumn<T>>
    {
        /// <summary>
        /// Private, so construction goes through the class's own factory methods, which set Value
        /// and DataType together.
        /// </summary>
        private LiteralColumn() 
        {
        }

        /// <summary>
        /// Factory for LiteralColumn
        /// </summary>
        internal static LiteralColumn<T> Create(T value)
        {
            // DataType comes from T, not from the runtime value: Create(5) yields Integer via
            // TypeCode.Int32, and Create("x") yields StringFixedLength.
            return new LiteralColumn<T>() { Value = value, DataType = GetDataTypeFromType(typeof(T)) };
        }

        internal override void Load(IDataObjectLoader loader, int ordinal)
        {
            // Loading always throws, so a literal must never be placed where the loader reads
            // ordinals from a result set.
            throw new NotImplementedException("Literal columns cannot be included in the SELECT list");
        }

        public void Accept(ICaseColumnVisitor caseColumnVisitor)
        {
            Guard.VerifyArgumentNotNull(caseColumnVisitor, nameof(caseColumnVisitor));
            // Double dispatch: the visitor's overload for this literal type handles it.
            caseColumnVisitor.Visit(this);
        }

        public bool Equals(ICaseColumn other)
        {
            // A LiteralColumn with a different T, or any other ICaseColumn, casts to null and so
            // compares unequal.
            return Equals(other as LiteralColumn<T>);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as LiteralColumn<T>);
        }

        public override int GetHashCode()
        {
            // Built from the same two members Equals compares, so equal literals share a hash
            // code.
            return HashCodeHelper.Combine(this.DataType, this.Value);
        }

        public bool Equals(LiteralColumn<T> other)
        {
            // Equal when the data type and the value are, as GetHashCode combines them.
            return other != null && DataType == other.DataType && Equals(Value, other.Value);
        }

        /// <summary>
        /// Converts with the invariant culture, so "3.5" with FloatingPoint gives 3.5 whatever the
        /// current culture is. Values that Convert cannot handle throw from the Convert call.
        /// </summary>
        internal static DatabaseColumn CreateWithConstantValue(DataType dataType, object argumentValue)
        {
            switch (dataType)
            {
                case DataType.String:
                case DataType.StringFixedLength:
                    return new LiteralColumn<string>
                    {
                        Value = Convert.ToString(argumentValue, CultureInfo.InvariantCulture),
                        DataType = dataType
                    };

                case DataType.Integer:
                    return new LiteralColumn<long>
                    {
                        Value = Convert.ToInt64(argumentValue, CultureInfo.InvariantCulture.NumberFormat),
                        DataType = dataType
                    };

                case DataType.FloatingPoint:
                    return new LiteralColumn<double>
                    {
                        Value = Convert.ToDouble(argumentValue, CultureInfo.InvariantCulture.NumberFormat),
                        DataType = dataType
                    };

                case DataType.Currency:
                case DataType.Decimal:
                case DataType.Numeric:
                    return new LiteralColumn<decimal>
                    {
                        Value = Convert.ToDecimal(argumentValue, CultureInfo.InvariantCulture.NumberFormat),
                        DataType = dataType
                    };

                case DataType.DateTime:
                case DataType.Date:
                    return new LiteralColumn<DateTime>
                    {
                        Value = Convert.ToDateTime(argumentValue, CultureInfo.InvariantCulture.DateTimeFormat),
                        DataType = dataType
                    };

                // Unlike the other cases, this is a plain unboxing cast, so argumentValue must
                // already be a DateTimeOffset. A string, for example, throws here.
                case DataType.DateTimeOffset:
                    return new LiteralColumn<DateTimeOffset>()
                    {
                        Value = (DateTimeOffset)argumentValue,
                        DataType = dataType
                    };

                default:
                    throw new InvalidOperationException(
                        $"Cannot create literal column for DataType: '{dataType}' and object of type '{argumentValue.GetType()}'");
            }
        }

        /// <summary>
        /// Maps a CLR type to a DataType by its TypeCode, falling back to Undefined.
        /// </summary>
        internal static DataType GetDataTypeFromType(Type t)
        {
            switch (Type.GetTypeCode(t))
            {
                // Concrete enum types report their underlying integer TypeCode and reach the
                // integer cases below. Only System.Enum itself matches this check.
                case TypeCode.Object:
                    {
                        if (t == typeof(DateTimeOffset))
                        {
                            return DataType.DateTimeOffset;
                        }

                        if (t == typeof(Enum))
                        {
                            return DataType.Integer;
                        }
                        return DataType.Undefined;
                    }

                case TypeCode.DateTime:
                    {
                        return DataType.DateTime;
                    }

                // Both a single char and a string map to the fixed-length string type.
                case TypeCode.Char:
                case TypeCode.String:
                    {
                        return DataType.StringFixedLength;
                    }

                case TypeCode.Decimal:
                    {
                        return DataType.Decimal;
                    }

                case TypeCode.Single:
                case TypeCode.Double:
                    {
                        return DataType.FloatingPoint;
                    }

                // Boolean is grouped with the 16- to 64-bit integers. Byte and SByte are not
                // listed and fall to the default.
                case TypeCode.Boolean:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    {
                        return DataType.Integer;
                    }

                // Covers every remaining TypeCode, such as Byte, DBNull and Empty.
                default:
                    {
                        return DataType.Undefined;
                    }
            }
        }
    }
}
