/*
 * Maps one row of rsmapnumref onto a DataObject; the table has four columns, no primary key and no
 * indexes. The properties wrap the fields and route writes through setFieldIfDifferent, and
 * InitializeColumns binds each field by ref to its Columns entry. The shared static definition
 * from initTableDef supplies the column names, types and storage space. Because no column is
 * primary, SetMaxnumKey does nothing.
 */
using System;
using Meldanix.Types;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// The data class representing the OnBase ACHIEVE table rsmapnumref
	/// </summary>
	public sealed partial class rsmapnumref : DataObject
	{
		#region Fields
		private long _currbooknum;
		private long _currbookpagenum;
		/// <summary>
		/// The only text column; initTableDef declares it with length 5, and it starts at the
		/// shared default string.
		/// </summary>
		private string _currcabletter = Common.Default.ONBASE_DEFAULT_STRING;
		private long _currcabslidenum;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		#endregion
		#region Properties

		public long currbooknum
		{
			get
			{
				return _currbooknum;
			}
			set
			{
				base.setFieldIfDifferent(ref _currbooknum, value, "currbooknum");
			}
		}

		public long currbookpagenum
		{
			get
			{
				return _currbookpagenum;
			}
			set
			{
				base.setFieldIfDifferent(ref _currbookpagenum, value, "currbookpagenum");
			}
		}

		public string currcabletter
		{
			get
			{
				return _currcabletter;
			}
			set
			{
				base.setFieldIfDifferent(ref _currcabletter, value, "currcabletter");
			}
		}

		public long currcabslidenum
		{
			get
			{
				return _currcabslidenum;
			}
			set
			{
				base.setFieldIfDifferent(ref _currcabslidenum, value, "currcabslidenum");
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
                    // Set on first read from the class name, which matches the table name string
                    // in initTableDef.
                    _tableName = typeof(rsmapnumref).Name; 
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
								// One line per column declared in initTableDef; a column added
								// there needs a matching line here.
								objectMapper.MapColumn(ref _currbooknum, Columns.CURRBOOKNUM);
				objectMapper.MapColumn(ref _currbookpagenum, Columns.CURRBOOKPAGENUM);
				objectMapper.MapColumn(ref _currcabletter, Columns.CURRCABLETTER);
				objectMapper.MapColumn(ref _currcabslidenum, Columns.CURRCABSLIDENUM);

				
				});
			}
		/// <summary>
		/// Left empty because every column has IsPrimary false and MaxNumKey 0, so there is no key
		/// for KeyGenerator to fill.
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
		# endregion Virtual Methods
		#region Table Definition
		internal static TableDefinition initTableDef()
		{
			// All four columns are non-primary and non-identity, with MaxNumKey 0.
			ColumnDefinition[] columns = new ColumnDefinition[4];
			columns[0] = new ColumnDefinition("currbooknum", DataType.Integer);
			columns[0].Property = "_currbooknum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("currbookpagenum", DataType.Integer);
			columns[1].Property = "_currbookpagenum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("currcabletter", DataType.Char, 5L);
			columns[2].Property = "_currcabletter";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("currcabslidenum", DataType.Integer);
			columns[3].Property = "_currcabslidenum";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			// An empty IndexDefinition array is passed because the table has no index; storage is
			// DbSpace.Small, whereas rsinvoiceaccttrn uses DbSpace.Data.
			return new TableDefinition("rsmapnumref", columns, new IndexDefinition[0], DbSpace.Small, typeof(rsmapnumref), "dranerel");
		}
		#endregion Table Definition
	}
}
