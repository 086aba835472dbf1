/*
 * Maps a row of the doctypexmlstyle table to an object: five integer identifiers, a flags value
 * and five fixed-width text columns. initTableDef builds the static definition during type
 * initialization, and the Columns descriptors are created against it. InitializeColumns binds each
 * private field by reference to its descriptor, in the same order as Columns.All. xmlstylenum is
 * the primary key, and SetMaxnumKey fills it from KeyGenerator only while it is 0. The extra using
 * brings in Default, whose string constant is the starting value of every text field.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{

	[Serializable()]
	public sealed class doctypexmlstyle : Meldanix.Data.DataObject
	{

		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{

			/// <summary>
			/// These initializers read the outer class's _tableDef. Touching Columns initializes
			/// doctypexmlstyle first, so the definition is built before any descriptor.
			/// </summary>
			public static readonly IntegerColumn XMLSTYLENUM = DatabaseColumn.Create<IntegerColumn>("xmlstylenum", _tableDef);

			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);

			public static readonly IntegerColumn ITREVNUM = DatabaseColumn.Create<IntegerColumn>("itrevnum", _tableDef);

			public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);

			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

			public static readonly CharColumn STYLENAME = DatabaseColumn.Create<CharColumn>("stylename", _tableDef);

			public static readonly CharColumn STYLEPATH = DatabaseColumn.Create<CharColumn>("stylepath", _tableDef);

			public static readonly CharColumn BACKUPSTYLEPATH = DatabaseColumn.Create<CharColumn>("backupstylepath", _tableDef);

			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			public static readonly CharColumn PRINTSTYLEPATH = DatabaseColumn.Create<CharColumn>("printstylepath", _tableDef);

			public static readonly CharColumn PRINTBKSTYLEPATH = DatabaseColumn.Create<CharColumn>("printbkstylepath", _tableDef);

			/// <summary>
			/// All holds the eleven descriptors in declaration order, matching the fields, the map
			/// action and the definition array. A new column belongs in each of those places and in
			/// ColumnNames.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(XMLSTYLENUM, ITEMTYPENUM, ITREVNUM, INSTITUTION, SEQNUM, STYLENAME, STYLEPATH, BACKUPSTYLEPATH, FLAGS, PRINTSTYLEPATH, PRINTBKSTYLEPATH);

		}

		public static class ColumnNames
		{

			public const string XMLSTYLENUM = "xmlstylenum";

			public const string ITEMTYPENUM = "itemtypenum";

			public const string ITREVNUM = "itrevnum";

			public const string INSTITUTION = "institution";

			public const string SEQNUM = "seqnum";

			public const string STYLENAME = "stylename";

			public const string STYLEPATH = "stylepath";

			public const string BACKUPSTYLEPATH = "backupstylepath";

			public const string FLAGS = "flags";

			public const string PRINTSTYLEPATH = "printstylepath";

			public const string PRINTBKSTYLEPATH = "printbkstylepath";

		}

		// Fields
		private long _xmlstylenum = 0;

		private long _itemtypenum = 0;

		private long _itrevnum = 0;

		private long _institution = 0;

		private long _seqnum = 0;

		/// <summary>
		/// Text fields start at the shared Default string constant rather than null. A new object
		/// holds that value in each of its five text columns until a setter changes it.
		/// </summary>
		private string _stylename = Default.ONBASE_DEFAULT_STRING;

		private string _stylepath = Default.ONBASE_DEFAULT_STRING;

		private string _backupstylepath = Default.ONBASE_DEFAULT_STRING;

		private long _flags = 0;

		private string _printstylepath = Default.ONBASE_DEFAULT_STRING;

		private string _printbkstylepath = Default.ONBASE_DEFAULT_STRING;

		private static string _tableName;

		/// <summary>
		/// Gets the table definition for this DataObject
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		// Class Properties
		public long xmlstylenum
		{
			get
			{
				return _xmlstylenum;
			}
			set
			{
				// Integer setters pass the field by reference, with its column name, to
				// setFieldIfDifferent. SetMaxnumKey assigns the key through this setter as well.
				setFieldIfDifferent(ref _xmlstylenum, value, "xmlstylenum");
			}
		}

		public long itemtypenum
		{
			get
			{
				return _itemtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
			}
		}

		public long itrevnum
		{
			get
			{
				return _itrevnum;
			}
			set
			{
				setFieldIfDifferent(ref _itrevnum, value, "itrevnum");
			}
		}

		public long institution
		{
			get
			{
				return _institution;
			}
			set
			{
				setFieldIfDifferent(ref _institution, value, "institution");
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
				setFieldIfDifferent(ref _seqnum, value, "seqnum");
			}
		}

		public string stylename
		{
			get
			{
				return _stylename;
			}
			set
			{
				// String setters use the same setFieldIfDifferent call. The setter itself does not
				// compare the value with the 60- or 255-character widths declared in initTableDef.
				setFieldIfDifferent(ref _stylename, value, "stylename");
			}
		}

		public string stylepath
		{
			get
			{
				return _stylepath;
			}
			set
			{
				setFieldIfDifferent(ref _stylepath, value, "stylepath");
			}
		}

		public string backupstylepath
		{
			get
			{
				return _backupstylepath;
			}
			set
			{
				setFieldIfDifferent(ref _backupstylepath, value, "backupstylepath");
			}
		}

		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

		public string printstylepath
		{
			get
			{
				return _printstylepath;
			}
			set
			{
				setFieldIfDifferent(ref _printstylepath, value, "printstylepath");
			}
		}

		public string printbkstylepath
		{
			get
			{
				return _printbkstylepath;
			}
			set
			{
				setFieldIfDifferent(ref _printbkstylepath, value, "printbkstylepath");
			}
		}

		// Class-Level Methods

		/// <summary>
		/// Gets the default table name of this DataObject.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// The cached value is the class name, "doctypexmlstyle", the same string
					// initTableDef gives as the table name.
					_tableName = typeof(doctypexmlstyle).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _xmlstylenum, doctypexmlstyle.Columns.XMLSTYLENUM);
				objectMapper.MapColumn(ref _itemtypenum, doctypexmlstyle.Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _itrevnum, doctypexmlstyle.Columns.ITREVNUM);
				objectMapper.MapColumn(ref _institution, doctypexmlstyle.Columns.INSTITUTION);
				objectMapper.MapColumn(ref _seqnum, doctypexmlstyle.Columns.SEQNUM);
				// The five string fields are bound to CharColumn descriptors and the rest to
				// IntegerColumn descriptors, matching the types declared in Columns.
				objectMapper.MapColumn(ref _stylename, doctypexmlstyle.Columns.STYLENAME);
				objectMapper.MapColumn(ref _stylepath, doctypexmlstyle.Columns.STYLEPATH);
				objectMapper.MapColumn(ref _backupstylepath, doctypexmlstyle.Columns.BACKUPSTYLEPATH);
				objectMapper.MapColumn(ref _flags, doctypexmlstyle.Columns.FLAGS);
				objectMapper.MapColumn(ref _printstylepath, doctypexmlstyle.Columns.PRINTSTYLEPATH);
				objectMapper.MapColumn(ref _printbkstylepath, doctypexmlstyle.Columns.PRINTBKSTYLEPATH);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no key yet. A fresh object gets a key from GenerateLegacyKey with
			// LegacyKeys.DocTypeXMLStyle, while one already set to, say, 7 keeps 7.
			if (xmlstylenum == 0)
			{
				xmlstylenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DocTypeXMLStyle);
			}
		}

		// Class-Level Methods

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		internal static TableDefinition initTableDef()
		{
			// stylename is a fixed-length string of 60 characters, and stylepath, backupstylepath,
			// printstylepath and printbkstylepath are fixed-length strings of 255. The integer
			// columns carry no length.
			ColumnDefinition[] tmpvar0 = new ColumnDefinition[]{new Meldanix.Data.ColumnDefinition("xmlstylenum", Meldanix.Data.DataType.Int32), new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Int32), new Meldanix.Data.ColumnDefinition("itrevnum", Meldanix.Data.DataType.Int32), new Meldanix.Data.ColumnDefinition("institution", Meldanix.Data.DataType.Int32), new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Int32), new Meldanix.Data.ColumnDefinition("stylename", Meldanix.Data.DataType.StringFixedLength, 60), new Meldanix.Data.ColumnDefinition("stylepath", Meldanix.Data.DataType.StringFixedLength, 255), new Meldanix.Data.ColumnDefinition("backupstylepath", Meldanix.Data.DataType.StringFixedLength, 255), new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Int32), new Meldanix.Data.ColumnDefinition("printstylepath", Meldanix.Data.DataType.StringFixedLength, 255), new Meldanix.Data.ColumnDefinition("printbkstylepath", Meldanix.Data.DataType.StringFixedLength, 255)};
			tmpvar0[0].Property = "_xmlstylenum";
			tmpvar0[0].IsPrimary = true;
			tmpvar0[0].IsIdentity = false;
			// xmlstylenum is the only primary column and the only one with a nonzero MaxNumKey. It
			// is also the field SetMaxnumKey fills.
			tmpvar0[0].MaxNumKey = 109L;
			tmpvar0[1].Property = "_itemtypenum";
			tmpvar0[1].IsPrimary = false;
			tmpvar0[1].IsIdentity = false;
			tmpvar0[1].MaxNumKey = 0L;
			tmpvar0[2].Property = "_itrevnum";
			tmpvar0[2].IsPrimary = false;
			tmpvar0[2].IsIdentity = false;
			tmpvar0[2].MaxNumKey = 0L;
			tmpvar0[3].Property = "_institution";
			tmpvar0[3].IsPrimary = false;
			tmpvar0[3].IsIdentity = false;
			tmpvar0[3].MaxNumKey = 0L;
			tmpvar0[4].Property = "_seqnum";
			tmpvar0[4].IsPrimary = false;
			tmpvar0[4].IsIdentity = false;
			tmpvar0[4].MaxNumKey = 0L;
			tmpvar0[5].Property = "_stylename";
			tmpvar0[5].IsPrimary = false;
			tmpvar0[5].IsIdentity = false;
			tmpvar0[5].MaxNumKey = 0L;
			tmpvar0[6].Property = "_stylepath";
			tmpvar0[6].IsPrimary = false;
			tmpvar0[6].IsIdentity = false;
			tmpvar0[6].MaxNumKey = 0L;
			tmpvar0[7].Property = "_backupstylepath";
			tmpvar0[7].IsPrimary = false;
			tmpvar0[7].IsIdentity = false;
			tmpvar0[7].MaxNumKey = 0L;
			tmpvar0[8].Property = "_flags";
			tmpvar0[8].IsPrimary = false;
			tmpvar0[8].IsIdentity = false;
			tmpvar0[8].MaxNumKey = 0L;
			tmpvar0[9].Property = "_printstylepath";
			tmpvar0[9].IsPrimary = false;
			tmpvar0[9].IsIdentity = false;
			tmpvar0[9].MaxNumKey = 0L;
			tmpvar0[10].Property = "_printbkstylepath";
			tmpvar0[10].IsPrimary = false;
			tmpvar0[10].IsIdentity = false;
			tmpvar0[10].MaxNumKey = 0L;
			// doctypexmlstyle2 lists its columns as itemtypenum, institution, itrevnum, seqnum
			// (array positions 1, 3, 2, 4), not in the order they are declared. IsUnique is not
			// set on it.
			IndexDefinition[] indexesvar0 = new IndexDefinition[]{new Meldanix.Data.IndexDefinition("doctypexmlstyle2", new Meldanix.Data.ColumnDefinition[]{tmpvar0[1], tmpvar0[3], tmpvar0[2], tmpvar0[4]}, Meldanix.Data.DbSpace.Index)};
			// Table and index are both placed in DbSpace.Index, and the type passed in is
			// doctypexmlstyle itself.
			return new Meldanix.Data.TableDefinition("doctypexmlstyle", tmpvar0, indexesvar0, Meldanix.Data.DbSpace.Index, typeof(doctypexmlstyle), "dranerel");
		}

	}
}
