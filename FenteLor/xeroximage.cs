/*
 * Maps one row of the xeroximage table to an object: a name of up to 50 characters, integer
 * sequence number and size, a long text column for the image content, and an integer flags column.
 * initTableDef builds the static definition, which feeds both GetTableDefinition and the nested
 * Columns handles. InitializeColumns pairs each private field with its handle in the same order as
 * the column array. No column is marked primary, and the only declared index covers imagename.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;


namespace FenteLor
{
	[Serializable]
	public sealed class xeroximage : DataObject
	{
		string _imagename = Default.ONBASE_DEFAULT_STRING;
		long _seqnum;
		long _imagesize;
		/// <summary>
		/// Holds the image content as text in a LongVarChar column of length 64000. Nothing in this
		/// class computes _imagesize from it, so whoever sets one must keep the other in step.
		/// </summary>
		string _imagedata = Default.ONBASE_DEFAULT_STRING;
		long _flags;


		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}


		public string imagename
		{
			get {return _imagename;}
			set {setFieldIfDifferent(ref _imagename, value, "imagename");}
		}
		public long seqnum
		{
			get {return _seqnum;}
			set {setFieldIfDifferent(ref _seqnum, value, "seqnum");}
		}
		public long imagesize
		{
			get {return _imagesize;}
			set {setFieldIfDifferent(ref _imagesize, value, "imagesize");}
		}
		public string imagedata
		{
			get {return _imagedata;}
			set {setFieldIfDifferent(ref _imagedata, value, "imagedata");}
		}
		public long flags
		{
			get {return _flags;}
			set {setFieldIfDifferent(ref _flags, value, "flags");}
		}

		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// typeof(xeroximage).Name gives "xeroximage", the same text initTableDef
					// passes as the table name.
					_tableName = typeof(xeroximage).Name;
				}

				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _imagename, Columns.IMAGENAME);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _imagesize, Columns.IMAGESIZE);
				objectMapper.MapColumn(ref _imagedata, Columns.IMAGEDATA);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Does nothing here; all five column definitions below have MaxNumKey 0 and IsIdentity
		/// false.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }

		[NonSerialized]
		static TableDefinition _tableDef = initTableDef();
		
		internal static TableDefinition initTableDef()
		{
		   // Five slots, one per column. The index below picks its column by position
		   // (columns[0]), so reordering this array changes which column xeroximage1 covers.
		   ColumnDefinition[] columns = new ColumnDefinition[5];
		   columns[0] = new ColumnDefinition("imagename", Meldanix.Data.DataType.VarChar, 50)
			{
				Property = "_imagename",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
		   columns[1] = new ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer)
			{
				Property = "_seqnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
		   columns[2] = new ColumnDefinition("imagesize", Meldanix.Data.DataType.Integer)
			{
				Property = "_imagesize",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
		   columns[3] = new ColumnDefinition("imagedata", Meldanix.Data.DataType.LongVarChar, 64000)
			{
				Property = "_imagedata",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
		   columns[4] = new ColumnDefinition("flags", Meldanix.Data.DataType.Integer)
			{
				Property = "_flags",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};


		   // With no primary column declared, this single-column index on imagename is the only
		   // keyed structure the definition describes.
		   var indices = new IndexDefinition[]
		   {
				new IndexDefinition("xeroximage1", new ColumnDefinition[] {columns[0]}, DbSpace.Dranerel)
		   };

		   return new TableDefinition("xeroximage", columns, indices, DbSpace.Dranerel, typeof(xeroximage), "dranerel");
		}

		public static class Columns
		{
			public static readonly CharColumn IMAGENAME = DatabaseColumn.Create<CharColumn>("imagename", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn IMAGESIZE = DatabaseColumn.Create<IntegerColumn>("imagesize", _tableDef);
			/// <summary>
			/// IMAGEDATA is a VarcharColumn while the VarChar columns in this file use CharColumn,
			/// which follows the LongVarChar type given to imagedata in initTableDef.
			/// </summary>
			public static readonly VarcharColumn IMAGEDATA = DatabaseColumn.Create<VarcharColumn>("imagedata", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// All lists the handles in the same order as the column array and the map action;
			/// adding a column means extending all three.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {IMAGENAME, SEQNUM, IMAGESIZE, IMAGEDATA, FLAGS});
		}

		public static class ColumnNames
		{
			public const string IMAGENAME = "imagename";
			public const string SEQNUM = "seqnum";
			public const string IMAGESIZE = "imagesize";
			public const string IMAGEDATA = "imagedata";
			public const string FLAGS = "flags";
		}
	}
}
