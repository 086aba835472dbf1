using System;
namespace FenteLor
{
#region DataObject class
	/// <summary>
    /// Provides an object-oriented representation of the Data layer concept of a(n) dcmaexpacsgroup.
    /// Database table: 'dcmaexpacsgroup'
    /// WARNING ONLY MODIFY THE LISTED SECTIONS IN THE FILE.
    /// </summary>
	[Serializable]
	public sealed class dcmaexpacsgroup : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Composite key with pacsgroupnum; neither part is generated, so the caller sets both.
		/// </summary>
		private long _appentitynum;
		private long _pacsgroupnum;

		#region Core
		#region Constructor
		/// <summary>Initializes a new instance of the dcmaexpacsgroup class.</summary>
		public dcmaexpacsgroup()
		{
			
		}
		#endregion Constructor
		#region Properties

		/// <summary>
		/// Gets or sets the value of appentitynum.
		/// </summary>
		public long appentitynum
		{
			get
			{
				return _appentitynum;
			}
			set
			{
				// Changing either key part on a loaded object changes which link row it refers to.
				setFieldIfDifferent(ref _appentitynum, value, ColumnNames.APPENTITYNUM);
			}
		}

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
				setFieldIfDifferent(ref _pacsgroupnum, value, ColumnNames.PACSGROUPNUM);
			}
		}
		/// <summary>
		/// Lazily cached class name; a race on first use is harmless since the value is the same.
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
					_tableName = typeof(dcmaexpacsgroup).Name;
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
			// Shared static definition.
			return _tableDef;
		}

		/// <summary>
		/// InitializeColumns is used to set the Data layer definition of which columns are
		/// accessed from and mapped to the table.  Column objects are defined at the top for
		/// the table with its basic info (name/type) and exposed through the Columns class.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// Two mappings, same order as the definition and Columns.All.
			builder.SetMapAction(objectMapper =>
			{
				// This code is automatically generated.
				objectMapper.MapColumn(ref _appentitynum, Columns.APPENTITYNUM);
				objectMapper.MapColumn(ref _pacsgroupnum, Columns.PACSGROUPNUM);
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
			// No key generation; the row is identified only by the two caller-set numbers.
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
		/// Column appentitynum. 
		/// Generated from: appentitynum numeric      5
		/// </summary>
			public static readonly Meldanix.Data.IntegerColumn APPENTITYNUM =
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("appentitynum", _tableDef);
			/// <summary>
		/// Column pacsgroupnum. 
		/// Generated from: pacsgroupnum numeric      5
		/// </summary>
			public static readonly Meldanix.Data.IntegerColumn PACSGROUPNUM =
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("pacsgroupnum", _tableDef);
		
		/// <summary>
		/// Gives access to all columns in this object in a single, enumerable collection for use with
		/// batch processing rows in this object.
		/// </summary>
		public static readonly Meldanix.Data.AllColumns All =
				Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                    APPENTITYNUM, PACSGROUPNUM });
		}

		/// <summary>
		/// Static class containing the schema names (as strings) for this object's underlying table.
		/// </summary>
		public static class ColumnNames
		{
						/// <summary>Used to address column [appentitynum] in SQL scripts.</summary>
			public const string APPENTITYNUM = "appentitynum";
			/// <summary>Used to address column [pacsgroupnum] in SQL scripts.</summary>
			public const string PACSGROUPNUM = "pacsgroupnum";
		}
		/// <summary>
		/// Not serialized; rebuilt per process.
		/// </summary>
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Both columns are primary with MaxNumKey 0, consistent with the empty SetMaxnumKey.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			var columns = new Meldanix.Data.ColumnDefinition[]
			{
				new Meldanix.Data.ColumnDefinition("appentitynum", Meldanix.Data.DataType.Integer)
				{
					Property = "_appentitynum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("pacsgroupnum", Meldanix.Data.DataType.Integer)
				{
					Property = "_pacsgroupnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				// End of codegen-controlled section.
			};
			// No index is declared, unlike the other tables, so nothing in this definition
			// enforces uniqueness of the appentitynum and pacsgroupnum pair.
			var indexes = new Meldanix.Data.IndexDefinition[]
			{
			};

			// Stored in DefaultPrimary under the "dranerel" module.
			return new Meldanix.Data.TableDefinition(
				tableName: "dcmaexpacsgroup",
						columns: columns,
						indexes: indexes,
						dbspace: Meldanix.Data.DbSpace.DefaultPrimary,
						dataObjectType: typeof(FenteLor.dcmaexpacsgroup),
						schemaName: "dranerel");
		}
	#endregion  Schema
} // class dcmaexpacsgroup
#endregion DataObject class
} // Namespace
