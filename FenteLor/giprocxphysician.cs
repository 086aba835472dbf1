/*
 * Maps rows of the giprocxphysician table, five integer columns keyed by no primary column, onto
 * serializable objects with one long field per column. Rows tie a giprocedurenum to a usernum
 * along with physiciantype, seqnum and flags values. initTableDef builds the shared definition
 * once, with one index on giprocedurenum, and places both table and index in DbSpace.Index. The
 * Columns descriptors are made from that definition, InitializeColumns binds the fields to them by
 * ref, and the properties write through the base helper. SetMaxnumKey is empty, so callers must
 * set every value, seqnum included.
 */
using System;
using System.ComponentModel;

using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class giprocxphysician : DataObject
	{		
		/// <summary>
		/// One definition serves the whole type. It is built by the static initializer before
		/// Columns reads it to create its descriptors.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Fields

		private long _giprocedurenum;
		private long _usernum;
		private long _physiciantype;
		private long _seqnum;
		private long _flags;

		#endregion
		
		#region Properties
		
		public long giprocedurenum
		{
			get { return this._giprocedurenum; }
			set
			{
				// Hands the field by ref and the name "giprocedurenum" to the base helper. The
				// same name string appears in initTableDef, Columns and ColumnNames.
				base.setFieldIfDifferent(ref this._giprocedurenum, value, "giprocedurenum");
			}
		}

		public long usernum
		{
			get { return this._usernum; }
			set
			{
				base.setFieldIfDifferent(ref this._usernum, value, "usernum");
			}
		}

		public long physiciantype
		{
			get { return this._physiciantype; }
			set
			{
				base.setFieldIfDifferent(ref this._physiciantype, value, "physiciantype");
			}
		}

		public long seqnum
		{
			get { return this._seqnum; }
			set
			{
				base.setFieldIfDifferent(ref this._seqnum, value, "seqnum");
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
					// Taken from typeof(giprocxphysician).Name the first time it is read, then
					// returned from the cache. The text equals the table name in initTableDef.
					_tableName = typeof( giprocxphysician ).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// The mapper runs this delegate later. The five MapColumn calls must cover the same
			// five columns initTableDef declares, each paired with the descriptor of its own name.
			builder.SetMapAction( delegate ( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn( ref this._giprocedurenum, Columns.GIPROCEDURENUM );
				objectMapper.MapColumn( ref this._usernum, Columns.USERNUM );
				objectMapper.MapColumn( ref this._physiciantype, Columns.PHYSICIANTYPE );
				objectMapper.MapColumn( ref this._seqnum, Columns.SEQNUM );
				objectMapper.MapColumn( ref this._flags, Columns.FLAGS );
			} );
		}

		/// <summary>
		/// No key is generated here. Every column has IsPrimary false and MaxNumKey 0, so seqnum is
		/// not filled in either.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		
		#endregion

		public giprocxphysician ()
		{
		}


		internal static TableDefinition initTableDef()
		{
			TableDefinition tableDef;
			// Nothing in this definition makes any column or pair of columns unique, so the table
			// itself does not stop two rows from having the same giprocedurenum and seqnum.
			ColumnDefinition[] columnDefs = new ColumnDefinition[]
			{
				new ColumnDefinition( "giprocedurenum", DataType.Integer )
				{ Property = "_giprocedurenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition( "usernum", DataType.Integer )
				{ Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition( "physiciantype", DataType.Integer )
				{ Property = "_physiciantype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition( "seqnum", DataType.Integer )
				{ Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition( "flags", DataType.Integer )
				{ Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
			// Only giprocedurenum is indexed. A search by usernum gets no index from this
			// definition.
			IndexDefinition[] indexDefs = new IndexDefinition[]
			{
				new IndexDefinition( "giprocxphysician1",
					new ColumnDefinition[] { columnDefs[0], },
					DbSpace.Index ) 
			};
			tableDef = new TableDefinition(
				"giprocxphysician",
				columnDefs,
				indexDefs,
				DbSpace.Index,
				typeof( giprocxphysician ),
				"dranerel" );
			return tableDef;
		}

		public static class Columns
		{
			public static readonly IntegerColumn GIPROCEDURENUM = DatabaseColumn.Create<IntegerColumn>( "giprocedurenum", _tableDef );
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>( "usernum", _tableDef );
			public static readonly IntegerColumn PHYSICIANTYPE = DatabaseColumn.Create<IntegerColumn>( "physiciantype", _tableDef );
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>( "seqnum", _tableDef );
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
			/// <summary>
			/// Lists all five descriptors in column order. It must stay after them, because static
			/// initializers run in textual order and earlier placement would pass nulls.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( GIPROCEDURENUM, USERNUM, PHYSICIANTYPE, SEQNUM, FLAGS );
		}
		
		public static class ColumnNames
		{
			/// <summary>
			/// Constant copies of the column names. They must be kept in step with the literals in
			/// initTableDef and Columns.
			/// </summary>
			public const string GIPROCEDURENUM = "giprocedurenum";
			public const string USERNUM = "usernum";
			public const string PHYSICIANTYPE = "physiciantype";
			public const string SEQNUM = "seqnum";
			public const string FLAGS = "flags";
		}
	}
	
}
