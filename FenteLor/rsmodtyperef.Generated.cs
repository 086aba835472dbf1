/*
 * Maps one row of rsmodtyperef onto a DataObject; the table pairs a numeric key with a name
 * declared at length 100. The property setters route through setFieldIfDifferent, and
 * InitializeColumns binds both fields by ref to their Columns entries. The static definition from
 * initTableDef marks modtypenum as the primary key and puts a unique index on it. SetMaxnumKey
 * draws a new modtypenum from KeyGenerator only while that key is still zero.
 */
using System;
using Meldanix.Types;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// The data class representing the OnBase ACHIEVE table rsmodtyperef
	/// </summary>
	public sealed partial class rsmodtyperef : DataObject
	{
		#region Fields
		private long _modtypenum;
		/// <summary>
		/// Starts at the shared default string from Common.Default.
		/// </summary>
		private string _modtypename = Common.Default.ONBASE_DEFAULT_STRING;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		#endregion
		#region Properties

		public long modtypenum
		{
			get
			{
				return _modtypenum;
			}
			set
			{
				base.setFieldIfDifferent(ref _modtypenum, value, "modtypenum");
			}
		}

		public string modtypename
		{
			get
			{
				return _modtypename;
			}
			set
			{
				base.setFieldIfDifferent(ref _modtypename, value, "modtypename");
			}
		}
		#endregion
		#region Virtual Methods and Properties
		static private string _tableName;
		/// <summary>
		/// This property returns the standard name of the OnBase ACHIEVE table represented by this class 
		/// </summary>
		public static string TableName
		{
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rsmodtyperef).Name; 
                }
                return _tableName; 
            }
        }

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(
				delegate (IDataObjectMapper objectMapper)
				{
								objectMapper.MapColumn(ref _modtypenum, Columns.MODTYPENUM);
				objectMapper.MapColumn(ref _modtypename, Columns.MODTYPENAME);

				
				});
			}
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero is the long default, so a new row gets a generated key once, and a key set
			// explicitly is kept.
			if (this.modtypenum == 0)
			{
				this.modtypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ModTypeNum);
			}
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		# endregion Virtual Methods
		#region Table Definition
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[2];
			columns[0] = new ColumnDefinition("modtypenum", DataType.Integer);
			columns[0].Property = "_modtypenum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			// This is the only nonzero MaxNumKey in the table, and it is set on the primary key
			// column.
			columns[0].MaxNumKey = 434;
			columns[1] = new ColumnDefinition("modtypename", DataType.Char, 100L);
			columns[1].Property = "_modtypename";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			IndexDefinition[] indexes = new IndexDefinition[1];
			// The unique index covers the key alone; no index includes modtypename.
			indexes[0] = new IndexDefinition("rsmodtyperef1", new ColumnDefinition[] { columns[0] }, DbSpace.Small);
			indexes[0].IsUnique = true;
			return new TableDefinition("rsmodtyperef", columns, indexes, DbSpace.Small, typeof(rsmodtyperef), "dranerel");
		}
		#endregion Table Definition
	}
}
