/*
 * Maps one row of the dcminstanceattribute table onto an object with nine columns: a numeric
 * itemnum, a 64-character sopinstanceuid and seven further Int64 columns, among them
 * remappentitynum, dcmseriesnum, dcmstudynum and dcmpatientnum. initTableDef builds the shared
 * TableDefinition once, marks no column as primary and defines five indexes instead, two of them
 * unique. Property setters route every change through setFieldIfDifferent with the column name,
 * and InitializeColumns binds each backing field to its Columns constant. Unlike
 * dcmapplicationentity and dcmlocalendpoint, this class generates no key: SetMaxnumKey is empty,
 * so itemnum keeps whatever the caller assigns, 0 by default.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;
	using FenteLor;
	using FenteLor.Common;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data.Common;

	[System.Serializable()]
	public sealed class dcminstanceattribute : DataObject
	{
		#region Primary Key Data Member and Property
		/// <summary>
		/// Built once by the type initializer and shared by all instances; the Columns initializers
		/// read it, so it must exist before any column constant is created.
		/// </summary>
		[System.NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		#endregion

		/// <summary>
		/// Defines constants for each column in the dcminstanceattribute table.
		/// </summary>
		public static class Columns
		{
			/// <summary/>
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			/// <summary/>
			public static readonly CharColumn SOPINSTANCEUID = DatabaseColumn.Create<CharColumn>("sopinstanceuid", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn DCMINSTANCENUMBER = DatabaseColumn.Create<IntegerColumn>("dcminstancenumber", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn TRANSFERSYNTAXNUM = DatabaseColumn.Create<IntegerColumn>("transfersyntaxnum", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn ABSTRACTSYNTAXNUM = DatabaseColumn.Create<IntegerColumn>("abstractsyntaxnum", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn REMAPPENTITYNUM = DatabaseColumn.Create<IntegerColumn>("remappentitynum", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn DCMSERIESNUM = DatabaseColumn.Create<IntegerColumn>("dcmseriesnum", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn DCMSTUDYNUM = DatabaseColumn.Create<IntegerColumn>("dcmstudynum", _tableDef);
			/// <summary/>
			public static readonly IntegerColumn DCMPATIENTNUM = DatabaseColumn.Create<IntegerColumn>("dcmpatientnum", _tableDef);
			/// <summary/>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { ITEMNUM, SOPINSTANCEUID, DCMINSTANCENUMBER, TRANSFERSYNTAXNUM, ABSTRACTSYNTAXNUM, REMAPPENTITYNUM, DCMSERIESNUM, DCMSTUDYNUM, DCMPATIENTNUM });
		}

		/// <summary>
		/// Defines the database names for the columns of the dcminstanceattribute table.
		/// </summary>
        public static class ColumnNames
        {
			/// <summary/>
			public const string ITEMNUM = "itemnum";
			/// <summary/>
			public const string SOPINSTANCEUID = "sopinstanceuid";
			/// <summary/>
			public const string DCMINSTANCENUMBER = "dcminstancenumber";
			/// <summary/>
			public const string TRANSFERSYNTAXNUM = "transfersyntaxnum";
			/// <summary/>
			public const string ABSTRACTSYNTAXNUM = "abstractsyntaxnum";
			/// <summary/>
			public const string REMAPPENTITYNUM = "remappentitynum";
			/// <summary/>
			public const string DCMSERIESNUM = "dcmseriesnum";
			/// <summary/>
			public const string DCMSTUDYNUM = "dcmstudynum";
			/// <summary/>
			public const string DCMPATIENTNUM = "dcmpatientnum";
        }

		/// <summary/>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the single static definition shared by every instance.
			return _tableDef;
		}

		#region Field properties

		/// <summary>
		/// itemnum has a unique index of its own yet is not marked primary, and nothing in this
		/// class assigns it, so it stays 0 until set.
		/// </summary>
		long _itemnum;
		/// <summary/>
		public long itemnum
		{
			get
			{
			return this._itemnum;
			}
			set
			{ 
			// Passes the field by reference with the new value and the column name, which must
			// match the name used in initTableDef and ColumnNames.
			this.setFieldIfDifferent<long>(ref this._itemnum, value, "itemnum");
			}
		}

		/// <summary>
		/// Starts at the shared default string from Default rather than null.
		/// </summary>
		string _sopinstanceuid = Default.ONBASE_DEFAULT_STRING;
		/// <summary/>
		public string sopinstanceuid
		{
			get
			{
			return this._sopinstanceuid;
			}
			set
			{ 
			this.setFieldIfDifferent<string>(ref this._sopinstanceuid, value, "sopinstanceuid");
			}
		}

		long _dcminstancenumber;
		/// <summary/>
		public long dcminstancenumber
		{
			get
			{
			return this._dcminstancenumber;
			}
			set
			{ 
			this.setFieldIfDifferent<long>(ref this._dcminstancenumber, value, "dcminstancenumber");
			}
		}

		long _transfersyntaxnum;
		/// <summary/>
		public long transfersyntaxnum
		{
			get
			{
			return this._transfersyntaxnum;
			}
			set
			{ 
			this.setFieldIfDifferent<long>(ref this._transfersyntaxnum, value, "transfersyntaxnum");
			}
		}

		long _abstractsyntaxnum;
		/// <summary/>
		public long abstractsyntaxnum
		{
			get
			{
			return this._abstractsyntaxnum;
			}
			set
			{ 
			this.setFieldIfDifferent<long>(ref this._abstractsyntaxnum, value, "abstractsyntaxnum");
			}
		}

		long _remappentitynum;
		/// <summary/>
		public long remappentitynum
		{
			get
			{
			return this._remappentitynum;
			}
			set
			{ 
			this.setFieldIfDifferent<long>(ref this._remappentitynum, value, "remappentitynum");
			}
		}

		long _dcmseriesnum;
		/// <summary/>
		public long dcmseriesnum
		{
			get
			{
			return this._dcmseriesnum;
			}
			set
			{ 
			this.setFieldIfDifferent<long>(ref this._dcmseriesnum, value, "dcmseriesnum");
			}
		}

		long _dcmstudynum;
		/// <summary/>
		public long dcmstudynum
		{
			get
			{
			return this._dcmstudynum;
			}
			set
			{ 
			this.setFieldIfDifferent<long>(ref this._dcmstudynum, value, "dcmstudynum");
			}
		}

		long _dcmpatientnum;
		/// <summary/>
		public long dcmpatientnum
		{
			get
			{
			return this._dcmpatientnum;
			}
			set
			{ 
			this.setFieldIfDifferent<long>(ref this._dcmpatientnum, value, "dcmpatientnum");
			}
		}

		#endregion

		#region Table name definition
		/// <summary>
		/// Cached result of TableName, null until first read.
		/// </summary>
		private static string _tableName;
		/// <summary/>
		public static string TableName
		{
			get
			{
				// Fills the cache from the class name, which matches the table name given in
				// initTableDef; concurrent first calls compute the same string.
				if(_tableName == null)
				{
					_tableName = (typeof(dcminstanceattribute)).Name;
				}

				return _tableName;
			}
		}
		#endregion
		#region Constructors
		/// <summary/>
		public dcminstanceattribute(){}
		#endregion

        /// <summary>
        /// Determines if non-standard key generation like UID, ID should be used.  Returns false.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        #region Table definition
		/// <summary>
		/// Runs during static initialization while _tableDef is still null, so it must not reach
		/// into Columns.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			#region Columns
			// Length 9 must match the columns filled below and the nine entries in Columns.All, in
			// the same order.
			ColumnDefinition[] columns = new ColumnDefinition[9];

			columns[0] = new ColumnDefinition("itemnum", DataType.Int64);
			columns[0].Property = "_itemnum";
			// No column in this table is marked primary; uniqueness comes only from the indexes
			// built below.
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			// MaxNumKey is 0 on every column here, consistent with SetMaxnumKey doing nothing.
			columns[0].MaxNumKey = 0;

			// Fixed-length string of 64 characters, unique only together with remappentitynum
			// through index dcminstanceattribute2.
			columns[1] = new ColumnDefinition("sopinstanceuid", DataType.StringFixedLength, 64);
			columns[1].Property = "_sopinstanceuid";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;

			columns[2] = new ColumnDefinition("dcminstancenumber", DataType.Int64);
			columns[2].Property = "_dcminstancenumber";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;

			columns[3] = new ColumnDefinition("transfersyntaxnum", DataType.Int64);
			columns[3].Property = "_transfersyntaxnum";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;

			columns[4] = new ColumnDefinition("abstractsyntaxnum", DataType.Int64);
			columns[4].Property = "_abstractsyntaxnum";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;

			// remappentitynum is the second column in four of the five indexes below.
			columns[5] = new ColumnDefinition("remappentitynum", DataType.Int64);
			columns[5].Property = "_remappentitynum";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;

			columns[6] = new ColumnDefinition("dcmseriesnum", DataType.Int64);
			columns[6].Property = "_dcmseriesnum";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;

			columns[7] = new ColumnDefinition("dcmstudynum", DataType.Int64);
			columns[7].Property = "_dcmstudynum";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;

			columns[8] = new ColumnDefinition("dcmpatientnum", DataType.Int64);
			columns[8].Property = "_dcmpatientnum";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;

			#endregion

			#region Indexes
			// Five indexes, all in DbSpace.DEFAULT like the table, whereas dcmapplicationentity
			// and dcmlocalendpoint place theirs in MISC.
			IndexDefinition[] indexes = new IndexDefinition[ 5];
			// Unique on itemnum alone, so no two rows may share an itemnum value, including two
			// rows both left at 0.
			indexes[0] = new IndexDefinition("dcminstanceattribute1", new ColumnDefinition[] { columns[ 0] }, DbSpace.DEFAULT);indexes[ 0].IsUnique = true;
			// Unique on the pair sopinstanceuid and remappentitynum, so a value may repeat across
			// remappentitynum values. For example, rows (A, 3) and (A, 4) can coexist, but a
			// second (A, 3) cannot.
			indexes[1] = new IndexDefinition("dcminstanceattribute2", new ColumnDefinition[] { columns[ 1], columns[ 5] }, DbSpace.DEFAULT);indexes[ 1].IsUnique = true;
			// Non-unique index led by dcmpatientnum and followed by remappentitynum.
			indexes[2] = new IndexDefinition("dcminstanceattribute3", new ColumnDefinition[] { columns[ 8], columns[ 5] }, DbSpace.DEFAULT);
			// Same pattern as the previous index, led by dcmstudynum instead.
			indexes[3] = new IndexDefinition("dcminstanceattribute4", new ColumnDefinition[] { columns[ 7], columns[ 5] }, DbSpace.DEFAULT);
			// Same pattern again, led by dcmseriesnum.
			indexes[4] = new IndexDefinition("dcminstanceattribute5", new ColumnDefinition[] { columns[ 6], columns[ 5] }, DbSpace.DEFAULT);
			#endregion

			// Bundles name, columns, indexes, storage space and mapped type into the definition
			// returned by GetTableDefinition.
			return new TableDefinition("dcminstanceattribute", columns, indexes, DbSpace.DEFAULT, typeof(dcminstanceattribute), "dranerel");
		}
		#endregion

        #region InitializeColumns
        /// <summary>
        /// Initializes the columns with mapping actions.
        /// </summary>
        /// <param name="builder">The database column builder.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance, so mapping reads and writes this object's own
            // backing fields, each paired with the Columns constant of the same name.
            builder.SetMapAction(mapper =>
            {
                mapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
                mapper.MapColumn(ref this._sopinstanceuid, Columns.SOPINSTANCEUID);
                mapper.MapColumn(ref this._dcminstancenumber, Columns.DCMINSTANCENUMBER);
                mapper.MapColumn(ref this._transfersyntaxnum, Columns.TRANSFERSYNTAXNUM);
                mapper.MapColumn(ref this._abstractsyntaxnum, Columns.ABSTRACTSYNTAXNUM);
                mapper.MapColumn(ref this._remappentitynum, Columns.REMAPPENTITYNUM);
                mapper.MapColumn(ref this._dcmseriesnum, Columns.DCMSERIESNUM);
                mapper.MapColumn(ref this._dcmstudynum, Columns.DCMSTUDYNUM);
                // A new column needs a line here besides its property, ColumnDefinition, Columns
                // and All entry, and ColumnNames constant.
                mapper.MapColumn(ref this._dcmpatientnum, Columns.DCMPATIENTNUM);
            });
        }

        /// <summary>
        /// Does nothing; a <see cref="dcminstanceattribute"/> object has no legacy maxnum key.
        /// </summary>
        /// <param name="dataSourceName">The data source name.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        #endregion
    }
}
