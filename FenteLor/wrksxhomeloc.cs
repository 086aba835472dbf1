/*
 * Maps rows of the wrksxhomeloc work table, which has three Int64 columns (registernum,
 * repositorynum and flags), onto a serializable DataObject. It follows the same pattern as
 * volumerequest: setters go through setFieldIfDifferent, InitializeColumns binds the private
 * fields to the Columns entries, and one static TableDefinition from initTableDef serves every
 * instance. Unlike volumerequest, the table and its single index sit in DbSpace.Temporary, no
 * column is marked primary, and SetMaxnumKey generates nothing.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	#region Table I/O interface

	//-----------------------------------------------------------------------------
	//	Table: wrksxhomeloc
	//-----------------------------------------------------------------------------

	/// <summary>
	///Storage home location work table
	/// </summary>
	[Serializable]
	public sealed class wrksxhomeloc : DataObject
	{
		#region Public properties

		/// <summary>
		/// The only key of index wrksxhomeloc1, but not marked IsPrimary. Because SetMaxnumKey is
		/// empty, its value is whatever the caller or the loaded row sets.
		/// </summary>
		public System.Int64 registernum
		{
			get { return _registernum; } 
			set { base.setFieldIfDifferent<System.Int64>(ref _registernum, value, "registernum"); }

		}

		public System.Int64 repositorynum
		{
			get { return _repositorynum; } 
			set { base.setFieldIfDifferent<System.Int64>(ref _repositorynum, value, "repositorynum"); }

		}

		/// <summary>
		/// Held as a whole Int64, and this class gives no meaning to individual bits.
		/// </summary>
		public System.Int64 flags
		{
			get { return _flags; } 
			set { base.setFieldIfDifferent<System.Int64>(ref _flags, value, "flags"); }

		}

		// =============================================
		//	Static helper properties and methods
		// =============================================

		#region

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Caches the CLR type name, which matches the "wrksxhomeloc" string passed to
					// TableDefinition.
					_tableName = (typeof(wrksxhomeloc).Name);
				}

				return _tableName;
			}
		}
		#endregion
		#endregion
		#region Table initialization code

        //-----------------------------------------------------------------------------
        //	Initialize static table definition
        //-----------------------------------------------------------------------------

        private System.Int64 _registernum;
        private System.Int64 _repositorynum;
        private System.Int64 _flags;
        private static string _tableName;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        ///Contains all Database Columns for this Object
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Reading wrksxhomeloc._tableDef here first runs the outer type's static initializers,
            /// so the definition exists before these columns are created.
            /// </summary>
            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", wrksxhomeloc._tableDef);
            public static readonly IntegerColumn REPOSITORYNUM = DatabaseColumn.Create<IntegerColumn>("repositorynum", wrksxhomeloc._tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", wrksxhomeloc._tableDef);
            /// <summary>
            /// Lists the three columns in the same order as initTableDef and InitializeColumns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { REGISTERNUM, REPOSITORYNUM, FLAGS });
        }

        /// <summary>
        ///Contains all Column names as strings
        /// </summary>
        public static class ColumnNames
		{
			public const string REGISTERNUM = "registernum";
			public const string REPOSITORYNUM = "repositorynum";
			public const string FLAGS = "flags";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {

            // Binds each private field by reference to its column, bypassing the public setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _repositorynum, Columns.REPOSITORYNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        
        /// <summary>
        /// Left empty: unlike volumerequest, no key is generated here, so registernum keeps
        /// whatever was assigned, or 0 if it was never set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static TableDefinition initTableDef()
        {
            var columns = new[]
            {
                new ColumnDefinition("registernum", Meldanix.Data.DataType.Integer)
                    {
                        MaxNumKey = 0,
                        Property = "_registernum",
                        IsPrimary = false,
                        IsIdentity = false
                    },
                new ColumnDefinition("repositorynum", Meldanix.Data.DataType.Integer)
                    {
                        MaxNumKey = 0,
                        Property = "_repositorynum",
                        IsPrimary = false,
                        IsIdentity = false
                    },
                new ColumnDefinition("flags", Meldanix.Data.DataType.Integer)
                    {
                        MaxNumKey = 0,
                        Property = "_flags",
                        IsPrimary = false,
                        IsIdentity = false
                    },
            };

            // Single index on columns[0], which is registernum. Unlike volumerequest1, it does not
            // set IsUnique.
            var indexes = new[]
            {
                new IndexDefinition("wrksxhomeloc1", new[] {columns[0]}, DbSpace.Temporary), 
            };

            // Places the table in DbSpace.Temporary, the same space as its index.
            return new TableDefinition("wrksxhomeloc", columns, indexes, DbSpace.Temporary, typeof(FenteLor.wrksxhomeloc), "dranerel");
        }
		#endregion
    }
    #endregion
}
