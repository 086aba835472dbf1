/*
 * Maps one row of the xferformatconvert table: an integer package number, an integer display type,
 * a display name of up to 255 characters and an integer conversion flag. initTableDef builds the
 * static definition once, when the class is first used. GetTableDefinition returns it, and the
 * nested Columns handles are created from it. InitializeColumns binds each private field to its
 * handle, and each setter passes its value to setFieldIfDifferent with the column's name. No
 * column is primary; one index covers xferpackagenum.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;


namespace FenteLor
{
	[Serializable]
	public sealed class xferformatconvert : DataObject
	{
		/// <summary>
		/// Not a primary key. Nothing in this definition stops several rows from sharing one
		/// package number, and the index xferformatconvert1 is the only structure built on it.
		/// </summary>
		long _xferpackagenum;
		long _displaytype;
		string _displayname = Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// A plain integer; this class interprets none of its values.
		/// </summary>
		long _convertflag;


		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}


		public long xferpackagenum
		{
			get {return _xferpackagenum;}
			set {setFieldIfDifferent(ref _xferpackagenum, value, "xferpackagenum");}
		}
		public long displaytype
		{
			get {return _displaytype;}
			set {setFieldIfDifferent(ref _displaytype, value, "displaytype");}
		}
		public string displayname
		{
			get {return _displayname;}
			set {setFieldIfDifferent(ref _displayname, value, "displayname");}
		}
		public long convertflag
		{
			get {return _convertflag;}
			set {setFieldIfDifferent(ref _convertflag, value, "convertflag");}
		}

		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(xferformatconvert).Name;
				}

				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _xferpackagenum, Columns.XFERPACKAGENUM);
				objectMapper.MapColumn(ref _displaytype, Columns.DISPLAYTYPE);
				objectMapper.MapColumn(ref _displayname, Columns.DISPLAYNAME);
				objectMapper.MapColumn(ref _convertflag, Columns.CONVERTFLAG);
			});
		}

		/// <summary>
		/// Does nothing here; every column definition below has MaxNumKey 0 and IsIdentity false.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }

		[NonSerialized]
		static TableDefinition _tableDef = initTableDef();
		
		internal static TableDefinition initTableDef()
		{
		   // Four slots that must match the entries filled below. The index takes columns[0] by
		   // position, so reordering the array moves the index to another column.
		   ColumnDefinition[] columns = new ColumnDefinition[4];
		   columns[0] = new ColumnDefinition("xferpackagenum", Meldanix.Data.DataType.Integer)
			{
				Property = "_xferpackagenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
		   columns[1] = new ColumnDefinition("displaytype", Meldanix.Data.DataType.Integer)
			{
				Property = "_displaytype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
		   columns[2] = new ColumnDefinition("displayname", Meldanix.Data.DataType.VarChar, 255)
			{
				Property = "_displayname",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
		   columns[3] = new ColumnDefinition("convertflag", Meldanix.Data.DataType.Integer)
			{
				Property = "_convertflag",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};


		   // xferformatconvert1 covers only xferpackagenum.
		   var indices = new IndexDefinition[]
		   {
				new IndexDefinition("xferformatconvert1", new ColumnDefinition[] {columns[0]}, DbSpace.Dranerel)
		   };

		   return new TableDefinition("xferformatconvert", columns, indices, DbSpace.Dranerel, typeof(xferformatconvert), "dranerel");
		}

		public static class Columns
		{
			public static readonly IntegerColumn XFERPACKAGENUM = DatabaseColumn.Create<IntegerColumn>("xferpackagenum", _tableDef);
			public static readonly IntegerColumn DISPLAYTYPE = DatabaseColumn.Create<IntegerColumn>("displaytype", _tableDef);
			/// <summary>
			/// DISPLAYNAME is a CharColumn handle for the VarChar(255) column displayname.
			/// </summary>
			public static readonly CharColumn DISPLAYNAME = DatabaseColumn.Create<CharColumn>("displayname", _tableDef);
			public static readonly IntegerColumn CONVERTFLAG = DatabaseColumn.Create<IntegerColumn>("convertflag", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {XFERPACKAGENUM, DISPLAYTYPE, DISPLAYNAME, CONVERTFLAG});
		}

		/// <summary>
		/// Repeats the column names as compile-time constants for places that need a const.
		/// Renaming a column means changing the setter string, initTableDef, Columns and this class
		/// together.
		/// </summary>
		public static class ColumnNames
		{
			public const string XFERPACKAGENUM = "xferpackagenum";
			public const string DISPLAYTYPE = "displaytype";
			public const string DISPLAYNAME = "displayname";
			public const string CONVERTFLAG = "convertflag";
		}
	}
}
