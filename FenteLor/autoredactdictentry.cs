/*
 * Maps the autoredactdictentry table, whose rows are terms belonging to a dictionary identified by
 * autoredactdictnum, each with a sequence number, flags and a match tolerance. initTableDef builds
 * the static five-column TableDefinition in the TemplateData space. None of its columns is flagged
 * primary, and its one index is on autoredactdictnum without IsUnique, so many rows may share a
 * dictionary number. InitializeColumns binds each backing field to its Columns entry in column
 * order. SetMaxnumKey is empty, so autoredactdictnum and seqnum both come from the caller.
 */
using System;

using FenteLor.Common;

using Meldanix.Data;
namespace FenteLor {
	[Serializable]
	public sealed class autoredactdictentry : DataObject {
#region Protected

		/// <summary>
		/// Created once for the type. Columns relies on it being set before its own fields are
		/// initialized.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();

	    protected internal override TableDefinition GetTableDefinition()
	    {
	        return _tableDef;
	    }

#endregion

#region Public

#region Columns

		/// <summary>
		/// Not flagged primary in initTableDef. It groups entries and is the column the index
		/// covers.
		/// </summary>
		private long _autoredactdictnum;
		/// <summary>
		/// The key of the dictionary to which this term belongs.
		/// </summary>
		public long autoredactdictnum {
			get { return _autoredactdictnum; }
			set { this.setFieldIfDifferent( ref _autoredactdictnum, value, "autoredactdictnum" ); }
		}

		/// <summary>
		/// Never generated here, so a new entry holds 0 until it is set or loaded.
		/// </summary>
		private long _seqnum;
		/// <summary>
		/// Sequence Number for internal sort and storage identifier.
		/// </summary>
		public long seqnum {
			get { return _seqnum; }
			set { this.setFieldIfDifferent( ref _seqnum, value, "seqnum" ); }
		}

		private string _dictterm = Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Term to search for in strings using Sentence Search or Blackout Words.
		/// </summary>
		public string dictterm {
			get { return _dictterm; }
			set { this.setFieldIfDifferent( ref _dictterm, value, "dictterm" ); }
		}

		private long _flags;
		/// <summary>
		/// Bit flags for feature types.
		/// </summary>
		public long flags {
			get { return _flags; }
			set { this.setFieldIfDifferent( ref _flags, value, "flags" ); }
		}

		private long _matchtolerance;
		/// <summary>
		/// Extra tolerance for hinting that the search term is the dictionary term.  Larger value means closer string required
		/// </summary>
		public long matchtolerance {
			get { return _matchtolerance; }
			set { this.setFieldIfDifferent( ref _matchtolerance, value, "matchtolerance" ); }
		}

#endregion

#region Table Names

		private static string _tableName;
		public static string TableName {
			get {
				if ( _tableName == null )
				{
					_tableName = typeof( autoredactdictentry ).Name;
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
				objectMapper.MapColumn( ref _seqnum, Columns.SEQNUM );
				objectMapper.MapColumn( ref _dictterm, Columns.DICTTERM );
				objectMapper.MapColumn( ref _flags, Columns.FLAGS );
				objectMapper.MapColumn( ref _matchtolerance, Columns.MATCHTOLERANCE );
			} );
		}

		/// <summary>
		/// Nothing is generated: this table has no primary key column and every MaxNumKey is 0.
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
			ColumnDefinition[] cols = new ColumnDefinition[5];
			
			cols[0] = new ColumnDefinition( "autoredactdictnum", DataType.Integer );
			cols[0].Property = "_autoredactdictnum";
			// No column in this table is marked primary, so this definition names no row key.
			cols[0].IsPrimary = false;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 0;
			
			cols[1] = new ColumnDefinition( "seqnum", DataType.Integer );
			cols[1].Property = "_seqnum";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			
			// Terms are stored in a 255-character fixed-length column.
			cols[2] = new ColumnDefinition( "dictterm", DataType.StringFixedLength, 255 );
			cols[2].Property = "_dictterm";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			
			cols[3] = new ColumnDefinition( "flags", DataType.Integer );
			cols[3].Property = "_flags";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			
			cols[4] = new ColumnDefinition( "matchtolerance", DataType.Integer );
			cols[4].Property = "_matchtolerance";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;
		


			IndexDefinition[] indexes = new IndexDefinition[1];
			
			// Indexes the dictionary number alone, without IsUnique, so the index can cover many
			// terms of one dictionary.
			indexes[0] = new IndexDefinition( "autoredactdictentry1", new ColumnDefinition[] { cols[0] }, DbSpace.TemplateData );
			
			return new TableDefinition("autoredactdictentry", cols, indexes, DbSpace.TemplateData, typeof ( autoredactdictentry ), "dranerel");
			
		}

		public autoredactdictentry() { }
		public static class Columns {
		    public static readonly IntegerColumn AUTOREDACTDICTNUM = DatabaseColumn.Create<IntegerColumn>("autoredactdictnum", _tableDef);
		    public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
		    public static readonly CharColumn DICTTERM = DatabaseColumn.Create<CharColumn>("dictterm", _tableDef);
		    public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
		    public static readonly IntegerColumn MATCHTOLERANCE = DatabaseColumn.Create<IntegerColumn>("matchtolerance", _tableDef);
		    /// <summary>
		    /// All lists the five columns in the same order as cols and the mapping delegate.
		    /// </summary>
		    public static readonly AllColumns All = DatabaseColumn.Create(AUTOREDACTDICTNUM, SEQNUM, DICTTERM, FLAGS, MATCHTOLERANCE);
		}

		/// <summary>
		/// Each constant must equal the string used in initTableDef and Columns. They are separate
		/// literals, not derived from each other, so a renamed column has to be changed in all
		/// three places.
		/// </summary>
		public static class ColumnNames {
			public const string AUTOREDACTDICTNUM = "autoredactdictnum";
			public const string SEQNUM = "seqnum";
			public const string DICTTERM = "dictterm";
			public const string FLAGS = "flags";
			public const string MATCHTOLERANCE = "matchtolerance";
		}

	}
}
