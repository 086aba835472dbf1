/*
 * Maps rows of the ialocalaccount table onto an object with four fields, each exposed through a
 * property whose setter calls setFieldIfDifferent with the matching ColumnNames constant. The
 * static _tableDef, built by initTableDef, describes the columns, the key and the indexes. The
 * Columns class builds its column objects against that same definition, so reading any Columns
 * member first runs this class's static initialization. InitializeColumns registers a map action
 * that binds each backing field to its column. SetMaxnumKey fills the primary key from the key
 * generator only while it is still zero.
 */
using FenteLor;
using System;
using SC = FenteLor.Common;
using Meldanix.Data;
namespace FenteLor
{
	[Serializable]
	public sealed class ialocalaccount : DataObject
	{
		#region column names
		public static class Columns
		{
			public static readonly IntegerColumn IALOCALACCOUNTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("ialocalaccountnum", _tableDef);
			public static readonly CharColumn LOCALIAID = Meldanix.Data.DatabaseColumn.Create<CharColumn>("localiaid", _tableDef);
			public static readonly IntegerColumn IATYPE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("iatype", _tableDef);
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(IALOCALACCOUNTNUM, LOCALIAID, IATYPE, FLAGS);
		}
		#endregion

		#region column name strings
		public static class ColumnNames
		{
			public const string IALOCALACCOUNTNUM = "ialocalaccountnum";
			public const string LOCALIAID = "localiaid";
			public const string IATYPE = "iatype";
			public const string FLAGS = "flags";
		}
		#endregion

		#region fields
		#region ialocalaccountnum
		private long _ialocalaccountnum;
		public long ialocalaccountnum
		{
			get { return this._ialocalaccountnum; }
			set { setFieldIfDifferent(ref _ialocalaccountnum, value, ColumnNames.IALOCALACCOUNTNUM); }
		}
		#endregion

		#region localiaid
		/// <summary>
		/// Starts at the default string constant rather than null, so a new object carries that
		/// value in localiaid until it is set.
		/// </summary>
		private string _localiaid = SC.Default.ONBASE_DEFAULT_STRING;
		public string localiaid
		{
			get { return this._localiaid; }
			set { setFieldIfDifferent(ref _localiaid, value, ColumnNames.LOCALIAID); }
		}
		#endregion

		#region iatype
		private long _iatype;
		public long iatype
		{
			get { return this._iatype; }
			set { setFieldIfDifferent(ref _iatype, value, ColumnNames.IATYPE); }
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
					// Caches the class name, "ialocalaccount", which matches the table name passed
					// to the TableDefinition below; renaming the class would change this value but
					// not that table name.
					_tableName = typeof(ialocalaccount).Name;
				}
				return _tableName;
			}
		}
		#endregion


		#region methods
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is passed by ref, so the mapper reaches the object's own fields rather
			// than copies; the order follows the column array in initTableDef.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _ialocalaccountnum, Columns.IALOCALACCOUNTNUM);
				objectMapper.MapColumn(ref _localiaid, Columns.LOCALIAID);
				objectMapper.MapColumn(ref _iatype, Columns.IATYPE);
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
			// Zero means no key is assigned yet. For example, a new object with ialocalaccountnum
			// 0 gets a generated key, while one already holding 42 keeps 42, so a second call
			// leaves the key unchanged.
			if (this.ialocalaccountnum == 0)
			{
				// using keyGenerator.GenerateLegacyKey() instead of
				// standardizeMaxNumKey().
				this.ialocalaccountnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ImageAnywhereLocalAccountNum);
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
			// The array order fixes the cols positions used below: cols[0] is the integer key and
			// cols[1] is the 36-character localiaid.
			Meldanix.Data.ColumnDefinition[] cols = new Meldanix.Data.ColumnDefinition[]{
			new Meldanix.Data.ColumnDefinition("ialocalaccountnum", DataType.Integer),
			new Meldanix.Data.ColumnDefinition("localiaid", DataType.Char, 36L),
			new Meldanix.Data.ColumnDefinition("iatype", DataType.Integer),
			new Meldanix.Data.ColumnDefinition("flags", DataType.Integer)
			};
			// Each Property string spells its backing field's name exactly and must be kept in
			// step if a field is renamed; only the key column gets a non-zero MaxNumKey.
			cols[0].Property = "_ialocalaccountnum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 958;
			cols[1].Property = "_localiaid";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2].Property = "_iatype";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			cols[3].Property = "_flags";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			// Both indexes are marked unique below, so apart from the primary key, no two rows may
			// share a localiaid value.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]{
			new Meldanix.Data.IndexDefinition("ialocalaccount1", new Meldanix.Data.ColumnDefinition[]{
			cols[0]}, DbSpace.Data),
			new Meldanix.Data.IndexDefinition("ialocalaccount2", new Meldanix.Data.ColumnDefinition[]{
			cols[1]}, DbSpace.Data)
			};
			indexes[0].IsUnique = true;
			indexes[1].IsUnique = true;
			// The table and both of its indexes are placed in DbSpace.Data.
			return new Meldanix.Data.TableDefinition("ialocalaccount", cols, indexes, DbSpace.Data, typeof(ialocalaccount), "dranerel");
		}
		#endregion
	} // public sealed class ialocalaccount 
} // namespace Schema
