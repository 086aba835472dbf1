/*
 * Maps one row of the iacontenttypes table onto a serializable data object. The row holds a long
 * number key, a name of up to 255 characters and a long flags value. initTableDef builds one
 * static table definition, which GetTableDefinition returns and the typed Columns are created
 * against. InitializeColumns binds each private field by ref to its column. SetMaxnumKey fills in
 * the key from the legacy key generator only while the key is still zero.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
    [System.Serializable()]
	public sealed class iacontenttypes : Meldanix.Data.DataObject
	{
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		[System.NonSerialized()]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		private long _iacontenttypenum;

		public long iacontenttypenum
		{
			get { return _iacontenttypenum;}
			set { base.setFieldIfDifferent(ref _iacontenttypenum, value, "iacontenttypenum"); }
		}

		private string _iacontenttypename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string iacontenttypename
		{
			get { return _iacontenttypename;}
			set { base.setFieldIfDifferent(ref _iacontenttypename, value, "iacontenttypename"); }
		}

		private long _flags;

		public long flags
		{
			get { return _flags;}
			set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		private static string _tableName;

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(iacontenttypes).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// Each private field is handed over by ref, so the mapper's reads and writes go
			// straight to the field and never pass through the property setters.
			builder.SetMapAction(new Action<Meldanix.Data.IDataObjectMapper>( objectMapper =>
            {
	            objectMapper.MapColumn(ref _iacontenttypenum, iacontenttypes.Columns.IACONTENTTYPENUM);
	            objectMapper.MapColumn(ref _iacontenttypename, iacontenttypes.Columns.IACONTENTTYPENAME);
	            objectMapper.MapColumn(ref _flags, iacontenttypes.Columns.FLAGS);
            }));
		}


		public override void SetMaxnumKey(string dataSourceName)
		{
		    // Zero counts as unassigned, so a key that is already set is kept. For example, a key
		    // of 17 stays 17, while a key of 0 is replaced by a generated key.
		    if (iacontenttypenum == 0)
		    {
		        iacontenttypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IAContentTypeNum);
		    }
		}
		public override bool UseNonStandardKeyGeneration => false;
		
		#region Column Definitions
		
		public static class Columns
		{
			public static readonly IntegerColumn IACONTENTTYPENUM = DatabaseColumn.Create<IntegerColumn>("iacontenttypenum", _tableDef);
			public static readonly CharColumn IACONTENTTYPENAME = DatabaseColumn.Create<CharColumn>("iacontenttypename", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(IACONTENTTYPENUM, IACONTENTTYPENAME, FLAGS);
		}

		public static class ColumnNames
		{
			public const string IACONTENTTYPENUM = "iacontenttypenum";
			public const string IACONTENTTYPENAME = "iacontenttypename";
			public const string FLAGS = "flags";
		}
		
		
		#endregion
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// Each Property string must equal a private field name. The first column is the
			// primary key, and the unique index below covers only that column.
			var colDefs = new [] {
				new Meldanix.Data.ColumnDefinition("iacontenttypenum", Meldanix.Data.DataType.Integer){Property = "_iacontenttypenum", IsPrimary = true, MaxNumKey = 952},
				new Meldanix.Data.ColumnDefinition("iacontenttypename", Meldanix.Data.DataType.Char, 255L){Property = "_iacontenttypename"},
				new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer){Property = "_flags"}
			};

			var indDefs = new [] {
				new Meldanix.Data.IndexDefinition("iacontenttypes1", new Meldanix.Data.ColumnDefinition[]{colDefs[0]}, Meldanix.Data.DbSpace.Iadb){IsUnique = true}
			};

			return new Meldanix.Data.TableDefinition("iacontenttypes", colDefs, indDefs, Meldanix.Data.DbSpace.Iadb, typeof(iacontenttypes), "dranerel");
		}
		

	}
}
