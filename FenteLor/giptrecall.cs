/*
 * Maps rows of the giptrecall table onto serializable objects. This is the one table here with a
 * primary key: giptrecallnum is marked primary and given a unique index. A second index covers
 * gireportnum, and girecalldate is a DateTime column. initTableDef builds the definition once, the
 * Columns descriptors are made from it, and InitializeColumns binds the four fields to them by
 * ref. SetMaxnumKey fills a zero giptrecallnum from the legacy key generator, so the key is
 * generated only for new objects left unkeyed.
 */
using System;
using System.ComponentModel;

using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
	[Serializable]
	public sealed class giptrecall : DataObject
	{		
		/// <summary>
		/// Shared static definition, built before any instance or Columns descriptor reads it.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Fields

		private long _giptrecallnum;
		private long _gireportnum;
		/// <summary>
		/// Starts at the shared default date constant instead of default(DateTime). A new object
		/// carries that value until it is set or loaded.
		/// </summary>
		private DateTime _girecalldate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _flags;

		#endregion
		
		#region Properties
		
		public long giptrecallnum
		{
			get { return this._giptrecallnum; }
			set
			{
				// The key can also be set here by hand. A nonzero value set before SetMaxnumKey
				// runs stops a key from being generated.
				base.setFieldIfDifferent(ref this._giptrecallnum, value, "giptrecallnum");
			}
		}

		public long gireportnum
		{
			get { return this._gireportnum; }
			set
			{
				base.setFieldIfDifferent(ref this._gireportnum, value, "gireportnum");
			}
		}

		public DateTime girecalldate
		{
			get { return this._girecalldate; }
			set
			{
				base.setFieldIfDifferent(ref this._girecalldate, value, "girecalldate");
			}
		}

		public long flags
		{
			get { return this._flags; }
			set
			{
				base.setFieldIfDifferent(ref this._flags, value, "flags");
			}
		}

		#endregion
		
		#region Other Stuff

		private static string _tableName;
		public static string TableName
		{
			get
			{
				if ( _tableName == null )
				{
					// Cached from the class name, which gives the same text as the table name in
					// initTableDef.
					_tableName = typeof( giptrecall ).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// The delegate runs later, when the mapper calls it. The DateTime field is mapped with
			// the DateTimeColumn descriptor and the others with IntegerColumn, matching the
			// DataType of each column definition.
			builder.SetMapAction( delegate ( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn( ref this._giptrecallnum, Columns.GIPTRECALLNUM );
				objectMapper.MapColumn( ref this._gireportnum, Columns.GIREPORTNUM );
				objectMapper.MapColumn( ref this._girecalldate, Columns.GIRECALLDATE );
				objectMapper.MapColumn( ref this._flags, Columns.FLAGS );
			} );
		}

		public override void SetMaxnumKey( string dataSourceName )
		{
			// Zero means no key yet. A new giptrecall() holds 0 and gets a generated key, while an
			// object already holding 15 keeps 15. Calling this method twice therefore generates
			// only once.
			if ( this.giptrecallnum == 0 )
			{
				// Assigns through the property, not the field, so the new key goes through the
				// same base helper as any other write.
				this.giptrecallnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIPtRecallNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		
		#endregion

		public giptrecall ()
		{
		}


		internal static TableDefinition initTableDef()
		{
			TableDefinition tableDef;
			// giptrecallnum is the only column with IsPrimary true and a nonzero MaxNumKey. The
			// other three columns carry no key settings.
			ColumnDefinition[] columnDefs = new ColumnDefinition[]
			{
				new ColumnDefinition( "giptrecallnum", DataType.Integer )
				{ Property = "_giptrecallnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 792 },
				new ColumnDefinition( "gireportnum", DataType.Integer )
				{ Property = "_gireportnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition( "girecalldate", DataType.DateTime )
				{ Property = "_girecalldate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition( "flags", DataType.Integer )
				{ Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
			// giptrecall1 is unique on the key column. giptrecall2 indexes gireportnum and leaves
			// IsUnique unset.
			IndexDefinition[] indexDefs = new IndexDefinition[]
			{
				new IndexDefinition( "giptrecall1",
					new ColumnDefinition[] { columnDefs[0], },
					DbSpace.Index )  { IsUnique = true },
				new IndexDefinition( "giptrecall2",
					new ColumnDefinition[] { columnDefs[1], },
					DbSpace.Index ) 
			};
			tableDef = new TableDefinition(
				"giptrecall",
				columnDefs,
				indexDefs,
				DbSpace.Index,
				typeof( giptrecall ),
				"dranerel" );
			return tableDef;
		}

		public static class Columns
		{
			public static readonly IntegerColumn GIPTRECALLNUM = DatabaseColumn.Create<IntegerColumn>( "giptrecallnum", _tableDef );
			public static readonly IntegerColumn GIREPORTNUM = DatabaseColumn.Create<IntegerColumn>( "gireportnum", _tableDef );
			public static readonly DateTimeColumn GIRECALLDATE = DatabaseColumn.Create<DateTimeColumn>( "girecalldate", _tableDef );
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
			/// <summary>
			/// Must stay below the four descriptors it lists. Static fields initialize in textual
			/// order, so an earlier line would pass nulls.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( GIPTRECALLNUM, GIREPORTNUM, GIRECALLDATE, FLAGS );
		}
		
		public static class ColumnNames
		{
			/// <summary>
			/// String constants mirroring the column names in initTableDef. A renamed column has to
			/// be changed here too.
			/// </summary>
			public const string GIPTRECALLNUM = "giptrecallnum";
			public const string GIREPORTNUM = "gireportnum";
			public const string GIRECALLDATE = "girecalldate";
			public const string FLAGS = "flags";
		}
	}
	
}
