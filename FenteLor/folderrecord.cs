/*
 * Maps a two-column link row, folder number and record number, to the data layer. initTableDef
 * builds one static TableDefinition used by GetTableDefinition and the Columns handles. No column
 * is primary. Instead, one unique index over both columns keeps each pair from repeating.
 * InitializeColumns registers both fields by reference with the mapper.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	[DoNotCreateTable("This table is a record")]
	public sealed class folderrecord : DataObject
	{
		/// <summary>
		/// Handles bound to _tableDef. Reading the outer static field means the definition exists
		/// first.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>("foldernum", _tableDef);
			public static readonly IntegerColumn RECORDNUM = DatabaseColumn.Create<IntegerColumn>("recordnum", _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				FOLDERNUM,
				RECORDNUM
			});
		}
		
		public static class ColumnNames
		{
			public const string FOLDERNUM = "foldernum";
			public const string RECORDNUM = "recordnum";
		}

		private long _foldernum;
		private long _recordnum;
		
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
				base.setFieldIfDifferent<long>(ref _foldernum, value, "foldernum" );
			}
		}
		public long recordnum
		{
			get
			{
				return _recordnum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref _recordnum, value, "recordnum" );
			}
		}

		/// <summary>
		/// Cached from the class name, the same text as the table name in initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof(folderrecord).Name;
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Both fields go to the mapper by ref, so loading writes them directly.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
				objectMapper.MapColumn(ref _recordnum, Columns.RECORDNUM);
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
			// Unlike the folderkeyitem tables, foldernum is not primary here, and neither column
			// is.
			p0.IsPrimary = false;
			p0.IsIdentity = false;
			p0.MaxNumKey = 0;
            ColumnDefinition p1 = new ColumnDefinition("recordnum", Meldanix.Data.DataType.Integer);
			p1.Property = "_recordnum";
			p1.IsPrimary = false;
			p1.IsIdentity = false;
			p1.MaxNumKey = 0;
            IndexDefinition[] indicies = new IndexDefinition[1];
            indicies[0] = new IndexDefinition("folderrecord_2", new  ColumnDefinition[]{p0, p1}, Meldanix.Data.DbSpace.Indexes);

			// A unique index on (foldernum, recordnum) stops the same pair from being stored
			// twice. Each column alone may still repeat, for example one folder with many records.
			indicies[0].IsUnique = true;
            return new Meldanix.Data.TableDefinition("folderrecord", new ColumnDefinition[]{p0, p1}, indicies, Meldanix.Data.DbSpace.Tables, typeof(folderrecord), "dranerel");
        }
    }
}
