using System;
namespace FenteLor
{
	#pragma warning disable CS1591
	#region roirequestxitemtype
	/// <summary>
	/// Schema table definition for OnBase_ROIRequestXItemType.
	/// </summary>
	[Serializable]
	public sealed class roirequestxitemtype : Meldanix.Data.DataObject
	{
		#region Data Members
		// ROIRequestNum unsigned, 9 digits
		private long _roirequestnum = 0;

		// ItemTypeNum unsigned, 9 digits
		private long _itemtypenum = 0;
		#endregion

		#region Class Constructors

		/// <summary>
		/// Standard 'void' constructor for this class.
		/// </summary>
		public roirequestxitemtype()
			: base()
		{
		}
		#endregion

		#region Abstract Members Resolution
		/// <summary>
		/// Gets the table definition for this object.
		/// </summary>
		/// <returns>The table definition for this object.</returns>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			// Every instance uses the shared static definition.
			return _tableDef;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the value of this object's roirequestnum member.
		/// </summary>
		public long roirequestnum
		{
			get
			{
				return _roirequestnum;
			}

			set
			{
				// The change is recorded only on a different value.
				base.setFieldIfDifferent<long>( ref _roirequestnum, value, "roirequestnum" );
			}
		}

		/// <summary>
		/// Gets or sets the value of this object's itemtypenum member.
		/// </summary>
		public long itemtypenum
		{
			get
			{
				return _itemtypenum;
			}

			set
			{
				base.setFieldIfDifferent<long>( ref _itemtypenum, value, "itemtypenum" );
			}
		}

		/// <summary>
		/// The static cache is left out of serialization.
		/// </summary>
		[NonSerialized]
		private static string _tableName = null;

		/// <summary>
		/// Gets the name of the table.
		/// </summary>
		public static string TableName
		{
			get
			{
				// The name is set from the class name on first access.
				if( _tableName == null )
				{
					_tableName = typeof( roirequestxitemtype ).Name;
				}

				return _tableName;
			}
		}
		#endregion

		#region Internal Table and Column Definitions

		/// <summary>
		/// Column definitions that can be used to query against roirequestxitemtype.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// These are created from _tableDef, which has to be built first.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn ROIREQUESTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("roirequestnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { ROIREQUESTNUM, ITEMTYPENUM });
		}

		/// <summary>
		/// Raw column names that can be used to query against roirequestxitemtype.
		/// </summary>
		public static class ColumnNames
		{
			public const string ROIREQUESTNUM = "roirequestnum";
			public const string ITEMTYPENUM = "itemtypenum";
		}

		/// <summary>
		/// Initializes the columns for this DataObject
		/// </summary>
		/// <param name="builder">The DataObject columns builder.</param>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// These two mapped fields make up the whole row.
			builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _roirequestnum, Columns.ROIREQUESTNUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
			});
		}
		#endregion

		/// <summary>
		/// Not used for this class. Triggered automatically if the InsertOnSubmit method is
		/// used when submitting to the database and there's no custom trigger creation
		/// performed.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

        /// <inheritdoc />
        public override bool UseNonStandardKeyGeneration {
            // SetMaxnumKey is empty, so both values have to be supplied by the caller.
            get { return false; }
        }

		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// Neither column is primary, so the same pair could be stored more than once.
			Meldanix.Data.ColumnDefinition[] columnData = new Meldanix.Data.ColumnDefinition[]
			{
				new Meldanix.Data.ColumnDefinition("roirequestnum", Meldanix.Data.DataType.Integer) { Property = "_roirequestnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Integer) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};
			// The index on roirequestnum, position 0, lists the item types that belong to one
			// request.
			Meldanix.Data.IndexDefinition[] indexData = new Meldanix.Data.IndexDefinition[]
			{
				new Meldanix.Data.IndexDefinition("roirequestxitemtype1", new Meldanix.Data.ColumnDefinition[]{ columnData[0] }, Meldanix.Data.DbSpace.USER_DEFAULT),
			};
			return new Meldanix.Data.TableDefinition("roirequestxitemtype", columnData, indexData, Meldanix.Data.DbSpace.USER_DEFAULT, typeof(roirequestxitemtype), "dranerel");
		}

		/// <summary>
		/// Internal table definition.
		/// </summary>
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef(); 
	}
	#endregion
}
#pragma warning restore CS1591
