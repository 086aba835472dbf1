/*
 * Renders an Oracle column type expression from a ColumnDefinition for use in generated SQL.
 * GetDataType switches on the definition's DataType and appends the matching Oracle type to a
 * StringBuilder. For String, Text and Clob columns it also reads SupportsUnicode from the
 * DatabaseProperties given at construction, choosing the n-prefixed national character types when
 * that flag is set.
 */
using Meldanix.Data;
using Meldanix.Data.Database;
using System;
using System.Globalization;
using System.Text;

namespace Meldanix.ADCU.Comparison {

    /// <summary>
    /// Definition of an oracle column.
    /// </summary>
    internal class OracleColumn : Column {

        /// <summary>
        /// Read only by the String, Text and Clob cases, so it must be non-null whenever a column
        /// of those types is rendered.
        /// </summary>
        DatabaseProperties _properties;

        public OracleColumn(ColumnDefinition columnDefinition, DatabaseProperties properties) : base(columnDefinition) {
            _properties = properties;
        }

        public override string GetDataType() {
            var dataType = new StringBuilder();

            switch (ColumnDefinition.DataType) {
                // Date and Time both map to Oracle's date type, so two columns that differ only
                // between these render the same text.
                case DataType.Date:
                case DataType.Time:
                    dataType.Append("date");
                    break;
                case DataType.DateTime:
                    dataType.Append("timestamp(6) with time zone");
                    break;
                case DataType.Double:
                    dataType.Append("float(63)");
                    break;
                case DataType.Long:
                    dataType.Append("number(38,0)");
                    // An identity Long renders as "number(38,0) GENERATED ALWAYS AS IDENTITY". A
                    // non-identity Long renders as plain "number(38,0)".
                    if (ColumnDefinition.IsIdentity) {
                        dataType.Append(" GENERATED ALWAYS AS IDENTITY");
                    }
                    break;
                case DataType.String:
                    if (_properties.SupportsUnicode) {
                        // Lengths of 64000 or more switch to a large-object type. For example,
                        // length 100 gives "nvarchar2(100)", while length 64000 gives "nclob" with
                        // no length at all.
                        if (ColumnDefinition.ColumnLength >= 64000) {
                            dataType.Append("nclob");
                        } else {
                            dataType.Append("nvarchar2(").Append(ColumnDefinition.ColumnLength).Append(')');
                        }
                    } else {
                        if (ColumnDefinition.ColumnLength >= 64000) {
                            dataType.Append("clob");
                        } else {
                            dataType.Append("varchar2(").Append(ColumnDefinition.ColumnLength).Append(')');
                        }
                    }
                    break;
                // Text maps to a fixed-length type, so a length of 10 gives "nchar(10)" or
                // "char(10)".
                case DataType.Text:
                    if (_properties.SupportsUnicode) {
                        dataType.Append("nchar(").Append(ColumnDefinition.ColumnLength).Append(')');
                    } else {
                        dataType.Append($"char({ColumnDefinition.ColumnLength})");
                    }
                    break;
                case DataType.ApproximateCurrency:
                    dataType.Append("number(15,2)");
                    break;
                case DataType.Decimal:
                    // Precision and scale are formatted with the invariant culture and joined with
                    // ", ". For example, precision 10 and scale 2 give "number(10, 2)".
                    dataType.Append(string.Format(CultureInfo.InvariantCulture,
                        "number({0}, {1})", ColumnDefinition.Precision.ToString(CultureInfo.InvariantCulture),
                        ColumnDefinition.Scale.ToString(CultureInfo.InvariantCulture)));
                    break;
                case DataType.Numeric:
                    // Unlike Decimal, Numeric demands a positive precision. A precision of 0 or
                    // less throws instead of producing a type.
                    if (ColumnDefinition.Precision > 0) {
                        dataType.Append(string.Format(CultureInfo.InvariantCulture,
                            "number({0}, {1})", ColumnDefinition.Precision.ToString(CultureInfo.InvariantCulture),
                            ColumnDefinition.Scale.ToString(CultureInfo.InvariantCulture)));
                    } else {
                        throw new ArgumentOutOfRangeException("def.Precision", "Data type precision is not valid");
                    }
                    break;
                case DataType.Clob:
                    if (_properties.SupportsUnicode) {
                        dataType.Append("nclob");
                    } else {
                        dataType.Append("clob");
                    }
                    break;
                // None and any DataType value not listed above render as the literal "undefined".
                case DataType.None:
                default:
                    dataType.Append("undefined");
                    break;
            }

            return dataType.ToString();
        }
    }

}
