/*
 * Maps one row of the ecsettingitem table onto a DataObject that holds a string value, keyed by
 * the pair ecfeatureid and ecsettingid. initTableDef builds the static table definition once, and
 * that definition backs both the typed Columns and GetTableDefinition. InitializeColumns hands the
 * mapper references to the backing fields. SetMaxnumKey is empty, so no key is generated here, and
 * both key parts must be set by the caller.
 */
using System;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.ADCU;
using FenteLor;

namespace FenteLor
{
	///	<summary>
	///	The ecsettingitem DataObject class
	///	</summary>
	[Serializable]
	public sealed class ecsettingitem : DataObject
	{
		#region Columns Class

		public static class Columns
		{
			/// <summary>
			/// Each column is created against _tableDef. Reading any member of Columns first runs
			/// ecsettingitem's static initializer, so _tableDef is already built when these lines
			/// read it.
			/// </summary>
			public static readonly IntegerColumn ECFEATUREID				= DatabaseColumn.Create<IntegerColumn>( "ecfeatureid", _tableDef );
			public static readonly IntegerColumn ECSETTINGID				= DatabaseColumn.Create<IntegerColumn>( "ecsettingid", _tableDef );
			public static readonly CharColumn ECSETTINGSVAL					= DatabaseColumn.Create<CharColumn>( "ecsettingsval", _tableDef );
			/// <summary>
			/// Static initializers run in textual order. All must stay below the three columns it
			/// lists, because moved above them it would capture nulls.
			/// </summary>
			public static readonly AllColumns All							= DatabaseColumn.Create
																				(
																					new DatabaseColumn[] {
																						ECFEATUREID,
																						ECSETTINGID,
																						ECSETTINGSVAL,
																					}
																				);
		}

		public static class ColumnNames
		{
			/// <summary>
			/// These strings must equal the names passed to DatabaseColumn.Create above and to
			/// initTableDef, and nothing here checks that they do.
			/// </summary>
			public const string ECFEATUREID				= "ecfeatureid";
			public const string ECSETTINGID				= "ecsettingid";
			public const string ECSETTINGSVAL				= "ecsettingsval";
		}

		#endregion // Columns Class

		
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		private long _ecfeatureid;
		private long _ecsettingid;
		/// <summary>
		/// Only the string field gets a start value, and both key fields start at 0.
		/// </summary>
		private string _ecsettingsval = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		///	<summary>
		///	ecfeatureid Property
		///	</summary>
		public long ecfeatureid
		{
			get { return _ecfeatureid; }
			set { base.setFieldIfDifferent( ref _ecfeatureid, value, "ecfeatureid" ); }
		}

		///	<summary>
		///	ecsettingid Property
		///	</summary>
		public long ecsettingid
		{
			get { return _ecsettingid; }
			set { base.setFieldIfDifferent( ref _ecsettingid, value, "ecsettingid" ); }
		}

		///	<summary>
		///	ecsettingsval Property
		///	</summary>
		public string ecsettingsval
		{
			get { return _ecsettingsval; }
			set { base.setFieldIfDifferent( ref _ecsettingsval, value, "ecsettingsval" ); }
		}
		

        public static string TableName
        {
            get
            {
                // Filled lazily with the class name, which equals the table name given in
                // initTableDef. Two concurrent first reads may both assign it, but they assign the
                // same string.
                if (null == _tableName)
                {
                    _tableName = typeof(ecsettingitem).Name;
                }
                return _tableName;
            }
        }

        ///	<summary>
        ///	Constructor
        ///	</summary>
        public ecsettingitem() { }

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction
					(
						delegate( IDataObjectMapper objectMapper )
						{
							// The mapper receives refs to the fields themselves, so any value it
							// writes does not pass through the property setters.
							objectMapper.MapColumn( ref _ecfeatureid, Columns.ECFEATUREID );
							objectMapper.MapColumn( ref _ecsettingid, Columns.ECSETTINGID );
							objectMapper.MapColumn( ref _ecsettingsval, Columns.ECSETTINGSVAL );
						}
					);
		}


		/// <summary>
		/// Produces TableDefition for ecsettingitem.  
        /// Should only be used by Schema Designer, use _tableDef instead.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition ecfeatureid_def = new ColumnDefinition( "ecfeatureid", DataType.Integer );
			// Property names the backing field and must match the field's identifier exactly.
			ecfeatureid_def.Property = "_ecfeatureid";
			ecfeatureid_def.IsPrimary = true;
			ecfeatureid_def.IsIdentity = false;
			ecfeatureid_def.MaxNumKey = 0;

			ColumnDefinition ecsettingid_def = new ColumnDefinition( "ecsettingid", DataType.Integer );
			ecsettingid_def.Property = "_ecsettingid";
			// Because ecfeatureid is also primary, the key is composite: (3, 7) and (3, 8) are
			// separate rows, and the index ecsettingitem1 covers the same pair.
			ecsettingid_def.IsPrimary = true;
			ecsettingid_def.IsIdentity = false;
			ecsettingid_def.MaxNumKey = 0;

			ColumnDefinition ecsettingsval_def = new ColumnDefinition( "ecsettingsval", DataType.Char, 250 );
			ecsettingsval_def.Property = "_ecsettingsval";
			ecsettingsval_def.IsPrimary = false;
			ecsettingsval_def.IsIdentity = false;
			ecsettingsval_def.MaxNumKey = 0;

			// Create TableDefinition
			return new TableDefinition
						(
						  "ecsettingitem",
						   new ColumnDefinition[] {
							   ecfeatureid_def,
							   ecsettingid_def,
							   ecsettingsval_def},
						  new IndexDefinition[] {
							   new IndexDefinition( "ecsettingitem1", new ColumnDefinition[] { ecfeatureid_def, ecsettingid_def }, DbSpace.Data )},
                          DbSpace.Data,
                          typeof(ecsettingitem),
						  "dranerel");
		}

		/// <summary>
		/// This body is empty and MaxNumKey is 0 on both key columns, so a new item keeps whatever
		/// keys the caller set, which is 0 by default.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		
		
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
	}
}
