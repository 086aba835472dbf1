/*
 * Maps rows of the imageformdatasource table to objects; each row holds a key, an 80-character
 * name and a type number. A static definition, built once per type, feeds the typed Columns
 * objects and the field map in InitializeColumns, so column names, Property strings and field
 * names must agree. SetMaxnumKey fills a formatdatanum left at zero from the legacy key generator
 * before an insert.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>Object relational model for table imageformdatasource</summary>
	[Serializable()]
	public sealed class imageformdatasource : DataObject
	{
		#region Constructor
		
		#region Default Constructor
		
		/// <summary>
		/// Default constructor.
		/// </summary>
		public imageformdatasource() : base() {}
		
		#endregion
		
		#endregion
		
		#region Abstract Method Implementations
		
		protected internal override TableDefinition GetTableDefinition() { return imageformdatasource._tableDef; }
		
		#endregion
		
		/// <summary>
		/// Built by the static initializer. Columns reads it, which runs that initializer before
		/// any column object is made.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		internal static TableDefinition initTableDef() {
			ColumnDefinition[] cols = new ColumnDefinition[3];
			// Primary key with a unique index below; its MaxNumKey is the only nonzero one here.
			cols[0] = new ColumnDefinition("formatdatanum", DataType.Long);
			cols[0].Property = "_formatdatanum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 821;
			cols[1] = new ColumnDefinition("formdataname", DataType.Char, 80);
			cols[1].Property = "_formdataname";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2] = new ColumnDefinition("formdatatype", DataType.Long);
			cols[2].Property = "_formdatatype";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			// Only the key is indexed, so formdataname and formdatatype get no index from this
			// definition.
			IndexDefinition[] inds = new IndexDefinition[1];
			inds[0] = new IndexDefinition("imageformdatasource1", new ColumnDefinition[]{cols[0]}, DbSpace.Dranerel2Index);
			inds[0].IsUnique = true;
			return new TableDefinition("imageformdatasource", cols, inds, DbSpace.Dranerel2Data, typeof(FenteLor.imageformdatasource), "dranerel");
		}
		
		#region Columns
		
		private long _formatdatanum;
		public long formatdatanum { 
			get { return _formatdatanum; }
			// Setters hand the field by ref, the value and the column name to the base class
			// helper instead of writing the field directly.
			set { setFieldIfDifferent(ref _formatdatanum, value, "formatdatanum"); }
		}
		
		/// <summary>
		/// Starts at the shared default string, not null.
		/// </summary>
		private string _formdataname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string formdataname { 
			get { return _formdataname; }
			set { setFieldIfDifferent(ref _formdataname, value, "formdataname"); }
		}
		
		private long _formdatatype;
		public long formdatatype { 
			get { return _formdatatype; }
			set { setFieldIfDifferent(ref _formdatatype, value, "formdatatype"); }
		}
		
		#endregion
		
		#region DatabaseColumn
		
		public static class Columns
		{
			public static readonly IntegerColumn FORMATDATANUM = DatabaseColumn.Create<IntegerColumn>("formatdatanum", imageformdatasource._tableDef);
			public static readonly CharColumn FORMDATANAME = DatabaseColumn.Create<CharColumn>("formdataname", imageformdatasource._tableDef);
			public static readonly IntegerColumn FORMDATATYPE = DatabaseColumn.Create<IntegerColumn>("formdatatype", imageformdatasource._tableDef);
			
			/// <summary>
			/// All lists the three columns in definition order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FORMATDATANUM, FORMDATANAME, FORMDATATYPE });
		}
		
		public static class ColumnNames
		{
			public const string FORMATDATANUM = "formatdatanum";
			public const string FORMDATANAME = "formdataname";
			public const string FORMDATATYPE = "formdatatype";
		}
		
		#endregion
		
		#region TableName
		
		private static string _tableName;
		public static string TableName
		{ 
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(imageformdatasource).Name;
				}
				return _tableName;
			}
		}
		
		#endregion
		
		#region Abstract and Virtual Method Implementations
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binds each backing field by ref to its column object, key first.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _formatdatanum, Columns.FORMATDATANUM);
				objectMapper.MapColumn(ref _formdataname, Columns.FORMDATANAME);
				objectMapper.MapColumn(ref _formdatatype, Columns.FORMDATATYPE);
			});
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// For inserting, if a key is not set, generate it.
			if (this.formatdatanum == 0 && true)
			{
				// Uses the caller's data source name and the FormatDataNum legacy key. The result
				// is assigned through the setter like any other value.
				this.formatdatanum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FormatDataNum);
			}
		}
		
		public override bool UseNonStandardKeyGeneration { get { return false; } }
		
		#endregion
	}
}
