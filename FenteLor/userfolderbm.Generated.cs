/*
 * Maps one row of the userfolderbm table, eight long columns, to a serializable DataObject. A
 * single static TableDefinition from initTableDef describes the columns, the primary key and three
 * indexes. GetTableDefinition hands that definition to the base class, and the nested Columns
 * class builds its typed columns against it. InitializeColumns registers a mapping that ties each
 * private field to its column by reference, and the public properties write those fields through
 * setFieldIfDifferent. SetMaxnumKey fills the primary key from the key generator while it is still
 * zero.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;

using Meldanix.Data;

namespace FenteLor
{
    // class UserFolderBM derived from class DataObject
    //----------------------------------------------------------------------
    [Serializable]
    public sealed class userfolderbm : DataObject
    {
        
        #region Generated members
        
        #region Class members
        
        /// <summary>
        /// Returns the shared static definition, so every instance reports the same table, columns
        /// and indexes.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        /// <summary>
        /// Built once during type initialization. initTableDef only creates ColumnDefinition and
        /// IndexDefinition objects and never reads Columns, which itself depends on this field.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        #endregion // class members
        
        
        /// <summary>Container class for columns exposed via LINQ</summary>
        public static class Columns
        {
            /// <summary>
            /// Columns is a separate nested type, so these initializers run when Columns is first
            /// used. Reading _tableDef there runs the outer class's static initializers first, so
            /// each column is created against a finished definition.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn USERFOLDBMNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "userfoldbmnum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn USERFOLDERNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "userfoldernum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn OWNERUSERNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "ownerusernum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "itemnum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn DOCREVNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "docrevnum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn FILETYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "filetypenum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "itempagenum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "flags", _tableDef );
            /// <summary>
            /// All must stay below the eight fields it lists, because static initializers run in
            /// textual order; declared earlier, it would collect nulls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( (IEnumerable<DatabaseColumn>) new DatabaseColumn[]{
                USERFOLDBMNUM,
                USERFOLDERNUM,
                OWNERUSERNUM,
                ITEMNUM,
                DOCREVNUM,
                FILETYPENUM,
                ITEMPAGENUM,
                FLAGS } );
        }
        
        /// <summary>Container class for the columns' string name values</summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Compile-time constants equal to the names given to DatabaseColumn.Create and
            /// ColumnDefinition. Reading them does not run the class's static initializers.
            /// </summary>
            public const string USERFOLDBMNUM = "userfoldbmnum";
            public const string USERFOLDERNUM = "userfoldernum";
            public const string OWNERUSERNUM = "ownerusernum";
            public const string ITEMNUM = "itemnum";
            public const string DOCREVNUM = "docrevnum";
            public const string FILETYPENUM = "filetypenum";
            public const string ITEMPAGENUM = "itempagenum";
            public const string FLAGS = "flags";
        }
        
        /// <summary>
        /// Backing fields that InitializeColumns passes by reference, and that the Property strings
        /// in initTableDef name. All start at 0.
        /// </summary>
        private long _userfoldbmnum;
        private long _userfoldernum;
        private long _ownerusernum;
        private long _itemnum;
        private long _docrevnum;
        private long _filetypenum;
        private long _itempagenum;
        private long _flags;
        private static string _tableName;
        
        /// <summary>
        /// Reads return the field directly, but writes go through setFieldIfDifferent with the
        /// property name. The mapping in InitializeColumns reaches the fields by reference and does
        /// not pass through these setters.
        /// </summary>
        public long userfoldbmnum
        {
            get { return _userfoldbmnum; }
            set { base.setFieldIfDifferent( ref _userfoldbmnum, value, nameof(userfoldbmnum) ); }
        }

        public long userfoldernum
        {
            get { return _userfoldernum; }
            set { base.setFieldIfDifferent( ref _userfoldernum, value, nameof(userfoldernum) ); }
        }

        public long ownerusernum
        {
            get { return _ownerusernum; }
            set { base.setFieldIfDifferent( ref _ownerusernum, value, nameof(ownerusernum) ); }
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

        public long itempagenum
        {
            get { return _itempagenum; }
            set { base.setFieldIfDifferent( ref _itempagenum, value, nameof(itempagenum) ); }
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
                // Filled on first read from the type name, "userfolderbm", and then reused. This
                // is the same text given to the TableDefinition, but it comes from the class name
                // rather than from _tableDef.
                if ( null == _tableName )
                {
                    _tableName = typeof( userfolderbm ).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a callback instead of mapping at once. The lambda captures this instance, so
        /// each run hands the mapper references to this object's own fields, each paired with its
        /// Columns entry.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((System.Action<IDataObjectMapper>) (objectMapper =>
            {
                objectMapper.MapColumn(ref _userfoldbmnum, Columns.USERFOLDBMNUM);
                objectMapper.MapColumn(ref _userfoldernum, Columns.USERFOLDERNUM);
                objectMapper.MapColumn(ref _ownerusernum, Columns.OWNERUSERNUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
                objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
                objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            }));
        }

        /// <summary>
        /// A new object holding 0 gets a value from KeyGenerator.GenerateLegacyKey for
        /// dataSourceName. One already holding, say, 42 is left unchanged, so a second call never
        /// replaces a nonzero key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (0 == this.userfoldbmnum)
            {
                // The assignment goes through the property setter, like any other write to the
                // field.
                this.userfoldbmnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName,LegacyKeys.UserFoldBMNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        // 'UserFolderBM' initializeTableDef() method
        //--------------------------------------------------------------------
        internal static TableDefinition initTableDef()
        {
            
            // userfoldbmnum is the only primary-key column and is not an identity column;
            // SetMaxnumKey is the code here that assigns it. It is also the only column with a
            // nonzero MaxNumKey.
            var usercol1 = new ColumnDefinition("userfoldbmnum", DataType.Integer) { Property = "_userfoldbmnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 307 };
            var usercol2 = new ColumnDefinition("userfoldernum", DataType.Integer) { Property = "_userfoldernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var usercol3 = new ColumnDefinition("ownerusernum", DataType.Integer) { Property = "_ownerusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var usercol4 = new ColumnDefinition("itemnum", DataType.Integer) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var usercol5 = new ColumnDefinition("docrevnum", DataType.Integer) { Property = "_docrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var usercol6 = new ColumnDefinition("filetypenum", DataType.Integer) { Property = "_filetypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var usercol7 = new ColumnDefinition("itempagenum", DataType.Integer) { Property = "_itempagenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var usercol8 = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // The indexes reuse the table's ColumnDefinition instances. userfolderbm1 is unique on
            // the key, userfolderbm2 covers ownerusernum (usercol3) and userfolderbm3 covers
            // userfoldernum (usercol2), so index numbers do not follow column order.
            var useridx1 = new IndexDefinition("userfolderbm1", new ColumnDefinition[]{ usercol1 }, DbSpace.DEFAULT_DATASPACE) { IsUnique = true };
            var useridx2 = new IndexDefinition("userfolderbm2", new ColumnDefinition[]{ usercol3 }, DbSpace.DEFAULT_DATASPACE);
            var useridx3 = new IndexDefinition("userfolderbm3", new ColumnDefinition[]{ usercol2 }, DbSpace.DEFAULT_DATASPACE);
            
            //
            // Create the records definition
            //
            return new TableDefinition(
                "userfolderbm",
                new ColumnDefinition[]{ usercol1, usercol2, usercol3, usercol4, usercol5, usercol6, usercol7, usercol8 },
                new IndexDefinition[]{ useridx1, useridx2, useridx3 },
                DbSpace.DEFAULT_DATASPACE, 
                typeof(userfolderbm), 
                "dranerel" );
        }
        
        #endregion // Generated members
        
        /// <summary>
        /// Leaves every field at 0, the state SetMaxnumKey treats as having no key yet.
        /// </summary>
        public userfolderbm()
        {
  
        }
    }
}
