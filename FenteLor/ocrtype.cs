/*
 * Maps rows of the ocrtype table: a numeric key ocrtypenum, a name of up to 100 characters and two
 * long values. It uses the same static definition, column handles and field mapping as the other
 * data objects here. Unlike them, it fills its own key: SetMaxnumKey asks KeyGenerator for a value
 * while ocrtypenum is still zero.
 */
using System;
using Meldanix.Data;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;

namespace FenteLor
{
	[Serializable()]
	public sealed partial class ocrtype: DataObject
	{
		#region Class member declarations

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }
		/// <summary>
		/// Built by initTableDef during static initialization. Columns reads this field, so the
		/// definition is in place before any column handle exists.
		/// </summary>
		[NonSerialized()]private static TableDefinition _tableDef = initTableDef();
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn OCRTYPENUM = DatabaseColumn.Create<IntegerColumn>("ocrtypenum", _tableDef);
			public static readonly Meldanix.Data.CharColumn OCRTYPENAME = DatabaseColumn.Create<CharColumn>("ocrtypename", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn OCRFLAGS = DatabaseColumn.Create<IntegerColumn>("ocrflags", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn OCROPTIONS = DatabaseColumn.Create<IntegerColumn>("ocroptions", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(OCRTYPENUM, OCRTYPENAME, OCRFLAGS, OCROPTIONS);
		}
		public static class ColumnNames
		{
			public const string OCRTYPENUM = "ocrtypenum";
			public const string OCRTYPENAME = "ocrtypename";
			public const string OCRFLAGS = "ocrflags";
			public const string OCROPTIONS = "ocroptions";
		}

		internal static TableDefinition initTableDef()
		{
			// ocrtypenum is the only column flagged IsPrimary, and it carries the MaxNumKey
			// setting shown. Property again names the backing field.
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] { 
				new Meldanix.Data.ColumnDefinition("ocrtypenum", Meldanix.Data.DataType.Integer)
						{ IsPrimary = true, MaxNumKey = 73, 
							Property = "_ocrtypenum"
						},
				new Meldanix.Data.ColumnDefinition("ocrtypename", Meldanix.Data.DataType.Char, 100)
						{
							Property = "_ocrtypename"
						},
				new Meldanix.Data.ColumnDefinition("ocrflags", Meldanix.Data.DataType.Integer)
						{
							Property = "_ocrflags"
						},
				new Meldanix.Data.ColumnDefinition("ocroptions", Meldanix.Data.DataType.Integer)
						{
							Property = "_ocroptions"
						}
			};
			// ocrtype1 is marked unique and covers ocrtypenum alone. Both the index and the table
			// are placed in DbSpace.Index_Text.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] { 
				new Meldanix.Data.IndexDefinition("ocrtype1", new Meldanix.Data.ColumnDefinition[] { 
							columns[0]
					}, DbSpace.Index_Text)
					{ IsUnique=true }
			};
			return new Meldanix.Data.TableDefinition("ocrtype", columns, indexes, DbSpace.Index_Text, typeof(ocrtype), "dranerel");
		}
		#endregion

		#region Field property declarations
		/// <summary>
		/// Binds the four fields by ref to their column handles for the base mapper.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _ocrtypenum, ocrtype.Columns.OCRTYPENUM);
				objectMapper.MapColumn(ref _ocrtypename, ocrtype.Columns.OCRTYPENAME);
				objectMapper.MapColumn(ref _ocrflags, ocrtype.Columns.OCRFLAGS);
				objectMapper.MapColumn(ref _ocroptions, ocrtype.Columns.OCROPTIONS);
			});
		}

		/// <summary>
		/// Zero means no key has been assigned yet; SetMaxnumKey relies on that.
		/// </summary>
		private long _ocrtypenum = 0;
		public long ocrtypenum
		{
			get { return _ocrtypenum; }
			set { base.setFieldIfDifferent(ref _ocrtypenum, value, "ocrtypenum"); }
		}

		private string _ocrtypename = Common.Default.ONBASE_DEFAULT_STRING;
		public string ocrtypename
		{
			get { return _ocrtypename; }
			set { base.setFieldIfDifferent(ref _ocrtypename, value, "ocrtypename"); }
		}

		private long _ocrflags = 0;
		public long ocrflags
		{
			get { return _ocrflags; }
			set { base.setFieldIfDifferent(ref _ocrflags, value, "ocrflags"); }
		}

		private long _ocroptions = 0;
		public long ocroptions
		{
			get { return _ocroptions; }
			set { base.setFieldIfDifferent(ref _ocroptions, value, "ocroptions"); }
		}
		#endregion

		#region static members

		private static string _tableName = null;
		public static string TableName
		{
			// Lazily cached class name, "ocrtype". It matches the literal table name only because
			// the two strings happen to be the same.
			get { return _tableName ?? (_tableName = typeof(ocrtype).Name); }
		}
		#endregion

		#region Constructors
		public ocrtype() {}
		#endregion
		#region public functions
		//Overrides DataObject.SetMaxnumKey
		public override void SetMaxnumKey(string dataSourceName)
		{
			//Generate Maxnum Keys
			if (ocrtypenum == 0)
			{
				// Runs only while ocrtypenum is 0. A new object gets a key from GenerateLegacyKey
				// for the given data source. An object whose key is already set, say to 5, keeps 5
				// and no key is drawn.
				ocrtypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.OCRTypeNum);
			}
		}
		
		/// <summary>
		/// Returns false for every instance.
		/// </summary>
		public override Boolean UseNonStandardKeyGeneration
		{ 
			get { return false; }
		}
		//End public functions
		#endregion
	}
}
