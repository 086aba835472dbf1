/*
 * Maps the autoredactdict table, one row per dictionary, each holding a numeric key and a name of
 * up to 100 characters. initTableDef builds the static TableDefinition in the TemplateData space,
 * with a unique index on the key. GetTableDefinition returns that definition, and the Columns
 * fields and the mapping delegate in InitializeColumns are tied to it. SetMaxnumKey fills in the
 * key from KeyGenerator while it is still zero.
 */
using System;
using System.Collections.Generic;

using FenteLor.Common;

using Meldanix.Data;
namespace FenteLor {
	[Serializable]
	public sealed class autoredactdict : DataObject {
#region Protected

		[NonSerialized] private static TableDefinition _tableDef = initTableDef();

	    protected internal override TableDefinition GetTableDefinition()
	    {
	        return _tableDef;
	    }

#endregion

#region Public

#region Columns

		private long _autoredactdictnum;
		/// <summary>
		/// (key) Primary key, the row number/autoredactdict number
		/// </summary>
		public long autoredactdictnum {
			get { return _autoredactdictnum; }
			set { this.setFieldIfDifferent( ref _autoredactdictnum, value, "autoredactdictnum" ); }
		}

		/// <summary>
		/// Starts at Default's shared default string, as do the other string columns in these
		/// classes.
		/// </summary>
		private string _autoredactdictname = Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Subjective name for the Dictionary
		/// </summary>
		public string autoredactdictname {
			get { return _autoredactdictname; }
			set { this.setFieldIfDifferent( ref _autoredactdictname, value, "autoredactdictname" ); }
		}

#endregion

#region Table Names

		private static string _tableName;
		public static string TableName {
			get {
				if ( _tableName == null )
				{
					_tableName = typeof( autoredactdict ).Name;
				}
				return _tableName;
			}
		}

#endregion

#endregion

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn( ref _autoredactdictnum, Columns.AUTOREDACTDICTNUM );
				objectMapper.MapColumn( ref _autoredactdictname, Columns.AUTOREDACTDICTNAME );
			} );
		}

		public override void SetMaxnumKey( string dataSourceName )
		{
			// A key that is already set, whether loaded or assigned, is left as it is. Only 0
			// leads to GenerateLegacyKey with LegacyKeys.AutoRedactDictNum.
			if ( autoredactdictnum == 0 )
			{
				autoredactdictnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.AutoRedactDictNum );
			}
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
			ColumnDefinition[] cols = new ColumnDefinition[2];
			
			cols[0] = new ColumnDefinition( "autoredactdictnum", DataType.Integer );
			cols[0].Property = "_autoredactdictnum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 600;
			
			// Names longer than 100 characters do not fit this fixed-length column.
			cols[1] = new ColumnDefinition( "autoredactdictname", DataType.StringFixedLength, 100 );
			cols[1].Property = "_autoredactdictname";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
		


			IndexDefinition[] indexes = new IndexDefinition[1];
			
			indexes[0] = new IndexDefinition( "autoredactdict1", new ColumnDefinition[] { cols[0] }, DbSpace.TemplateData );
			// This is the only index in these classes marked unique, and it covers the primary key
			// column.
			indexes[0].IsUnique = true;
			
			return new TableDefinition("autoredactdict", cols, indexes, DbSpace.TemplateData, typeof ( autoredactdict ), "dranerel");
			
		}

		public autoredactdict() { }
		public static class Columns {
		    /// <summary>
		    /// These fields read _tableDef, so they are created only after initTableDef has
		    /// finished.
		    /// </summary>
		    public static readonly IntegerColumn AUTOREDACTDICTNUM = DatabaseColumn.Create<IntegerColumn>("autoredactdictnum", _tableDef);
		    public static readonly CharColumn AUTOREDACTDICTNAME = DatabaseColumn.Create<CharColumn>("autoredactdictname", _tableDef);
		    public static readonly AllColumns All = DatabaseColumn.Create(AUTOREDACTDICTNUM, AUTOREDACTDICTNAME);
		}

		/// <summary>
		/// The constants must match the strings in initTableDef and Columns; nothing ties them
		/// together.
		/// </summary>
		public static class ColumnNames {
			public const string AUTOREDACTDICTNUM = "autoredactdictnum";
			public const string AUTOREDACTDICTNAME = "autoredactdictname";
		}

	}
}
