/*
 * Maps one row of the wcmdocmap table: three integers pairing an itemnum with a contentid, plus an
 * actionsource value. The schema, the typed handles and the field map follow the same pattern as
 * the other record classes, sharing one TableDefinition built during static initialization. No
 * column is marked primary and nothing generates keys. The only lookup structures defined are two
 * single-column indexes, one on itemnum and one on contentid. The indexes and the table are both
 * placed in DbSpace.EMABitmapSpace instead of the default space.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
	public sealed class wcmdocmap : DataObject
	{
		#region Fields

		/// <summary>
		/// All three fields start at 0 and are filled by ref through the map delegate, not through
		/// the setters.
		/// </summary>
		private long _itemnum;
		private long _contentid;
		private long _actionsource;

		#endregion

        #region Properties
 		
 		/// <summary>
 		/// Each setter passes the field by ref, the value and a hand-written copy of the property
 		/// name to setFieldIfDifferent.
 		/// </summary>
 		public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent( ref _itemnum, value, "itemnum" ); }
        }
 		
 		public long contentid
        {
            get { return _contentid; }
            set { setFieldIfDifferent( ref _contentid, value, "contentid" ); }
        }
 		
 		public long actionsource
        {
            get { return _actionsource; }
            set { setFieldIfDifferent( ref _actionsource, value, "actionsource" ); }
        }
		
		#endregion

        #region TableDefinition Methods
        #nullable enable
        /// <summary>
        /// Built once by the static initializer and shared by every instance and by the handles in
        /// Columns.
        /// </summary>
        [NonSerialized] 
		private static TableDefinition? _tableDef = initTableDef();
        #nullable restore
		private static string? _tableName = null;
		
		/// <summary>
		/// Gets the <see cref="TableDefinition"/> of this instance.
		/// </summary>
		/// <returns>The <see cref="TableDefinition"/> of this instance.</returns>
		protected internal override TableDefinition GetTableDefinition() 
		{
			return _tableDef!;
		}
		
		/// <summary>
		/// Gets the table name for this object. 
		/// </summary>
		public static string TableName 
		{
			get 
			{
				// Caches typeof(wcmdocmap).Name, "wcmdocmap", on the first read. It matches the
				// table name in initTableDef.
				if(_tableName == null) 
				{
					_tableName = typeof(wcmdocmap).Name;
				}
				return _tableName;
			}
		}

		#endregion

        #region Data Columns
        
        /// <summary>
        /// Initializes the table columns.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate captures this instance, so the mapper writes directly into its three
            // fields.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
   				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
   				objectMapper.MapColumn(ref _contentid, Columns.CONTENTID);
   				objectMapper.MapColumn(ref _actionsource, Columns.ACTIONSOURCE);
            });
        }
        #endregion

        /// <summary>
        /// Reading a handle runs wcmdocmap's static initializer first, so _tableDef is already set
        /// when these are created.
        /// </summary>
        public static class Columns
		{
    		public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef!);
    		public static readonly IntegerColumn CONTENTID = DatabaseColumn.Create<IntegerColumn>("contentid", _tableDef!);
    		public static readonly IntegerColumn ACTIONSOURCE = DatabaseColumn.Create<IntegerColumn>("actionsource", _tableDef!);
			public static readonly AllColumns All = DatabaseColumn.Create(ITEMNUM, CONTENTID, ACTIONSOURCE);
		}
		
		public static class ColumnNames
		{
    		public const string ITEMNUM = "itemnum";
    		public const string CONTENTID = "contentid";
    		public const string ACTIONSOURCE = "actionsource";
		}
				
		/// <summary>
		/// Empty: there is no primary key column here for it to fill.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		/// <summary>
		/// Initializes the <see cref="TableDefinition"/> for this instance
		/// </summary>
		internal static TableDefinition initTableDef()
        {
            ColumnDefinition itemnum = new ColumnDefinition( "itemnum", DataType.INTEGER );
			itemnum.Property = "_itemnum";
			// Every column here has IsPrimary false, so this definition gives the table no primary
			// key.
			itemnum.IsPrimary = false;
			itemnum.IsIdentity = false;
			itemnum.MaxNumKey = 0;

            ColumnDefinition contentid = new ColumnDefinition( "contentid", DataType.INTEGER );
			contentid.Property = "_contentid";
			contentid.IsPrimary = false;
			contentid.IsIdentity = false;
			contentid.MaxNumKey = 0;

            ColumnDefinition actionsource = new ColumnDefinition( "actionsource", DataType.INTEGER );
			actionsource.Property = "_actionsource";
			actionsource.IsPrimary = false;
			actionsource.IsIdentity = false;
			actionsource.MaxNumKey = 0;

			// Two separate single-column indexes rather than one composite, so itemnum and
			// contentid each have an index of their own.
			IndexDefinition[] indexes =
			{
				new IndexDefinition( "wcmdocmap1", new ColumnDefinition[] { itemnum }, DbSpace.EMABitmapSpace ),
				new IndexDefinition( "wcmdocmap2", new ColumnDefinition[] { contentid }, DbSpace.EMABitmapSpace )
			};

            // Unlike the other tables here, the table itself also goes in EMABitmapSpace, the same
            // space as its indexes.
            return new TableDefinition("wcmdocmap",
                new ColumnDefinition[] { itemnum, contentid, actionsource },
                indexes, DbSpace.EMABitmapSpace, typeof(wcmdocmap), "dranerel" );
		}


    }
}
