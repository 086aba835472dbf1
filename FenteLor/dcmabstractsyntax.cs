using System;
namespace FenteLor
{
#region DataObject class
	/// <summary>
    /// Provides an object-oriented representation of the Data layer concept of a(n) dcmabstractsyntax.
    /// Database table: 'dcmabstractsyntax'
    /// WARNING ONLY MODIFY THE LISTED SECTIONS IN THE FILE.
    /// </summary>
	[Serializable]
	public sealed class dcmabstractsyntax : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Zero means unassigned; SetMaxnumKey replaces it only while it is still zero.
		/// </summary>
		private long _abstractsyntaxnum;
		/// <summary>
		/// Both strings fit char(64); the setter does not check length.
		/// </summary>
		private string _abstractsyntaxuid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _abstractsyntaxname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		#region Core
		#region Constructor
		/// <summary>Initializes a new instance of the dcmabstractsyntax class.</summary>
		public dcmabstractsyntax()
		{
			
		}
		#endregion Constructor
		#region Properties

		/// <summary>
		/// Gets or sets the value of abstractsyntaxnum.
		/// </summary>
		public long abstractsyntaxnum
		{
			get
			{
				return _abstractsyntaxnum;
			}
			set
			{
				// Assignments go through setFieldIfDifferent, so setting the same key again is not
				// recorded as a change.
				setFieldIfDifferent(ref _abstractsyntaxnum, value, ColumnNames.ABSTRACTSYNTAXNUM);
			}
		}

		/// <summary>
		/// Gets or sets the value of abstractsyntaxuid.
		/// </summary>
		public string abstractsyntaxuid
		{
			get
			{
				return _abstractsyntaxuid;
			}
			set
			{
				setFieldIfDifferent(ref _abstractsyntaxuid, value, ColumnNames.ABSTRACTSYNTAXUID);
			}
		}

		/// <summary>
		/// Gets or sets the value of abstractsyntaxname.
		/// </summary>
		public string abstractsyntaxname
		{
			get
			{
				return _abstractsyntaxname;
			}
			set
			{
				setFieldIfDifferent(ref _abstractsyntaxname, value, ColumnNames.ABSTRACTSYNTAXNAME);
			}
		}
		/// <summary>
		/// Cached from the class name on first read; concurrent first reads store the same string.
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
					_tableName = typeof(dcmabstractsyntax).Name;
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
			// Returns the single static definition shared by all instances.
			return _tableDef;
		}

		/// <summary>
		/// InitializeColumns is used to set the Data layer definition of which columns are
		/// accessed from and mapped to the table.  Column objects are defined at the top for
		/// the table with its basic info (name/type) and exposed through the Columns class.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// Mapping order follows the definition array and Columns.All.
			builder.SetMapAction(objectMapper =>
			{
				// This code is automatically generated.
				objectMapper.MapColumn(ref _abstractsyntaxnum, Columns.ABSTRACTSYNTAXNUM);
				objectMapper.MapColumn(ref _abstractsyntaxuid, Columns.ABSTRACTSYNTAXUID);
				objectMapper.MapColumn(ref _abstractsyntaxname, Columns.ABSTRACTSYNTAXNAME);
				// End of codegen-controlled section.
			});
		}
		/// <summary>
		/// Gets (and generates) the maxnum for the primary key the object's table.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
        {
			// A caller-supplied non-zero key is kept; only zero triggers generation.
			if (abstractsyntaxnum == 0)
			{
				// This code is automatically generated.
				abstractsyntaxnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AbstractSyntaxNum);
				// End of codegen-controlled section.
			}
		}
	#endregion  PrimaryKeys.Attributes
	#region Specializations
		/// <summary>
		/// Specializes the NonStandardKeyGeneration by always returning false.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// Keys come from the legacy counter in SetMaxnumKey, not from a non-standard scheme.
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
		/// Column abstractsyntaxnum. 
		/// Generated from: abstractsyntaxnum  numeric    5
		/// </summary>
			public static readonly Meldanix.Data.IntegerColumn ABSTRACTSYNTAXNUM =
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("abstractsyntaxnum", _tableDef);
			/// <summary>
		/// Column abstractsyntaxuid. 
		/// Generated from: abstractsyntaxuid char(64) 64
		/// </summary>
			public static readonly Meldanix.Data.CharColumn ABSTRACTSYNTAXUID =
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("abstractsyntaxuid", _tableDef);
			/// <summary>
		/// Column abstractsyntaxname. 
		/// Generated from: abstractsyntaxname  char(64) 64
		/// </summary>
			public static readonly Meldanix.Data.CharColumn ABSTRACTSYNTAXNAME =
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("abstractsyntaxname", _tableDef);
		
		/// <summary>
		/// Gives access to all columns in this object in a single, enumerable collection for use with
		/// batch processing rows in this object.
		/// </summary>
		public static readonly Meldanix.Data.AllColumns All =
				Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                    ABSTRACTSYNTAXNUM, ABSTRACTSYNTAXUID, ABSTRACTSYNTAXNAME });
		}

		/// <summary>
		/// Static class containing the schema names (as strings) for this object's underlying table.
		/// </summary>
		public static class ColumnNames
		{
						/// <summary>Used to address column [abstractsyntaxnum] in SQL scripts.</summary>
			public const string ABSTRACTSYNTAXNUM = "abstractsyntaxnum";
			/// <summary>Used to address column [abstractsyntaxuid] in SQL scripts.</summary>
			public const string ABSTRACTSYNTAXUID = "abstractsyntaxuid";
			/// <summary>Used to address column [abstractsyntaxname] in SQL scripts.</summary>
			public const string ABSTRACTSYNTAXNAME = "abstractsyntaxname";
		}
		/// <summary>
		/// Not serialized; rebuilt per process.
		/// </summary>
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Only abstractsyntaxnum is the key; the uid and name columns carry no index, so
		/// duplicates of them are not rejected by this schema.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			var columns = new Meldanix.Data.ColumnDefinition[]
			{
				new Meldanix.Data.ColumnDefinition("abstractsyntaxnum", Meldanix.Data.DataType.Integer)
				{
					Property = "_abstractsyntaxnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 777,
				},
				new Meldanix.Data.ColumnDefinition("abstractsyntaxuid", Meldanix.Data.DataType.Char, 64)
				{
					Property = "_abstractsyntaxuid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("abstractsyntaxname", Meldanix.Data.DataType.Char, 64)
				{
					Property = "_abstractsyntaxname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				// End of codegen-controlled section.
			};
			// Unique on abstractsyntaxnum only.
			var indexes = new Meldanix.Data.IndexDefinition[]
			{
				new Meldanix.Data.IndexDefinition("dcmabstractsyntax1",
					new Meldanix.Data.ColumnDefinition[] {columns[0]},
						dbspace: Meldanix.Data.DbSpace.DefaultPrimary)
				{
					IsUnique = true,
				},
			};

			// DefaultPrimary dbspace, like the other imaging tables.
			return new Meldanix.Data.TableDefinition(
				tableName: "dcmabstractsyntax",
						columns: columns,
						indexes: indexes,
						dbspace: Meldanix.Data.DbSpace.DefaultPrimary,
						dataObjectType: typeof(FenteLor.dcmabstractsyntax),
						schemaName: "dranerel");
		}
	#endregion  Schema
} // class dcmabstractsyntax
#endregion DataObject class
} // Namespace
