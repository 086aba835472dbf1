using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    ///Join table for assigning portlet instances to a user group.
    ///This is used for when users log in.
    ///
    /// </summary>
    [Serializable]
    public sealed class portletxusergroup : DataObject
    {
        /// <summary>
        /// This field and usergroupnum together form the primary key. Neither is generated, so the
        /// caller must set both before saving.
        /// </summary>
        private long _portletnum;
        private long _usergroupnum;
        private long _flags;

        /// <summary>
        /// definition of table for initialization
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Default constructor
        /// </summary>
        public portletxusergroup() : base()
        {}

        /// <summary>
        /// Access GetTableDefinition
        /// </summary>
        /// <returns>tableDef</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// These names must match the ColumnDefinition names in initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn PORTLETNUM = DatabaseColumn.Create<IntegerColumn>("portletnum", _tableDef);
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Keep All in the same order as the definitions and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {PORTLETNUM, 
                USERGROUPNUM, 
                FLAGS});
        }

        /// <summary>
        /// These mirror Columns and must be kept in step with them.
        /// </summary>
        public static class ColumnNames
        {
            public const string PORTLETNUM= "portletnum";
            public const string USERGROUPNUM= "usergroupnum";
            public const string FLAGS= "flags";
        }

        /// <summary>
        /// Unique type number.
        /// </summary>
        public long portletnum
        {
            get {return this._portletnum;}
            set { setFieldIfDifferent(ref _portletnum, value, "portletnum"); }
        }

        /// <summary>
        /// User group number to associate this portlet with.
        /// </summary>
        public long usergroupnum
        {
            get {return this._usergroupnum;}
            set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
        }

        /// <summary>
        /// Flags - For future expansion.
        /// </summary>
        public long flags
        {
            get {return this._flags;}
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        private static string _tableName;

        /// <summary>
        /// Gets the TableName value for portletxusergroup.
        /// </summary>
        public static string TableName
        {
            get
            {
                // A concurrent first call just stores the same type name twice.
                if (_tableName == null)
                {
                    _tableName = typeof(portletxusergroup).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the columns for the <see cref="portletxusergroup" /> table. 
        /// </summary>
        /// <param name="builder">The builder for creating the columns.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The fields are written by reference, bypassing setFieldIfDifferent. Keep this in
            // step with initTableDef.
            builder.SetMapAction((objectMapper) => 
                {
                    objectMapper.MapColumn(ref _portletnum, Columns.PORTLETNUM); 
                    objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM); 
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS); 
                });
        }

        /// <summary>
        /// If key of this table is eligible for auto-generation,
        /// set the key field when saving.
        /// </summary>
        /// <param name="dataSourceName">data source name (config file key)</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returning false means nothing is read back after the insert, because both key parts are
        /// already known.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // STORM managed table - no after-save key retrieval required.
                return false; 
            }            
        }

        internal static TableDefinition initTableDef()
        {
            // This and the next column are both marked primary, which makes a composite key of one
            // row per portlet and user group pair.
            var columnDefPortletnum = new ColumnDefinition("portletnum", DataType.INTEGER) { Property = "_portletnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
            var columnDefUsergroupnum = new ColumnDefinition("usergroupnum", DataType.INTEGER) { Property = "_usergroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
            var columnDefFlags = new ColumnDefinition("flags", DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            // The index leads with usergroupnum, so it serves lookups of all portlets for a group.
            // It is not marked unique, so uniqueness of the pair rests on the primary key alone.
            IndexDefinition[] indexDefinitionList = {
                new IndexDefinition("portletxusergroup1", new ColumnDefinition[] {columnDefUsergroupnum, columnDefPortletnum}, DbSpace.INDEXES),
            };

            return new TableDefinition("portletxusergroup",
                new[] {
                    columnDefPortletnum,
                    columnDefUsergroupnum,
                    columnDefFlags,
},
                indexDefinitionList, DbSpace.INDEXES, typeof(portletxusergroup), "dranerel");
        }
    }
}
