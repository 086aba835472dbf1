/*
 * Maps one row of the rsmodification table onto an object, with seven private fields backing seven
 * columns. Each property setter passes its field by reference to the base class's
 * setFieldIfDifferent. initTableDef builds the column and index layout once into a static
 * definition, and every instance returns that shared definition from GetTableDefinition.
 * InitializeColumns registers a delegate that binds each field to its column by reference.
 * SetMaxnumKey fills a zero rsmodnum from a legacy counter, and the definition marks that column
 * as the primary key with a unique index.
 */
using System;
using Meldanix.Types;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// The data class representing the OnBase ACHIEVE table rsmodification
	/// </summary>
	public sealed partial class rsmodification : DataObject
	{
		#region Fields
		private long _rsmodnum;
		private long _modtypenum;
		/// <summary>
		/// Starts at the platform default string rather than null, so a record created without
		/// setting this value writes that default; the column stores up to 250 characters.
		/// </summary>
		private string _modreasonothr = Common.Default.ONBASE_DEFAULT_STRING;
		private long _instrumentnum;
		private long _modinstrid;
		private long _seqnum;
		private long _instrumenttype;
		/// <summary>
		/// Set by a static initializer, so an exception thrown inside initTableDef surfaces as a
		/// TypeInitializationException on first use of the class.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		#endregion
		#region Properties

		public long rsmodnum
		{
			get
			{
				return _rsmodnum;
			}
			set
			{
				// The name string passed to the base matches the column name in initTableDef;
				// rsmodnum is also the field SetMaxnumKey fills when it is still 0.
				base.setFieldIfDifferent(ref _rsmodnum, value, "rsmodnum");
			}
		}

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

		public string modreasonothr
		{
			get
			{
				return _modreasonothr;
			}
			set
			{
				base.setFieldIfDifferent(ref _modreasonothr, value, "modreasonothr");
			}
		}

		public long instrumentnum
		{
			get
			{
				return _instrumentnum;
			}
			set
			{
				base.setFieldIfDifferent(ref _instrumentnum, value, "instrumentnum");
			}
		}

		public long modinstrid
		{
			get
			{
				return _modinstrid;
			}
			set
			{
				base.setFieldIfDifferent(ref _modinstrid, value, "modinstrid");
			}
		}

		public long seqnum
		{
			get
			{
				return _seqnum;
			}
			set
			{
				base.setFieldIfDifferent(ref _seqnum, value, "seqnum");
			}
		}

		public long instrumenttype
		{
			get
			{
				return _instrumenttype;
			}
			set
			{
				base.setFieldIfDifferent(ref _instrumenttype, value, "instrumenttype");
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
                // Cached lazily without a lock, since concurrent first calls can only store the
                // same value, "rsmodification", which is also the table name given in
                // initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(rsmodification).Name; 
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
								// The fields are passed by ref, so the mapper reads and writes the
								// backing fields directly and does not go through
								// setFieldIfDifferent.
								objectMapper.MapColumn(ref _rsmodnum, Columns.RSMODNUM);
				objectMapper.MapColumn(ref _modtypenum, Columns.MODTYPENUM);
				objectMapper.MapColumn(ref _modreasonothr, Columns.MODREASONOTHR);
				objectMapper.MapColumn(ref _instrumentnum, Columns.INSTRUMENTNUM);
				objectMapper.MapColumn(ref _modinstrid, Columns.MODINSTRID);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _instrumenttype, Columns.INSTRUMENTTYPE);

				
				});
			}
		public override void SetMaxnumKey(string dataSourceName)
		{
			// The key is drawn only when rsmodnum is 0, which leaves nonzero keys supplied by the
			// caller unchanged.
			if (this.rsmodnum == 0)
			{
				// Values come from the RSModNum counter, which matches MaxNumKey 417 on the
				// primary-key column below.
				this.rsmodnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RSModNum);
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
			ColumnDefinition[] columns = new ColumnDefinition[7];
			columns[0] = new ColumnDefinition("rsmodnum", DataType.Integer);
			columns[0].Property = "_rsmodnum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			// 417 links rsmodnum to its legacy counter. Keep it consistent with
			// LegacyKeys.RSModNum used in SetMaxnumKey.
			columns[0].MaxNumKey = 417;
			// modtypenum has no index in this definition; only rsmodnum and modinstrid are
			// indexed.
			columns[1] = new ColumnDefinition("modtypenum", DataType.Integer);
			columns[1].Property = "_modtypenum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("modreasonothr", DataType.Char, 250L);
			columns[2].Property = "_modreasonothr";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("instrumentnum", DataType.Integer);
			columns[3].Property = "_instrumentnum";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("modinstrid", DataType.Integer);
			columns[4].Property = "_modinstrid";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("seqnum", DataType.Integer);
			columns[5].Property = "_seqnum";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition("instrumenttype", DataType.Integer);
			columns[6].Property = "_instrumenttype";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			// The indexes refer to columns by array position: columns[0] is rsmodnum and
			// columns[4] is modinstrid, so reordering the columns array changes which columns the
			// indexes cover.
			IndexDefinition[] indexes = new IndexDefinition[2];
			indexes[0] = new IndexDefinition("rsmodification1", new ColumnDefinition[] { columns[0] }, DbSpace.Data);
			indexes[0].IsUnique = true;
			// rsmodification2 is a non-unique index on modinstrid, so several modifications can
			// share one modinstrid.
			indexes[1] = new IndexDefinition("rsmodification2", new ColumnDefinition[] { columns[4] }, DbSpace.Data);
			// The table is placed in DbSpace.Data, the same space as both of its indexes.
			return new TableDefinition("rsmodification", columns, indexes, DbSpace.Data, typeof(rsmodification), "dranerel");
		}
		#endregion Table Definition
	}
}
