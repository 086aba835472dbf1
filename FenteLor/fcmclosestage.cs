/*
 * Represents one row of the fcmclosestage table as a serializable DataObject. Each column has
 * three parts: a private long, string or DateTime field behind a public property, a typed column
 * object in Columns, and a name constant in ColumnNames. The static table definition from
 * initTableDef is the one schema every instance returns, and the Columns objects are created
 * against it. InitializeColumns binds the same private fields to those column objects.
 * SetMaxnumKey fills the fcstagenum key from KeyGenerator while it is still zero.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Data;

using FenteLor;

namespace FenteLor
{
    [Serializable()]
    public sealed class fcmclosestage : DataObject
    {
        /// <summary>
        /// Returns the single static definition, so all instances share one schema object instead
        /// of building their own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public static class Columns
        {
            /// <summary>
            /// Each column object is created against _tableDef. Reading any entry first runs the
            /// outer class's static initializer, so initTableDef must not read Columns itself, or
            /// it would see _tableDef still null.
            /// </summary>
            public static readonly IntegerColumn FCSTAGENUM = DatabaseColumn.Create<IntegerColumn>("fcstagenum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn FCCLOSEEVENTNUM = DatabaseColumn.Create<IntegerColumn>("fccloseeventnum", _tableDef);
            public static readonly CharColumn FCNAME = DatabaseColumn.Create<CharColumn>("fcname", _tableDef);
            public static readonly DateTimeColumn FCSTAGEDATE = DatabaseColumn.Create<DateTimeColumn>("fcstagedate", _tableDef);
            public static readonly IntegerColumn FCSTAGETEMPLNUM = DatabaseColumn.Create<IntegerColumn>("fcstagetemplnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the seven columns in the same order as the cols array in initTableDef and
            /// the map action in InitializeColumns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {FCSTAGENUM, SEQNUM, FCCLOSEEVENTNUM, FCNAME, FCSTAGEDATE, FCSTAGETEMPLNUM, FLAGS});
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These constants repeat the names passed to the ColumnDefinition constructors and to
            /// Columns, so renaming a column means changing all three places.
            /// </summary>
            public const string FCSTAGENUM = "fcstagenum";
            public const string SEQNUM = "seqnum";
            public const string FCCLOSEEVENTNUM = "fccloseeventnum";
            public const string FCNAME = "fcname";
            public const string FCSTAGEDATE = "fcstagedate";
            public const string FCSTAGETEMPLNUM = "fcstagetemplnum";
            public const string FLAGS = "flags";
        }
        /// <summary>
        /// Built once when the type is initialized and shared by GetTableDefinition and every
        /// Columns entry.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _fcstagenum;
        /// <summary>
        /// Each setter hands its backing field by reference, the new value and the column name to
        /// setFieldIfDifferent rather than assigning the field directly.
        /// </summary>
        public long fcstagenum
        {
            get
            {return _fcstagenum;}
            set
            { setFieldIfDifferent(ref _fcstagenum, value, "fcstagenum");}
        }

        private long _seqnum;
        public long seqnum
        {
            get
            {return _seqnum;}
            set
            { setFieldIfDifferent(ref _seqnum, value, "seqnum");}
        }

        private long _fccloseeventnum;
        public long fccloseeventnum
        {
            get
            {return _fccloseeventnum;}
            set
            { setFieldIfDifferent(ref _fccloseeventnum, value, "fccloseeventnum");}
        }

        /// <summary>
        /// String and date fields start from the shared defaults in Common.Default rather than null
        /// or DateTime.MinValue, while the long fields start at zero.
        /// </summary>
        private string _fcname = Common.Default.ONBASE_DEFAULT_STRING;
        public string fcname
        {
            get
            {return _fcname;}
            set
            { setFieldIfDifferent(ref _fcname, value, "fcname");}
        }

        private DateTime _fcstagedate = Common.Default.ONBASE_DEFAULT_DATETIME;
        public DateTime fcstagedate
        {
            get
            {return _fcstagedate;}
            set
            { setFieldIfDifferent(ref _fcstagedate, value, "fcstagedate");}
        }

        private long _fcstagetemplnum;
        public long fcstagetemplnum
        {
            get
            {return _fcstagetemplnum;}
            set
            { setFieldIfDifferent(ref _fcstagetemplnum, value, "fcstagetemplnum");}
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
                // Computed lazily from the type name, which yields "fcmclosestage", the same text
                // passed as the table name to TableDefinition. Two concurrent first reads would
                // both store that same string.
                if (_tableName == null)
                {
                    _tableName = typeof (fcmclosestage).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action passes the backing fields by reference, so the mapper reads and
            // writes them without going through the property setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._fcstagenum, Columns.FCSTAGENUM);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref this._fccloseeventnum, Columns.FCCLOSEEVENTNUM);
                objectMapper.MapColumn(ref this._fcname, Columns.FCNAME);
                objectMapper.MapColumn(ref this._fcstagedate, Columns.FCSTAGEDATE);
                objectMapper.MapColumn(ref this._fcstagetemplnum, Columns.FCSTAGETEMPLNUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        public fcmclosestage()
           
        {
        }

        /// <summary>
        /// A key is generated only while fcstagenum is 0. A new object gets a key from KeyGenerator
        /// for the given data source, an object already holding 42 keeps 42, and a second call
        /// after generation changes nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (fcstagenum == 0)
            {
                fcstagenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCStageNum);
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
         /// Builds the schema: seven column definitions in declared order, then four indexes. The
         /// indexes reference those same ColumnDefinition objects by array position, so reordering
         /// cols changes which columns each index covers.
         /// </summary>
         internal static TableDefinition initTableDef()
         {
            ColumnDefinition[] cols = new ColumnDefinition[7];


            cols[0] = 
            new ColumnDefinition("fcstagenum", DataType.Integer);
            cols[0].Property = "_fcstagenum";
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            // Only the primary key carries a nonzero MaxNumKey; every other column sets 0.
            cols[0].MaxNumKey = 564;

            cols[1] = 
            new ColumnDefinition("seqnum", DataType.Integer);
            cols[1].Property = "_seqnum";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;

            cols[2] = 
            new ColumnDefinition("fccloseeventnum", DataType.Integer);
            cols[2].Property = "_fccloseeventnum";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;

            // fcname is the only character column, declared with length 30.
            cols[3] = 
            new ColumnDefinition("fcname", DataType.Char, 30L);
            cols[3].Property = "_fcname";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;

            cols[4] = 
            new ColumnDefinition("fcstagedate", DataType.DateTime);
            cols[4].Property = "_fcstagedate";
            cols[4].IsPrimary = false;
            cols[4].IsIdentity = false;
            cols[4].MaxNumKey = 0;

            cols[5] = 
            new ColumnDefinition("fcstagetemplnum", DataType.Integer);
            cols[5].Property = "_fcstagetemplnum";
            cols[5].IsPrimary = false;
            cols[5].IsIdentity = false;
            cols[5].MaxNumKey = 0;

            cols[6] = 
            new ColumnDefinition("flags", DataType.Integer);
            cols[6].Property = "_flags";
            cols[6].IsPrimary = false;
            cols[6].IsIdentity = false;
            cols[6].MaxNumKey = 0;

            IndexDefinition[] indxs = new IndexDefinition[4];

            // Unique single-column index on the primary key.
            indxs[0] = 
             new IndexDefinition("fcmclosestage1", new ColumnDefinition[] {cols[0]}, DbSpace.Index);
             indxs[0].IsUnique = true;

            // Leads with fccloseeventnum, then seqnum, so the stages of one close event sort by
            // sequence number.
            indxs[1] = 
             new IndexDefinition("fcmclosestage2", new ColumnDefinition[] {cols[2], cols[1]}, DbSpace.Index);

            indxs[2] = 
             new IndexDefinition("fcmclosestage4", new ColumnDefinition[] {cols[0], cols[4]}, DbSpace.Index);

            // Covers key, sequence, name and date together in that order.
            indxs[3] = 
             new IndexDefinition("fcmclosestage5", new ColumnDefinition[] {cols[0], cols[1], cols[3], cols[4]}, DbSpace.Index);


            // Both the table and its indexes are placed in DbSpace.Index here, unlike the template
            // and company tables.
            return new TableDefinition( "fcmclosestage", cols, indxs,DbSpace.Index, typeof(fcmclosestage),
                                   "dranerel");

         }


    }
} //end of root namespace
