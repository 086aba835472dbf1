/*
 * Builds a table schema for a keyword set's folder group or folder record rows when the object is
 * constructed, and exposes it with the set's table number as the instance ID. The constructor
 * stores the table number first. initTableDef then clones a stored template, appends an optional
 * item date column plus one or two columns per keyword type, and adds one index per keyword type.
 * getDataType maps each keyword type's numeric data type code to a column type and rejects unknown
 * codes. TableDefinition returns the cached result unchanged.
 */
using System;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using System.Globalization;

namespace FenteLor
{
	/// <summary>
	/// Dynamic Folder keygroup group Table Object
	/// </summary>
	public sealed class dyn_foldergroup : DynamicDataObject
	{
		/// <summary>
		/// Bit in the keyword set's flags that adds the itemdate column and puts it into every
		/// keyword index.
		/// </summary>
		const int INCLUDE_DATE_COLUMN = 0x40;

		/// <summary>
		/// Keyword data type codes read from keytypetable.datatype; codes 7 and 8, and any value
		/// not listed, make getDataType throw.
		/// </summary>
		private const long KEYTYPE_NUMERIC20 = 1;
		private const long KEYTYPE_CHAR = 2;
		private const long KEYTYPE_CURRENCY = 3;
		private const long KEYTYPE_DATE = 4;
		private const long KEYTYPE_FLOAT = 5;
		private const long KEYTYPE_NUMERIC9 = 6;
		private const long KEYTYPE_DATETIME = 9;
		private const long KEYTYPE_CHAR_SINGLE_TABLE = 10;
		private const long KEYTYPE_SPECIFIC_CURRENCY = 11;
		private const long KEYTYPE_CHAR_CASE_SENSITIVE = 12;
		private const long KEYTYPE_CHAR_CASE_SENSITIVE_SINGLE_TABLE = 13;

		private TableDefinition _tableDef;
		/// <summary>
		/// Keyword set table number, used as the suffix of the table name and of the first template
		/// index name.
		/// </summary>
		private long _instanceID;

		/// <summary>
		/// Constructs the dynamic keygroup object
		/// </summary>
		/// <param name="keygroup">Container for keywordset matching given type ID</param>
		/// <param name="keytypes">Keytype cabinet based on the given keywordset</param>
		public dyn_foldergroup(IDataObjectContainer<keywordset> keygroup, IDataObjectContainer<keytypetable>[] keytypes)
		{
			Guard.VerifyArgumentNotNull(keygroup);
			Guard.VerifyArgumentNotNull(keytypes);

			// Must be assigned before initTableDef runs, because that method reads _instanceID to
			// build the table and index names.
			_instanceID = keygroup.DataObject.keysettablenum;

			_tableDef = initTableDef(keygroup.DataObject, keytypes);
		}

		/// <summary>
		/// Returns the table definition for this dynamic schema object.
		/// This allows the object to be loaded and saved properly to
		/// the database.
		/// </summary>
		public override TableDefinition TableDefinition
		{
			get
			{
				return _tableDef;
			}
		}

		/// <summary>
		/// Returns the dynamic keygroup instance ID.
		/// </summary>
		public long InstanceID
		{
			get
			{
				return _instanceID;
			}
		}

		/// <summary>
		/// Creates the complete keygroup table by creating the columns and indexes based on the keywords passed in
		/// </summary>
		/// <param name="ksTable">The keywordset table</param>
		/// <param name="keytypes">Keytype cabinet based on the given keywordset</param>
		/// <returns>The TableDefinition of the new keygroup</returns>
		private TableDefinition initTableDef(keywordset ksTable, IDataObjectContainer<keytypetable>[] keytypes)
		{
			String tableName;
			TableDefinition resultTD;

			var cols = new System.Collections.Generic.List<ColumnDefinition>();
			var inds = new System.Collections.Generic.List<IndexDefinition>();

			// Set only by a specific-currency keyword, so that the index built in the same loop
			// pass also covers its cf column; cleared once that index is built.
			bool hasMetaData = false;

			//has the date column?
			bool hasDateColumn = ((ksTable.flags & INCLUDE_DATE_COLUMN) == INCLUDE_DATE_COLUMN);

			//setup the keygroup table definition
			if (ksTable.iskeytypegroup == 1)
			{
				// Works on a clone of the template; the table name is the template name plus the
				// instance ID, so a template named T with instance 42 gives T42.
				resultTD = TableDefinitionManager.GetTableDefinition<foldergroup>().Clone();
				tableName = resultTD.TableName + _instanceID.ToString(CultureInfo.InvariantCulture);
			}
			else if (ksTable.iskeytypegroup == 2)
			{
				resultTD = TableDefinitionManager.GetTableDefinition<folderrecord>().Clone();
				tableName = resultTD.TableName + _instanceID.ToString(CultureInfo.InvariantCulture);
			}
			else
			{
				throw new InvalidOperationException("DataObject must be a keywordset object where iskeytypegroup equals 1 or 2");
			}

			// Inserts the instance ID before the first underscore of the first template index
			// name, so x_y with instance 42 becomes x42_y; a name with no underscore gives IndexOf
			// -1 and Insert throws ArgumentOutOfRangeException.
			resultTD.Indexes[0].IndexName = resultTD.Indexes[0].IndexName.Insert(resultTD.Indexes[0].IndexName.IndexOf('_'), _instanceID.ToString(CultureInfo.InvariantCulture));

			cols.AddRange(resultTD.Columns);

			ColumnDefinition itemDateCol = null;
			if (hasDateColumn)
			{
				// Added before any keyword column, so it sits directly after the template columns.
				itemDateCol = new ColumnDefinition("itemdate", DataType.DateTime) { Property = "_itemdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
				cols.Add(itemDateCol);
			}

			foreach (var keyContainer in keytypes)
			{
				var key = keyContainer.DataObject;
				var datatype = key.datatype;
				ColumnDefinition kgCol = null;
				ColumnDefinition docIndexCol = null;

				switch (datatype)
				{
					// Decimal with precision 20 and scale 2 and no length, paired with an integer
					// cf column that goes into this keyword's index.
					case KEYTYPE_SPECIFIC_CURRENCY:
						kgCol = new ColumnDefinition("kg" + key.keytypenum.ToString(CultureInfo.InvariantCulture), getDataType(key.datatype)) { Property = "_kg" + key.keytypenum.ToString(CultureInfo.InvariantCulture), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
						kgCol.SetPrecisionAndScale(20, 2);
						docIndexCol = new ColumnDefinition("cf" + key.keytypenum.ToString(), DataType.Integer) { Property = "_cf" + key.keytypenum.ToString(CultureInfo.InvariantCulture), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
						cols.Add(kgCol);
						cols.Add(docIndexCol);
						hasMetaData = true;
						break;
					// Two string columns of the keyword's length, kg and kgcs; only kg is placed
					// in this keyword's index.
					case KEYTYPE_CHAR_CASE_SENSITIVE:
					case KEYTYPE_CHAR_CASE_SENSITIVE_SINGLE_TABLE:
						kgCol = new ColumnDefinition("kg" + key.keytypenum.ToString(CultureInfo.InvariantCulture), getDataType(key.datatype), key.keytypelen) { Property = "_kg" + key.keytypenum.ToString(CultureInfo.InvariantCulture), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
						docIndexCol = new ColumnDefinition("kgcs" + key.keytypenum.ToString(CultureInfo.InvariantCulture), getDataType(key.datatype), key.keytypelen) { Property = "_kg" + key.keytypenum.ToString(CultureInfo.InvariantCulture), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
						cols.Add(kgCol);
						cols.Add(docIndexCol);
						break;
					default:
						// getDataType throws ArgumentException for an unknown code, which aborts
						// construction; code 1 gets precision 20 scale 0 and code 3 precision 20
						// scale 2.
						kgCol = new ColumnDefinition("kg" + key.keytypenum.ToString(CultureInfo.InvariantCulture), getDataType(key.datatype), key.keytypelen) { Property = "_kg" + key.keytypenum.ToString(CultureInfo.InvariantCulture), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
						if (key.datatype == KEYTYPE_NUMERIC20) kgCol.SetPrecisionAndScale(20, 0);
						if (key.datatype == KEYTYPE_CURRENCY) kgCol.SetPrecisionAndScale(20, 2);
						cols.Add(kgCol);
						break;
				}


				IndexDefinition newIndex;

				// Each index is named A, table name, underscore, keyword number (AT42_7) and lists
				// the keyword column, then cf if present, then itemdate if present, and ends with
				// the template's first column.
				if (hasDateColumn && hasMetaData)
				{
					newIndex = new IndexDefinition("A" + tableName + "_" + key.keytypenum.ToString(CultureInfo.InvariantCulture), new[] { kgCol, docIndexCol, itemDateCol, resultTD.Columns[0] }, resultTD.DbSpace);
					hasMetaData = false;
				}
				else if (hasDateColumn)
				{
					newIndex = new IndexDefinition("A" + tableName + "_" + key.keytypenum.ToString(CultureInfo.InvariantCulture), new[] { kgCol, itemDateCol, resultTD.Columns[0] }, resultTD.DbSpace);
				}
				else if (!hasDateColumn && hasMetaData)
				{
					newIndex = new IndexDefinition("A" + tableName + "_" + key.keytypenum.ToString(CultureInfo.InvariantCulture), new[] { kgCol, docIndexCol, resultTD.Columns[0] }, resultTD.DbSpace);
					hasMetaData = false;
				}
				else
				{
					newIndex = new IndexDefinition("A" + tableName + "_" + key.keytypenum.ToString(CultureInfo.InvariantCulture), new[] { kgCol, resultTD.Columns[0] }, resultTD.DbSpace);
				}

				inds.Add(newIndex);
			}

			//copy over the indexes in the clone to the new list
			for (var i = 0; i < resultTD.Indexes.Length; i++)
			{
				// Inserting template index i at position i puts the template indexes, in their own
				// order, ahead of the keyword indexes: two template indexes and three keywords
				// give t0, t1, k1, k2, k3.
				inds.Insert(i, resultTD.Indexes[i]);
			}

			// An empty keytypes array is accepted and yields only the template columns, the
			// optional itemdate column and the template indexes.
			return new TableDefinition(tableName, cols.ToArray(), inds.ToArray(), resultTD.DbSpace, null, "dranerel");
		}

		private static DataType getDataType(long keywordDataTypeID)
		{
			// Codes 1, 3, 11 map to decimal; 4, 9 to date-time; 6 to integer; 5 to double; 2, 10,
			// 12, 13 to string.
			switch (keywordDataTypeID)
			{
				case KEYTYPE_NUMERIC20:
				case KEYTYPE_CURRENCY:
				case KEYTYPE_SPECIFIC_CURRENCY:
					return DataType.Decimal;

				case KEYTYPE_DATE:
				case KEYTYPE_DATETIME:
					return DataType.DateTime;

				case KEYTYPE_NUMERIC9:
					return DataType.Integer;

				case KEYTYPE_FLOAT:
					return DataType.Double;

				case KEYTYPE_CHAR:
				case KEYTYPE_CHAR_SINGLE_TABLE:
				case KEYTYPE_CHAR_CASE_SENSITIVE:
				case KEYTYPE_CHAR_CASE_SENSITIVE_SINGLE_TABLE:
					return DataType.String;

				default:
					throw new ArgumentException("Unknown Keyword Data Type");
			}
		}
	}
}
