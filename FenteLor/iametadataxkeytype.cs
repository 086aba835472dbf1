/*
 * Maps rows of the iametadataxkeytype table, which joins an iametadatatypenum to a keytypenum and
 * stores an inbound default value and a flags number for that pair. The two numbers together form
 * the primary key. SetMaxnumKey is empty, so this class never generates a key, and callers must
 * set both numbers before saving. As in the other row classes, the setters pass column names to
 * setFieldIfDifferent, InitializeColumns binds the fields by reference, and the static _tableDef
 * from initTableDef supplies the layout behind Columns and GetTableDefinition.
 */
using FenteLor;
using System;
using SC = FenteLor.Common;
using Meldanix.Data;
namespace FenteLor
{
	[Serializable]
	public sealed class iametadataxkeytype : DataObject
	{
		#region column names
		public static class Columns
		{
			/// <summary>
			/// Column names here must match ColumnNames and initTableDef; All holds the four
			/// columns in table order.
			/// </summary>
			public static readonly IntegerColumn IAMETADATATYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("iametadatatypenum", _tableDef);
			public static readonly IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			public static readonly CharColumn INBOUNDDEFAULTVALUE = Meldanix.Data.DatabaseColumn.Create<CharColumn>("inbounddefaultvalue", _tableDef);
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(IAMETADATATYPENUM, KEYTYPENUM, INBOUNDDEFAULTVALUE, FLAGS);
		}
		#endregion

		#region column name strings
		public static class ColumnNames
		{
			public const string IAMETADATATYPENUM = "iametadatatypenum";
			public const string KEYTYPENUM = "keytypenum";
			public const string INBOUNDDEFAULTVALUE = "inbounddefaultvalue";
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

		#region keytypenum
		private long _keytypenum;
		public long keytypenum
		{
			get { return this._keytypenum; }
			set { setFieldIfDifferent(ref _keytypenum, value, ColumnNames.KEYTYPENUM); }
		}
		#endregion

		#region inbounddefaultvalue
		/// <summary>
		/// Starts at the default string constant, so a pair with no default value set still maps a
		/// non-null string.
		/// </summary>
		private string _inbounddefaultvalue = SC.Default.ONBASE_DEFAULT_STRING;
		public string inbounddefaultvalue
		{
			get { return this._inbounddefaultvalue; }
			set { setFieldIfDifferent(ref _inbounddefaultvalue, value, ColumnNames.INBOUNDDEFAULTVALUE); }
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
					// Caches "iametadataxkeytype", the class name, which equals the table name
					// given to the TableDefinition below.
					_tableName = typeof(iametadataxkeytype).Name;
				}
				return _tableName;
			}
		}
		#endregion


		#region methods
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Both key numbers and the two data fields are passed by ref, in the same order as the
			// column array in initTableDef.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _iametadatatypenum, Columns.IAMETADATATYPENUM);
				objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref _inbounddefaultvalue, Columns.INBOUNDDEFAULTVALUE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		#endregion

		#region construct table definition
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		#endregion
		#region constructor
		/// <summary>
		/// Left empty because neither key column is generated here: a row with iametadatatypenum 3
		/// and keytypenum 12 is stored under exactly those numbers.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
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
			// cols[0] and cols[1] hold the two key numbers, and cols[2] is the 255-character
			// default value; the indexes below pick columns by these positions.
			Meldanix.Data.ColumnDefinition[] cols = new Meldanix.Data.ColumnDefinition[]{
			new Meldanix.Data.ColumnDefinition("iametadatatypenum", DataType.Integer),
			new Meldanix.Data.ColumnDefinition("keytypenum", DataType.Integer),
			new Meldanix.Data.ColumnDefinition("inbounddefaultvalue", DataType.Char, 255L),
			new Meldanix.Data.ColumnDefinition("flags", DataType.Integer)
			};
			// Both iametadatatypenum and keytypenum are set IsPrimary, making a composite key, and
			// both keep MaxNumKey at 0 because no key is generated for this table.
			cols[0].Property = "_iametadatatypenum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 0;
			cols[1].Property = "_keytypenum";
			cols[1].IsPrimary = true;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2].Property = "_inbounddefaultvalue";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			cols[3].Property = "_flags";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			// iametadataxkeytype2 covers keytypenum and iametadataxkeytype3 covers
			// iametadatatypenum, allowing lookups by either side of the pair; neither index is
			// marked unique here.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]{
			new Meldanix.Data.IndexDefinition("iametadataxkeytype2", new Meldanix.Data.ColumnDefinition[]{
			cols[1]}, DbSpace.DataTypes),
			new Meldanix.Data.IndexDefinition("iametadataxkeytype3", new Meldanix.Data.ColumnDefinition[]{
			cols[0]}, DbSpace.DataTypes)
			};
			// The table and both of its indexes are placed in DbSpace.DataTypes, alongside
			// iametadatatypes.
			return new Meldanix.Data.TableDefinition("iametadataxkeytype", cols, indexes, DbSpace.DataTypes, typeof(iametadataxkeytype), "dranerel");
		}
		#endregion
	} // public sealed class iametadataxkeytype 
} // namespace Schema
