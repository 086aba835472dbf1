/*
 * Maps one row of the rmscreen table onto a DataObject: six integer columns held as long fields
 * and three character columns held as strings. The static _tableDef from initTableDef is the
 * single description shared by all instances. Columns builds typed handles against it, and
 * InitializeColumns binds each handle to its field by ref through a delegate that the mapper
 * calls. Every property setter passes its change to setFieldIfDifferent together with the column
 * name. screenid is the primary column and the only indexed one, while SetMaxnumKey does nothing
 * and every MaxNumKey is 0.
 */
using System;
using System.Data.Common;

using Meldanix.Types;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class rmscreen : Meldanix.Data.DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Reading this field forces the outer static initializer to run, so _tableDef exists
            /// before any handle is created. Each name is the same literal as a ColumnDefinition
            /// name in initTableDef, and the compiler does not tie the two together.
            /// </summary>
            public static readonly IntegerColumn SCREENID = DatabaseColumn.Create<IntegerColumn>("screenid", _tableDef);
            public static readonly IntegerColumn CLASSID = DatabaseColumn.Create<IntegerColumn>("classid", _tableDef);
            /// <summary>
            /// Char columns use CharColumn and match DataType.Char with a length in initTableDef,
            /// while integer columns use IntegerColumn with DataType.Integer.
            /// </summary>
            public static readonly CharColumn DISPLAYNAME = DatabaseColumn.Create<CharColumn>("displayname", _tableDef);
            public static readonly IntegerColumn EDITORVERSION = DatabaseColumn.Create<IntegerColumn>("editorversion", _tableDef);
            public static readonly CharColumn SCREENNAME = DatabaseColumn.Create<CharColumn>("screenname", _tableDef);
            public static readonly CharColumn SCREENTITLE = DatabaseColumn.Create<CharColumn>("screentitle", _tableDef);
            public static readonly IntegerColumn SHOWEFORMMENU = DatabaseColumn.Create<IntegerColumn>("showeformmenu", _tableDef);
            public static readonly IntegerColumn SHOWREVISIONS = DatabaseColumn.Create<IntegerColumn>("showrevisions", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// The order matches the columns array in initTableDef and the map delegate, from
            /// screenid through flags.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                SCREENID,
                CLASSID,
                DISPLAYNAME,
                EDITORVERSION,
                SCREENNAME,
                SCREENTITLE,
                SHOWEFORMMENU,
                SHOWREVISIONS,
                FLAGS
            );
        }

        /// <summary>
        /// These compile-time constants can be used in switch labels and attribute arguments where
        /// the Columns objects cannot; they repeat the literals used in the setters.
        /// </summary>
        public static class ColumnNames
        {
            public const string SCREENID = "screenid";
            public const string CLASSID = "classid";
            public const string DISPLAYNAME = "displayname";
            public const string EDITORVERSION = "editorversion";
            public const string SCREENNAME = "screenname";
            public const string SCREENTITLE = "screentitle";
            public const string SHOWEFORMMENU = "showeformmenu";
            public const string SHOWREVISIONS = "showrevisions";
            public const string FLAGS = "flags";
        }

        private long _screenid;
        private long _classid;
        /// <summary>
        /// The three string fields start at a shared default constant from Common.Default instead
        /// of being left unset, so a new object that is never loaded still holds that value.
        /// </summary>
        private string _displayname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _editorversion;
        private string _screenname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _screentitle = Common.Default.ONBASE_DEFAULT_STRING;
        private long _showeformmenu;
        private long _showrevisions;
        private long _flags;
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Built once per class. initTableDef must not touch Columns, or Columns would read this
        /// field before it is assigned and see null.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        public long screenid
        {
            get
            {
                return _screenid;
            }
            set
            {
                // The column-name argument is the same string as ColumnNames.SCREENID.
                this.setFieldIfDifferent(ref _screenid, value, "screenid");
            }
        }

        public long classid
        {
            get
            {
                return _classid;
            }
            set
            {
                this.setFieldIfDifferent(ref _classid, value, "classid");
            }
        }

        public string displayname
        {
            get
            {
                return _displayname;
            }
            set
            {
                // Strings go through the same helper as the long fields, and the value is passed
                // as given, with no check here against the 255 characters declared for
                // displayname.
                this.setFieldIfDifferent(ref _displayname, value, "displayname");
            }
        }

        public long editorversion
        {
            get
            {
                return _editorversion;
            }
            set
            {
                this.setFieldIfDifferent(ref _editorversion, value, "editorversion");
            }
        }

        public string screenname
        {
            get
            {
                return _screenname;
            }
            set
            {
                // screenname is declared with length 100, shorter than the 255 of displayname and
                // screentitle. This setter does not check it, so a 120-character name reaches the
                // helper unchanged.
                this.setFieldIfDifferent(ref _screenname, value, "screenname");
            }
        }

        public string screentitle
        {
            get
            {
                return _screentitle;
            }
            set
            {
                this.setFieldIfDifferent(ref _screentitle, value, "screentitle");
            }
        }

        public long showeformmenu
        {
            get
            {
                return _showeformmenu;
            }
            set
            {
                this.setFieldIfDifferent(ref _showeformmenu, value, "showeformmenu");
            }
        }

        public long showrevisions
        {
            get
            {
                return _showrevisions;
            }
            set
            {
                this.setFieldIfDifferent(ref _showrevisions, value, "showrevisions");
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
                // flags is a plain long, and this class reads none of its bits.
                this.setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        public static string TableName
        {
            get
            {
                // Lazily set to typeof(rmscreen).Name, which is "rmscreen", the same text as the
                // table name given to TableDefinition. A race on first use only assigns that same
                // string twice.
                if (_tableName == null)
                {
                    _tableName = typeof(rmscreen).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The anonymous method captures this instance, so each MapColumn call receives a ref
            // to this object's own field and can read or write it directly.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _screenid, Columns.SCREENID);
                objectMapper.MapColumn(ref _classid, Columns.CLASSID);
                objectMapper.MapColumn(ref _displayname, Columns.DISPLAYNAME);
                objectMapper.MapColumn(ref _editorversion, Columns.EDITORVERSION);
                objectMapper.MapColumn(ref _screenname, Columns.SCREENNAME);
                objectMapper.MapColumn(ref _screentitle, Columns.SCREENTITLE);
                objectMapper.MapColumn(ref _showeformmenu, Columns.SHOWEFORMMENU);
                objectMapper.MapColumn(ref _showrevisions, Columns.SHOWREVISIONS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Not applicable, uses non standard key generation
        }

        /// <summary>
        /// Returning true goes together with the empty SetMaxnumKey and the zero MaxNumKey on every
        /// column in initTableDef.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return true;
            }
        }

        internal static TableDefinition initTableDef()
        {
            TableDefinition retVal;

            ColumnDefinition[] columns = new ColumnDefinition[9];
            // Column 0 is screenid, the only column flagged primary and the only one placed in an
            // index.
            columns[0] = new ColumnDefinition("screenid", DataType.Integer);
            // Property holds the backing field's name as a string, so renaming _screenid leaves
            // this text unchanged.
            columns[0].Property = "_screenid";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("classid", DataType.Integer);
            columns[1].Property = "_classid";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // The third argument is the declared character length, 255 here. screenname below uses
            // 100 and screentitle uses 255.
            columns[2] = new ColumnDefinition("displayname", DataType.Char, 255);
            columns[2].Property = "_displayname";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("editorversion", DataType.Integer);
            columns[3].Property = "_editorversion";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("screenname", DataType.Char, 100);
            columns[4].Property = "_screenname";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("screentitle", DataType.Char, 255);
            columns[5].Property = "_screentitle";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("showeformmenu", DataType.Integer);
            columns[6].Property = "_showeformmenu";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition("showrevisions", DataType.Integer);
            columns[7].Property = "_showrevisions";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new ColumnDefinition("flags", DataType.Integer);
            columns[8].Property = "_flags";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            // There is one index, rmscreen1, over screenid alone and declared unique. No other
            // column is indexed.
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0] = new IndexDefinition("rmscreen1", new ColumnDefinition[] { columns[0] }, DbSpace.Table);
            indexes[0].IsUnique = true;
            // Registers the table under the name "rmscreen" with this class as its object type,
            // which ties rows of that table to rmscreen instances.
            retVal = new TableDefinition("rmscreen", columns, indexes, DbSpace.Table, typeof(rmscreen), "dranerel");

            return retVal;
        }

    }
}
