/*
 * Maps rows of the iametadatatypes table onto an object with a numeric key, a name, a datatype
 * number and a flags number. The property setters route every change through setFieldIfDifferent
 * together with the column's name. The static _tableDef from initTableDef supplies the layout used
 * both by the Columns objects and by GetTableDefinition. InitializeColumns binds the four fields
 * to their columns by reference. SetMaxnumKey draws a new iametadatatypenum from the key generator
 * only when the key is still zero.
 */
using FenteLor;
using System;
using SC = FenteLor.Common;
using Meldanix.Data;
namespace FenteLor
{
	[Serializable]
	public sealed class iametadatatypes : DataObject
	{
		#region column names
		public static class Columns
		{
			/// <summary>
			/// The names given here must match those in ColumnNames and initTableDef; All lists the
			/// four columns in table order.
			/// </summary>
			public static readonly IntegerColumn IAMETADATATYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("iametadatatypenum", _tableDef);
			public static readonly CharColumn IAMETADATATYPENAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("iametadatatypename", _tableDef);
			public static readonly IntegerColumn DATATYPE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("datatype", _tableDef);
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(IAMETADATATYPENUM, IAMETADATATYPENAME, DATATYPE, FLAGS);
		}
		#endregion

		#region column name strings
		public static class ColumnNames
		{
			public const string IAMETADATATYPENUM = "iametadatatypenum";
			public const string IAMETADATATYPENAME = "iametadatatypename";
			public const string DATATYPE = "datatype";
			public const string FLAGS = "flags";
		}
		#endregion

		#region fields
		#region iametadatatypenum
		private long _iametadatatypenum;
		public long iametadatatypenum
		{
			get { return this._iametadatatypenum; }
			set { setFieldIfDifferent(ref _iametadatatypenum, value, ColumnNames.IAMETADATATYPENUM); }
		}
		#endregion

		#region iametadatatypename
		/// <summary>
		/// Defaults to the default string constant, so a type name is never null before it is
		/// assigned.
		/// </summary>
		private string _iametadatatypename = SC.Default.ONBASE_DEFAULT_STRING;
		public string iametadatatypename
		{
			get { return this._iametadatatypename; }
			set { setFieldIfDifferent(ref _iametadatatypename, value, ColumnNames.IAMETADATATYPENAME); }
		}
		#endregion

		#region datatype
		private long _datatype;
		public long datatype
		{
			get { return this._datatype; }
			set { setFieldIfDifferent(ref _datatype, value, ColumnNames.DATATYPE); }
		}
		#endregion

		#region flags
		private long _flags;
		public long flags
		{
			get { return this._flags; }
			set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
		}
		#endregion
		#endregion

		#region properties

		private static string _tableName;
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Caches "iametadatatypes", the class name, which is also the table name used
					// in initTableDef.
					_tableName = typeof(iametadatatypes).Name;
				}
				return _tableName;
			}
		}
		#endregion


		#region methods
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Fields are passed by ref in the same order as the column array, so the mapper fills
			// and reads this object's fields directly.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _iametadatatypenum, Columns.IAMETADATATYPENUM);
				objectMapper.MapColumn(ref _iametadatatypename, Columns.IAMETADATATYPENAME);
				objectMapper.MapColumn(ref _datatype, Columns.DATATYPE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		#endregion

		#region construct table definition
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		#endregion
		#region constructor
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero marks an unassigned key. For example, a new type with 0 receives a generated
			// number, while one already set to 5 keeps 5.
			if (this.iametadatatypenum == 0)
			{
				// using keyGenerator.GenerateLegacyKey() instead of
				// standardizeMaxNumKey().
				this.iametadatatypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IAMetadataTypeNum);
			}
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// cols[0] is the integer key and cols[1] is the 255-character name; the index below
			// refers to the key by its position.
			Meldanix.Data.ColumnDefinition[] cols = new Meldanix.Data.ColumnDefinition[]{
			new Meldanix.Data.ColumnDefinition("iametadatatypenum", DataType.Integer),
			new Meldanix.Data.ColumnDefinition("iametadatatypename", DataType.Char, 255L),
			new Meldanix.Data.ColumnDefinition("datatype", DataType.Integer),
			new Meldanix.Data.ColumnDefinition("flags", DataType.Integer)
			};
			// Each Property string is the exact backing field name; only the key column has a
			// non-zero MaxNumKey.
			cols[0].Property = "_iametadatatypenum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 953;
			cols[1].Property = "_iametadatatypename";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2].Property = "_datatype";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			cols[3].Property = "_flags";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			// The only index, iametadatatypes1, is on the key. The name column is not indexed, so
			// this definition does not stop two types from sharing a name.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]{
			new Meldanix.Data.IndexDefinition("iametadatatypes1", new Meldanix.Data.ColumnDefinition[]{
			cols[0]}, DbSpace.DataTypes)
			};
			indexes[0].IsUnique = true;
			// Both the table and its index are placed in DbSpace.DataTypes.
			return new Meldanix.Data.TableDefinition("iametadatatypes", cols, indexes, DbSpace.DataTypes, typeof(iametadatatypes), "dranerel");
		}
		#endregion
	} // public sealed class iametadatatypes 
} // namespace Schema
