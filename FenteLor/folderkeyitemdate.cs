/*
 * Describes a three-column row (folder number, a DateTime key value, a key set number) and binds
 * it to the data layer. One static TableDefinition, built once by initTableDef, holds the column
 * types, the primary flag and two indexes. The Columns handles are created against that same
 * definition. InitializeColumns links each private field to its column so the mapper can read and
 * write rows.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	[DoNotCreateTable("This table is a record")]
	public sealed class folderkeyitemdate : DataObject
	{
		/// <summary>
		/// Typed column handles tied to _tableDef. Reading any of them reads the outer static field
		/// first, so the definition already exists when they are created.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>("foldernum", _tableDef);
			public static readonly DateTimeColumn KEYVALUEDATE = DatabaseColumn.Create<DateTimeColumn>("keyvaluedate", _tableDef);
			public static readonly IntegerColumn KEYSETNUM = DatabaseColumn.Create<IntegerColumn>("keysetnum", _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				FOLDERNUM,
				KEYVALUEDATE,
				KEYSETNUM
			});
		}
		
		public static class ColumnNames
		{
			public const string FOLDERNUM = "foldernum";
			public const string KEYVALUEDATE = "keyvaluedate";
			public const string KEYSETNUM = "keysetnum";
		}

		private long _foldernum;
		/// <summary>
		/// Starts at the Common.Default DateTime constant, so a new, unmapped row carries that
		/// value and not DateTime.MinValue.
		/// </summary>
		private System.DateTime _keyvaluedate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _keysetnum;
		
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public long foldernum
		{
			get
			{
				return _foldernum;
			}
			set
			{
				// The string has to match the column name in ColumnNames. The field goes by ref so
				// the base class can assign it.
				base.setFieldIfDifferent<long>(ref _foldernum, value, "foldernum" );
			}
		}
		public System.DateTime keyvaluedate
		{
			get
			{
				return _keyvaluedate;
			}
			set
			{
				base.setFieldIfDifferent<System.DateTime>(ref _keyvaluedate, value, "keyvaluedate" );
			}
		}
		public long keysetnum
		{
			get
			{
				return _keysetnum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref _keysetnum, value, "keysetnum" );
			}
		}

		/// <summary>
		/// Set on first read from the class name, which is the same text initTableDef passes as the
		/// table name. Renaming the class would change it.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof(folderkeyitemdate).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// Each field goes to the mapper by ref, in the same order as Columns.All.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
				objectMapper.MapColumn(ref _keyvaluedate, Columns.KEYVALUEDATE);
				objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
			});
		}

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
            ColumnDefinition p0 = new ColumnDefinition("foldernum", Meldanix.Data.DataType.Integer);
			p0.Property = "_foldernum";
			// Only foldernum is flagged primary. None of the three columns is an identity column,
			// and each keeps MaxNumKey at 0.
			p0.IsPrimary = true;
			p0.IsIdentity = false;
			p0.MaxNumKey = 0;
            ColumnDefinition p1 = new ColumnDefinition("keyvaluedate", Meldanix.Data.DataType.DateTime);
			p1.Property = "_keyvaluedate";
			p1.IsPrimary = false;
			p1.IsIdentity = false;
			p1.MaxNumKey = 0;
            ColumnDefinition p2 = new ColumnDefinition("keysetnum", Meldanix.Data.DataType.Integer);
			p2.Property = "_keysetnum";
			p2.IsPrimary = false;
			p2.IsIdentity = false;
			p2.MaxNumKey = 0;
            IndexDefinition[] indicies = new IndexDefinition[2];
            indicies[0] = new IndexDefinition("folderkeyitemdate1", new  ColumnDefinition[]{p0, p1}, Meldanix.Data.DbSpace.Indexes);

            // The same two columns in reverse order, so a lookup that starts from the date rather
            // than the folder also has a leading index column. Neither index is marked unique.
            indicies[1] = new IndexDefinition("folderkeyitemdate2", new  ColumnDefinition[]{
p1, p0}, Meldanix.Data.DbSpace.Indexes);
			
            return new Meldanix.Data.TableDefinition("folderkeyitemdate", new ColumnDefinition[]{p0, p1, p2}, indicies, Meldanix.Data.DbSpace.Tables, typeof(folderkeyitemdate), "dranerel");
        }
    }
}
