/*
 * Represents one row of the fcmclosestagetemplate table with the same pattern as fcmclosestage:
 * private fields behind properties whose setters call setFieldIfDifferent, typed column objects in
 * Columns and name constants in ColumnNames. The static definition from initTableDef supplies six
 * columns and two indexes and is shared by every instance and by the Columns entries.
 * InitializeColumns binds the fields to those columns. SetMaxnumKey draws fcstagetemplnum from
 * KeyGenerator under LegacyKeys.FCStageTemplNum when it is zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Data;

using FenteLor;

namespace FenteLor
{
    [Serializable()]
    public sealed class fcmclosestagetemplate : DataObject
    {
        /// <summary>
        /// Every instance returns the same static definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public static class Columns
        {
            /// <summary>
            /// Created against _tableDef, which the outer type initializes first, so initTableDef
            /// must not reach back into Columns.
            /// </summary>
            public static readonly IntegerColumn FCSTAGETEMPLNUM = DatabaseColumn.Create<IntegerColumn>("fcstagetemplnum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn FCENTITYNUM = DatabaseColumn.Create<IntegerColumn>("fcentitynum", _tableDef);
            public static readonly CharColumn FCNAME = DatabaseColumn.Create<CharColumn>("fcname", _tableDef);
            public static readonly IntegerColumn ACTIVE = DatabaseColumn.Create<IntegerColumn>("active", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Same column order as cols in initTableDef and the map action below.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {FCSTAGETEMPLNUM, SEQNUM, FCENTITYNUM, FCNAME, ACTIVE, FLAGS});
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Kept identical to the names in initTableDef and Columns; a rename must touch all
            /// three.
            /// </summary>
            public const string FCSTAGETEMPLNUM = "fcstagetemplnum";
            public const string SEQNUM = "seqnum";
            public const string FCENTITYNUM = "fcentitynum";
            public const string FCNAME = "fcname";
            public const string ACTIVE = "active";
            public const string FLAGS = "flags";
        }
        /// <summary>
        /// Built once at type initialization and shared by all instances.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _fcstagetemplnum;
        /// <summary>
        /// The setter routes through setFieldIfDifferent with the column name rather than writing
        /// _fcstagetemplnum directly.
        /// </summary>
        public long fcstagetemplnum
        {
            get
            {return _fcstagetemplnum;}
            set
            { setFieldIfDifferent(ref _fcstagetemplnum, value, "fcstagetemplnum");}
        }

        private long _seqnum;
        public long seqnum
        {
            get
            {return _seqnum;}
            set
            { setFieldIfDifferent(ref _seqnum, value, "seqnum");}
        }

        private long _fcentitynum;
        public long fcentitynum
        {
            get
            {return _fcentitynum;}
            set
            { setFieldIfDifferent(ref _fcentitynum, value, "fcentitynum");}
        }

        /// <summary>
        /// fcname starts from the shared Common.Default string instead of null.
        /// </summary>
        private string _fcname = Common.Default.ONBASE_DEFAULT_STRING;
        public string fcname
        {
            get
            {return _fcname;}
            set
            { setFieldIfDifferent(ref _fcname, value, "fcname");}
        }

        private long _active;
        /// <summary>
        /// Stored as a long with no range check in the setter, so any long value is accepted here.
        /// </summary>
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

        private static string _tableName = null;
        public static string TableName 
        {
            get
            {
                // Lazily cached type name, "fcmclosestagetemplate", which matches the table name
                // given to TableDefinition.
                if (_tableName == null)
                {
                    _tableName = typeof (fcmclosestagetemplate).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are bound by reference, so mapping bypasses the property setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._fcstagetemplnum, Columns.FCSTAGETEMPLNUM);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref this._fcentitynum, Columns.FCENTITYNUM);
                objectMapper.MapColumn(ref this._fcname, Columns.FCNAME);
                objectMapper.MapColumn(ref this._active, Columns.ACTIVE);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        public fcmclosestagetemplate()
           
        {
        }

        /// <summary>
        /// Only a zero key is replaced, so a preset or already generated fcstagetemplnum is kept,
        /// and repeated calls generate at most one key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (fcstagetemplnum == 0)
            {
                fcstagetemplnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCStageTemplNum);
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
         /// Builds six column definitions, then two indexes that reference them by array position,
         /// so the order of cols matters.
         /// </summary>
         internal static TableDefinition initTableDef()
         {
            ColumnDefinition[] cols = new ColumnDefinition[6];


            cols[0] = 
            new ColumnDefinition("fcstagetemplnum", DataType.Integer);
            cols[0].Property = "_fcstagetemplnum";
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            // The primary key is the only column with a nonzero MaxNumKey.
            cols[0].MaxNumKey = 565;

            cols[1] = 
            new ColumnDefinition("seqnum", DataType.Integer);
            cols[1].Property = "_seqnum";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;

            cols[2] = 
            new ColumnDefinition("fcentitynum", DataType.Integer);
            cols[2].Property = "_fcentitynum";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;

            // Character column limited to 30, the same length as fcname in fcmclosestage.
            cols[3] = 
            new ColumnDefinition("fcname", DataType.Char, 30L);
            cols[3].Property = "_fcname";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;

            cols[4] = 
            new ColumnDefinition("active", DataType.Integer);
            cols[4].Property = "_active";
            cols[4].IsPrimary = false;
            cols[4].IsIdentity = false;
            cols[4].MaxNumKey = 0;

            cols[5] = 
            new ColumnDefinition("flags", DataType.Integer);
            cols[5].Property = "_flags";
            cols[5].IsPrimary = false;
            cols[5].IsIdentity = false;
            cols[5].MaxNumKey = 0;

            IndexDefinition[] indxs = new IndexDefinition[2];

            // Unique index on the primary key alone.
            indxs[0] = 
             new IndexDefinition("fcmclosestagetemplate1", new ColumnDefinition[] {cols[0]}, DbSpace.Table);
             indxs[0].IsUnique = true;

            // Covers key, sequence number and name in that order.
            indxs[1] = 
             new IndexDefinition("fcmclosestagetemplate2", new ColumnDefinition[] {cols[0], cols[1], cols[3]}, DbSpace.Table);


            // Table and indexes are both placed in DbSpace.Table.
            return new TableDefinition( "fcmclosestagetemplate", cols, indxs,DbSpace.Table, typeof(fcmclosestagetemplate),
                                   "dranerel");

         }


    }
} //end of root namespace
