/*
 * Maps one row of the userfolderxitem table to a serializable DataObject with six long fields. The
 * static TableDefinition from initTableDef declares a four-column primary key of userfoldernum,
 * itemnum, docrevnum and filetypenum, while flags and seqnum are ordinary columns. Columns binds
 * typed columns to that definition, InitializeColumns registers the field-to-column mapping, and
 * the properties route writes through setFieldIfDifferent. SetMaxnumKey is empty, so all four key
 * parts come from values assigned to the properties.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;

using Meldanix.Data;

namespace FenteLor
{
    // class UserFolderXItem derived from class DataObject
    //----------------------------------------------------------------------
    [Serializable]
    public sealed class userfolderxitem : DataObject
    {
        
        #region Generated members
        
        #region Class members
        
        /// <summary>
        /// Returns the shared static definition, the same object for every instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        /// <summary>
        /// Set during type initialization. Columns reads it, and that read runs these initializers
        /// first.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        #endregion // class members
        
        
        /// <summary>Container class for columns exposed via LINQ</summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn USERFOLDERNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "userfoldernum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "itemnum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn DOCREVNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "docrevnum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn FILETYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "filetypenum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "flags", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn SEQNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "seqnum", _tableDef );
            /// <summary>
            /// Declared after the six columns it gathers, since static initializers run in textual
            /// order; earlier, it would hold nulls. Its order matches InitializeColumns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( (IEnumerable<DatabaseColumn>) new DatabaseColumn[]{
                USERFOLDERNUM,
                ITEMNUM,
                DOCREVNUM,
                FILETYPENUM,
                FLAGS,
                SEQNUM } );
        }
        
        /// <summary>Container class for the columns' string name values</summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Compile-time copies of the column names, usable without running the class's static
            /// initializers.
            /// </summary>
            public const string USERFOLDERNUM = "userfoldernum";
            public const string ITEMNUM = "itemnum";
            public const string DOCREVNUM = "docrevnum";
            public const string FILETYPENUM = "filetypenum";
            public const string FLAGS = "flags";
            public const string SEQNUM = "seqnum";
        }
        
        /// <summary>
        /// Backing fields handed to the mapper by reference; each starts at 0.
        /// </summary>
        private long _userfoldernum;
        private long _itemnum;
        private long _docrevnum;
        private long _filetypenum;
        private long _flags;
        private long _seqnum;
        private static string _tableName;
        
        /// <summary>
        /// The setter passes the field by reference, with the property name, to
        /// setFieldIfDifferent; the getter reads the field.
        /// </summary>
        public long userfoldernum
        {
            get { return _userfoldernum; }
            set { base.setFieldIfDifferent( ref _userfoldernum, value, nameof(userfoldernum) ); }
        }

        public long itemnum
        {
            get { return _itemnum; }
            set { base.setFieldIfDifferent( ref _itemnum, value, nameof(itemnum) ); }
        }

        public long docrevnum
        {
            get { return _docrevnum; }
            set { base.setFieldIfDifferent( ref _docrevnum, value, nameof(docrevnum) ); }
        }

        public long filetypenum
        {
            get { return _filetypenum; }
            set { base.setFieldIfDifferent( ref _filetypenum, value, nameof(filetypenum) ); }
        }

        public long flags
        {
            get { return _flags; }
            set { base.setFieldIfDifferent( ref _flags, value, nameof(flags) ); }
        }

        /// <summary>
        /// seqnum is mapped like the other columns but is not flagged primary in initTableDef.
        /// </summary>
        public long seqnum
        {
            get { return _seqnum; }
            set { base.setFieldIfDifferent( ref _seqnum, value, nameof(seqnum) ); }
        }

        public static string TableName
        {
            get
            {
                // Cached on first read from the type name, giving "userfolderxitem", the same text
                // as the TableDefinition name.
                if ( null == _tableName )
                {
                    _tableName = typeof( userfolderxitem ).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// The lambda captures this instance. Each run hands the mapper references to its six
        /// fields, each paired with its column.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((System.Action<IDataObjectMapper>) (objectMapper =>
            {
                objectMapper.MapColumn(ref _userfoldernum, Columns.USERFOLDERNUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
                objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            }));
        }

        /// <summary>
        /// Empty, so no part of the four-column key is generated. A new object keeps 0 in each key
        /// field unless its property is set.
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

        // 'UserFolderXItem' initializeTableDef() method
        //--------------------------------------------------------------------
        internal static TableDefinition initTableDef()
        {
            
            // The first four columns carry IsPrimary, so a row is identified by their combination.
            // None is an identity column or has a nonzero MaxNumKey.
            var usercol1 = new ColumnDefinition("userfoldernum", DataType.Integer) { Property = "_userfoldernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
            var usercol2 = new ColumnDefinition("itemnum", DataType.Integer) { Property = "_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
            var usercol3 = new ColumnDefinition("docrevnum", DataType.Integer) { Property = "_docrevnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
            var usercol4 = new ColumnDefinition("filetypenum", DataType.Integer) { Property = "_filetypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
            var usercol5 = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var usercol6 = new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // The only index covers userfoldernum alone, the first key column, and is not marked
            // unique. The other three key columns have no index of their own here.
            var useridx1 = new IndexDefinition("userfolderxitem1", new ColumnDefinition[]{ usercol1 }, DbSpace.DEFAULT_DATASPACE);
            
            //
            // Create the records definition
            //
            return new TableDefinition(
                "userfolderxitem",
                new ColumnDefinition[]{ usercol1, usercol2, usercol3, usercol4, usercol5, usercol6 },
                new IndexDefinition[]{ useridx1 },
                DbSpace.DEFAULT_DATASPACE, 
                typeof(userfolderxitem), 
                "dranerel" );
        }
        
        #endregion // Generated members
        
        /// <summary>
        /// Leaves all six fields at 0, including the four key parts.
        /// </summary>
        public userfolderxitem()
        {
  
        }
    }
}
