/*
 * Maps one row of the doctemplate table, a named template keyed on doctemplatenum that also
 * carries itemtypenum, itemnum and flags columns. The static definition from initTableDef backs
 * both the Columns handles and GetTableDefinition, and InitializeColumns binds each private field
 * by reference to its handle. SetMaxnumKey fills doctemplatenum from the legacy key generator when
 * it is still zero, so the caller does not have to choose a key for a new object.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using System.ComponentModel;

using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class doctemplate: DataObject
	{
		#region Member Variables

		private long _doctemplatenum;
		/// <summary>
		/// Starts at Default.ONBASE_DEFAULT_STRING rather than null; the column holds up to 60
		/// characters.
		/// </summary>
		private string _doctemplatename = Default.ONBASE_DEFAULT_STRING;
		private long _itemtypenum;
		private long _itemnum;
		private long _flags;

		#endregion // Member Variables

		#region protected methods

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion // protected methods

		#region Extension Points


		#endregion // Extension Points

		#region Properties

		public long doctemplatenum
		{
			get { return _doctemplatenum; }
			set { setFieldIfDifferent(ref this._doctemplatenum, value, "doctemplatenum"); }
		} 

		public string doctemplatename
		{
			get { return _doctemplatename; }
			set { setFieldIfDifferent(ref this._doctemplatename, value, "doctemplatename"); }
		} 

		public long itemtypenum
		{
			get { return _itemtypenum; }
			set { setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum"); }
		} 

		public long itemnum
		{
			get { return _itemnum; }
			set { setFieldIfDifferent(ref this._itemnum, value, "itemnum"); }
		} 

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref this._flags, value, "flags"); }
		} 

		static string _tableName = null;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Cached from typeof(doctemplate).Name on first read, which matches the
					// "doctemplate" literal in initTableDef as long as the class keeps its name.
					_tableName = typeof(doctemplate).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _doctemplatenum, Columns.DOCTEMPLATENUM);
				objectMapper.MapColumn(ref _doctemplatename, Columns.DOCTEMPLATENAME);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		#endregion // Properties

        #region  Methods

        /// <summary>
        /// Only a zero key triggers generation: with doctemplatenum 0 the object gets
        /// KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DocTemplate), while one
        /// already holding 42 keeps 42. The new value is assigned through the property setter, not
        /// the field.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (doctemplatenum == 0)
            {
                doctemplatenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DocTemplate);
            }
        }
        
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
		
		#endregion // Methods

		#region Initialization

		static public class Columns
		{
			public static readonly IntegerColumn DOCTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("doctemplatenum", doctemplate._tableDef);
			public static readonly CharColumn DOCTEMPLATENAME = DatabaseColumn.Create<CharColumn>("doctemplatename", doctemplate._tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", doctemplate._tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", doctemplate._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", doctemplate._tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{DOCTEMPLATENUM, DOCTEMPLATENAME, ITEMTYPENUM, ITEMNUM, FLAGS});
		}

		static public class ColumnNames
		{
			public const string DOCTEMPLATENUM = "doctemplatenum";
			public const string DOCTEMPLATENAME = "doctemplatename";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string ITEMNUM = "itemnum";
			public const string FLAGS = "flags";
		}


		internal static TableDefinition initTableDef()
		{
			// Only the primary column has a nonzero MaxNumKey, whereas every column in
			// docretprocess uses zero. The Property strings must match the private field names.
			ColumnDefinition[] cols = new ColumnDefinition[] {
				new ColumnDefinition(ColumnNames.DOCTEMPLATENUM, Meldanix.Data.DataType.Integer) { Property = "_doctemplatenum", IsPrimary = true, MaxNumKey = 104},
				new ColumnDefinition(ColumnNames.DOCTEMPLATENAME, Meldanix.Data.DataType.Char, 60) { Property = "_doctemplatename", MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.ITEMTYPENUM, Meldanix.Data.DataType.Integer) { Property = "_itemtypenum", MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.ITEMNUM, Meldanix.Data.DataType.Integer) { Property = "_itemnum", MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.FLAGS, Meldanix.Data.DataType.Integer) { Property = "_flags", MaxNumKey = 0}
			};

			// doctemplate1 indexes doctemplatenum without IsUnique, so unlike the other two tables
			// this index is not declared unique even though the column is primary.
			IndexDefinition[] indexes = new IndexDefinition[] {
				new IndexDefinition("doctemplate1", new ColumnDefinition[] { cols[0] }, DbSpace.Default ),
			};

			return new TableDefinition("doctemplate", cols, indexes, DbSpace.Default, typeof(doctemplate), "dranerel");
		}

		[NonSerialized()]
		static private TableDefinition _tableDef = initTableDef();

		public doctemplate()
		{
		}
        #endregion
	}
}
