/*
 * Maps one row of the vrjob table onto nine fields: five integers, three date-times and one file
 * path string. initTableDef builds one shared TableDefinition during static initialization,
 * Columns builds typed handles against it, and InitializeColumns gives the builder a delegate that
 * moves each column into its backing field by ref. Unlike the other record classes here, vrjob
 * fills its own primary key. SetMaxnumKey draws a new verrepnum from KeyGenerator when the current
 * value is 0, and verrepnum is the only column in these tables given a nonzero MaxNumKey.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
	public sealed class vrjob : DataObject
	{
		#region Fields
		/// <summary>
		/// The date-time and string fields start at shared defaults from Default instead of the
		/// language defaults. A fresh vrjob holds those values until a setter or a row load
		/// replaces them.
		/// </summary>
		private DateTime _endtime = Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _itemdate = Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// The integer fields start at 0. A verrepnum of 0 is what SetMaxnumKey treats as no key
		/// yet.
		/// </summary>
		private long _verrepnum;
		private long _batchnum;
		private long _ctrlflags;
		private DateTime _starttime = Default.ONBASE_DEFAULT_DATETIME;
		private long _jobnum;
		private long _parsefilenum;
		private string _vrfilepath = Default.ONBASE_DEFAULT_STRING;

		#endregion

        #region Properties
 		
 		/// <summary>
 		/// The getter returns the field, and the setter passes the field by ref, the value and the
 		/// hand-written property name to setFieldIfDifferent. Renaming a property means changing
 		/// that string too.
 		/// </summary>
 		public long verrepnum
        {
            get { return _verrepnum; }
            set { setFieldIfDifferent( ref _verrepnum, value, "verrepnum" ); }
        }
 		
 		public long batchnum
        {
            get { return _batchnum; }
            set { setFieldIfDifferent( ref _batchnum, value, "batchnum" ); }
        }
 		
 		public long ctrlflags
        {
            get { return _ctrlflags; }
            set { setFieldIfDifferent( ref _ctrlflags, value, "ctrlflags" ); }
        }
 		
 		public DateTime endtime
        {
            get { return _endtime; }
            set { setFieldIfDifferent( ref _endtime, value, "endtime" ); }
        }
 		
 		public DateTime itemdate
        {
            get { return _itemdate; }
            set { setFieldIfDifferent( ref _itemdate, value, "itemdate" ); }
        }
 		
 		public long jobnum
        {
            get { return _jobnum; }
            set { setFieldIfDifferent( ref _jobnum, value, "jobnum" ); }
        }
 		
 		public long parsefilenum
        {
            get { return _parsefilenum; }
            set { setFieldIfDifferent( ref _parsefilenum, value, "parsefilenum" ); }
        }
 		
 		public DateTime starttime
        {
            get { return _starttime; }
            set { setFieldIfDifferent( ref _starttime, value, "starttime" ); }
        }

 		public string vrfilepath
        {
            get { return _vrfilepath; }
            set { setFieldIfDifferent( ref _vrfilepath, value, "vrfilepath" ); }
        }
		
		#endregion

        #region TableDefinition Methods
        #nullable enable
        /// <summary>
        /// Built by the static initializer before first use and shared by every vrjob instance and
        /// every handle in Columns.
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
			// The ! only silences the nullable warning; the static initializer has already set the
			// field.
			return _tableDef!;
		}
		
		/// <summary>
		/// Gets the table name for this object. 
		/// </summary>
		public static string TableName 
		{
			get 
			{
				// Caches typeof(vrjob).Name, "vrjob", on the first read. It matches the table name
				// given in initTableDef.
				if(_tableName == null) 
				{
					_tableName = typeof(vrjob).Name;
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
            // The delegate captures this instance, so the mapper works on its fields by ref and
            // bypasses the property setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
   				objectMapper.MapColumn(ref _verrepnum, Columns.VERREPNUM);
   				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
   				objectMapper.MapColumn(ref _ctrlflags, Columns.CTRLFLAGS);
   				objectMapper.MapColumn(ref _endtime, Columns.ENDTIME);
   				objectMapper.MapColumn(ref _itemdate, Columns.ITEMDATE);
   				objectMapper.MapColumn(ref _jobnum, Columns.JOBNUM);
   				objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
   				objectMapper.MapColumn(ref _starttime, Columns.STARTTIME);
   				objectMapper.MapColumn(ref _vrfilepath, Columns.VRFILEPATH);
            });
        }
        #endregion

        /// <summary>
        /// Any read here triggers vrjob's static initializer first, so _tableDef is set before the
        /// handles are built. initTableDef must not read Columns, or the handles would be built
        /// while _tableDef is still null.
        /// </summary>
        public static class Columns
		{
    		public static readonly IntegerColumn VERREPNUM = DatabaseColumn.Create<IntegerColumn>("verrepnum", _tableDef!);
    		public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef!);
    		public static readonly IntegerColumn CTRLFLAGS = DatabaseColumn.Create<IntegerColumn>("ctrlflags", _tableDef!);
    		/// <summary>
    		/// The date-time columns get DateTimeColumn handles and the path gets a CharColumn,
    		/// matching the DATETIME and CHAR types in initTableDef. A change of type has to be
    		/// made in both places.
    		/// </summary>
    		public static readonly DateTimeColumn ENDTIME = DatabaseColumn.Create<DateTimeColumn>("endtime", _tableDef!);
    		public static readonly DateTimeColumn ITEMDATE = DatabaseColumn.Create<DateTimeColumn>("itemdate", _tableDef!);
    		public static readonly IntegerColumn JOBNUM = DatabaseColumn.Create<IntegerColumn>("jobnum", _tableDef!);
    		public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>("parsefilenum", _tableDef!);
    		public static readonly DateTimeColumn STARTTIME = DatabaseColumn.Create<DateTimeColumn>("starttime", _tableDef!);
			public static readonly CharColumn VRFILEPATH = DatabaseColumn.Create<CharColumn>("vrfilepath", _tableDef!);

			/// <summary>
			/// All lists the nine handles in the same order as the column array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(VERREPNUM, BATCHNUM, CTRLFLAGS, ENDTIME, ITEMDATE, JOBNUM, PARSEFILENUM, STARTTIME, VRFILEPATH);
		}
		
		/// <summary>
		/// Compile-time constant copies of the column names, for places that need a constant rather
		/// than a handle.
		/// </summary>
		public static class ColumnNames
		{
    		public const string VERREPNUM = "verrepnum";
    		public const string BATCHNUM = "batchnum";
    		public const string CTRLFLAGS = "ctrlflags";
    		public const string ENDTIME = "endtime";
    		public const string ITEMDATE = "itemdate";
    		public const string JOBNUM = "jobnum";
    		public const string PARSEFILENUM = "parsefilenum";
    		public const string STARTTIME = "starttime";
    		public const string VRFILEPATH = "vrfilepath";
		}
				
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only a zero key is replaced, so a verrepnum set by the caller or loaded from a row
			// is kept. With verrepnum 0, the object gets whatever GenerateLegacyKey returns for
			// dataSourceName and LegacyKeys.VerRepNum; with verrepnum 42, nothing changes. The
			// assignment goes through the property setter.
			if (verrepnum == 0)
				verrepnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.VerRepNum);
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
            ColumnDefinition verrepnum = new ColumnDefinition( "verrepnum", DataType.INTEGER );
			verrepnum.Property = "_verrepnum";
			verrepnum.IsPrimary = true;
			verrepnum.IsIdentity = false;
			// The only nonzero MaxNumKey in these tables, set on the same column that SetMaxnumKey
			// fills.
			verrepnum.MaxNumKey = 64;

            ColumnDefinition batchnum = new ColumnDefinition( "batchnum", DataType.INTEGER );
			batchnum.Property = "_batchnum";
			batchnum.IsPrimary = false;
			batchnum.IsIdentity = false;
			batchnum.MaxNumKey = 0;

            ColumnDefinition ctrlflags = new ColumnDefinition( "ctrlflags", DataType.INTEGER );
			ctrlflags.Property = "_ctrlflags";
			ctrlflags.IsPrimary = false;
			ctrlflags.IsIdentity = false;
			ctrlflags.MaxNumKey = 0;

            ColumnDefinition endtime = new ColumnDefinition( "endtime", DataType.DATETIME );
			endtime.Property = "_endtime";
			endtime.IsPrimary = false;
			endtime.IsIdentity = false;
			endtime.MaxNumKey = 0;

            ColumnDefinition itemdate = new ColumnDefinition( "itemdate", DataType.DATETIME );
			itemdate.Property = "_itemdate";
			itemdate.IsPrimary = false;
			itemdate.IsIdentity = false;
			itemdate.MaxNumKey = 0;

            ColumnDefinition jobnum = new ColumnDefinition( "jobnum", DataType.INTEGER );
			jobnum.Property = "_jobnum";
			jobnum.IsPrimary = false;
			jobnum.IsIdentity = false;
			jobnum.MaxNumKey = 0;

            ColumnDefinition parsefilenum = new ColumnDefinition( "parsefilenum", DataType.INTEGER );
			parsefilenum.Property = "_parsefilenum";
			parsefilenum.IsPrimary = false;
			parsefilenum.IsIdentity = false;
			parsefilenum.MaxNumKey = 0;

            ColumnDefinition starttime = new ColumnDefinition( "starttime", DataType.DATETIME );
			starttime.Property = "_starttime";
			starttime.IsPrimary = false;
			starttime.IsIdentity = false;
			starttime.MaxNumKey = 0;

            // The path column alone passes a third argument, 0xff (255), which the integer and
            // date-time columns leave out.
            ColumnDefinition vrfilepath = new ColumnDefinition( "vrfilepath", DataType.CHAR, 0xff );
			vrfilepath.Property = "_vrfilepath";
			vrfilepath.IsPrimary = false;
			vrfilepath.IsIdentity = false;
			vrfilepath.MaxNumKey = 0;

			// A single index, vrjob1, on batchnum alone, placed in the default space.
			IndexDefinition[] indexes =
			{
				new IndexDefinition( "vrjob1", new ColumnDefinition[] { batchnum }, DbSpace.DefaultSpace )
			};

            // Joins the nine column definitions, the index, the default space and typeof(vrjob)
            // into the TableDefinition stored in _tableDef.
            return new TableDefinition("vrjob",
                new ColumnDefinition[] { verrepnum, batchnum, ctrlflags, endtime, itemdate, jobnum, parsefilenum, starttime, vrfilepath },
                indexes, DbSpace.DefaultSpace, typeof(vrjob), "dranerel" );
		}


    }
}
