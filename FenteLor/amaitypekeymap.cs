/*
 * Maps one row of the amaitypekeymap table, four integer columns, onto private fields and holds
 * that table's schema. initTableDef builds the definition once into the static _tableDef. Columns
 * then creates a typed column object for each name against that definition, and InitializeColumns
 * ties each field to its entry in Columns. The public properties read the fields directly and
 * write through setFieldIfDifferent. With no primary key, the class never generates a key:
 * SetMaxnumKey does nothing, and rows are told apart only by their column values.
 */
using System;
using System.ComponentModel;
using System.IO;
using Meldanix.Data;
using Meldanix.Core.Configuration;
using Meldanix.Core.Security;
using System.Collections.Concurrent;

namespace FenteLor
{
    /// <summary>
    /// Represents a row in the amaitypekeymap table.
    /// </summary>
    [Serializable]
    public sealed class amaitypekeymap : DataObject
    {
        #region Member Variables

        /// <summary>
        /// All four fields start at 0, and no key step ever fills them, so a new row keeps only
        /// what its setters put in.
        /// </summary>
        private long _aitypefieldid;
        private long _agendaitemtypenum;
        private long _keytypenum;
        private long _flags;

        #endregion

        #region Public Properties
        #region Generated Properties

        /// <summary>
        /// Returns the shared static definition, the same object for every instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
    
        public long aitypefieldid
        {            get
            {
                return _aitypefieldid;
            }
            set
            {
                // Routes the write through setFieldIfDifferent with the literal column name, which
                // matches ColumnNames.AITYPEFIELDID.
                this.setFieldIfDifferent<long>(ref _aitypefieldid, value, "aitypefieldid");
            }
        }
        public long agendaitemtypenum
        {            get
            {
                return _agendaitemtypenum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _agendaitemtypenum, value, "agendaitemtypenum");
            }
        }
        public long keytypenum
        {            get
            {
                return _keytypenum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _keytypenum, value, "keytypenum");
            }
        }
        public long flags
        {            get
            {
                return _flags;
            }
            set
            {
                // Stored as a whole 64-bit number; this class gives no meaning to single bits.
                this.setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }
        #endregion
        #endregion
        #region Static Properties
        
        /// <summary>
        /// Null until TableName is read for the first time.
        /// </summary>
        private static string _tableName;
        
        /// <summary>
        /// Caches the type name, which matches the table name given to TableDefinition.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Concurrent first reads may both compute the name; each stores the same string,
                // "amaitypekeymap", which equals the table name passed to TableDefinition.
                if (_tableName == null)
                {
                    _tableName = typeof(amaitypekeymap).Name;
                }

                return _tableName;
            }
        }
        
        #endregion // Static Properties
        #region Static and Instance Methods
        #region Generated Methods
        
        /// <summary>
        /// The lambda captures this instance, so each ref points at this object's own field and not
        /// at a copy.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field must be mapped to its column here to be loaded and saved.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _aitypefieldid, amaitypekeymap.Columns.AITYPEFIELDID);
                objectMapper.MapColumn(ref _agendaitemtypenum, amaitypekeymap.Columns.AGENDAITEMTYPENUM);
                objectMapper.MapColumn(ref _keytypenum, amaitypekeymap.Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _flags, amaitypekeymap.Columns.FLAGS);
            });
        }
        
        // Provides strongly-typed access to amaitypekeymap's columns.
	    public static class Columns
	    {
		    /// <summary>
		    /// Reading _tableDef here runs amaitypekeymap's static initializer first if it has not
		    /// yet run, so initTableDef has finished before any column object is made.
		    /// </summary>
		    public static readonly IntegerColumn AITYPEFIELDID = DatabaseColumn.Create<IntegerColumn>("aitypefieldid", _tableDef);
		    public static readonly IntegerColumn AGENDAITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("agendaitemtypenum", _tableDef);
		    public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
		    public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the four columns in the order of the column array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AITYPEFIELDID, AGENDAITEMTYPENUM, KEYTYPENUM, FLAGS });
	    }
	    
	    /// <summary>
	    /// Constants fixed at compile time, so they can appear in attributes and switch labels
	    /// where the readonly Columns fields cannot.
	    /// </summary>
	    public static class ColumnNames
	    {
		    public const String AITYPEFIELDID = "aitypefieldid";
		    public const String AGENDAITEMTYPENUM = "agendaitemtypenum";
		    public const String KEYTYPENUM = "keytypenum";
		    public const String FLAGS = "flags";
	    }
	    /// <summary>
	    /// Created once per process during static initialization, before any Columns entry reads
	    /// it.
	    /// </summary>
	    [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

	    
        /// <summary>
        /// Empty because the table has no primary key column, so no legacy key is generated.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
    
        public override bool UseNonStandardKeyGeneration
        {
            // Returns false, the same value as the other tables here.
            get { return false; }
        }

        /// <summary>
        /// Uses string literals instead of Columns, since Columns reads _tableDef and would not be
        /// ready while this method is still building it.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // No column is primary and no index is unique, so duplicate mappings are not rejected
            // by the schema.
            ColumnDefinition[] columns = new ColumnDefinition[] {    new ColumnDefinition("aitypefieldid",DataType.Integer)
                {
                        // Property gives the backing field's name as an unchecked string, so
                        // renaming _aitypefieldid needs a matching change here.
                        Property = "_aitypefieldid"
            , IsPrimary = false
            , IsIdentity = false
            , MaxNumKey = 0                }
			 ,
    new ColumnDefinition("agendaitemtypenum",DataType.Integer)
                {
                        Property = "_agendaitemtypenum"
            , IsPrimary = false
            , IsIdentity = false
            , MaxNumKey = 0                }
			 ,
    new ColumnDefinition("keytypenum",DataType.Integer)
                {
                        Property = "_keytypenum"
            , IsPrimary = false
            , IsIdentity = false
            , MaxNumKey = 0                }
			 ,
    new ColumnDefinition("flags",DataType.Integer)
                {
                        Property = "_flags"
            , IsPrimary = false
            , IsIdentity = false
            , MaxNumKey = 0                }
			  };

            // Both indexes are non-unique: amaitypekeymap1 on columns[0], aitypefieldid, and
            // amaitypekeymap2 on columns[1], agendaitemtypenum. Reordering the column array would
            // move them to other columns.
            IndexDefinition[] indexes = new IndexDefinition[] {    new IndexDefinition("amaitypekeymap1", new ColumnDefinition[]{ columns[0]}, DbSpace.Small)
            , new IndexDefinition("amaitypekeymap2", new ColumnDefinition[]{ columns[1]}, DbSpace.Small)
            };

            // Placed in the Small space together with both of its indexes.
            return new TableDefinition("amaitypekeymap", columns, indexes, DbSpace.Small, typeof(amaitypekeymap), "dranerel");
        }
        #endregion // Generated Methods

        #region Custom Methods

        /// <summary>
        /// Leaves all four fields at 0 until the caller sets them.
        /// </summary>
        public amaitypekeymap()
        {
        }
        #endregion // Custom Methods
        #endregion // Static and Instance Methods
    }
}
