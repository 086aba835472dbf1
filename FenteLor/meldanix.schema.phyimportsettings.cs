using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{

	/// <summary>
	/// Maps the phyimportsettings table: one flags value for each parsefilenum. Only an index
	/// exists on parsefilenum, not a primary key or uniqueness.
	/// </summary>
	[Serializable()]
	public sealed class phyimportsettings : DataObject
	{
		// Fields
		protected long _parsefilenum;
		/// <summary>
		/// flags is stored as a single integer column, and this class gives no meaning to its
		/// individual bits.
		/// </summary>
		protected long _flags;
		private static string _tableName;
    
		//Table definition
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }

		/// <summary>
		/// Provides a short, static means of referencing all of the columns of the 'phyimportsettings' table.  This could
		/// be construed as similar to a table alias, but note that this <b>only
		/// works for specifying columns!</b> - you cannot use an alias to reference a table
		/// as a whole.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>( "parsefilenum", phyimportsettings._tableDef );
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", phyimportsettings._tableDef );
			
			/// <summary>
			/// A reference to all columns of this type
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
				PARSEFILENUM,
				FLAGS
			} );
		}

		public static class ColumnNames
		{
			public const string PARSEFILENUM = "parsefilenum";
			public const string FLAGS = "flags";
		}

		// Properties
		public long parsefilenum
		{
			get { return _parsefilenum; }
			set { setFieldIfDifferent<long>( ref _parsefilenum, value, "parsefilenum" ); }
		}
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent<long>( ref _flags, value, "flags" ); }
		}

		// Public Static Properties
		public static string TableName
		{
			get
			{
				if(_tableName == null)
					_tableName = typeof(phyimportsettings).Name;
				return _tableName;
			}
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Both fields must be listed here to be loaded and saved.
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn( ref _parsefilenum, Columns.PARSEFILENUM );
    				objectMapper.MapColumn( ref _flags, Columns.FLAGS );
			});
		}

        // Max Num Key Support
        public override void SetMaxnumKey(string dataSourceName)
        {
               
        }

		/// <summary>
		/// Defines whether the data object will use old-school client-side sequence generation for its
		/// primary key column.
		/// </summary>
		/// <returns>                                 
		/// True to use maxnums or other pre-5.5 key generation mechanisms.
		/// False to use native sequences or other 5.5+ key generation mechanisms.
		/// </returns>
		public override bool UseNonStandardKeyGeneration
		{ 
			get
			{
				return false;
			}
		}



		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols = new ColumnDefinition[] {
				new ColumnDefinition( "parsefilenum", DataType.Integer) { Property = "_parsefilenum" },
				new ColumnDefinition( "flags", DataType.Integer) { Property = "_flags" }
			};
			
			// This index is not unique, so several rows can share one parsefilenum. It refers to
			// position 0 of cols, so that column must stay first in the array.
			IndexDefinition[] indexes = {
				new IndexDefinition( "phyimportsettings1", new ColumnDefinition[] { cols[0] }, DbSpace.GlobalData )
			} ;
			
			return new TableDefinition( "phyimportsettings", cols, indexes, DbSpace.GlobalData, typeof(phyimportsettings), "dranerel" );
		}
	}
}
