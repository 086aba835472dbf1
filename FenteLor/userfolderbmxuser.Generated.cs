/*
 * Maps one row of the userfolderbmxuser table, four long columns, to a serializable DataObject.
 * initTableDef builds one static TableDefinition, Columns binds typed columns to it, and
 * InitializeColumns registers the field-to-column mapping. Its primary key is the pair
 * userfoldbmnum and usernum. SetMaxnumKey does nothing, so both key values come from what is
 * assigned through the properties.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;

using Meldanix.Data;

namespace FenteLor
{
    // class UserFolderBMXUser derived from class DataObject
    //----------------------------------------------------------------------
    [Serializable]
    public sealed class userfolderbmxuser : DataObject
    {
        
        #region Generated members
        
        #region Class members
        
        /// <summary>
        /// Returns the one static definition shared by all instances.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        /// <summary>
        /// Set during type initialization. The first read from Columns runs these initializers, so
        /// Columns never sees it unset.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        #endregion // class members
        
        
        /// <summary>Container class for columns exposed via LINQ</summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn USERFOLDBMNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "userfoldbmnum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn USERNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "usernum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn USERPRIVILEGE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "userprivilege", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "flags", _tableDef );
            /// <summary>
            /// Kept below the four columns it gathers, since static initializers run top to bottom.
            /// Its order matches the mapping in InitializeColumns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( (IEnumerable<DatabaseColumn>) new DatabaseColumn[]{
                USERFOLDBMNUM,
                USERNUM,
                USERPRIVILEGE,
                FLAGS } );
        }
        
        /// <summary>Container class for the columns' string name values</summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Constants matching the column names; using them does not initialize the class.
            /// </summary>
            public const string USERFOLDBMNUM = "userfoldbmnum";
            public const string USERNUM = "usernum";
            public const string USERPRIVILEGE = "userprivilege";
            public const string FLAGS = "flags";
        }
        
        /// <summary>
        /// Backing fields passed by reference to the mapper; all start at 0.
        /// </summary>
        private long _userfoldbmnum;
        private long _usernum;
        private long _userprivilege;
        private long _flags;
        private static string _tableName;
        
        /// <summary>
        /// Writes go through setFieldIfDifferent with the property name, while reads return the
        /// field directly.
        /// </summary>
        public long userfoldbmnum
        {
            get { return _userfoldbmnum; }
            set { base.setFieldIfDifferent( ref _userfoldbmnum, value, nameof(userfoldbmnum) ); }
        }

        public long usernum
        {
            get { return _usernum; }
            set { base.setFieldIfDifferent( ref _usernum, value, nameof(usernum) ); }
        }

        public long userprivilege
        {
            get { return _userprivilege; }
            set { base.setFieldIfDifferent( ref _userprivilege, value, nameof(userprivilege) ); }
        }

        public long flags
        {
            get { return _flags; }
            set { base.setFieldIfDifferent( ref _flags, value, nameof(flags) ); }
        }

        public static string TableName
        {
            get
            {
                // Computed from the type name on first read and cached, giving
                // "userfolderbmxuser", the same text as the TableDefinition name.
                if ( null == _tableName )
                {
                    _tableName = typeof( userfolderbmxuser ).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// The lambda captures this instance and pairs each field, by reference, with its column in
        /// the same order as Columns.All.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((System.Action<IDataObjectMapper>) (objectMapper =>
            {
                objectMapper.MapColumn(ref _userfoldbmnum, Columns.USERFOLDBMNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _userprivilege, Columns.USERPRIVILEGE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            }));
        }

        /// <summary>
        /// Empty, so neither key column gets a generated value. userfoldbmnum and usernum keep
        /// whatever was assigned, or 0 if nothing was.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Reports false unconditionally.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        // 'UserFolderBMXUser' initializeTableDef() method
        //--------------------------------------------------------------------
        internal static TableDefinition initTableDef()
        {
            
            // Both userfoldbmnum and usernum are flagged primary, forming a two-column key; every
            // MaxNumKey here is 0.
            var usercol1 = new ColumnDefinition("userfoldbmnum", DataType.Integer) { Property = "_userfoldbmnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
            var usercol2 = new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
            var usercol3 = new ColumnDefinition("userprivilege", DataType.Integer) { Property = "_userprivilege", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var usercol4 = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // Each index covers one key column and neither sets IsUnique. Only the primary-key
            // flags mark the pair as the row's key.
            var useridx1 = new IndexDefinition("userfolderbmxuser1", new ColumnDefinition[]{ usercol1 }, DbSpace.DEFAULT_DATASPACE);
            var useridx2 = new IndexDefinition("userfolderbmxuser2", new ColumnDefinition[]{ usercol2 }, DbSpace.DEFAULT_DATASPACE);
            
            //
            // Create the records definition
            //
            return new TableDefinition(
                "userfolderbmxuser",
                new ColumnDefinition[]{ usercol1, usercol2, usercol3, usercol4 },
                new IndexDefinition[]{ useridx1, useridx2 },
                DbSpace.DEFAULT_DATASPACE, 
                typeof(userfolderbmxuser), 
                "dranerel" );
        }
        
        #endregion // Generated members
        
        /// <summary>
        /// Leaves all four fields at 0, including both key columns.
        /// </summary>
        public userfolderbmxuser()
        {
  
        }
    }
}
