/*
 * Maps one row of the docretprocess table onto a DataObject with five columns keyed on
 * parsefilenum. initTableDef builds the static table definition once, the nested Columns class
 * creates typed column handles against it, and InitializeColumns binds each private field by
 * reference to its handle for the inherited mapper. Property setters go through
 * setFieldIfDifferent instead of assigning fields directly. No key is generated here, so callers
 * supply parsefilenum themselves.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using System.ComponentModel;

using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// The numeric fields start at zero and processorpath at Default.ONBASE_DEFAULT_STRING until
	/// the mapper or a setter changes them.
	/// </summary>
	[Serializable]
	public sealed class docretprocess: DataObject
	{
		#region Member Variables

		private long _parsefilenum;
		private long _lcnum;
		private long _vbscriptnum;
        private string _processorpath = Default.ONBASE_DEFAULT_STRING;
		private long _flags;

		#endregion // Member Variables

		#region protected methods

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion // protected methods

		#region Extension Points


		#endregion // Extension Points

		#region Properties

		public long parsefilenum
		{
			get { return _parsefilenum; }
			// The string passed with the field equals the matching ColumnNames constant, and every
			// setter below follows the same pattern.
			set { setFieldIfDifferent(ref this._parsefilenum, value, "parsefilenum"); }
		} 

		public long lcnum
		{
			get { return _lcnum; }
			set { setFieldIfDifferent(ref this._lcnum, value, "lcnum"); }
		} 

		public long vbscriptnum
		{
			get { return _vbscriptnum; }
			set { setFieldIfDifferent(ref this._vbscriptnum, value, "vbscriptnum"); }
		} 

		public string processorpath
		{
			get { return _processorpath; }
			set { setFieldIfDifferent(ref this._processorpath, value, "processorpath"); }
		} 

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref this._flags, value, "flags"); }
		} 

		static string _tableName = null;
		/// <summary>
		/// Read from the class name on first use and cached, so it equals the table name in
		/// initTableDef only while the class stays named docretprocess.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(docretprocess).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate is registered, not run, here; a field added to the class needs its own
			// MapColumn call plus matching entries in Columns, ColumnNames and initTableDef.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
				objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
				objectMapper.MapColumn(ref _vbscriptnum, Columns.VBSCRIPTNUM);
				objectMapper.MapColumn(ref _processorpath, Columns.PROCESSORPATH);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		#endregion // Properties

        #region  Methods

        /// <summary>
        /// Left empty, so parsefilenum is never assigned automatically and stays zero unless the
        /// caller sets it.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
		
		#endregion // Methods

		#region Initialization

		static public class Columns
		{
			public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>("parsefilenum", docretprocess._tableDef);
			public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", docretprocess._tableDef);
			public static readonly IntegerColumn VBSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>("vbscriptnum", docretprocess._tableDef);
			public static readonly CharColumn PROCESSORPATH = DatabaseColumn.Create<CharColumn>("processorpath", docretprocess._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", docretprocess._tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{PARSEFILENUM, LCNUM, VBSCRIPTNUM, PROCESSORPATH, FLAGS});
		}

		static public class ColumnNames
		{
			public const string PARSEFILENUM = "parsefilenum";
			public const string LCNUM = "lcnum";
			public const string VBSCRIPTNUM = "vbscriptnum";
			public const string PROCESSORPATH = "processorpath";
			public const string FLAGS = "flags";
		}


		internal static TableDefinition initTableDef()
		{
			// The Property strings name the private backing fields, so renaming a field means
			// updating them. processorpath is a Char column of length 250, and the unique index
			// below covers only cols[0].
			ColumnDefinition[] cols = new ColumnDefinition[] {
				new ColumnDefinition(ColumnNames.PARSEFILENUM, Meldanix.Data.DataType.Integer) { Property = "_parsefilenum", IsPrimary = true, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.LCNUM, Meldanix.Data.DataType.Integer) { Property = "_lcnum", MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.VBSCRIPTNUM, Meldanix.Data.DataType.Integer) { Property = "_vbscriptnum", MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.PROCESSORPATH, Meldanix.Data.DataType.Char, 250) { Property = "_processorpath", MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.FLAGS, Meldanix.Data.DataType.Integer) { Property = "_flags", MaxNumKey = 0}
			};

			IndexDefinition[] indexes = new IndexDefinition[] {
				new IndexDefinition("docretprocess1", new ColumnDefinition[] { cols[0] }, DbSpace.Default ) { IsUnique = true },
			};

			return new TableDefinition("docretprocess", cols, indexes, DbSpace.Default, typeof(docretprocess), "dranerel");
		}

		[NonSerialized()]
		static private TableDefinition _tableDef = initTableDef();

		public docretprocess()
		{
		}
        #endregion
	}
}
