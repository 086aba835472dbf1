/*
 * Maps one row of the m2wdictionaryvalues table: a dictionary number followed by a value name, a
 * value and a description. As in the sibling record classes, a static TableDefinition from
 * initTableDef feeds Columns and InitializeColumns. No column is marked primary, so SetMaxnumKey
 * is empty and rows carry no generated key. The index on mwdictnum is not unique, so many rows can
 * share one mwdictnum.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
	/// <summary>
	/// Represents the dictionary values
	/// </summary>
	[Serializable()]
	public sealed class m2wdictionaryvalues : DataObject
	{
		#region "Constructors"
		
		/// <summary>
		/// Built once when the type initializes; Columns reads it, so every column object belongs
		/// to this definition.
		/// </summary>
		[NonSerialized()]     
		private static TableDefinition _tableDef = initTableDef();
		
		protected internal override TableDefinition GetTableDefinition()
		{
				return _tableDef;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="m2wdictionaryvalues" /> class.
		/// </summary>
		public m2wdictionaryvalues()
			: base()
		{
		}
		#endregion
		
		#region "Properties"
		
		/// <summary>
		/// This field stays 0 unless a caller sets it, because SetMaxnumKey never fills it.
		/// </summary>
		private long _mwdictnum;
		private string _mwdictvaluename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _mwdictvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _mwdictvaluedesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;
		
		/// <summary>
		/// Carries the same column name as m2wdictionary's key, but nothing in this class links the
		/// two tables.
		/// </summary>
		public long mwdictnum
		{
			get { return _mwdictnum; }
			set { setFieldIfDifferent(ref _mwdictnum, value, "mwdictnum"); }
		}
		public string mwdictvaluename
		{
			get { return _mwdictvaluename; }
			set { setFieldIfDifferent(ref _mwdictvaluename, value, "mwdictvaluename"); }
		}
		public string mwdictvalue
		{
			get { return _mwdictvalue; }
			set { setFieldIfDifferent(ref _mwdictvalue, value, "mwdictvalue"); }
		}
		public string mwdictvaluedesc
		{
			get { return _mwdictvaluedesc; }
			set { setFieldIfDifferent(ref _mwdictvaluedesc, value, "mwdictvaluedesc"); }
		}
		#endregion "Properties"
                
		/// <summary>
		/// Caches typeof(m2wdictionaryvalues).Name on first read; it equals the literal in
		/// initTableDef only while the class keeps that name.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(m2wdictionaryvalues).Name;
				}
				return _tableName;
			}
		}
        
		public static class ColumnNames
		{
			public const string MWDICTNUM = "mwdictnum";
			public const string MWDICTVALUENAME = "mwdictvaluename";
			public const string MWDICTVALUE = "mwdictvalue";
			public const string MWDICTVALUEDESC = "mwdictvaluedesc";
		}

		public static class Columns
		{
			public static readonly IntegerColumn MWDICTNUM = DatabaseColumn.Create<IntegerColumn>("mwdictnum", m2wdictionaryvalues._tableDef);
			public static readonly CharColumn MWDICTVALUENAME = DatabaseColumn.Create<CharColumn>("mwdictvaluename", m2wdictionaryvalues._tableDef);
			public static readonly CharColumn MWDICTVALUE = DatabaseColumn.Create<CharColumn>("mwdictvalue", m2wdictionaryvalues._tableDef);
			public static readonly CharColumn MWDICTVALUEDESC = DatabaseColumn.Create<CharColumn>("mwdictvaluedesc", m2wdictionaryvalues._tableDef);

			/// Represents all columns
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { MWDICTNUM, MWDICTVALUENAME, MWDICTVALUE, MWDICTVALUEDESC });
		}

		/// <summary>
		/// Hands the four fields over by ref, so values the mapper assigns through them skip
		/// setFieldIfDifferent.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref this._mwdictnum, m2wdictionaryvalues.Columns.MWDICTNUM);
				objectMapper.MapColumn(ref this._mwdictvaluename, m2wdictionaryvalues.Columns.MWDICTVALUENAME);
				objectMapper.MapColumn(ref this._mwdictvalue, m2wdictionaryvalues.Columns.MWDICTVALUE);
				objectMapper.MapColumn(ref this._mwdictvaluedesc, m2wdictionaryvalues.Columns.MWDICTVALUEDESC);
			});
		}

		/// <summary>
		/// Left empty because no column has IsPrimary set, so there is no key to generate.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;

		internal static TableDefinition initTableDef() {
			// Every column has IsPrimary false, and there are three text columns with widths of
			// 100, 100 and 255.
			var columns = new ColumnDefinition[] {
				new ColumnDefinition("mwdictnum", Meldanix.Data.DataType.INTEGER) { Property = "_mwdictnum", IsPrimary = false, IsIdentity = false },
				new ColumnDefinition("mwdictvaluename", Meldanix.Data.DataType.CHAR, 100) { Property = "_mwdictvaluename", IsPrimary = false, IsIdentity = false },
				new ColumnDefinition("mwdictvalue", Meldanix.Data.DataType.CHAR, 100) { Property = "_mwdictvalue", IsPrimary = false, IsIdentity = false },
				new ColumnDefinition("mwdictvaluedesc", Meldanix.Data.DataType.CHAR, 255) { Property = "_mwdictvaluedesc", IsPrimary = false, IsIdentity = false }
			};
			// The index is non-unique and covers columns[0], mwdictnum, so duplicate numbers are
			// allowed.
			var indexes = new IndexDefinition[] {
				new IndexDefinition("m2wdictionaryvalues1", new ColumnDefinition[] { columns[0] }, DbSpace.MELDANIX_INDEXES)
			};
			return new TableDefinition("m2wdictionaryvalues", columns, indexes, DbSpace.MELDANIX_INDEXES, typeof(m2wdictionaryvalues), "dranerel");
		}
	}
}
