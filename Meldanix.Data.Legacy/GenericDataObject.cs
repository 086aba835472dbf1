using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Meldanix.Data.Legacy
{
	/// <summary>
	/// A generic data container for a record from a database table. You can access columns in this object by name,
	/// and the resulting data type will be based on the column.
	/// </summary>
	/// <example>
	/// The following example retrieves data from the MaxUser table and holds it in a generic data container.
	/// <code>
	/// using(DatabaseContext context = DatabaseContext.GetContext("DSN=MsSql_Bus"))
	/// {
	///		GenericDataObject gdo = context.ExecuteDataObject&lt;GenericDataObject&gt;(
	///			Sql.Select(QueryParameterList.Create("FileID", 1005), new TableDefinition("MaxUser")));
	///		Console.WriteLine(gdo["Username"]);
	/// }
	/// </code>
	/// </example>
	[Obsolete("This functionality is deprecated.  Refer to ExecuteDataSet/ ExecuteDataTable in DatabaseContext")]
	public sealed class GenericDataObject : DataObject, IEquatable<GenericDataObject>, IDataLoadable
	{
		TableDefinition _tableDef;
		IDictionary<string, object> _values = new Dictionary<string, object>(System.StringComparer.OrdinalIgnoreCase);
		Dictionary<string, byte> _columnScales = new Dictionary<string, byte>(System.StringComparer.OrdinalIgnoreCase);
		Dictionary<Int32, DatabaseColumn> _ordinalMap = new Dictionary<int, DatabaseColumn>();

		/// <summary>
		/// Creates a generic data object.
		/// </summary>
		[Obsolete("Do not use.")]
		public GenericDataObject() : base() { }

		/// <summary>
		/// Creates a generic data object tied to a specific table definition. Having a table definition for a generic data object
		/// was needed when inserting into tables if your index wasn't based on max num.
		/// </summary>
		/// <param name="tableDef"></param>
		[Obsolete("This functionality is deprecated.  Refer to ExecuteDataSet/ ExecuteDataTable in DatabaseContext")]
		public GenericDataObject(TableDefinition tableDef)
			: base()
		{
			_tableDef = tableDef;
		}

		/// <summary>
		/// This does nothing; GenericDataObject does not support this interface implementation
		/// </summary>
		/// <param name="builder"></param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Not used
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Column names are lower-cased before storing; lookups still succeed because the value
		/// dictionary ignores case.
		/// </summary>
		internal void Load(IDisposableResults loader)
		{
			Guard.VerifyArgumentNotNull(loader);

			int fieldCount = loader.FieldCount;
			string[] colNames = new string[fieldCount];

			for (int i = 0; i < fieldCount; i++)
			{
				colNames[i] = loader.GetName(i).ToLower();

				if (_tableDef != null && _tableDef.GetColumnDefinition(colNames[i]) != null)
				{
					// Only columns the table definition knows go into the ordinal map, so the map
					// can hold fewer entries than the row. Loading twice into the same object
					// throws, because the ordinals are already present.
					_ordinalMap.Add(i, DatabaseColumn.Create(colNames[i], _tableDef));
				}
			}

			for (int i = 0; i < colNames.Length; i++)
			{
				string column = colNames[i];
				object value = loader.DataRecord.GetValue(i);
				string cast = null;

				// Strings have trailing spaces removed, so values from fixed-width character
				// columns come back without padding.
				if (value is DBNull || value == null)
				{
					this[column] = null;
				}
				else if ((cast = value as string) == null)
				{
					this[column] = value;
				}
				else
				{
					this[column] = cast.TrimEnd();
				}
			}

			// Flags and dirty columns are cleared after all assignments, because each indexer set
			// may mark the object dirty.
			IsNew = false;
			IsDirty = false;
			base.ClearDirtyColumns();
		}

		/// <summary>
		/// Load the values for this object from the given data row.
		/// </summary>
		/// <param name="loader"></param>
		[Obsolete("This functionality is deprecated.  Refer to ExecuteDataSet/ ExecuteDataTable in DatabaseContext")]
		public override void Load(IDataObjectLoader loader)
		{
			Guard.VerifyArgumentNotNull(loader);

			int fieldCount = loader.FieldCount;
			string[] colNames = new string[fieldCount];

			for (int i = 0; i < fieldCount; i++)
			{
				colNames[i] = loader.GetName(i).ToLower();
				if (_tableDef != null && _tableDef.GetColumnDefinition(colNames[i]) != null)
				{
					_ordinalMap.Add(i, DatabaseColumn.Create(colNames[i], _tableDef));
				}
			}

			for (int i = 0; i < colNames.Length; i++)
			{
				string column = colNames[i];
				object value = loader.GetValue(i);
				string cast = null;

				if (value is DBNull || value == null)
				{
					this[column] = null;
				}
				else if ((cast = value as string) == null)
				{
					this[column] = value;
				}
				else
				{
					this[column] = cast.TrimEnd();
				}
			}

			IsNew = false;
			IsDirty = false;
			base.ClearDirtyColumns();
		}

		#region ColumnValues

		/// <summary>
		/// Gets a sequence of column values that can be used for inserts/updates/etc. Will be null
		/// if no table definition is present.
		/// </summary>
		[Obsolete("This functionality is deprecated.  Refer to ExecuteDataSet/ ExecuteDataTable in DatabaseContext")]
		public override IEnumerable<ColumnValue> ColumnValues
		{
			get
			{
				if (_tableDef != null)
				{
					// The list holds one entry per definition column; a column the row never held
					// yields a null value instead of being skipped.
					List<ColumnValue> val = new List<ColumnValue>(this.Count);

					foreach (ColumnDefinition col in _tableDef.Columns)
					{
						val.Add(new ColumnValue(_tableDef.TableName, col.ColumnName,
							this[col.ColumnName]));
					}

					return val;
				}

				return null;
			}
		}
		#endregion

		#region ColumnOrdinalMap
		/// <summary>
		/// Gets a dictionary containing the ordinal of a column in the data reader when this object
		/// was loaded, and the name of that column. Typically used to iterate over all of the columns
		/// and values in an object without hard-coding a list of column names.
		/// </summary>
		[Obsolete("This functionality is deprecated.  Refer to ExecuteDataSet/ ExecuteDataTable in DatabaseContext")]
		public Dictionary<int, DatabaseColumn> ColumnOrdinalMap
		{
			get
			{
				Dictionary<int, DatabaseColumn> val;

				if (_ordinalMap != null)
				{
					val = new Dictionary<int, DatabaseColumn>(this._ordinalMap);
				}
				else
				{
					val = new Dictionary<int, DatabaseColumn>();
				}

				return val;
			}
		}
		#endregion

		#region UseNonStandardKeyGeneration
		/// <summary>
		/// Gets a value indicating whether this object uses the default MAX_NUM key generation or has a non-standard implementation.
		/// Always returns false since this data object does not support non-standard key generation.
		/// </summary>
		[Obsolete("This functionality is deprecated.  Refer to ExecuteDataSet/ ExecuteDataTable in DatabaseContext")]
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion

		/// <summary>
		/// Gets the table definition that this object was created with, if any.
		/// </summary>
		[Obsolete("This functionality is deprecated.  Refer to ExecuteDataSet/ ExecuteDataTable in DatabaseContext")]
		public TableDefinition TableDefinition
		{
			get
			{
				return _tableDef;
			}
		}

		/// <summary>
		/// Checks whether a column exists in this data container.
		/// </summary>
		/// <param name="column">The name of the column to lookup. This is NOT case sensitive.</param>
		/// <returns>True if the column exists, false otherwise.</returns>
		[Obsolete("This functionality is deprecated.  Refer to ExecuteDataSet/ ExecuteDataTable in DatabaseContext")]
		public bool ContainsColumn(string column)
		{
			return _values.ContainsKey(column);
		}

		/// <summary>
		/// Gets an enumeration of all of the data container's column names
		/// </summary>
		[Obsolete("This functionality is deprecated.  Refer to ExecuteDataSet/ ExecuteDataTable in DatabaseContext")]
		public System.Collections.Generic.ICollection<string> ColumnNames
		{
			get
			{
				return _values.Keys;
			}
		}

		/// <summary>
		/// Removes a column from the data container.
		/// </summary>
		/// <param name="column">The name of the column to remove.</param>
		/// <returns>True if the column exists and was removed, false otherwise.</returns>
		[Obsolete("This functionality is deprecated.  Refer to ExecuteDataSet/ ExecuteDataTable in DatabaseContext")]
		public bool Remove(string column)
		{
			return _values.Remove(column);
		}

		/// <summary>
		/// Attempts to retrieve a value by column name.
		/// </summary>
		/// <param name="column">The name of the column to retrieve the value for.</param>
		/// <param name="value">The value retrieved if successful.</param>
		/// <returns>True if the value is found, false otherwise.</returns>
		[Obsolete("This functionality is deprecated.  Refer to ExecuteDataSet/ ExecuteDataTable in DatabaseContext")]
		public bool TryGetValue(string column, out object value)
		{
			return _values.TryGetValue(column, out value);
		}

		/// <summary>
		/// Gets the value associated with the column, case insensitive.  Sets the value of behind the specified column.
		/// </summary>
		/// <param name="column">The name of the column to retrieve the value for.</param>
		[Obsolete("This functionality is deprecated.  Refer to ExecuteDataSet/ ExecuteDataTable in DatabaseContext")]
		public object this[string column]
		{
			get
			{
				object value;
				if (_values.TryGetValue(column, out value))
				{
					return value;
				}
				else
				{
					return null;
				}
			}
			set
			{
				object newValue = value;
				// A null or DBNull keeps the column but stores null. Any remembered decimal scale
				// is left alone, so a later decimal is normalized to the earlier scale.
				if (value is DBNull || value == null)
				{
					if (_values.ContainsKey(column))
					{
						_values[column] = null;
						return;
					}
					else
					{
						_values.Add(column, null);
						return;
					}
				}

				if (_values.ContainsKey(column))
				{
					// If new type mismatch
					if (_values[column]?.GetType() != value.GetType())
					{
						// Clear out the old value and scale in the special case of decimal as it's the only type we apparently care about
						_values.Remove(column);
						_columnScales.Remove(column);
					}
				}

				if (!_values.ContainsKey(column))
				{
					// Each new column is seeded with a typed default so the store always holds the
					// column's type. Types outside this list throw.
					var typeCode = System.Type.GetTypeCode(value.GetType());
					switch (typeCode)
					{
						case TypeCode.DateTime:
							_values.Add(column, default(DateTime));
							break;
						case TypeCode.String:
							_values.Add(column, string.Empty);
							break;
						// The seed zero carries the remembered scale, or else the scale of the
						// first incoming value. With 12.50m the scale is 2 and the seed is 0.00m.
						case TypeCode.Decimal:
							{
								// By the time we get here we know that the type isn't different from the existing value
								// Therefore this is a new column or a previously null value that came back from the database
								// First attempt to match the scale if possible else match the incoming type
								if (!_columnScales.TryGetValue(column, out byte existingScale))
								{
									// Set the scale off of the incoming value
									existingScale = getScaleForDecimal((decimal)value);

									// Remember the scale for decimal types because we will in the future need to be able to normalize the incoming values
									_columnScales.Add(column, existingScale);
								}

								// Set the starting value to the empty decimal
								_values.Add(column, new decimal(lo: 0, mid: 0, hi: 0, isNegative: false, scale: existingScale));
								break;
							}
						case TypeCode.Double:
							_values.Add(column, 0.0);
							break;
						case TypeCode.Int32:
							_values.Add(column, 0);
							break;

						case TypeCode.Int64:
							_values.Add(column, 0L);
							break;
						case TypeCode.Boolean:
							_values.Add(column, false);
							break;
						case TypeCode.Int16:
							_values.Add(column, (short)0);
							break;
						case TypeCode.Single:
							_values.Add(column, 0f);
							break;
						case TypeCode.Byte:
							_values.Add(column, (byte)0);
							break;
						default:
							if (value is Guid)
							{
								_values.Add(column, Guid.Empty);
								break;
							}
							if (value is byte[])
							{
								_values.Add(column, new byte[0]);
								break;
							}
							throw new ArgumentException("Column value contains an invalid type");
					}

				}

				// Perform the decimal normalization
				if (System.Type.GetTypeCode(value.GetType()) == TypeCode.Decimal &&
					_columnScales.TryGetValue(column, out byte currentScale))
				{
					// Determine the incoming value's "optimal" starting scale
					byte optimalScale = getScaleForDecimal((decimal)value);

					// If the incoming value's optimal scale is smaller than the scale definition that the client set previously
					// Ignore new optimal scales that are larger
					// Normalize the incoming value and the scale's decimal precision
					if (optimalScale < currentScale)
					{
						// Determine the numeric difference in the current scale and the new cleaner scale
						currentScale = (byte)(currentScale - optimalScale);

						// Make the decimal given value take the form of the underlying type definition
						// Multiply the given value by the difference in the scale
						newValue = (decimal)value * new decimal(lo: 1, mid: 0, hi: 0, isNegative: false, scale: currentScale) * (decimal)Math.Pow(x: 10, y: currentScale);
					}
				}

				// Update the underlying data store
				object currentValue = _values[column];

				// The helper compares the old and new values and writes the new one into
				// currentValue; the result is then copied back into the store.
				this.setFieldIfDifferent(ref currentValue, newValue, column);

				_values[column] = currentValue;

			}
		}

		/// <summary>
		/// Reads the scale from bits 16 to 23 of the fourth decimal word; scale can only range from
		/// 0 to 28.
		/// </summary>
		private byte getScaleForDecimal(decimal value)
		{
			const byte scaleMask = 0x7F;

			return (byte)((decimal.GetBits(value)[3] >> 16) & scaleMask);
		}

		/// <summary>
		/// Removes all columns and values from this data container.
		/// </summary>
		[Obsolete("This functionality is deprecated.  Refer to ExecuteDataSet/ ExecuteDataTable in DatabaseContext")]
		public void Clear()
		{
			// Only values are removed; remembered decimal scales and the ordinal map survive, so
			// later decimals still normalize to the old scales.
			_values.Clear();
		}

		/// <summary>
		/// Get the number of columns in the data container.
		/// </summary>
		[Obsolete("This functionality is deprecated.  Refer to ExecuteDataSet/ ExecuteDataTable in DatabaseContext")]
		public int Count
		{
			get
			{
				return _values.Count;
			}
		}

		/// <summary>
		/// Gets an enumerator that enumerates all of the key-value pairs in this container.
		/// </summary>
		[Obsolete("This functionality is deprecated.  Refer to ExecuteDataSet/ ExecuteDataTable in DatabaseContext")]
		public System.Collections.Generic.IEnumerator<KeyValuePair<string, object>> GetEnumerator()
		{
			return _values.GetEnumerator();
		}

		/// <summary>
		/// Creates a clone of this object, which initially contains the same column-value pairs as the default
		/// object. Any changes to the clone do not affect the original object.
		/// </summary>
		/// <returns></returns>
		[Obsolete("This functionality is deprecated.  Refer to ExecuteDataSet/ ExecuteDataTable in DatabaseContext")]
		public override object Clone()
		{
			GenericDataObject gdo = new GenericDataObject(_tableDef);
			foreach (KeyValuePair<string, object> kvp in _values)
			{
				// Copying goes through the indexer, so strings and decimals are re-seeded and
				// decimal scales are recalculated from each value.
				gdo[kvp.Key] = kvp.Value;
			}
			gdo.IsDirty = IsDirty;
			gdo.IsNew = IsNew;
			return gdo;
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="other">The object to compare with the current object.</param>
		/// <returns>True if all of the column-value pairs in this object and the other one
		/// are equal, false otherwise.</returns>
		[Obsolete("This functionality is deprecated.  Refer to ExecuteDataSet/ ExecuteDataTable in DatabaseContext")]
		public bool Equals(GenericDataObject other)
		{
			if (other == null)
				return false;

			if (Count != other.Count) return false;

			foreach (var key in ColumnNames)
			{
				if (!other.ContainsColumn(key))
				{
					return false;
				}

				if (this[key] == null || other[key] == null)
				{
					if (this[key] == null && other[key] == null)
					{
						continue;
					}

					return false;
				}

				// Values of different runtime types are never equal, even when numerically the
				// same, such as 1 as an int and 1L as a long.
				if (this[key].GetType() != other[key].GetType())
				{
					return false;
				}

				// Decimal equality ignores scale, so 1.5m and 1.50m compare equal.
				if (!this[key].Equals(other[key]))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// This method is not supported by the GenericDataObject
		/// </summary>
		[Obsolete("This functionality is deprecated.  Refer to ExecuteDataSet/ ExecuteDataTable in DatabaseContext")]
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
	}
}
