/*
 * Maps the autopubxlockbox table, which links an autopub order number to a lockbox number, with
 * the pair as the composite primary key. initTableDef builds the static TableDefinition once and
 * places the table and its one index, on the order number, in the DynamicRendering space.
 * InitializeColumns binds each field to its Columns entry. SetMaxnumKey generates nothing, so both
 * values are supplied by the caller.
 */
using System;

using FenteLor.Common;

using Meldanix.Data;
namespace FenteLor {
	[Serializable]
	public sealed class autopubxlockbox : DataObject {
#region Protected

		/// <summary>
		/// One definition shared by every instance. Being static, it is not part of an instance's
		/// serialized state.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();

	    protected internal override TableDefinition GetTableDefinition()
	    {
	        return _tableDef;
	    }

#endregion

#region Public

#region Columns

		private long _autopubordernum;
		/// <summary>
		/// (key) Primary key
		/// </summary>
		public long autopubordernum {
			get { return _autopubordernum; }
			// The field is changed through setFieldIfDifferent with its column name, not by direct
			// assignment.
			set { this.setFieldIfDifferent( ref _autopubordernum, value, "autopubordernum" ); }
		}

		private long _lockboxnum;
		/// <summary>
		/// (key) Lockbox unique identifier
		/// </summary>
		public long lockboxnum {
			get { return _lockboxnum; }
			set { this.setFieldIfDifferent( ref _lockboxnum, value, "lockboxnum" ); }
		}

#endregion

#region Table Names

		private static string _tableName;
		public static string TableName {
			get {
				if ( _tableName == null )
				{
					_tableName = typeof( autopubxlockbox ).Name;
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
				objectMapper.MapColumn( ref _autopubordernum, Columns.AUTOPUBORDERNUM );
				objectMapper.MapColumn( ref _lockboxnum, Columns.LOCKBOXNUM );
			} );
		}

		/// <summary>
		/// Empty: this table has no generated key.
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
			ColumnDefinition[] cols = new ColumnDefinition[2];
			
			cols[0] = new ColumnDefinition( "autopubordernum", DataType.Integer );
			cols[0].Property = "_autopubordernum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 0;
			
			cols[1] = new ColumnDefinition( "lockboxnum", DataType.Integer );
			cols[1].Property = "_lockboxnum";
			// Marking lockboxnum primary as well makes the key the pair, so one order number can
			// hold several lockboxes.
			cols[1].IsPrimary = true;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
		


			IndexDefinition[] indexes = new IndexDefinition[1];
			
			indexes[0] = new IndexDefinition( "autopubxlockbox1", new ColumnDefinition[] { cols[0] }, DbSpace.DynamicRendering );
			
			return new TableDefinition("autopubxlockbox", cols, indexes, DbSpace.DynamicRendering, typeof ( autopubxlockbox ), "dranerel");
			
		}

		public autopubxlockbox() { }
		public static class Columns {
		    public static readonly IntegerColumn AUTOPUBORDERNUM = DatabaseColumn.Create<IntegerColumn>("autopubordernum", _tableDef);
		    public static readonly IntegerColumn LOCKBOXNUM = DatabaseColumn.Create<IntegerColumn>("lockboxnum", _tableDef);
		    /// <summary>
		    /// All lists the columns in the same order as cols and the mapping delegate.
		    /// </summary>
		    public static readonly AllColumns All = DatabaseColumn.Create(AUTOPUBORDERNUM, LOCKBOXNUM);
		}

		public static class ColumnNames {
			public const string AUTOPUBORDERNUM = "autopubordernum";
			public const string LOCKBOXNUM = "lockboxnum";
		}

	}
}
