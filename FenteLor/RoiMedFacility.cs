/*
 * Maps one row of the roimedfacility table onto an object of 23 long fields, each exposed through
 * a public property of the same name without the underscore. A static TableDefinition is built
 * once by initTableDef. It describes every column and a unique index on facilitynum, and both
 * GetTableDefinition and the nested Columns descriptors hand out that one object. Rows are loaded
 * through the map action registered in InitializeColumns, which writes column values into the
 * backing fields by reference. Changes made in code go through setFieldIfDifferent together with
 * the column name. Each column's name therefore appears in several places that must agree:
 * ColumnNames, the setter literals, Columns, the map action and initTableDef.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Row object for the roimedfacility table, one row per facility as enforced by the unique
	/// index in initTableDef. Every column is an integer. Adding a column means changing the
	/// backing field, property, ColumnNames, Columns, the map action and initTableDef together,
	/// with the same name in each.
	/// </summary>
	[Serializable]
	public sealed class roimedfacility : DataObject
	{
		/// <summary>
		/// Each field backs the public property whose name is the same without the underscore. The
		/// map action and the Property strings in initTableDef both name these fields directly, so
		/// renaming a field means changing both of those places as well.
		/// </summary>
		private long _facilitynum;
		private long _costperpage;
		private long _wcalnum;
		private long _flags;
		private long _billtemplatenum;
		private long _rejecttemplatenum;
		private long _covertemplatenum;
		private long _inventorytemplatenum;
		private long _receipttemplatenum;
		private long _printitemtypenum;
		private long _roirequestnumkt;
		private long _itemtypenamekt;
		private long _printbeginsource;
		private long _printendsource;
		private long _currencyformatnum;
		private long _printformatnum;
		private long _roipackettmpltnum;
		private long _lcnum;
		private long _hl7destnum;
		private long _hl7messagenum;
		private long _chtinventorytemplatenum;
		private long _chtcovertemplatenum;
		private long _daysuntildue;
		
		/// <summary>
		/// Built once by the static initializer and shared by every instance. The Columns
		/// descriptors also read it, which makes this initializer run first when Columns is
		/// touched.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		/// <summary>
		/// Returns the single static definition, so every instance hands back the same object.
		/// Nothing here copies it, and a change made to it through any instance would be seen by
		/// all of them.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Of all the properties, only this one feeds the index declared in initTableDef. The other
		/// columns carry no constraint in this definition and may repeat across rows.
		/// </summary>
		public long facilitynum
		{
			get 
			{
				return _facilitynum;
			}
			set
			{
				// The literal here equals ColumnNames.FACILITYNUM. Every setter passes its column
				// name as a literal, so renaming a column means changing these strings too.
				setFieldIfDifferent(ref _facilitynum, value, "facilitynum");
			}
		}
		
		/// <summary>
		/// Stored as a whole number like every column here. The class applies no scale or unit to
		/// it, so any such meaning is left to the code that reads it.
		/// </summary>
		public long costperpage
		{
			get 
			{
				return _costperpage;
			}
			set
			{
				setFieldIfDifferent(ref _costperpage, value, "costperpage");
			}
		}
		
		public long wcalnum
		{
			get 
			{
				return _wcalnum;
			}
			set
			{
				setFieldIfDifferent(ref _wcalnum, value, "wcalnum");
			}
		}
		
		/// <summary>
		/// The class treats flags as a plain long and never tests or combines its bits, so any
		/// meaning given to individual bits is defined outside this class.
		/// </summary>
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
		
		/// <summary>
		/// Like the other template number columns, this is a plain long. initTableDef declares no
		/// foreign key, so nothing in this definition checks that the value points at an existing
		/// row.
		/// </summary>
		public long billtemplatenum
		{
			get 
			{
				return _billtemplatenum;
			}
			set
			{
				setFieldIfDifferent(ref _billtemplatenum, value, "billtemplatenum");
			}
		}
		
		public long rejecttemplatenum
		{
			get 
			{
				return _rejecttemplatenum;
			}
			set
			{
				setFieldIfDifferent(ref _rejecttemplatenum, value, "rejecttemplatenum");
			}
		}
		
		public long covertemplatenum
		{
			get 
			{
				return _covertemplatenum;
			}
			set
			{
				setFieldIfDifferent(ref _covertemplatenum, value, "covertemplatenum");
			}
		}
		
		public long inventorytemplatenum
		{
			get 
			{
				return _inventorytemplatenum;
			}
			set
			{
				setFieldIfDifferent(ref _inventorytemplatenum, value, "inventorytemplatenum");
			}
		}
		
		public long receipttemplatenum
		{
			get 
			{
				return _receipttemplatenum;
			}
			set
			{
				setFieldIfDifferent(ref _receipttemplatenum, value, "receipttemplatenum");
			}
		}
		
		public long printitemtypenum
		{
			get 
			{
				return _printitemtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _printitemtypenum, value, "printitemtypenum");
			}
		}
		
		public long roirequestnumkt
		{
			get 
			{
				return _roirequestnumkt;
			}
			set
			{
				setFieldIfDifferent(ref _roirequestnumkt, value, "roirequestnumkt");
			}
		}
		
		public long itemtypenamekt
		{
			get 
			{
				return _itemtypenamekt;
			}
			set
			{
				setFieldIfDifferent(ref _itemtypenamekt, value, "itemtypenamekt");
			}
		}
		
		/// <summary>
		/// Nothing ties this value to printendsource. Either can be set alone and in any order, and
		/// the pair is stored exactly as given.
		/// </summary>
		public long printbeginsource
		{
			get 
			{
				return _printbeginsource;
			}
			set
			{
				setFieldIfDifferent(ref _printbeginsource, value, "printbeginsource");
			}
		}
		
		public long printendsource
		{
			get 
			{
				return _printendsource;
			}
			set
			{
				setFieldIfDifferent(ref _printendsource, value, "printendsource");
			}
		}
		
		public long currencyformatnum
		{
			get 
			{
				return _currencyformatnum;
			}
			set
			{
				setFieldIfDifferent(ref _currencyformatnum, value, "currencyformatnum");
			}
		}
		
		public long printformatnum
		{
			get 
			{
				return _printformatnum;
			}
			set
			{
				setFieldIfDifferent(ref _printformatnum, value, "printformatnum");
			}
		}
		
		public long roipackettmpltnum
		{
			get 
			{
				return _roipackettmpltnum;
			}
			set
			{
				setFieldIfDifferent(ref _roipackettmpltnum, value, "roipackettmpltnum");
			}
		}
		
		public long lcnum
		{
			get 
			{
				return _lcnum;
			}
			set
			{
				setFieldIfDifferent(ref _lcnum, value, "lcnum");
			}
		}
		
		public long hl7destnum
		{
			get 
			{
				return _hl7destnum;
			}
			set
			{
				setFieldIfDifferent(ref _hl7destnum, value, "hl7destnum");
			}
		}
		
		public long hl7messagenum
		{
			get 
			{
				return _hl7messagenum;
			}
			set
			{
				setFieldIfDifferent(ref _hl7messagenum, value, "hl7messagenum");
			}
		}
		
		public long chtinventorytemplatenum
		{
			get 
			{
				return _chtinventorytemplatenum;
			}
			set
			{
				setFieldIfDifferent(ref _chtinventorytemplatenum, value, "chtinventorytemplatenum");
			}
		}
		
		public long chtcovertemplatenum
		{
			get 
			{
				return _chtcovertemplatenum;
			}
			set
			{
				setFieldIfDifferent(ref _chtcovertemplatenum, value, "chtcovertemplatenum");
			}
		}
		
		public long daysuntildue
		{
			get 
			{
				return _daysuntildue;
			}
			set
			{
				// No range check is made, so zero or negative day counts are stored as given.
				setFieldIfDifferent(ref _daysuntildue, value, "daysuntildue");
			}
		}

		/// <summary>
		/// Filled lazily from the class name. The class must therefore keep the exact table name
		/// given in initTableDef, or TableName and the definition will disagree.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Unlike _tableDef, this static is filled on its first read rather than by a field
		/// initializer.
		/// </summary>
		public static string TableName {
			get {
				// The object cast forces a plain reference test against null. Two threads racing
				// here both write the same string, so the result is the same either way.
				if ((object) _tableName == null)
				{
					// Type.Name carries no namespace, so this yields roimedfacility rather than
					// FenteLor.roimedfacility, which is what lets it match the table name string
					// passed to the TableDefinition.
					_tableName = typeof (roimedfacility).Name;
				}
				return _tableName;
			}
		}
		#region Fields
		/// <summary>
		/// These descriptors are static readonly fields, and C# initializes those in textual order.
		/// All must therefore stay below every column it lists, because a field placed after it
		/// would still be null when its array is built.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each descriptor pairs a ColumnNames constant with the shared definition. The
			/// constant is spelled exactly like the matching ColumnDefinition name, for example
			/// FACILITYNUM and facilitynum, and a new column needs the same pairing.
			/// </summary>
			public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FACILITYNUM, _tableDef);
			public static readonly IntegerColumn COSTPERPAGE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.COSTPERPAGE, _tableDef);
			public static readonly IntegerColumn WCALNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WCALNUM, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			public static readonly IntegerColumn BILLTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BILLTEMPLATENUM, _tableDef);
			public static readonly IntegerColumn REJECTTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REJECTTEMPLATENUM, _tableDef);
			public static readonly IntegerColumn COVERTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.COVERTEMPLATENUM, _tableDef);
			public static readonly IntegerColumn INVENTORYTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INVENTORYTEMPLATENUM, _tableDef);
			public static readonly IntegerColumn RECEIPTTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RECEIPTTEMPLATENUM, _tableDef);
			public static readonly IntegerColumn PRINTITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PRINTITEMTYPENUM, _tableDef);
			public static readonly IntegerColumn ROIREQUESTNUMKT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ROIREQUESTNUMKT, _tableDef);
			public static readonly IntegerColumn ITEMTYPENAMEKT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENAMEKT, _tableDef);
			public static readonly IntegerColumn PRINTBEGINSOURCE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PRINTBEGINSOURCE, _tableDef);
			public static readonly IntegerColumn PRINTENDSOURCE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PRINTENDSOURCE, _tableDef);
			public static readonly IntegerColumn CURRENCYFORMATNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CURRENCYFORMATNUM, _tableDef);
			public static readonly IntegerColumn PRINTFORMATNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PRINTFORMATNUM, _tableDef);
			public static readonly IntegerColumn ROIPACKETTMPLTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ROIPACKETTMPLTNUM, _tableDef);
			public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LCNUM, _tableDef);
			public static readonly IntegerColumn HL7DESTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7DESTNUM, _tableDef);
			public static readonly IntegerColumn HL7MESSAGENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7MESSAGENUM, _tableDef);
			public static readonly IntegerColumn CHTINVENTORYTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CHTINVENTORYTEMPLATENUM, _tableDef);
			public static readonly IntegerColumn CHTCOVERTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CHTCOVERTEMPLATENUM, _tableDef);
			/// <summary>
			/// DAYSUNTILDUE is the last descriptor and also the last entry in All. A column added
			/// at the end goes after it here, in All, in the map action and in the array in
			/// initTableDef.
			/// </summary>
			public static readonly IntegerColumn DAYSUNTILDUE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DAYSUNTILDUE, _tableDef);

			/// <summary>
			/// All lists every column in the same order as initTableDef. Keep it complete and in
			/// that order when columns are added or removed.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FACILITYNUM, COSTPERPAGE, WCALNUM, FLAGS, BILLTEMPLATENUM, REJECTTEMPLATENUM, COVERTEMPLATENUM, INVENTORYTEMPLATENUM, RECEIPTTEMPLATENUM, PRINTITEMTYPENUM, ROIREQUESTNUMKT, ITEMTYPENAMEKT, PRINTBEGINSOURCE, PRINTENDSOURCE, CURRENCYFORMATNUM, PRINTFORMATNUM, ROIPACKETTMPLTNUM, LCNUM, HL7DESTNUM, HL7MESSAGENUM, CHTINVENTORYTEMPLATENUM, CHTCOVERTEMPLATENUM, DAYSUNTILDUE });
		}
		/// <summary>
		/// Because these are const, their strings are copied into any code that uses them when that
		/// code is compiled. Changing a value here therefore also means rebuilding the code that
		/// refers to it.
		/// </summary>
		public static class ColumnNames
		{
			public const string FACILITYNUM = "facilitynum";
			public const string COSTPERPAGE = "costperpage";
			public const string WCALNUM = "wcalnum";
			public const string FLAGS = "flags";
			public const string BILLTEMPLATENUM = "billtemplatenum";
			public const string REJECTTEMPLATENUM = "rejecttemplatenum";
			public const string COVERTEMPLATENUM = "covertemplatenum";
			public const string INVENTORYTEMPLATENUM = "inventorytemplatenum";
			public const string RECEIPTTEMPLATENUM = "receipttemplatenum";
			public const string PRINTITEMTYPENUM = "printitemtypenum";
			public const string ROIREQUESTNUMKT = "roirequestnumkt";
			public const string ITEMTYPENAMEKT = "itemtypenamekt";
			public const string PRINTBEGINSOURCE = "printbeginsource";
			public const string PRINTENDSOURCE = "printendsource";
			public const string CURRENCYFORMATNUM = "currencyformatnum";
			public const string PRINTFORMATNUM = "printformatnum";
			public const string ROIPACKETTMPLTNUM = "roipackettmpltnum";
			public const string LCNUM = "lcnum";
			public const string HL7DESTNUM = "hl7destnum";
			public const string HL7MESSAGENUM = "hl7messagenum";
			public const string CHTINVENTORYTEMPLATENUM = "chtinventorytemplatenum";
			public const string CHTCOVERTEMPLATENUM = "chtcovertemplatenum";
			public const string DAYSUNTILDUE = "daysuntildue";
		}
		#endregion

		/// <summary>
		/// The anonymous method uses instance fields, so it captures this object. The map action it
		/// registers fills the fields of the instance whose InitializeColumns created it.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The map action binds the backing fields by reference, so values read from a row go
			// straight into the fields and never pass through setFieldIfDifferent. Each field must
			// pair with the column of the same name.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				// The calls follow the same column order as initTableDef and Columns.All. Each
				// pairs a long field with an IntegerColumn descriptor of the same name, so a
				// missing or swapped pair shows up when the three lists are compared side by side.
				objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);
				objectMapper.MapColumn(ref _costperpage, Columns.COSTPERPAGE);
				objectMapper.MapColumn(ref _wcalnum, Columns.WCALNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _billtemplatenum, Columns.BILLTEMPLATENUM);
				objectMapper.MapColumn(ref _rejecttemplatenum, Columns.REJECTTEMPLATENUM);
				objectMapper.MapColumn(ref _covertemplatenum, Columns.COVERTEMPLATENUM);
				objectMapper.MapColumn(ref _inventorytemplatenum, Columns.INVENTORYTEMPLATENUM);
				objectMapper.MapColumn(ref _receipttemplatenum, Columns.RECEIPTTEMPLATENUM);
				objectMapper.MapColumn(ref _printitemtypenum, Columns.PRINTITEMTYPENUM);
				objectMapper.MapColumn(ref _roirequestnumkt, Columns.ROIREQUESTNUMKT);
				objectMapper.MapColumn(ref _itemtypenamekt, Columns.ITEMTYPENAMEKT);
				objectMapper.MapColumn(ref _printbeginsource, Columns.PRINTBEGINSOURCE);
				objectMapper.MapColumn(ref _printendsource, Columns.PRINTENDSOURCE);
				objectMapper.MapColumn(ref _currencyformatnum, Columns.CURRENCYFORMATNUM);
				objectMapper.MapColumn(ref _printformatnum, Columns.PRINTFORMATNUM);
				objectMapper.MapColumn(ref _roipackettmpltnum, Columns.ROIPACKETTMPLTNUM);
				objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
				objectMapper.MapColumn(ref _hl7destnum, Columns.HL7DESTNUM);
				objectMapper.MapColumn(ref _hl7messagenum, Columns.HL7MESSAGENUM);
				objectMapper.MapColumn(ref _chtinventorytemplatenum, Columns.CHTINVENTORYTEMPLATENUM);
				objectMapper.MapColumn(ref _chtcovertemplatenum, Columns.CHTCOVERTEMPLATENUM);
				objectMapper.MapColumn(ref _daysuntildue, Columns.DAYSUNTILDUE);
			});
		}
		
		/// <summary>
		/// Left empty. No column is an identity or carries a MaxNumKey, so this type draws no key
		/// value and facilitynum holds whatever was set on it.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		
		/// <summary>
		/// Keeps key handling on the standard path, matching the empty SetMaxnumKey above.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Returns a constant, so every instance reports standard key generation whatever
				// its field values are.
				return false;
			}
		}

		
		/// <summary>
		/// Called through the _tableDef initializer. Any other caller in the assembly gets a new
		/// and separate definition rather than the shared one, because each call builds fresh
		/// arrays and objects.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Every column here is non-primary and non-identity. The unique index below is the
			// only key constraint this definition declares.
			ColumnDefinition[] extrinsicsColumns = new ColumnDefinition[]{
			new ColumnDefinition(
				"facilitynum", 
				DataType.Int) 
			{
				// Property names the private backing field, underscore included, not the public
				// property. These strings therefore follow the field declarations at the top of
				// the class, not the property names.
				Property = "_facilitynum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"costperpage", 
				DataType.Int) 
			{
				Property = "_costperpage",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"wcalnum", 
				DataType.Int) 
			{
				Property = "_wcalnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"flags", 
				DataType.Int) 
			{
				Property = "_flags",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"billtemplatenum", 
				DataType.Int) 
			{
				Property = "_billtemplatenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"rejecttemplatenum", 
				DataType.Int) 
			{
				Property = "_rejecttemplatenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"covertemplatenum", 
				DataType.Int) 
			{
				Property = "_covertemplatenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"inventorytemplatenum", 
				DataType.Int) 
			{
				Property = "_inventorytemplatenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"receipttemplatenum", 
				DataType.Int) 
			{
				Property = "_receipttemplatenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"printitemtypenum", 
				DataType.Int) 
			{
				Property = "_printitemtypenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"roirequestnumkt", 
				DataType.Int) 
			{
				Property = "_roirequestnumkt",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"itemtypenamekt", 
				DataType.Int) 
			{
				Property = "_itemtypenamekt",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"printbeginsource", 
				DataType.Int) 
			{
				Property = "_printbeginsource",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"printendsource", 
				DataType.Int) 
			{
				Property = "_printendsource",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"currencyformatnum", 
				DataType.Int) 
			{
				Property = "_currencyformatnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"printformatnum", 
				DataType.Int) 
			{
				Property = "_printformatnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"roipackettmpltnum", 
				DataType.Int) 
			{
				Property = "_roipackettmpltnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"lcnum", 
				DataType.Int) 
			{
				Property = "_lcnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"hl7destnum", 
				DataType.Int) 
			{
				Property = "_hl7destnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"hl7messagenum", 
				DataType.Int) 
			{
				Property = "_hl7messagenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"chtinventorytemplatenum", 
				DataType.Int) 
			{
				Property = "_chtinventorytemplatenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"chtcovertemplatenum", 
				DataType.Int) 
			{
				Property = "_chtcovertemplatenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"daysuntildue", 
				DataType.Int) 
			{
				Property = "_daysuntildue",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}	};
			// The index refers to its column by array position, so extrinsicsColumns[0] must stay
			// facilitynum. Reordering the array above would move the index onto another column.
			IndexDefinition[] extrinsicsIndexes = new IndexDefinition[]{
			new IndexDefinition(
				"roimedfacility1",
				new ColumnDefinition[]{extrinsicsColumns[0]},
				DbSpace.Regular)
			{
				// The index is unique on facilitynum alone, so the database rejects a second
				// settings row for the same facility.
				IsUnique = true
			},
			};
			// The arguments are the table name, the column and index arrays built above, the
			// DbSpace value, and the row type through typeof. The name string must stay equal to
			// what TableName derives from the class, and the type ties this definition back to
			// roimedfacility.
			return new TableDefinition(
				"roimedfacility", 
				extrinsicsColumns, 
				extrinsicsIndexes,
				DbSpace.Regular, 
				typeof(roimedfacility),
				"dranerel");
		}
	}
}
