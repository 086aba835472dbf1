/*
 * Maps a row of folder number, a double-precision key value and a key set number to the data
 * layer. initTableDef builds one static TableDefinition for the class, and both the Columns
 * handles and GetTableDefinition use it. InitializeColumns hands the private fields to the mapper
 * by reference, so reads and writes bypass the property setters. The setters route changes through
 * the base class, keyed by column name.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	[DoNotCreateTable("This table is a record")]
	public sealed class folderkeyitemfloat : DataObject
	{
		/// <summary>
		/// Handles built from _tableDef. Touching this class reads the outer static field, so
		/// initTableDef has already run.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>("foldernum", _tableDef);
			public static readonly FloatColumn KEYVALUEFLOAT = DatabaseColumn.Create<FloatColumn>("keyvaluefloat", _tableDef);
			public static readonly IntegerColumn KEYSETNUM = DatabaseColumn.Create<IntegerColumn>("keysetnum", _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				FOLDERNUM,
				KEYVALUEFLOAT,
				KEYSETNUM
			});
		}
		
		public static class ColumnNames
		{
			public const string FOLDERNUM = "foldernum";
			public const string KEYVALUEFLOAT = "keyvaluefloat";
			public const string KEYSETNUM = "keysetnum";
		}

		private long _foldernum;
		/// <summary>
		/// Has no explicit initializer, so a fresh row holds 0.0 until it is mapped or set.
		/// </summary>
		private double _keyvaluefloat;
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
		public double keyvaluefloat
		{
			get
			{
				return _keyvaluefloat;
			}
			set
			{
				// The name string must stay equal to ColumnNames.KEYVALUEFLOAT, or the base class
				// is given a name that matches no column.
				base.setFieldIfDifferent<double>(ref _keyvaluefloat, value, "keyvaluefloat" );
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
		/// Lazily cached typeof name, the same text as the first TableDefinition argument below.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof(folderkeyitemfloat).Name;
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The mapper gets refs to the backing fields, so loading a row writes them directly
			// and does not call the property setters.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
				objectMapper.MapColumn(ref _keyvaluefloat, Columns.KEYVALUEFLOAT);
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
			p0.IsPrimary = true;
			p0.IsIdentity = false;
			p0.MaxNumKey = 0;
            // The double field is declared with the Float data type, which matches the FloatColumn
            // handle in Columns.
            ColumnDefinition p1 = new ColumnDefinition("keyvaluefloat", Meldanix.Data.DataType.Float);
			p1.Property = "_keyvaluefloat";
			p1.IsPrimary = false;
			p1.IsIdentity = false;
			p1.MaxNumKey = 0;
            ColumnDefinition p2 = new ColumnDefinition("keysetnum", Meldanix.Data.DataType.Integer);
			p2.Property = "_keysetnum";
			p2.IsPrimary = false;
			p2.IsIdentity = false;
			p2.MaxNumKey = 0;
            IndexDefinition[] indicies = new IndexDefinition[2];
            indicies[0] = new IndexDefinition("folderkeyitemfloat1", new  ColumnDefinition[]{p0, p1}, Meldanix.Data.DbSpace.Indexes);

            // Reversed column order of the first index, so queries led by the value and queries
            // led by the folder each have an index prefix. Uniqueness is not set on either.
            indicies[1] = new IndexDefinition("folderkeyitemfloat2", new  ColumnDefinition[]{
p1, p0}, Meldanix.Data.DbSpace.Indexes);
			
            return new Meldanix.Data.TableDefinition("folderkeyitemfloat", new ColumnDefinition[]{p0, p1, p2}, indicies, Meldanix.Data.DbSpace.Tables, typeof(folderkeyitemfloat), "dranerel");
        }
    }
}
