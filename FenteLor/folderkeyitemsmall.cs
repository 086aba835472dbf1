/*
 * Defines a row of three integer columns: folder number, a key value and a key set number. All
 * three are held as long fields. A single static TableDefinition from initTableDef feeds both
 * GetTableDefinition and the Columns handles. InitializeColumns registers each field by reference
 * with the mapper. The setters pass changes to the base class along with the matching column name.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	[DoNotCreateTable("This table is a record")]
	public sealed class folderkeyitemsmall : DataObject
	{
		/// <summary>
		/// Column handles created against _tableDef. Their initializer reads that outer static
		/// field, so the definition is built first.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>("foldernum", _tableDef);
			public static readonly IntegerColumn KEYVALUESMALL = DatabaseColumn.Create<IntegerColumn>("keyvaluesmall", _tableDef);
			public static readonly IntegerColumn KEYSETNUM = DatabaseColumn.Create<IntegerColumn>("keysetnum", _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				FOLDERNUM,
				KEYVALUESMALL,
				KEYSETNUM
			});
		}
		
		public static class ColumnNames
		{
			public const string FOLDERNUM = "foldernum";
			public const string KEYVALUESMALL = "keyvaluesmall";
			public const string KEYSETNUM = "keysetnum";
		}

		private long _foldernum;
		/// <summary>
		/// The key value is a long and is mapped through an IntegerColumn, the same column type as
		/// foldernum and keysetnum.
		/// </summary>
		private long _keyvaluesmall;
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
				base.setFieldIfDifferent<long>(ref _foldernum, value, "foldernum" );
			}
		}
		public long keyvaluesmall
		{
			get
			{
				return _keyvaluesmall;
			}
			set
			{
				// The name string must equal the column name, because the base class receives the
				// name and not the column handle.
				base.setFieldIfDifferent<long>(ref _keyvaluesmall, value, "keyvaluesmall" );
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
		/// Cached on first use. It equals the class name and the table name given in initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof(folderkeyitemsmall).Name;
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Refs to the backing fields let the mapper fill a row without going through the
			// setters. Order matches Columns.All.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
				objectMapper.MapColumn(ref _keyvaluesmall, Columns.KEYVALUESMALL);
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
			// foldernum is the only column flagged primary. No identity column is defined and
			// MaxNumKey is 0 for every column.
			p0.IsPrimary = true;
			p0.IsIdentity = false;
			p0.MaxNumKey = 0;
            ColumnDefinition p1 = new ColumnDefinition("keyvaluesmall", Meldanix.Data.DataType.Integer);
			p1.Property = "_keyvaluesmall";
			p1.IsPrimary = false;
			p1.IsIdentity = false;
			p1.MaxNumKey = 0;
            ColumnDefinition p2 = new ColumnDefinition("keysetnum", Meldanix.Data.DataType.Integer);
			p2.Property = "_keysetnum";
			p2.IsPrimary = false;
			p2.IsIdentity = false;
			p2.MaxNumKey = 0;
            IndexDefinition[] indicies = new IndexDefinition[2];
            indicies[0] = new IndexDefinition("folderkeyitemsmall1", new  ColumnDefinition[]{p0, p1}, Meldanix.Data.DbSpace.Indexes);

            // The same pair as the first index in reverse order, giving searches that begin with
            // the key value a leading column. No index here is flagged unique.
            indicies[1] = new IndexDefinition("folderkeyitemsmall2", new  ColumnDefinition[]{
p1, p0}, Meldanix.Data.DbSpace.Indexes);
			
            return new Meldanix.Data.TableDefinition("folderkeyitemsmall", new ColumnDefinition[]{p0, p1, p2}, indicies, Meldanix.Data.DbSpace.Tables, typeof(folderkeyitemsmall), "dranerel");
        }
    }
}
