using System;
namespace FenteLor
{
#region DataObject class
	/// <summary>
    /// Provides an object-oriented representation of the Data layer concept of a(n) dcmabssynxdoctype.
    /// Database table: 'dcmabssynxdoctype'
    /// WARNING ONLY MODIFY THE LISTED SECTIONS IN THE FILE.
    /// </summary>
	[Serializable]
	public sealed class dcmabssynxdoctype : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Together with abstractsynatxnum this forms the composite primary key; neither part is
		/// generated, so both must be set by the caller.
		/// </summary>
		private long _pacsgroupnum;
		/// <summary>
		/// The name is spelled abstractsynatxnum here and in the column, unlike abstractsyntaxnum
		/// in dcmabstractsyntax; the field, constant and column string must keep this exact
		/// spelling.
		/// </summary>
		private long _abstractsynatxnum;
		private long _itemtypenum;
		/// <summary>
		/// Stored in a plain numeric column; this mapping gives no meaning to individual values or
		/// bits.
		/// </summary>
		private long _flags;

		#region Core
		#region Constructor
		/// <summary>Initializes a new instance of the dcmabssynxdoctype class.</summary>
		public dcmabssynxdoctype()
		{
			
		}
		#endregion Constructor
		#region Properties

		/// <summary>
		/// Gets or sets the value of pacsgroupnum.
		/// </summary>
		public long pacsgroupnum
		{
			get
			{
				return _pacsgroupnum;
			}
			set
			{
				// Changing a key part on a loaded object changes which row it refers to, since the
				// key is pacsgroupnum plus abstractsynatxnum.
				setFieldIfDifferent(ref _pacsgroupnum, value, ColumnNames.PACSGROUPNUM);
			}
		}

		/// <summary>
		/// Gets or sets the value of abstractsynatxnum.
		/// </summary>
		public long abstractsynatxnum
		{
			get
			{
				return _abstractsynatxnum;
			}
			set
			{
				setFieldIfDifferent(ref _abstractsynatxnum, value, ColumnNames.ABSTRACTSYNATXNUM);
			}
		}

		/// <summary>
		/// Gets or sets the value of itemtypenum.
		/// </summary>
		public long itemtypenum
		{
			get
			{
				return _itemtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _itemtypenum, value, ColumnNames.ITEMTYPENUM);
			}
		}

		/// <summary>
		/// Gets or sets the value of flags.
		/// </summary>
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
			}
		}
		/// <summary>
		/// Lazily cached from the class name; a race on first use writes the same value twice.
		/// </summary>
		private static string _tableName = null;
		/// <summary>
		/// Gets the name of the SQL table backing this object.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(dcmabssynxdoctype).Name;
				}

				return _tableName;
			}
		}
#endregion Properties
		#endregion Core
		#region PrimaryKys.Attributes

		/// <summary>
		/// Gets the definition of this object's table.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			// Shared static definition, built once per type.
			return _tableDef;
		}

		/// <summary>
		/// InitializeColumns is used to set the Data layer definition of which columns are
		/// accessed from and mapped to the table.  Column objects are defined at the top for
		/// the table with its basic info (name/type) and exposed through the Columns class.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// Four mappings in the same order as the definition array and Columns.All.
			builder.SetMapAction(objectMapper =>
			{
				// This code is automatically generated.
				objectMapper.MapColumn(ref _pacsgroupnum, Columns.PACSGROUPNUM);
				// Maps the misspelled field to the misspelled column constant; both must change
				// together or neither.
				objectMapper.MapColumn(ref _abstractsynatxnum, Columns.ABSTRACTSYNATXNUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				// End of codegen-controlled section.
			});
		}
		/// <summary>
		/// Gets (and generates) the maxnum for the primary key the object's table.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
        {
		}
	#endregion  PrimaryKeys.Attributes
	#region Specializations
		/// <summary>
		/// Specializes the NonStandardKeyGeneration by always returning false.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// Both key parts are set by the caller, so there is no key generation here.
			get
			{
				// This code is automatically generated.
				return false;
				// End of codegen-controlled section.
			}
		}
	#endregion Specializations

	#region Schema
		/// <summary>
		/// Static class containing the schema for this object's underlying table.
		/// </summary>
		public static class Columns
		{

			/// <summary>
		/// Column pacsgroupnum. 
		/// Generated from: pacsgroupnum    numeric   5
		/// </summary>
			public static readonly Meldanix.Data.IntegerColumn PACSGROUPNUM =
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("pacsgroupnum", _tableDef);
			/// <summary>
		/// Column abstractsynatxnum. 
		/// Generated from: abstractsynatxnum numeric   5
		/// </summary>
			public static readonly Meldanix.Data.IntegerColumn ABSTRACTSYNATXNUM =
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("abstractsynatxnum", _tableDef);
			/// <summary>
		/// Column itemtypenum. 
		/// Generated from: itemtypenum     numeric   5
		/// </summary>
			public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM =
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
			/// <summary>
		/// Column flags. 
		/// Generated from: flags           numeric   5
		/// </summary>
			public static readonly Meldanix.Data.IntegerColumn FLAGS =
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
		
		/// <summary>
		/// Gives access to all columns in this object in a single, enumerable collection for use with
		/// batch processing rows in this object.
		/// </summary>
		public static readonly Meldanix.Data.AllColumns All =
				Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                    PACSGROUPNUM, ABSTRACTSYNATXNUM, ITEMTYPENUM, FLAGS });
		}

		/// <summary>
		/// Static class containing the schema names (as strings) for this object's underlying table.
		/// </summary>
		public static class ColumnNames
		{
						/// <summary>Used to address column [pacsgroupnum] in SQL scripts.</summary>
			public const string PACSGROUPNUM = "pacsgroupnum";
			/// <summary>Used to address column [abstractsynatxnum] in SQL scripts.</summary>
			public const string ABSTRACTSYNATXNUM = "abstractsynatxnum";
			/// <summary>Used to address column [itemtypenum] in SQL scripts.</summary>
			public const string ITEMTYPENUM = "itemtypenum";
			/// <summary>Used to address column [flags] in SQL scripts.</summary>
			public const string FLAGS = "flags";
		}
		/// <summary>
		/// Not serialized; rebuilt from initTableDef per process.
		/// </summary>
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Both key columns have MaxNumKey 0, which matches the empty SetMaxnumKey: no counter
		/// backs either part.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// columns[0] and columns[1] are the two key parts used by the unique index, so their
			// order matters.
			var columns = new Meldanix.Data.ColumnDefinition[]
			{
				new Meldanix.Data.ColumnDefinition("pacsgroupnum", Meldanix.Data.DataType.Integer)
				{
					Property = "_pacsgroupnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("abstractsynatxnum", Meldanix.Data.DataType.Integer)
				{
					Property = "_abstractsynatxnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Integer)
				{
					Property = "_itemtypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				// End of codegen-controlled section.
			};
			// Unique over pacsgroupnum and abstractsynatxnum, so each pair links to at most one
			// itemtypenum; a second row for the same pair is a duplicate.
			var indexes = new Meldanix.Data.IndexDefinition[]
			{
				new Meldanix.Data.IndexDefinition("dcmabssynxdoctype1",
					new Meldanix.Data.ColumnDefinition[] {columns[0], columns[1]},
						dbspace: Meldanix.Data.DbSpace.DefaultPrimary)
				{
					IsUnique = true,
				},
			};

			// Placed in DefaultPrimary, not the Primary dbspace used by the upgrade log tables.
			return new Meldanix.Data.TableDefinition(
				tableName: "dcmabssynxdoctype",
						columns: columns,
						indexes: indexes,
						dbspace: Meldanix.Data.DbSpace.DefaultPrimary,
						dataObjectType: typeof(FenteLor.dcmabssynxdoctype),
						schemaName: "dranerel");
		}
	#endregion  Schema
} // class dcmabssynxdoctype
#endregion DataObject class
} // Namespace
