using System;
namespace FenteLor
{
	#pragma warning disable CS1591
	#region roirequesttypexit
	/// <summary>
	/// Schema table definition for OnBase_ROIRequestTypeXit.
	/// </summary>
	[Serializable]
	public sealed class roirequesttypexit : Meldanix.Data.DataObject
	{
		#region Data Members
		// ROIRequestTypeNum (PK) unsigned, 9 digits
		private long _roirequesttypenum = 0;

		// ItemTypeNum (PK) unsigned, 9 digits
		private long _itemtypenum = 0;

		// SeqNum unsigned, 1 digits
		private long _seqnum      = 0;
		#endregion

		#region Class Constructors

		/// <summary>
		/// Standard 'void' constructor for this class.
		/// </summary>
		public roirequesttypexit()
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
			// Every instance shares this one static definition.
			return _tableDef;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the value of this object's roirequesttypenum member.
		/// </summary>
		public long roirequesttypenum
		{
			get
			{
				return _roirequesttypenum;
			}

			set
			{
				// The setter records a change only when the new value differs from the stored one.
				base.setFieldIfDifferent<long>( ref _roirequesttypenum, value, "roirequesttypenum" );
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
		/// Gets or sets the value of this object's seqnum member.
		/// </summary>
		public long seqnum
		{
			get
			{
				return _seqnum;
			}

			set
			{
				base.setFieldIfDifferent<long>( ref _seqnum, value, "seqnum" );
			}
		}

		/// <summary>
		/// The cached name is static and is not serialized with an instance.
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
				// The name is computed once from the type name and reused after that.
				if( _tableName == null )
				{
					_tableName = typeof( roirequesttypexit ).Name;
				}

				return _tableName;
			}
		}
		#endregion

		#region Internal Table and Column Definitions

		/// <summary>
		/// Column definitions that can be used to query against roirequesttypexit.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// These columns depend on _tableDef already being built, which static initialization
			/// does before Columns is used.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn ROIREQUESTTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("roirequesttypenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { ROIREQUESTTYPENUM, ITEMTYPENUM, SEQNUM });
		}

		/// <summary>
		/// Raw column names that can be used to query against roirequesttypexit.
		/// </summary>
		public static class ColumnNames
		{
			public const string ROIREQUESTTYPENUM = "roirequesttypenum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string SEQNUM = "seqnum";
		}

		/// <summary>
		/// Initializes the columns for this DataObject
		/// </summary>
		/// <param name="builder">The DataObject columns builder.</param>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// Only the fields mapped here are loaded from and saved to the row.
			builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _roirequesttypenum, Columns.ROIREQUESTTYPENUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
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
            // False keeps the standard key path, and SetMaxnumKey adds nothing here because the
            // key is the two columns supplied by the caller.
            get { return false; }
        }

		/// <summary>
		/// Both roirequesttypenum and itemtypenum are marked primary, so each pair may appear only
		/// once and neither part is generated.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition[] columnData = new Meldanix.Data.ColumnDefinition[]
			{
				new Meldanix.Data.ColumnDefinition("roirequesttypenum", Meldanix.Data.DataType.Integer) { Property = "_roirequesttypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Integer) { Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};
			// No extra index is declared, so lookups rely on the composite primary key alone.
			Meldanix.Data.IndexDefinition[] indexData = new Meldanix.Data.IndexDefinition[]
			{
			};
			// This table is stored in the base configuration space, unlike the other ROI tables,
			// which use the user default space.
			return new Meldanix.Data.TableDefinition("roirequesttypexit", columnData, indexData, Meldanix.Data.DbSpace.BASE_CONFIGURATION, typeof(roirequesttypexit), "dranerel");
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
