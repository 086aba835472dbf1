/*
 * Reads and writes column values on data objects by reflection, mapping each column name to the
 * field or property that its column definition names. Each runtime type's map is built once, on
 * first use, by Constructor from its LegacyTableDefinitionManager table definition and cached in a
 * shared dictionary that is replaced rather than changed. GetColumnValue and SetColumnValue unwrap
 * DatabaseColumnValue<> and DatabaseColumn holders and fall back to the raw member value.
 * GenericDataObject instances are served by their own column indexer instead.
 * GetPrimaryWhereClause uses these getters to build a filter from the primary key columns.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Data.Legacy
{
	internal static class DataObjectHandler
	{
		/// <summary>
		/// Cache of column maps per runtime type; readers check it without locking, so it is only
		/// ever swapped for a fresh copy under _syncLock.
		/// </summary>
		static Dictionary<Type, DataObjectFieldAccessor> _fieldAccessors = null;

		static DataObjectHandler()
		{
			_fieldAccessors = new Dictionary<Type, DataObjectFieldAccessor>(128);
		}

		/// <summary>
		/// Builds and caches the column map for a type unless one exists; the second check inside
		/// the lock stops two threads that both missed the cache from adding the same type twice,
		/// which Dictionary.Add would reject.
		/// </summary>
		static void Constructor(Type type)
		{
			if (false == _fieldAccessors.ContainsKey(type))
			{
				lock (_syncLock)
				{
					//one last check to make sure the previous lock wasn't holding a reference
					if (false == _fieldAccessors.ContainsKey(type))
					{
						TableDefinition tableDef = LegacyTableDefinitionManager.GetTableDefinition<System.Type>(type);
						DataObjectFieldAccessor obj;

						// Types derived from DataObjectContainerBase map the table's virtual
						// columns; all others map its regular columns.
						if (_dataObjectContainerBase.IsAssignableFrom(type))
						{
							ColumnDefinition[] virtCols = tableDef.VirtualColumns;
							obj = new DataObjectFieldAccessor(virtCols.Length);

							addFieldAccessors(type, obj, virtCols);
						}
						else
						{
							ColumnDefinition[] cols = tableDef.Columns;
							obj = new DataObjectFieldAccessor(cols.Length);

							addFieldAccessors(type, obj, cols);
						}

						// Copy-on-write: lock-free readers keep using the old dictionary while the
						// copy is filled, then see the new one whole once it is published.
						Dictionary<Type, DataObjectFieldAccessor> copy = new Dictionary<Type, DataObjectFieldAccessor>(_fieldAccessors);
						copy.Add(type, obj);
						Volatile.Write(ref _fieldAccessors, copy);
					}
				}
			}
		}

		/// <summary>
		/// Column-definition overload: GenericDataObject is read by column name through its
		/// indexer, a definition with no Property yields default(Treturn), and anything else goes
		/// to the name-based overload.
		/// </summary>
		internal static Treturn GetColumnValue<T, Treturn>(T instance, ColumnDefinition def)
			where T : class
		{
			Type type = instance.GetType();

			// GenericDataObject needs no member map here, since its value comes from the indexer
			// below.
			if (false == _fieldAccessors.ContainsKey(type) && false == type.Equals(_genericDataObject))
			{
				Constructor(type);
			}

			if (type.Equals(_genericDataObject))
			{
				return (Treturn)(instance as GenericDataObject)[def.ColumnName];
			}
			else if (string.IsNullOrEmpty(def.Property))
			{
				// Columns without a mapped member have no accessor in the map, so they read as
				// default (0, null) rather than throwing.
				return default(Treturn);
			}
			else
			{
				return GetColumnValue<T, Treturn>(instance, def.ColumnName);
			}
		}

		/// <summary>
		/// Writes colValue into the member mapped to colName. A GenericDataObject that already has
		/// the column is set through its indexer; otherwise the member map decides, and an unknown
		/// column throws InvalidOperationException.
		/// </summary>
		internal static void SetColumnValue<T>(T instance, string colName, object colValue)
		{
			Type type = instance.GetType();

			if (false == _fieldAccessors.ContainsKey(type))
			{
				Constructor(type);
			}

			MemberInfo mi = null;
			DataObjectFieldAccessor dfa = _fieldAccessors[type];

			// A GenericDataObject without this column falls through to the reflected member lookup
			// below.
			if (type.Equals(_genericDataObject))
			{
				GenericDataObject o = instance as GenericDataObject;
				if (o.ContainsColumn(colName))
				{
					o[colName] = colValue;
					return;
				}
			}

			if (dfa.TryGetFieldAccessor(colName, out mi))
			{
				FieldInfo fi = mi as FieldInfo;
				if (null != fi)
				{
					// For a DatabaseColumnValue<> holder, the six supported value types are tried
					// in turn and the inner Value is set. Each cast is an unboxing, so colValue
					// must be boxed as exactly that type: a boxed int for a long holder throws
					// InvalidCastException.
					if (fi.FieldType.IsGenericType && fi.FieldType.GetGenericTypeDefinition() == typeof(DatabaseColumnValue<>))
					{
						DatabaseColumnValue<string> dbCol1 = fi.GetValue(instance) as DatabaseColumnValue<string>;
						if (null != dbCol1)
						{
							dbCol1.Value = (string)colValue;
							return;
						}

						DatabaseColumnValue<long> dbCol2 = fi.GetValue(instance) as DatabaseColumnValue<long>;
						if (null != dbCol2)
						{
							dbCol2.Value = (long)colValue;
							return;
						}

						DatabaseColumnValue<decimal> dbCol3 = fi.GetValue(instance) as DatabaseColumnValue<decimal>;
						if (null != dbCol3)
						{
							dbCol3.Value = (decimal)colValue;
							return;
						}

						DatabaseColumnValue<double> dbCol4 = fi.GetValue(instance) as DatabaseColumnValue<double>;
						if (null != dbCol4)
						{
							dbCol4.Value = (double)colValue;
							return;
						}

						DatabaseColumnValue<DateTime> dbCol5 = fi.GetValue(instance) as DatabaseColumnValue<DateTime>;
						if (null != dbCol5)
						{
							dbCol5.Value = (DateTime)colValue;
							return;
						}

						DatabaseColumnValue<DateTimeOffset> dbCol6 = fi.GetValue(instance) as DatabaseColumnValue<DateTimeOffset>;
						if (null != dbCol6)
						{
							dbCol6.Value = (DateTimeOffset)colValue;
							return;
						}

						// Any other DatabaseColumnValue<> argument, such as int or bool, reaches
						// this throw.
						throw new InvalidOperationException(string.Format("An error occurred when setting a property value for '{0}' with a return type of: {1}", colName, fi.GetValue(instance).GetType().ToString()));
					}
					else
					{
						// A field holding a DatabaseColumn is updated in place; any other field,
						// including a null DatabaseColumn field, is assigned colValue directly.
						DatabaseColumn dbCol = fi.GetValue(instance) as DatabaseColumn;
						if (null != dbCol)
						{
							dbCol.SetValue(colValue);
						}
						else
						{
							fi.SetValue(instance, colValue);
						}
					}
				}
				else
				{
					PropertyInfo pi = mi as PropertyInfo;
					if (null != pi)
					{
						// Properties follow the same holder rules as fields, read through the
						// property getter.
						if (pi.PropertyType.IsGenericType && pi.PropertyType.GetGenericTypeDefinition() == typeof(DatabaseColumnValue<>))
						{
							DatabaseColumnValue<string> dbCol1 = pi.GetValue(instance) as DatabaseColumnValue<string>;
							if (null != dbCol1)
							{
								dbCol1.Value = (string)colValue;
								return;
							}

							DatabaseColumnValue<long> dbCol2 = pi.GetValue(instance) as DatabaseColumnValue<long>;
							if (null != dbCol2)
							{
								dbCol2.Value = (long)colValue;
								return;
							}

							DatabaseColumnValue<decimal> dbCol3 = pi.GetValue(instance) as DatabaseColumnValue<decimal>;
							if (null != dbCol3)
							{
								dbCol3.Value = (decimal)colValue;
								return;
							}

							DatabaseColumnValue<double> dbCol4 = pi.GetValue(instance) as DatabaseColumnValue<double>;
							if (null != dbCol4)
							{
								dbCol4.Value = (double)colValue;
								return;
							}

							DatabaseColumnValue<DateTime> dbCol5 = pi.GetValue(instance) as DatabaseColumnValue<DateTime>;
							if (null != dbCol5)
							{
								dbCol5.Value = (DateTime)colValue;
								return;
							}

							DatabaseColumnValue<DateTimeOffset> dbCol6 = pi.GetValue(instance) as DatabaseColumnValue<DateTimeOffset>;
							if (null != dbCol6)
							{
								dbCol6.Value = (DateTimeOffset)colValue;
								return;
							}

							throw new InvalidOperationException(string.Format("An error occurred when setting a property value for '{0}' with a return type of: {1}", colName, pi.GetValue(instance).GetType().ToString()));
						}
						else if (pi.PropertyType == typeof(DatabaseColumn))
						{
							// Only a property declared exactly as DatabaseColumn takes this path;
							// it must have a getter and return a non-null column, or the write
							// throws.
							if (pi.GetMethod != null)
							{
								DatabaseColumn dbCol = pi.GetValue(instance, null) as DatabaseColumn;

								if (null != dbCol)
								{
									dbCol.SetValue(colValue);
									return;
								}
							}
							throw new InvalidOperationException(string.Format("An error occurred when setting a property value for '{0}' with a return type of DatabaseColumn.", colName));
						}
						else
						{
							// Plain properties are assigned directly, so they need a setter.
							pi.SetValue(instance, colValue, null);
						}
					}
					else
					{
						throw new InvalidOperationException(string.Format("An error occurred when setting a field value. Could not find a field or property for the {0} column.", colName));
					}
				}
			}
			else
			{
				throw new System.InvalidOperationException(string.Format("An error occurred when setting a field value. Could not find a field or property for the {0} column.", colName));
			}
		}

		/// <summary>
		/// Name-based read: the mapped member's value is unwrapped from
		/// DatabaseColumnValue&lt;Treturn&gt; or DatabaseColumn, else cast straight to Treturn; an
		/// unmapped column throws InvalidOperationException.
		/// </summary>
		internal static Treturn GetColumnValue<T, Treturn>(T instance, string colName)
			where T : class
		{
			Type type = instance.GetType();

			if (false == _fieldAccessors.ContainsKey(type))
			{
				Constructor(type);
			}

			// Whether the indexer is used depends on DataObjectUtility<T> for the static type T,
			// not on the runtime type checked above.
			if (DataObjectUtility<T>.IsGenericDataObject)
			{
				return (Treturn)((instance) as GenericDataObject)[colName];
			}
			else
			{
				Treturn returnVal = default(Treturn);

				MemberInfo accessor = null;
				if (_fieldAccessors[type].TryGetFieldAccessor(colName, out accessor))
				{
					FieldInfo field = accessor as FieldInfo;
					if (null != field)
					{
						object val = field.GetValue(instance);
						// The holder only matches when its type argument equals Treturn; a
						// DatabaseColumnValue<long> read as decimal fails this test and then falls
						// to the casts below.
						DatabaseColumnValue<Treturn> dcv2 = val as DatabaseColumnValue<Treturn>;
						if (null != dcv2)
							returnVal = dcv2.Value;
						else
						{
							DatabaseColumn col2 = val as DatabaseColumn;
							if (null != col2)
								returnVal = (Treturn)(col2.GetValue());
							else
								returnVal = (Treturn)val;
						}
					}
					else
					{
						PropertyInfo prop = accessor as PropertyInfo;
						if (null != prop)
						{
							object val = prop.GetValue(instance, null);
							DatabaseColumnValue<Treturn> dcv2 = val as DatabaseColumnValue<Treturn>;
							if (null != dcv2)
								returnVal = dcv2.Value;
							else
							{
								DatabaseColumn col2 = val as DatabaseColumn;
								if (null != col2)
									returnVal = (Treturn)(col2.GetValue());
								else
									returnVal = (Treturn)val;
							}
						}
						else
						{
							throw new System.InvalidOperationException(string.Format("An error occurred when getting a field value. Could not find a field or property for the {0} column.", colName));
						}
					}
				}
				else
				{
					throw new System.InvalidOperationException(string.Format("An error occurred when getting a field value. Could not find a field or property for the {0} column.", colName));
				}
				return returnVal;
			}
		}

		/// <summary>
		/// Maps each column that names a Property to its member; columns without one are left out,
		/// and a named member that cannot be found throws.
		/// </summary>
		private static void addFieldAccessors(Type type, DataObjectFieldAccessor dfa, ColumnDefinition[] colDefs)
		{
			for (int i = 0; i < colDefs.Length; i++)
			{
				ColumnDefinition colDef = colDefs[i];

				if (false == string.IsNullOrEmpty(colDef.Property))
				{
					MemberInfo mi = getFieldAccessor(type, colDef.Property);
					if (null != mi)
					{
						dfa.AddFieldAccessor(colDef.ColumnName, mi);
					}
					else
					{
						throw new System.InvalidOperationException(string.Format("DataObject does not have field or property named '{0}'.", colDef.Property));
					}
				}
			}
		}

		/// <summary>
		/// Looks for a field first, then a property, and climbs base types only when neither is
		/// found, so private members declared on a base class are still reached.
		/// </summary>
		private static MemberInfo getFieldAccessor(Type type, string propertyName)
		{
			MemberInfo mi = type.GetField(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

			if (null == mi)
			{
				mi = type.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

				if (null == mi && null != type.BaseType)
				{
					mi = getFieldAccessor(type.BaseType, propertyName);
				}
			}
			return mi;
		}

		/// <summary>
		/// Builds an equality filter from the primary key columns, reading each value with the CLR
		/// type its DataType maps to.
		/// </summary>
		internal static WhereClause GetPrimaryWhereClause<T>(T obj, TableDefinition tableDef)
			where T : class
		{
			Type type = obj.GetType();

			if (false == _fieldAccessors.ContainsKey(type))
			{
				Constructor(type);
			}

			ColumnDefinition[] primCols = tableDef.GetPrimaryColumnDefs();
			WhereClause where = null;

			// With no primary columns the result is null rather than an empty clause.
			if (primCols.Length > 0)
			{
				where = new WhereClause();

				for (int i = 0; i < primCols.Length; i++)
				{
					ColumnDefinition primaryCol = primCols[i];

					switch (primaryCol.DataType)
					{
						// SmallInt keys are read as long, so their member or holder must give a
						// long: a DatabaseColumnValue<long> or a boxed long.
						case Meldanix.Data.DataType.SmallInt:
							{
								where.Add(primaryCol.ColumnName, GetColumnValue<T, long>(obj, primaryCol));
								break;
							}
						case Meldanix.Data.DataType.DateTime:
							{
								where.Add(primaryCol.ColumnName, GetColumnValue<T, DateTime>(obj, primaryCol));
								break;
							}
						case Meldanix.Data.DataType.Float:
							{
								where.Add(primaryCol.ColumnName, GetColumnValue<T, double>(obj, primaryCol));
								break;
							}
						case Meldanix.Data.DataType.Decimal:
						case Meldanix.Data.DataType.Currency:
						case Meldanix.Data.DataType.MonetaryAmount:
							{
								where.Add(primaryCol.ColumnName, GetColumnValue<T, decimal>(obj, primaryCol));
								break;
							}
						case Meldanix.Data.DataType.Char:
						case Meldanix.Data.DataType.String:
						case Meldanix.Data.DataType.Text:
							{
								where.Add(primaryCol.ColumnName, GetColumnValue<T, string>(obj, primaryCol).ToString());
								break;
							}
						// Key columns of any other DataType are left out of the clause.
						default:
							{
								break;
							}
					}
				}
			}

			return where;
		}

		private static Type _dataObjectContainerBase = typeof(DataObjectContainerBase);
		private static Type _genericDataObject = typeof(GenericDataObject);
		private static object _syncLock = new object();

		/// <summary>
		/// Per-type map from column name to the reflected FieldInfo or PropertyInfo that stores it.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1812:AvoidUninstantiatedInternalClasses")]
		private class DataObjectFieldAccessor
		{
			private Dictionary<string, MemberInfo> _fieldAccessors;

			internal DataObjectFieldAccessor(int numberOfFields)
			{
				// Capacity is the column count; names match ignoring case, so "OrderId" and
				// "ORDERID" hit the same entry.
				_fieldAccessors = new Dictionary<string, MemberInfo>(numberOfFields, StringComparer.OrdinalIgnoreCase);
			}

			internal void AddFieldAccessor(string columnName, MemberInfo mi)
			{
				// Two columns whose names differ only by case make Add throw ArgumentException
				// while the map is being built.
				_fieldAccessors.Add(columnName, mi);
			}

			internal bool TryGetFieldAccessor(string columnName, out MemberInfo mi)
			{
				return _fieldAccessors.TryGetValue(columnName, out mi);
			}
		}
	}
}
