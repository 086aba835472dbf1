/*
 * Maps one row of the amsectiontext table onto a data object: five integer columns and one long
 * string column. The static definition from initTableDef gives the string a length of 64000, marks
 * sectiontextnum as the key, and adds indexes on the key and on agendasectionnum. The Columns
 * handles, including a VarcharColumn for the text, are built from that definition.
 * InitializeColumns binds every backing field to its handle by reference. The text starts at a
 * shared default string, and SetMaxnumKey fills the key only while it is zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Data;
namespace FenteLor
{
    [Serializable]
    public sealed class amsectiontext : Meldanix.Data.DataObject
    {
        #region Protected Members
        /// <summary>
        /// One static definition serves every instance.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion
        #region Private Members
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        private long _sectiontextnum;
        private long _agendasectionnum;
        private long _texttypenum;
        private long _seqnum;
        /// <summary>
        /// Starts at the shared default string from Common.Default instead of the language default
        /// for a string field.
        /// </summary>
        private string _sectiontext = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private static string _tableName;
        #endregion
        #region DataObject Implementation
        public long sectiontextnum
        {
            get
            {
                return _sectiontextnum;
            }
            set
            {
                // The field is passed by reference with its column name so the base helper assigns
                // it; the string setter below passes its reference the same way.
                setFieldIfDifferent(ref _sectiontextnum, value, "sectiontextnum");
            }
        }

        public long agendasectionnum
        {
            get
            {
                return _agendasectionnum;
            }
            set
            {
                setFieldIfDifferent(ref _agendasectionnum, value, "agendasectionnum");
            }
        }

        public long texttypenum
        {
            get
            {
                return _texttypenum;
            }
            set
            {
                setFieldIfDifferent(ref _texttypenum, value, "texttypenum");
            }
        }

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

        public string sectiontext
        {
            get
            {
                return _sectiontext;
            }
            set
            {
                setFieldIfDifferent(ref _sectiontext, value, "sectiontext");
            }
        }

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


        public static string TableName
        {
            get
            {
                // Caches typeof(amsectiontext).Name, equal to the "amsectiontext" literal in
                // initTableDef as long as the class name is unchanged.
                if (_tableName == null)
                {
					_tableName =
					typeof(amsectiontext).Name;
				}
                return _tableName;
            }
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Pairs each of the six fields by reference with its handle. _sectiontext is the only
            // field bound to a VarcharColumn.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _sectiontextnum, Columns.SECTIONTEXTNUM);
                objectMapper.MapColumn(ref _agendasectionnum, Columns.AGENDASECTIONNUM);
                objectMapper.MapColumn(ref _texttypenum, Columns.TEXTTYPENUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _sectiontext, Columns.SECTIONTEXT);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn SECTIONTEXTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("sectiontextnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn AGENDASECTIONNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("agendasectionnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn TEXTTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("texttypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// The text column's handle is a VarcharColumn, matching the DataType.String definition
            /// with length 64000 in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.VarcharColumn SECTIONTEXT = Meldanix.Data.DatabaseColumn.Create<VarcharColumn>("sectiontext", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All six handles in declaration order. Static initializers run top to bottom, so All
            /// must stay after them or it would hold nulls.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { SECTIONTEXTNUM, AGENDASECTIONNUM, TEXTTYPENUM, SEQNUM, SECTIONTEXT, FLAGS });
        }
        /// <summary>
        /// Constant duplicates of the names in Columns and initTableDef; a column rename must be
        /// made in all of them.
        /// </summary>
        public static class ColumnNames
        {
            public const string SECTIONTEXTNUM = "sectiontextnum";
            public const string AGENDASECTIONNUM = "agendasectionnum";
            public const string TEXTTYPENUM = "texttypenum";
            public const string SEQNUM = "seqnum";
            public const string SECTIONTEXT = "sectiontext";
            public const string FLAGS = "flags";
        }

        #endregion

        #region Constructors

        public amsectiontext()
        {
        }

        #endregion
        #region Maxnum methods
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Generation happens only for a zero key. A key already set, say 15, is left alone, so
            // calling this on an existing row does not renumber it.
            if (this.sectiontextnum == 0)
            {
                this.sectiontextnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SectionTextNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region TableDefinition Initialization

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Six entries. The indexes below select columns by array position, so reordering
            // shifts what they cover.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[6];
            columns[0] = new Meldanix.Data.ColumnDefinition("sectiontextnum", Meldanix.Data.DataType.Integer);
            columns[0].Property = "_sectiontextnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // Only the key carries a nonzero MaxNumKey, and IsIdentity is false on every column;
            // the key value is assigned in SetMaxnumKey.
            columns[0].MaxNumKey = 712;
            columns[1] = new Meldanix.Data.ColumnDefinition("agendasectionnum", Meldanix.Data.DataType.Integer);
            columns[1].Property = "_agendasectionnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new Meldanix.Data.ColumnDefinition("texttypenum", Meldanix.Data.DataType.Integer);
            columns[2].Property = "_texttypenum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer);
            columns[3].Property = "_seqnum";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            // The only column given a third constructor argument, a length of 64000; the integer
            // columns take none.
            columns[4] = new Meldanix.Data.ColumnDefinition("sectiontext", Meldanix.Data.DataType.String, 64000);
            columns[4].Property = "_sectiontext";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
            columns[5].Property = "_flags";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;        
    
            // A unique index on the key and a second, unmarked index on agendasectionnum.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[2];
            indexes[0] = new Meldanix.Data.IndexDefinition("amsectiontext1", new Meldanix.Data.ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.MetaData);
            indexes[0].IsUnique = true;
            indexes[1] = new Meldanix.Data.IndexDefinition("amsectiontext2", new Meldanix.Data.ColumnDefinition[] { columns[1] }, Meldanix.Data.DbSpace.MetaData);
			
			string filegroup = "dranerel";
            // The table and its indexes go to DbSpace.MetaData, under the filegroup string the
            // other tables also use.
            return new Meldanix.Data.TableDefinition("amsectiontext", columns, indexes, Meldanix.Data.DbSpace.MetaData, typeof(amsectiontext), filegroup);
        }
        #endregion
    }
}
