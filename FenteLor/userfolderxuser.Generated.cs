/*
 * Maps one row of the userfolderxuser table, four long columns, to a serializable DataObject.
 * initTableDef builds a single static TableDefinition with a two-column primary key of
 * userfoldernum and usernum and an index on each. Columns creates typed columns against that
 * definition, and InitializeColumns registers the mapping from the private fields to those
 * columns. Property writes go through setFieldIfDifferent. SetMaxnumKey is empty, so both key
 * values come from what the caller assigns.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;

using Meldanix.Data;

namespace FenteLor
{
    // class UserFolderXUser derived from class DataObject
    //----------------------------------------------------------------------
    [Serializable]
    public sealed class userfolderxuser : DataObject
    {
        
        #region Generated members
        
        #region Class members
        
        /// <summary>
        /// Returns the single static definition shared by all instances.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        /// <summary>
        /// Initialized with the type; the first access from Columns runs this initializer before
        /// Columns uses the value.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        #endregion // class members
        
        
        /// <summary>Container class for columns exposed via LINQ</summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn USERFOLDERNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "userfoldernum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn USERNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "usernum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn USERPRIVILEGE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "userprivilege", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "flags", _tableDef );
            /// <summary>
            /// Must follow the four column fields it lists, because static initializers run in
            /// textual order. Its order matches InitializeColumns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( (IEnumerable<DatabaseColumn>) new DatabaseColumn[]{
                USERFOLDERNUM,
                USERNUM,
                USERPRIVILEGE,
                FLAGS } );
        }
        
        /// <summary>Container class for the columns' string name values</summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Constants equal to the column names; reading them does not run static
            /// initialization.
            /// </summary>
            public const string USERFOLDERNUM = "userfoldernum";
            public const string USERNUM = "usernum";
            public const string USERPRIVILEGE = "userprivilege";
            public const string FLAGS = "flags";
        }
        
        /// <summary>
        /// Backing fields reached by reference from the mapping callback; all start at 0.
        /// </summary>
        private long _userfoldernum;
        private long _usernum;
        private long _userprivilege;
        private long _flags;
        private static string _tableName;
        
        /// <summary>
        /// The getter returns the field, and the setter delegates to setFieldIfDifferent with the
        /// property name.
        /// </summary>
        public long userfoldernum
        {
            get { return _userfoldernum; }
            set { base.setFieldIfDifferent( ref _userfoldernum, value, nameof(userfoldernum) ); }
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
                // Set on first read from the type name, "userfolderxuser", matching the
                // TableDefinition name, and reused afterwards.
                if ( null == _tableName )
                {
                    _tableName = typeof( userfolderxuser ).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// The lambda captures this instance, so the mapper receives references to this object's
        /// four fields, each paired with its Columns entry.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((System.Action<IDataObjectMapper>) (objectMapper =>
            {
                objectMapper.MapColumn(ref _userfoldernum, Columns.USERFOLDERNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _userprivilege, Columns.USERPRIVILEGE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            }));
        }

        /// <summary>
        /// Empty: no key value is generated, so userfoldernum and usernum stay at what was
        /// assigned, or 0.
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

        // 'UserFolderXUser' initializeTableDef() method
        //--------------------------------------------------------------------
        internal static TableDefinition initTableDef()
        {
            
            // userfoldernum and usernum are both flagged primary, forming a two-column key; no
            // MaxNumKey is nonzero.
            var usercol1 = new ColumnDefinition("userfoldernum", DataType.Integer) { Property = "_userfoldernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
            var usercol2 = new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
            var usercol3 = new ColumnDefinition("userprivilege", DataType.Integer) { Property = "_userprivilege", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var usercol4 = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // One index per key column, neither marked unique; only the primary-key flags cover
            // the pair together.
            var useridx1 = new IndexDefinition("userfolderxuser1", new ColumnDefinition[]{ usercol1 }, DbSpace.DEFAULT_DATASPACE);
            var useridx2 = new IndexDefinition("userfolderxuser2", new ColumnDefinition[]{ usercol2 }, DbSpace.DEFAULT_DATASPACE);
            
            //
            // Create the records definition
            //
            return new TableDefinition(
                "userfolderxuser",
                new ColumnDefinition[]{ usercol1, usercol2, usercol3, usercol4 },
                new IndexDefinition[]{ useridx1, useridx2 },
                DbSpace.DEFAULT_DATASPACE, 
                typeof(userfolderxuser), 
                "dranerel" );
        }
        
        #endregion // Generated members
        
        /// <summary>
        /// Leaves all four fields at 0, including both key columns.
        /// </summary>
        public userfolderxuser()
        {
  
        }
    }
}
