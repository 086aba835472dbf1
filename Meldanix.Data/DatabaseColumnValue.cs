using System;

namespace Meldanix.Data {
	/// <summary>
	/// Represents a value of a DatabaseColumn
	/// </summary>
	public abstract class DatabaseColumnValue {
		/// <summary>
		/// The name of the column.
		/// </summary>
		public string Name {
			get;
			protected set;
		}
		/// <summary>
		/// The datatype of the column.
		/// </summary>
		public DataType DataType {
			get;
			protected set;
		}
		/// <summary>
		/// The length of the value.
		/// </summary>
		public long Length {
			get;
			protected set;
		}
		/// <summary>
		/// Returns the value associated with this column.
		/// </summary>
		/// <returns>The value</returns>
		public abstract object GetValue();

		/// <summary>
		/// Creates an instance of the correct DatabaseColumnValue type based on the data type given.
		/// </summary>
		/// <param name="databaseColumn">The database column to use to build the value.</param>
		/// <returns>The DatabaseColumnValue</returns>
		internal static DatabaseColumnValue Create(DatabaseColumn databaseColumn) {
			// Stays null when the data type matches none of the cases below, so callers must
			// handle a null result for any unlisted DataType.
			DatabaseColumnValue columnValue = null;
			switch(databaseColumn.DataType) {
				case DataType.Integer:
					// The unboxing cast needs the boxed value to be exactly a long; a boxed int,
					// or a null from GetValue, throws here.
					columnValue = new DatabaseColumnValue<long>((long)databaseColumn.GetValue(), databaseColumn.Name, databaseColumn.DataType, databaseColumn.Length);
					break;
				case DataType.String:
				case DataType.StringFixedLength:
					// Text casts accept null, so a null column value passes through as a null
					// string.
					columnValue = new DatabaseColumnValue<string>((string)databaseColumn.GetValue(), databaseColumn.Name, databaseColumn.DataType, databaseColumn.Length);
					break;
				case DataType.DateTime:
				case DataType.Date:
					// Date and DateTime share one holder type; the original DataType is kept so
					// the two can still be told apart.
					columnValue = new DatabaseColumnValue<DateTime>((DateTime)databaseColumn.GetValue(), databaseColumn.Name, databaseColumn.DataType, databaseColumn.Length);
					break;
				case DataType.Decimal:
					columnValue = new DatabaseColumnValue<decimal>((decimal)databaseColumn.GetValue(), databaseColumn.Name, databaseColumn.DataType, databaseColumn.Length);
					break;
				case DataType.FloatingPoint:
					// Unboxing needs an exact float; a boxed double throws.
					columnValue = new DatabaseColumnValue<float>((float)databaseColumn.GetValue(), databaseColumn.Name, databaseColumn.DataType, databaseColumn.Length);
					break;
				case DataType.DateTimeOffset:
					columnValue = new DatabaseColumnValue<DateTimeOffset>((DateTimeOffset)databaseColumn.GetValue(), databaseColumn.Name, databaseColumn.DataType, databaseColumn.Length);
					break;
			}
			return columnValue;
		}
	}
}
