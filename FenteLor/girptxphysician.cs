/*
 * Maps rows of the girptxphysician table onto a serializable data object with five integer
 * columns: gireportnum, physiciantype, usernum, flags and seqnum. The static schema from
 * initTableDef is shared by every instance, and the nested Columns class builds its typed columns
 * from that schema. The map action registered in InitializeColumns binds the same private fields
 * that the properties expose. Column order is flags before seqnum in every list here: definitions,
 * Columns.All and the map action.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

//T_GIRPTXPHYSICIAN
namespace FenteLor
{
    /// <summary class="DataObject" table="GIRPTXPHYSICIAN">
    /// Associates physicians to given report and tracks the sequence order in which they will appear
    /// </summary>
    [Serializable]
    public sealed class girptxphysician : DataObject 
    {
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// gireportnum is the only column the index below covers.
        /// </summary>
        private long _gireportnum ;
        public long gireportnum
        {
            get
            {
                return _gireportnum;
            }
            set
            {
                // Routes the write through the base helper together with the column name string,
                // rather than assigning the field directly.
                setFieldIfDifferent(ref _gireportnum, value, "gireportnum");
            }
        }

        private long _physiciantype ;
        public long physiciantype
        {
            get
            {
                return _physiciantype;
            }
            set
            {
                setFieldIfDifferent(ref _physiciantype, value, "physiciantype");
            }
        }

        private long _usernum ;
        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }

        private long _flags ;
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        private long _seqnum ;
        public long seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                setFieldIfDifferent(ref _seqnum, value, "seqnum");
            }
        }
        public static class Columns
        {
            public static readonly IntegerColumn GIREPORTNUM = DatabaseColumn.Create<IntegerColumn>("gireportnum", _tableDef);
            public static readonly IntegerColumn PHYSICIANTYPE = DatabaseColumn.Create<IntegerColumn>("physiciantype", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// All five columns appear here; a column left out of this array but still mapped would
            /// be missing from anything built from All.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
            { 
                GIREPORTNUM,PHYSICIANTYPE,USERNUM,FLAGS,SEQNUM});
        }

        public static class ColumnNames
        {
            public const string GIREPORTNUM = "gireportnum";
            public const string PHYSICIANTYPE = "physiciantype";
            public const string USERNUM = "usernum";
            public const string FLAGS = "flags";
            public const string SEQNUM = "seqnum";
        }
        private static string _tableName;
        /// <summary>
        /// Lazily stores typeof(girptxphysician).Name, which matches the "girptxphysician" literal
        /// in initTableDef only as long as the class keeps its name.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(girptxphysician).Name;
                }
                return _tableName;
            }  
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate hands the mapper refs to this instance's fields, so mapped values land
            // in the fields without passing through the setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _gireportnum, Columns.GIREPORTNUM);
                objectMapper.MapColumn(ref _physiciantype, Columns.PHYSICIANTYPE);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            });
        }

        /// <summary>
        /// Empty override; no column here is primary or identity, and each MaxNumKey is 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Keeps this table on the standard key generation path of the base class.
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            var colDefs = new ColumnDefinition[5] {
                new ColumnDefinition("gireportnum", DataType.Integer) { Property = "_gireportnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("physiciantype", DataType.Integer) { Property = "_physiciantype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
            };
            // Only gireportnum (colDefs[0]) is indexed; a lookup by usernum or physiciantype has
            // no index of its own in this definition.
            var indexDefs = new IndexDefinition[1] {
                new IndexDefinition("girptxphysician1", new ColumnDefinition[] { colDefs[0] } , DbSpace.HSX)
            };


            // Places the table and its index in DbSpace.HSX and ties the definition to this type.
            return new TableDefinition("girptxphysician", colDefs, indexDefs, DbSpace.HSX, typeof(girptxphysician), "dranerel");
        }
    } // class girptxphysician
} // namespace FenteLor
