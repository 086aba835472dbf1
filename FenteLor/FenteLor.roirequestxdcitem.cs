using System;
namespace FenteLor
{
	#pragma warning disable CS1591
	#region roirequestxdcitem
	/// <summary>
	/// Schema table definition for OnBase_ROIRequestXDCItem.
	/// </summary>
	[Serializable]
	public sealed class roirequestxdcitem : Meldanix.Data.DataObject
	{
		#region Data Members
		// ROIRequestNum unsigned, 9 digits
		private long _roirequestnum = 0;

		// ItemNum unsigned, 9 digits
		private long _itemnum      = 0;

		// TemplateType unsigned, 9 digits
		private long _templatetype = 0;
		#endregion

		#region Class Constructors

		/// <summary>
		/// Standard 'void' constructor for this class.
		/// </summary>
		public roirequestxdcitem()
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
			// Every instance returns the same static definition.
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
				// A write counts as a change only when the value differs.
				base.setFieldIfDifferent<long>( ref _roirequestnum, value, "roirequestnum" );
			}
		}

		/// <summary>
		/// Gets or sets the value of this object's itemnum member.
		/// </summary>
		public long itemnum
		{
			get
			{
				return _itemnum;
			}

			set
			{
				base.setFieldIfDifferent<long>( ref _itemnum, value, "itemnum" );
			}
		}

		/// <summary>
		/// Gets or sets the value of this object's templatetype member.
		/// </summary>
		public long templatetype
		{
			get
			{
				return _templatetype;
			}

			set
			{
				base.setFieldIfDifferent<long>( ref _templatetype, value, "templatetype" );
			}
		}

		/// <summary>
		/// This static cache is not part of the serialized state.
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
				// The class name is computed lazily and then reused.
				if( _tableName == null )
				{
					_tableName = typeof( roirequestxdcitem ).Name;
				}

				return _tableName;
			}
		}
		#endregion

		#region Internal Table and Column Definitions

		/// <summary>
		/// Column definitions that can be used to query against roirequestxdcitem.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// These depend on _tableDef being initialized beforehand.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn ROIREQUESTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("roirequestnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn TEMPLATETYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("templatetype", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { ROIREQUESTNUM, ITEMNUM, TEMPLATETYPE });
		}

		/// <summary>
		/// Raw column names that can be used to query against roirequestxdcitem.
		/// </summary>
		public static class ColumnNames
		{
			public const string ROIREQUESTNUM = "roirequestnum";
			public const string ITEMNUM = "itemnum";
			public const string TEMPLATETYPE = "templatetype";
		}

		/// <summary>
		/// Initializes the columns for this DataObject
		/// </summary>
		/// <param name="builder">The DataObject columns builder.</param>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// Only the three fields listed here are mapped to the row.
			builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _roirequestnum, Columns.ROIREQUESTNUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _templatetype, Columns.TEMPLATETYPE);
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
            // SetMaxnumKey is empty, so no key is generated for these rows.
            get { return false; }
        }

		/// <summary>
		/// With no primary column, the definition does not stop duplicate request and item rows.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition[] columnData = new Meldanix.Data.ColumnDefinition[]
			{
				new Meldanix.Data.ColumnDefinition("roirequestnum", Meldanix.Data.DataType.Integer) { Property = "_roirequestnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.Integer) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("templatetype", Meldanix.Data.DataType.Integer) { Property = "_templatetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};
			// The index takes positions 0 and 2, roirequestnum then templatetype, and leaves
			// itemnum out.
			Meldanix.Data.IndexDefinition[] indexData = new Meldanix.Data.IndexDefinition[]
			{
				new Meldanix.Data.IndexDefinition("roirequestxdcitem1", new Meldanix.Data.ColumnDefinition[]{ columnData[0], columnData[2] }, Meldanix.Data.DbSpace.USER_DEFAULT),
			};
			// Rows are placed in the user default space.
			return new Meldanix.Data.TableDefinition("roirequestxdcitem", columnData, indexData, Meldanix.Data.DbSpace.USER_DEFAULT, typeof(roirequestxdcitem), "dranerel");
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
