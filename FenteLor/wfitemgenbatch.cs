/*
 * Maps one row of the wfitemgenbatch table to an object with six values: a batch number, a
 * generator number, a generator-set number, a batch date, a creating-user number and flags.
 * initTableDef runs once during static initialization and builds the shared definition. Columns
 * builds typed handles from that definition, and InitializeColumns ties each backing field to its
 * handle. Each property setter passes its value and column name to setFieldIfDifferent.
 * SetMaxnumKey is empty, so wfgenbatchnum keeps whatever value the caller assigns.
 */
using System;
using Meldanix.Data;

namespace FenteLor 
{
	/// <remarks>
	/// 
	/// <para>Table:<br /><code>wfitemgenbatch</code></para>
	/// <para>Data Source:<br />
	/// <code>WFITEMGENBATCH</code>
	/// </para>
	/// </remarks>
	[Serializable]
	public  sealed  class  wfitemgenbatch  : Meldanix.Data.DataObject 
	{

		/// <summary>
		/// Built once during static initialization. GetTableDefinition and the Columns handles
		/// share this one object.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		
		
		/// <summary>
		/// The long fields start at zero. No code in this class assigns wfgenbatchnum on the
		/// caller's behalf.
		/// </summary>
		private long _wfgenbatchnum;
		private long _wfgeneratornum;
		private long _wfgeneratorsetnum;
		/// <summary>
		/// Starts at the shared default date constant rather than default(DateTime).
		/// </summary>
		private DateTime _batchdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _createdbyuser;
		private long _flags;

		
		/// <summary>
		/// The TableDefinition for the wfitemgenbatch table.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() 
		{
			return _tableDef;
		}

		
		public long wfgenbatchnum 
		{
			get 
			{
				return _wfgenbatchnum;
			}
			set 
			{
				// The column name passed here matches ColumnNames and initTableDef, so a rename
				// has to change all three together.
				setFieldIfDifferent(ref _wfgenbatchnum, value, "wfgenbatchnum");
			}
		}
		
		public long wfgeneratornum 
		{
			get 
			{
				return _wfgeneratornum;
			}
			set 
			{
				setFieldIfDifferent(ref _wfgeneratornum, value, "wfgeneratornum");
			}
		}
		
		public long wfgeneratorsetnum 
		{
			get 
			{
				return _wfgeneratorsetnum;
			}
			set 
			{
				setFieldIfDifferent(ref _wfgeneratorsetnum, value, "wfgeneratorsetnum");
			}
		}
		
		public DateTime batchdate 
		{
			get 
			{
				return _batchdate;
			}
			set 
			{
				setFieldIfDifferent(ref _batchdate, value, "batchdate");
			}
		}
		
		public long createdbyuser 
		{
			get 
			{
				return _createdbyuser;
			}
			set 
			{
				setFieldIfDifferent(ref _createdbyuser, value, "createdbyuser");
			}
		}
		
		public long flags 
		{
			get 
			{
				return _flags;
			}
			set 
			{
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

		/// <summary>
		/// The name of the table that this schema object represents.
		/// </summary>
		public static string TableName 
		{
			get 
			{
				if (_tableName == null) 
				{
					// Lazily set to "wfitemgenbatch", the same text passed as the table name in
					// initTableDef.
					_tableName = typeof(wfitemgenbatch).Name;
				}
				return _tableName;
			}
		}


		
		public wfitemgenbatch() {}


		private static string _tableName = null;

		/// <summary>
		/// Initializes the columns in the database.
		/// </summary>
		/// <param name="builder">The builder that will initialize the columns.</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate captures this instance and passes each field by ref, so the mapper can
			// access the fields directly, without the setters. batchdate is the only field paired
			// with a DateTimeColumn.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._wfgenbatchnum, Columns.WFGENBATCHNUM);
				objectMapper.MapColumn(ref this._wfgeneratornum, Columns.WFGENERATORNUM);
				objectMapper.MapColumn(ref this._wfgeneratorsetnum, Columns.WFGENERATORSETNUM);
				objectMapper.MapColumn(ref this._batchdate, Columns.BATCHDATE);
				objectMapper.MapColumn(ref this._createdbyuser, Columns.CREATEDBYUSER);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Empty: unlike a class that generates its key here, this one leaves wfgenbatchnum
		/// unchanged, so a fresh object still holds 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn WFGENBATCHNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("wfgenbatchnum", wfitemgenbatch._tableDef);
			public static readonly Meldanix.Data.IntegerColumn WFGENERATORNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("wfgeneratornum", wfitemgenbatch._tableDef);
			public static readonly Meldanix.Data.IntegerColumn WFGENERATORSETNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("wfgeneratorsetnum", wfitemgenbatch._tableDef);
			public static readonly Meldanix.Data.DateTimeColumn BATCHDATE = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("batchdate", wfitemgenbatch._tableDef);
			public static readonly Meldanix.Data.IntegerColumn CREATEDBYUSER = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("createdbyuser", wfitemgenbatch._tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", wfitemgenbatch._tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {WFGENBATCHNUM, WFGENERATORNUM, WFGENERATORSETNUM, BATCHDATE, CREATEDBYUSER, FLAGS});
		}

		public static class ColumnNames
		{
			public const string WFGENBATCHNUM = "wfgenbatchnum";
			public const string WFGENERATORNUM = "wfgeneratornum";
			public const string WFGENERATORSETNUM = "wfgeneratorsetnum";
			public const string BATCHDATE = "batchdate";
			public const string CREATEDBYUSER = "createdbyuser";
			public const string FLAGS = "flags";
		}
		/// <summary>
		/// This method gets called internally during Save.
		/// Users should not call this method.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Used internally to initialize the table definition.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// None of the six columns is marked IsPrimary, and each one has a MaxNumKey of 0.
			ColumnDefinition[] cols = new ColumnDefinition[6];
			cols[0] = new ColumnDefinition("wfgenbatchnum", DataType.Integer);
			cols[0].Property = "_wfgenbatchnum";
			cols[0].IsPrimary = false;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 0;
			cols[1] = new ColumnDefinition("wfgeneratornum", DataType.Integer);
			cols[1].Property = "_wfgeneratornum";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2] = new ColumnDefinition("wfgeneratorsetnum", DataType.Integer);
			cols[2].Property = "_wfgeneratorsetnum";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			cols[3] = new ColumnDefinition("batchdate", DataType.DateTime);
			cols[3].Property = "_batchdate";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			cols[4] = new ColumnDefinition("createdbyuser", DataType.Integer);
			cols[4].Property = "_createdbyuser";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;
			cols[5] = new ColumnDefinition("flags", DataType.Integer);
			cols[5].Property = "_flags";
			cols[5].IsPrimary = false;
			cols[5].IsIdentity = false;
			cols[5].MaxNumKey = 0;
			IndexDefinition[] indexes = new IndexDefinition[1];
			// Uniqueness of wfgenbatchnum comes only from this index. The index uses the
			// Supplementary space, the same as the table below.
			indexes[0] = new IndexDefinition("wfitemgenbatch1", new ColumnDefinition[] {cols[0]}, DbSpace.Supplementary);
			indexes[0].IsUnique = true;

			// Combines the columns, the index, the Supplementary space and the owning type into
			// the definition kept in _tableDef.
			return new TableDefinition("wfitemgenbatch", cols, indexes, DbSpace.Supplementary, typeof(wfitemgenbatch), "dranerel");

		}
	}
}
