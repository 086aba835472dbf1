using System;
using System.Collections.Generic;
using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// XFERRECEIVEDETAILS contains error/warning log information for recieve status.
	/// </summary>
	[Serializable]
	public sealed class xferreceivedetails : DataObject 
	{
		static string _tableName;
        /// <summary>
        /// Shared, non-serialized definition that Columns reads when the type loads.
        /// </summary>
        [System.NonSerialized] private static Meldanix.Data.TableDefinition _tableDef = initTableDef(); 
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
		///<summary>
		///xferrecievenum is the key of the associated record in the xferrecieve table.
		///</summary>
		private long _xferrecievenum;

		///<summary>
		///seqnum is just the sequence of the detail entries to keep them in order.  It is the index
		///to this file.
		///</summary>
		private long _seqnum;
		///<summary>
		///Detailtype describes this entry's importance: error, warning, info.
		///</summary>
		private long _detailtype;
		///<summary>
		///Detaildescription specifies the detail included in this entry.
		///</summary>
		private string _detaildescription = Default.ONBASE_DEFAULT_STRING;
		///<summary>
		///Datemodified tracks when this entry was made.
		///</summary>
		private DateTime _datemodified = Default.ONBASE_DEFAULT_DATETIME;

		#region Properties
		/// <summary>
		/// Get/set 'xferrecievenum'.
		/// </summary>
		public long xferrecievenum
		{
			get  { return _xferrecievenum; }
			// The column is spelled "xferrecievenum" in the database. The string must keep that
			// spelling even though the table name uses "receive".
			set  { setFieldIfDifferent(ref _xferrecievenum, value, "xferrecievenum"); }
		}

		/// <summary>
		/// Get/set 'seqnum'.
		/// </summary>
		public long seqnum
		{
			get  { return _seqnum; }
			set  { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}

		/// <summary>
		/// Get/set 'detailtype'.
		/// </summary>
		public long detailtype
		{
			get  { return _detailtype; }
			set  { setFieldIfDifferent(ref _detailtype, value, "detailtype"); }
		}

		/// <summary>
		/// Get/set 'detaildescription'.
		/// </summary>
		public string detaildescription
		{
			get  { return _detaildescription; }
			set  { setFieldIfDifferent(ref _detaildescription, value, "detaildescription"); }
		}

		/// <summary>
		/// Get/set 'datemodified'.
		/// </summary>
		public DateTime datemodified
		{
			get  { return _datemodified; }
			set  { setFieldIfDifferent(ref _datemodified, value, "datemodified"); }
		}

		#endregion
		#region Inner classes to describe database characteristics
		/// <summary>
		/// Database column definitions: use for Column objects in queries, e.g., xferreceivedetails.Columns.XFERRECIEVENUM
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// The spelling "xferrecievenum" must match the database column and ColumnNames;
			/// correcting it here alone would break the mapping.
			/// </summary>
			public static readonly IntegerColumn XFERRECIEVENUM = DatabaseColumn.Create<IntegerColumn>("xferrecievenum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn DETAILTYPE = DatabaseColumn.Create<IntegerColumn>("detailtype", _tableDef);
			public static readonly CharColumn DETAILDESCRIPTION = DatabaseColumn.Create<CharColumn>("detaildescription", _tableDef);
			public static readonly DateTimeColumn DATEMODIFIED = DatabaseColumn.Create<DateTimeColumn>("datemodified", _tableDef);
            /// <summary>
            /// Must list all five columns in definition order.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { XFERRECIEVENUM, SEQNUM, DETAILTYPE, DETAILDESCRIPTION, DATEMODIFIED });

		}

		/// <summary>
		/// Database column name definitions: useful for data binding.
		/// </summary>
		public static class ColumnNames
		{
			public const string XFERRECIEVENUM  = "xferrecievenum";
			public const string SEQNUM  = "seqnum";
			public const string DETAILTYPE  = "detailtype";
			public const string DETAILDESCRIPTION  = "detaildescription";
			public const string DATEMODIFIED  = "datemodified";
		}

        #endregion

		/// <summary>
		/// Name of the table to which this object belongs
		/// </summary>
		public static string TableName
		{
			get 
			{
				if(_tableName == null)
				{
					_tableName = typeof(xferreceivedetails).Name;
				}
				return _tableName;
			}
		} 

        /// <summary>
        /// Initialize the column buffer.  
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Every defined column needs a line here, because fields are read and written by
            // reference.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
                                     {
                                         objectMapper.MapColumn(ref _xferrecievenum, Columns.XFERRECIEVENUM);
                                         objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                                         objectMapper.MapColumn(ref _detailtype, Columns.DETAILTYPE);
                                         objectMapper.MapColumn(ref _detaildescription, Columns.DETAILDESCRIPTION);
                                         objectMapper.MapColumn(ref _datemodified, Columns.DATEMODIFIED);
                                     });
        }
        /// <summary>
        /// Left empty because no column carries a MaxNumKey. The caller assigns both xferrecievenum
        /// and seqnum.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Initialize the table definition information.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // No column is marked primary here. Uniqueness of a detail row comes only from the
            // unique index below.
            ColumnDefinition[] defs = new ColumnDefinition[]
                             {
                                 new ColumnDefinition("xferrecievenum", DataType.Integer) { Property = "_xferrecievenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                                 new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                                 new ColumnDefinition("detailtype", DataType.Integer) { Property = "_detailtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                                 new ColumnDefinition("detaildescription", DataType.Char, 255L) { Property = "_detaildescription", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                                 new ColumnDefinition("datemodified", DataType.SmallDateTime) { Property = "_datemodified", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                             };

            // The unique index on (xferrecievenum, seqnum) rejects a second entry with the same
            // sequence number for the same receive. Callers must give each detail row of a receive
            // its own seqnum.
            IndexDefinition[] indexDef = new IndexDefinition[]
                              {
                                 new IndexDefinition("xferreceivedetails1", new ColumnDefinition[] { defs[0], defs[1] }, DbSpace.Log) { IsUnique = true }
                              };

            // Both the table and its index live in the Log space, unlike the package tables, which
            // use Data.
            return new TableDefinition(
                    "xferreceivedetails", defs, indexDef, Meldanix.Data.DbSpace.Log, typeof(xferreceivedetails), "dranerel");
        }

		/// <summary>
		/// Construct a new xferreceivedetails with uninitialized values.
		/// </summary>
		public xferreceivedetails () { }

	}
}
