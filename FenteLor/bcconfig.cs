/*
 * Maps the bcconfig table to a serializable DataObject with eight columns, seven numeric and one
 * string. Each column follows the same layout as bcbatch: field, property calling
 * setFieldIfDifferent, Columns entry, ColumnNames constant and ColumnDefinition. Unlike bcbatch,
 * it declares parsefilenum as the primary column and adds one index on it. The static definition
 * is built once on type initialization and shared by every instance through GetTableDefinition.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;
using Meldanix.Data.SqlServer;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class bcconfig : DataObject
	{		
		public bcconfig()
		{			    
		}

        /// <summary>
        /// Returns the shared static definition, which, unlike bcbatch's, names a primary column
        /// and an index.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
		
		#region Accessors

		public long parsefilenum
		{
			get { return _parsefilenum; }
			set { setFieldIfDifferent<long>(ref _parsefilenum, value, ColumnNames.PARSEFILENUM); }
		}

		public long encodingoptions
		{
			get { return _encodingoptions; }
			set { setFieldIfDifferent<long>(ref _encodingoptions, value, ColumnNames.ENCODINGOPTIONS); }
		}

		/// <summary>
		/// The only string property. Its column is Character of length 255, and its field starts at
		/// Default.ONBASE_DEFAULT_STRING rather than null.
		/// </summary>
		public string tellerreportpath
		{
			get { return _tellerreportpath; }
			set { setFieldIfDifferent<string>(ref _tellerreportpath, value, ColumnNames.TELLERREPORTPATH); }
		}

		public long tellerreportfilter
		{
			get { return _tellerreportfilter; }
			set { setFieldIfDifferent<long>(ref _tellerreportfilter, value, ColumnNames.TELLERREPORTFILTER); }
		}

		public long tellreportopts
		{
			get { return _tellreportopts; }
			set { setFieldIfDifferent<long>(ref _tellreportopts, value, ColumnNames.TELLREPORTOPTS); }
		}

		public long optionflags
		{
			get { return _optionflags; }
			set { setFieldIfDifferent<long>(ref _optionflags, value, ColumnNames.OPTIONFLAGS); }
		}

		public long confidence1
		{
			get { return _confidence1; }
			set { setFieldIfDifferent<long>(ref _confidence1, value, ColumnNames.CONFIDENCE1); }
		}

		public long carlarnum
		{
			get { return _carlarnum; }
			set { setFieldIfDifferent<long>(ref _carlarnum, value, ColumnNames.CARLARNUM); }
		}

		/// <summary>
		/// The seven long fields start at zero, so a new instance has parsefilenum 0, its primary
		/// column value, until it is set or mapped.
		/// </summary>
		private long _parsefilenum;
		private long _encodingoptions;
		private long _tellerreportfilter;
		private long _tellreportopts;
		private long _optionflags;
		private long _confidence1;
		private long _carlarnum;
		private string _tellerreportpath = Default.ONBASE_DEFAULT_STRING;
		#endregion

		/// <summary>
		/// Assigned by initTableDef during type initialization, before the nested Columns class
		/// reads it.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Lazily caches typeof(bcconfig).Name, which matches the "bcconfig" table name passed in
		/// initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(bcconfig).Name;
				}
				return _tableName;
			}
		}
		private static string _tableName;

		public static class Columns
		{
			public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>("parsefilenum", _tableDef);
			public static readonly IntegerColumn ENCODINGOPTIONS = DatabaseColumn.Create<IntegerColumn>("encodingoptions", _tableDef);
			public static readonly CharColumn TELLERREPORTPATH = DatabaseColumn.Create<CharColumn>("tellerreportpath", _tableDef);
			public static readonly IntegerColumn TELLERREPORTFILTER = DatabaseColumn.Create<IntegerColumn>("tellerreportfilter", _tableDef);
			public static readonly IntegerColumn TELLREPORTOPTS = DatabaseColumn.Create<IntegerColumn>("tellreportopts", _tableDef);
			public static readonly IntegerColumn OPTIONFLAGS = DatabaseColumn.Create<IntegerColumn>("optionflags", _tableDef);
			public static readonly IntegerColumn CONFIDENCE1 = DatabaseColumn.Create<IntegerColumn>("confidence1", _tableDef);
			public static readonly IntegerColumn CARLARNUM = DatabaseColumn.Create<IntegerColumn>("carlarnum", _tableDef);
			/// <summary>
			/// Declared after the eight columns it lists, because static readonly fields initialize
			/// in textual order and an earlier placement would collect nulls.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
				PARSEFILENUM,
				ENCODINGOPTIONS,
				TELLERREPORTPATH,
				TELLERREPORTFILTER,
				TELLREPORTOPTS,
				OPTIONFLAGS,
				CONFIDENCE1,
				CARLARNUM
			});
		}

		public static class ColumnNames
		{
			public const string PARSEFILENUM = "parsefilenum";
			public const string ENCODINGOPTIONS = "encodingoptions";
			public const string TELLERREPORTPATH = "tellerreportpath";
			public const string TELLERREPORTFILTER = "tellerreportfilter";
			public const string TELLREPORTOPTS = "tellreportopts";
			public const string OPTIONFLAGS = "optionflags";
			public const string CONFIDENCE1 = "confidence1";
			public const string CARLARNUM = "carlarnum";
		}

        /// <summary>
        /// Pairs each private field, by reference, with its Columns entry, so mapping bypasses the
        /// property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                objectMapper =>
                {
                    objectMapper.MapColumn(ref _parsefilenum, bcconfig.Columns.PARSEFILENUM);
                    objectMapper.MapColumn(ref _encodingoptions, bcconfig.Columns.ENCODINGOPTIONS);
                    objectMapper.MapColumn(ref _tellerreportpath, bcconfig.Columns.TELLERREPORTPATH);
                    objectMapper.MapColumn(ref _tellerreportfilter, bcconfig.Columns.TELLERREPORTFILTER);
                    objectMapper.MapColumn(ref _tellreportopts, bcconfig.Columns.TELLREPORTOPTS);
                    objectMapper.MapColumn(ref _optionflags, bcconfig.Columns.OPTIONFLAGS);
                    objectMapper.MapColumn(ref _confidence1, bcconfig.Columns.CONFIDENCE1);
                    objectMapper.MapColumn(ref _carlarnum, bcconfig.Columns.CARLARNUM);
                }
            );
        }
		
		/// <summary>
		/// Left empty, and UseNonStandardKeyGeneration returns false. parsefilenum is the primary
		/// column, but like the rest it has MaxNumKey 0 and is not an identity.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{			
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		internal static TableDefinition initTableDef()
		{			
			// The columns go into a local array first so the index below can reuse the same
			// ColumnDefinition object for parsefilenum instead of a second copy. The index's
			// columns[0] depends on parsefilenum staying first in this array.
			ColumnDefinition[] columns = new ColumnDefinition[] {
				new ColumnDefinition("parsefilenum", DataType.Integer) {
					// IsPrimary is true only for this column, which is also the sole column of
					// index bcconfig1.
					Property = "_parsefilenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("encodingoptions", DataType.Integer) {
					Property = "_encodingoptions",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("tellerreportpath", DataType.Character, 255) {
					Property = "_tellerreportpath",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("tellerreportfilter", DataType.Integer) {
					Property = "_tellerreportfilter",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("tellreportopts", DataType.Integer) {
					Property = "_tellreportopts",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("optionflags", DataType.Integer) {
					Property = "_optionflags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("confidence1", DataType.Integer) {
					Property = "_confidence1",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("carlarnum", DataType.Integer) {
					Property = "_carlarnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};

			// Both the index and the table use DbSpace.CarlarIndex, where bcbatch uses
			// DbSpace.Index; the final string argument is the same as bcbatch's.
			return new TableDefinition(
				"bcconfig",
				columns,
				new IndexDefinition[] {
					new IndexDefinition("bcconfig1", new ColumnDefinition[] {
						columns[0],
					}, DbSpace.CarlarIndex)
				},
				DbSpace.CarlarIndex,
				typeof(bcconfig),
				  "dranerel"
			);
		}
	}
}
