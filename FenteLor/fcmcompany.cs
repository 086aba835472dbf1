/*
 * Represents one row of the fcmcompany table as a serializable DataObject. Each column has a
 * private field behind a property that calls setFieldIfDifferent, a typed column object in Columns
 * and a name constant in ColumnNames. The shared static definition from initTableDef is returned
 * by every instance and used to create the Columns entries. InitializeColumns binds the fields to
 * those columns by reference. SetMaxnumKey assigns fccompanynum from KeyGenerator under
 * LegacyKeys.FCCompanyNum only when it is zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Data;

using FenteLor;

namespace FenteLor
{
    [Serializable()]
    public sealed class fcmcompany : DataObject
    {
        /// <summary>
        /// Returns the one static definition shared by all instances.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public static class Columns
        {
            /// <summary>
            /// Reading a Columns entry triggers the outer type's initializer first, so _tableDef is
            /// already set here, provided initTableDef never reads Columns.
            /// </summary>
            public static readonly IntegerColumn FCCOMPANYNUM = DatabaseColumn.Create<IntegerColumn>("fccompanynum", _tableDef);
            public static readonly CharColumn FCDESCRIPTION = DatabaseColumn.Create<CharColumn>("fcdescription", _tableDef);
            public static readonly IntegerColumn FCENTITYNUM = DatabaseColumn.Create<IntegerColumn>("fcentitynum", _tableDef);
            public static readonly IntegerColumn ACTIVE = DatabaseColumn.Create<IntegerColumn>("active", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// parentcompanynum is a plain long; nothing here checks it against any fcmcompany key,
            /// so zero or even the row's own key is accepted.
            /// </summary>
            public static readonly IntegerColumn PARENTCOMPANYNUM = DatabaseColumn.Create<IntegerColumn>("parentcompanynum", _tableDef);
            /// <summary>
            /// Same order as cols in initTableDef and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {FCCOMPANYNUM, FCDESCRIPTION, FCENTITYNUM, ACTIVE, FLAGS, PARENTCOMPANYNUM});
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Must stay identical to the names in initTableDef and Columns.
            /// </summary>
            public const string FCCOMPANYNUM = "fccompanynum";
            public const string FCDESCRIPTION = "fcdescription";
            public const string FCENTITYNUM = "fcentitynum";
            public const string ACTIVE = "active";
            public const string FLAGS = "flags";
            public const string PARENTCOMPANYNUM = "parentcompanynum";
        }
        /// <summary>
        /// Built once at type initialization.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _fccompanynum;
        /// <summary>
        /// The setter passes the field by reference with its column name to setFieldIfDifferent
        /// rather than assigning directly.
        /// </summary>
        public long fccompanynum
        {
            get
            {return _fccompanynum;}
            set
            { setFieldIfDifferent(ref _fccompanynum, value, "fccompanynum");}
        }

        /// <summary>
        /// Starts from the shared Common.Default string rather than null.
        /// </summary>
        private string _fcdescription = Common.Default.ONBASE_DEFAULT_STRING;
        public string fcdescription
        {
            get
            {return _fcdescription;}
            set
            { setFieldIfDifferent(ref _fcdescription, value, "fcdescription");}
        }

        private long _fcentitynum;
        public long fcentitynum
        {
            get
            {return _fcentitynum;}
            set
            { setFieldIfDifferent(ref _fcentitynum, value, "fcentitynum");}
        }

        private long _active;
        public long active
        {
            get
            {return _active;}
            set
            { setFieldIfDifferent(ref _active, value, "active");}
        }

        private long _flags;
        public long flags
        {
            get
            {return _flags;}
            set
            { setFieldIfDifferent(ref _flags, value, "flags");}
        }

        private long _parentcompanynum;
        public long parentcompanynum
        {
            get
            {return _parentcompanynum;}
            set
            { setFieldIfDifferent(ref _parentcompanynum, value, "parentcompanynum");}
        }

        private static string _tableName = null;
        public static string TableName 
        {
            get
            {
                // Lazily cached type name, "fcmcompany", which matches the table name given to
                // TableDefinition.
                if (_tableName == null)
                {
                    _tableName = typeof (fcmcompany).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds backing fields by reference, so the mapper bypasses the setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._fccompanynum, Columns.FCCOMPANYNUM);
                objectMapper.MapColumn(ref this._fcdescription, Columns.FCDESCRIPTION);
                objectMapper.MapColumn(ref this._fcentitynum, Columns.FCENTITYNUM);
                objectMapper.MapColumn(ref this._active, Columns.ACTIVE);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._parentcompanynum, Columns.PARENTCOMPANYNUM);
            });
        }

        public fcmcompany()
           
        {
        }

        /// <summary>
        /// Replaces only a zero key. An object preset to 7 keeps 7, and a second call after
        /// generation leaves the new key alone.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (fccompanynum == 0)
            {
                fccompanynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCCompanyNum);
            }
        }

        

        /// <summary>
        /// Always false for this type.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }


         /// <summary>
         /// Builds six column definitions, then three indexes that reference them by array
         /// position, so reordering cols changes what each index covers.
         /// </summary>
         internal static TableDefinition initTableDef()
         {
            ColumnDefinition[] cols = new ColumnDefinition[6];


            cols[0] = 
            new ColumnDefinition("fccompanynum", DataType.Integer);
            cols[0].Property = "_fccompanynum";
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            // The primary key is the only column with a nonzero MaxNumKey.
            cols[0].MaxNumKey = 566;

            // fcdescription is the only character column, with length 100.
            cols[1] = 
            new ColumnDefinition("fcdescription", DataType.Char, 100L);
            cols[1].Property = "_fcdescription";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;

            cols[2] = 
            new ColumnDefinition("fcentitynum", DataType.Integer);
            cols[2].Property = "_fcentitynum";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;

            cols[3] = 
            new ColumnDefinition("active", DataType.Integer);
            cols[3].Property = "_active";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;

            cols[4] = 
            new ColumnDefinition("flags", DataType.Integer);
            cols[4].Property = "_flags";
            cols[4].IsPrimary = false;
            cols[4].IsIdentity = false;
            cols[4].MaxNumKey = 0;

            cols[5] = 
            new ColumnDefinition("parentcompanynum", DataType.Integer);
            cols[5].Property = "_parentcompanynum";
            cols[5].IsPrimary = false;
            cols[5].IsIdentity = false;
            cols[5].MaxNumKey = 0;

            IndexDefinition[] indxs = new IndexDefinition[3];

            // Unique index on the primary key alone.
            indxs[0] = 
             new IndexDefinition("fcmcompany1", new ColumnDefinition[] {cols[0]}, DbSpace.Table);
             indxs[0].IsUnique = true;

            // Pairs the key with the description.
            indxs[1] = 
             new IndexDefinition("fcmcompany2", new ColumnDefinition[] {cols[0], cols[1]}, DbSpace.Table);

            // Pairs the key with fcentitynum.
            indxs[2] = 
             new IndexDefinition("fcmcompany3", new ColumnDefinition[] {cols[0], cols[2]}, DbSpace.Table);


            // Table and indexes are both placed in DbSpace.Table.
            return new TableDefinition( "fcmcompany", cols, indxs,DbSpace.Table, typeof(fcmcompany),
                                   "dranerel");

         }


    }
} //end of root namespace
