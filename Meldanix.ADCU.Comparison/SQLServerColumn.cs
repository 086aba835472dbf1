/*
 * Renders a column definition as SQL Server column type text. GetDataType picks the base type from
 * the data type and from the database's Unicode and 64-bit support. It then appends NOT NULL for
 * primary key columns and IDENTITY for identity columns; for example, a primary identity integer
 * on a 64-bit database yields "bigint NOT NULL IDENTITY".
 */
using Meldanix.Data;
using Meldanix.Data.Database;
using System;
using System.Globalization;
using System.Text;

namespace Meldanix.ADCU.Comparison
{
	internal class SQLServerColumn : Column
	{
		#region private fields

		private DatabaseProperties _properties;

		#endregion

		#region ctor

		public SQLServerColumn(ColumnDefinition columnDefinition, DatabaseProperties properties) : base(columnDefinition)
		{
			Guard.VerifyArgumentNotNull(properties, nameof(properties));
			_properties = properties;
		}

		#endregion

		#region public methods

		public override string GetDataType()
		{
			StringBuilder dataTypeStr = new StringBuilder();
			switch (ColumnDefinition.DataType)
			{
				case DataType.DateTimeTimeZone:
					dataTypeStr.Append("datetimeoffset(6)");
					break;
				case DataType.DateTime:
					dataTypeStr.Append("datetime");
					break;
				case DataType.Date:
					dataTypeStr.Append("date");
					break;
				case DataType.Double:
					dataTypeStr.Append("float");
					break;
				case DataType.Integer:
					if (_properties.Supports64BitNumbers)
					{
						dataTypeStr.Append("bigint");
					}
					else
					{
						dataTypeStr.Append("int");
					}
					break;
				case DataType.CLOB:
					if (_properties.SupportsUnicode)
					{
						// Lengths of 64000 and above switch to the unbounded ntext or text types.
						// For example, on a Unicode database 4000 gives nvarchar(4000) and 64000
						// gives ntext.
						if (ColumnDefinition.ColumnLength >= 64000)
						{
							dataTypeStr.Append("ntext");
						}
						else
						{
							dataTypeStr.Append("nvarchar(").Append(ColumnDefinition.ColumnLength).Append(')');
						}
					}
					else
					{
						if (ColumnDefinition.ColumnLength >= 64000)
						{
							dataTypeStr.Append("text");
						}
						else
						{
							dataTypeStr.Append("varchar(").Append(ColumnDefinition.ColumnLength).Append(')');
						}
					}
					break;
				case DataType.NCHAR:
					if (_properties.SupportsUnicode)
					{
						dataTypeStr.Append("nchar(").Append(ColumnDefinition.ColumnLength).Append(')');
					}
					else
					{
						dataTypeStr.Append("char(").Append(ColumnDefinition.ColumnLength).Append(')');
					}
					break;
				case DataType.Currency:
					dataTypeStr.Append("numeric(15, 2)");
					break;
				case DataType.Numeric:
					// Numeric uses precision and scale as given, with no check, while Decimal
					// below requires a positive precision and throws otherwise.
					dataTypeStr.Append($"numeric({ColumnDefinition.Precision}, {ColumnDefinition.Scale})");
					break;
				case DataType.Decimal:
					if (ColumnDefinition.Precision > 0)
					{
						dataTypeStr.Append(string.Format(CultureInfo.InvariantCulture, "decimal({0}, {1})", ColumnDefinition.Precision.ToString(CultureInfo.InvariantCulture), ColumnDefinition.Scale.ToString(CultureInfo.InvariantCulture)));
					}
					else
					{
						throw new ArgumentOutOfRangeException("Data type precision is not valid");
					}
					break;
				case DataType.XML:
					dataTypeStr.Append("xml");
					break;
				// Undefined and any unlisted data type yield the literal text "undefined" instead
				// of throwing.
				case DataType.Undefined:
				default:
					dataTypeStr.Append("undefined");
					break;
			}

			// Only primary key columns get an explicit NOT NULL; other columns carry no
			// nullability text.
			if (ColumnDefinition.IsPrimary)
			{
				dataTypeStr.Append(" NOT NULL");
			}

			if (ColumnDefinition.IsIdentity)
			{
				dataTypeStr.Append(" IDENTITY");
			}

			return dataTypeStr.ToString();
		}

		#endregion
	}
}
