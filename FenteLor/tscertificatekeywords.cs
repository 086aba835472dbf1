/*
 * Maps rows of the tscertificatekeywords table onto a serializable DataObject of four integer
 * columns and one fixed-length Char column of 255. As in the other table classes here, the static
 * _tableDef from initTableDef is created during type initialization and then read by
 * GetTableDefinition and by every Columns field. InitializeColumns binds the five private fields
 * to their columns, and the setters pass each write through setFieldIfDifferent under the column
 * name.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class tscertificatekeywords :
        DataObject
    {
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Built once when the type initializes; initTableDef must not read Columns, because the
        /// Columns initializers read this field and would see it still null during that first run.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #region public properties

        public long tscertitemtypenum
        {
            get { return _tscertitemtypenum; }
            set { setFieldIfDifferent(ref _tscertitemtypenum, value, "tscertitemtypenum"); }
        }

        public long keytypenum
        {
            get { return _keytypenum; }
            set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
        }

        public long certvalue
        {
            get { return _certvalue; }
            set { setFieldIfDifferent(ref _certvalue, value, "certvalue"); }
        }

        /// <summary>
        ///Range: from 0 to 255
        /// </summary>
        public string customvalue
        {
            get { return _customvalue; }
            // customvalue maps to Char 255; the Range comment gives the same length as the
            // ColumnDefinition.
            set { setFieldIfDifferent(ref _customvalue, value, "customvalue"); }
        }

        public long flags
        {
            get { return _flags; }
            // flags is stored as a plain integer column; this class does not interpret its bits.
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        #endregion

        #region public static properties

        public static string TableName
        {
            get 
            {
                // No lock: concurrent first reads each compute the same type name, so every caller
                // gets an equal string.
                if (_tableName == null)
                {
                    _tableName = typeof(tscertificatekeywords).Name;
                }
                return _tableName;
            }
        }
        #endregion

        #region public static class Columns
        public static class Columns
        {
            /// <summary>
            /// Created from _tableDef when Columns first initializes; reading the outer static
            /// field also triggers the outer type's static setup if it has not run yet.
            /// </summary>
            public static readonly IntegerColumn TSCERTITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("tscertitemtypenum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn CERTVALUE = DatabaseColumn.Create<IntegerColumn>("certvalue", _tableDef);
            /// <summary>
            ///Range: from 0 to 255
            /// </summary>
            public static readonly CharColumn CUSTOMVALUE = DatabaseColumn.Create<CharColumn>("customvalue", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the five columns in columns-array order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(TSCERTITEMTYPENUM, KEYTYPENUM, CERTVALUE, CUSTOMVALUE, FLAGS);
        }
        #endregion

        #region public static class ColumnNames
        public static class ColumnNames
        {
            public const String TSCERTITEMTYPENUM = "tscertitemtypenum";
            public const String KEYTYPENUM = "keytypenum";
            public const String CERTVALUE = "certvalue";
            public const String CUSTOMVALUE = "customvalue";
            public const String FLAGS = "flags";
        }
        #endregion

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Registers the mapping rather than running it: the lambda runs when the mapper
            // invokes it, reading and writing the fields through ref.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _tscertitemtypenum, Columns.TSCERTITEMTYPENUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _certvalue, Columns.CERTVALUE);
                objectMapper.MapColumn(ref _customvalue, Columns.CUSTOMVALUE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty: none of the five columns is primary or identity, and each has MaxNumKey 0.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
            {
                new ColumnDefinition("tscertitemtypenum", DataType.Integer) { Property = "_tscertitemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("keytypenum", DataType.Integer) { Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("certvalue", DataType.Integer) { Property = "_certvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("customvalue", DataType.Char, 255) { Property = "_customvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
            };
            
            // A single index on columns[0], tscertitemtypenum, chosen by position; IsUnique is
            // left at its default here, unlike the tsanswers1 index.
            var indexes = new[]
            {
                new IndexDefinition("tscertificatekeywords1", new[] { columns[0] }, DbSpace.Index),
            };

            // DbSpace.Index is given for the table itself, the same value passed to its index.
            return new TableDefinition("tscertificatekeywords", columns, indexes, DbSpace.Index, typeof (tscertificatekeywords), "dranerel");
        }
        #region private members - for property values
        private long _tscertitemtypenum;
        private long _keytypenum;
        private long _certvalue;
        /// <summary>
        ///Range: from 0 to 255
        /// </summary>
        private string _customvalue = Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        private static string _tableName;
        #endregion
    }
}
