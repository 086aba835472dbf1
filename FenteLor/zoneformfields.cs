/*
 * Maps one row of the "zoneformfields" table to an object with 29 columns: 23 integer columns held
 * in long fields and 6 char columns held in string fields. initTableDef builds the static table
 * description once, and the Columns handles are created against that same shared definition. Each
 * property setter sends its change through the base class's setFieldIfDifferent, tagged with the
 * column name. InitializeColumns registers a delegate that ties every backing field, by reference,
 * to its Columns handle for the base class's mapper. SetMaxnumKey fills in the primary key from a
 * legacy key generator, but only while the key is still zero.
 */
using System;
using System.IO;
using Meldanix.Data;

using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Marked serializable, so instance fields travel with the object, while the static table
    /// definition and cached table name stay per process. The class is sealed, so the overrides
    /// below are final.
    /// </summary>
    [Serializable]
    public sealed class zoneformfields : DataObject
    {
        #region Constructors
        /// <summary>
        /// Only calls the base constructor. Instance field initializers run before the base
        /// constructor in C#, so the six string fields already hold the shared default string, and
        /// the long fields hold zero, by the time any base code runs.
        /// </summary>
        public zoneformfields()
            : base()
        {
        }
        #endregion   // Constructors

        #region DataObject implementation
        /// <summary>
        /// Every instance returns the same static TableDefinition built by initTableDef, so table
        /// metadata is never built per object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Typed column handles, one per table column, each created against _tableDef. Reading any
        /// of these fields first triggers this class's static initializer, so _tableDef is built
        /// before the handles are created. The string passed to each handle must equal the name
        /// given to the matching ColumnDefinition in initTableDef.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The primary key column. It is an IntegerColumn like the other numeric columns,
            /// although the matching property is a long.
            /// </summary>
            public static readonly IntegerColumn ZONEFORMFIELDNUM = DatabaseColumn.Create<IntegerColumn>( "zoneformfieldnum", _tableDef );
            public static readonly IntegerColumn ZONEOCRFORMNUM = DatabaseColumn.Create<IntegerColumn>( "zoneocrformnum", _tableDef );
            public static readonly IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>( "itempagenum", _tableDef );
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>( "keytypenum", _tableDef );
            public static readonly IntegerColumn ZONELEFT = DatabaseColumn.Create<IntegerColumn>( "zoneleft", _tableDef );
            public static readonly IntegerColumn ZONETOP = DatabaseColumn.Create<IntegerColumn>( "zonetop", _tableDef );
            public static readonly IntegerColumn ZONERIGHT = DatabaseColumn.Create<IntegerColumn>( "zoneright", _tableDef );
            public static readonly IntegerColumn ZONEBOTTOM = DatabaseColumn.Create<IntegerColumn>( "zonebottom", _tableDef );
            public static readonly IntegerColumn FILTERTYPE = DatabaseColumn.Create<IntegerColumn>( "filtertype", _tableDef );
            /// <summary>
            /// Char columns get CharColumn handles. The six char columns here line up with the six
            /// string fields and the Char definitions in initTableDef.
            /// </summary>
            public static readonly CharColumn MATCHEXPRESSION = DatabaseColumn.Create<CharColumn>( "matchexpression", _tableDef );
            public static readonly IntegerColumn APPLYRULES = DatabaseColumn.Create<IntegerColumn>( "applyrules", _tableDef );
            public static readonly IntegerColumn GROUPID = DatabaseColumn.Create<IntegerColumn>( "groupid", _tableDef );
            public static readonly IntegerColumn VBSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>( "vbscriptnum", _tableDef );
            public static readonly CharColumn AGGREGATEGUID = DatabaseColumn.Create<CharColumn>( "aggregateguid", _tableDef );
            public static readonly CharColumn NEGEXPRESSION = DatabaseColumn.Create<CharColumn>( "negexpression", _tableDef );
            public static readonly CharColumn TRASHEXPRESSION = DatabaseColumn.Create<CharColumn>( "trashexpression", _tableDef );
            public static readonly IntegerColumn APPLYRULES2 = DatabaseColumn.Create<IntegerColumn>( "applyrules2", _tableDef );
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>( "seqnum", _tableDef );
            public static readonly CharColumn ZONEGROUPNAME = DatabaseColumn.Create<CharColumn>( "zonegroupname", _tableDef );
            public static readonly CharColumn KEYSETNAME = DatabaseColumn.Create<CharColumn>( "keysetname", _tableDef );
            public static readonly IntegerColumn OMRRULES = DatabaseColumn.Create<IntegerColumn>( "omrrules", _tableDef );
            public static readonly IntegerColumn DISPLAYCOLOR = DatabaseColumn.Create<IntegerColumn>( "displaycolor", _tableDef );
            public static readonly IntegerColumn SUSPECTCOLOR = DatabaseColumn.Create<IntegerColumn>( "suspectcolor", _tableDef );
            public static readonly IntegerColumn EXTRACTLOCALE = DatabaseColumn.Create<IntegerColumn>( "extractlocale", _tableDef );
            public static readonly IntegerColumn BARCODETYPE = DatabaseColumn.Create<IntegerColumn>( "barcodetype", _tableDef );
            public static readonly IntegerColumn TAGDIRECTION = DatabaseColumn.Create<IntegerColumn>( "tagdirection", _tableDef );
            public static readonly IntegerColumn TAGDISTANCE = DatabaseColumn.Create<IntegerColumn>( "tagdistance", _tableDef );
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( "itemtypenum", _tableDef );
            public static readonly IntegerColumn APPLYRULES3 = DatabaseColumn.Create<IntegerColumn>( "applyrules3", _tableDef );

            /// <summary>
            /// Lists all 29 handles in the same order as the ColumnDefinition array passed to
            /// TableDefinition in initTableDef. Adding a column means adding it to both lists, in
            /// the same position.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { ZONEFORMFIELDNUM, ZONEOCRFORMNUM, ITEMPAGENUM, KEYTYPENUM, ZONELEFT, ZONETOP, ZONERIGHT, ZONEBOTTOM, FILTERTYPE, MATCHEXPRESSION, APPLYRULES, GROUPID, VBSCRIPTNUM, AGGREGATEGUID, NEGEXPRESSION, TRASHEXPRESSION, APPLYRULES2, SEQNUM, ZONEGROUPNAME, KEYSETNAME, OMRRULES, DISPLAYCOLOR, SUSPECTCOLOR, EXTRACTLOCALE, BARCODETYPE, TAGDIRECTION, TAGDISTANCE, ITEMTYPENUM, APPLYRULES3 } );
        }

        /// <summary>
        /// The same column names as compile-time constants, for use where a plain string is needed.
        /// They repeat the literals used in Columns, in initTableDef and in each setter, so a
        /// rename has to change every one of those places.
        /// </summary>
        public static class ColumnNames
        {
            public const string ZONEFORMFIELDNUM = "zoneformfieldnum";
            public const string ZONEOCRFORMNUM = "zoneocrformnum";
            public const string ITEMPAGENUM = "itempagenum";
            public const string KEYTYPENUM = "keytypenum";
            public const string ZONELEFT = "zoneleft";
            public const string ZONETOP = "zonetop";
            public const string ZONERIGHT = "zoneright";
            public const string ZONEBOTTOM = "zonebottom";
            public const string FILTERTYPE = "filtertype";
            public const string MATCHEXPRESSION = "matchexpression";
            public const string APPLYRULES = "applyrules";
            public const string GROUPID = "groupid";
            public const string VBSCRIPTNUM = "vbscriptnum";
            public const string AGGREGATEGUID = "aggregateguid";
            public const string NEGEXPRESSION = "negexpression";
            public const string TRASHEXPRESSION = "trashexpression";
            public const string APPLYRULES2 = "applyrules2";
            public const string SEQNUM = "seqnum";
            public const string ZONEGROUPNAME = "zonegroupname";
            public const string KEYSETNAME = "keysetname";
            public const string OMRRULES = "omrrules";
            public const string DISPLAYCOLOR = "displaycolor";
            public const string SUSPECTCOLOR = "suspectcolor";
            public const string EXTRACTLOCALE = "extractlocale";
            public const string BARCODETYPE = "barcodetype";
            public const string TAGDIRECTION = "tagdirection";
            public const string TAGDISTANCE = "tagdistance";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string APPLYRULES3 = "applyrules3";
        }
        #endregion   // DataObject implementation

        #region Methods

        #region Initialize
        /// <summary>
        /// Called once, from the static initializer of _tableDef. It builds a ColumnDefinition for
        /// each column, two indexes, and the TableDefinition that holds them. It works only with
        /// ColumnDefinition objects and must not touch Columns, because those fields read
        /// _tableDef, which would still be null while this initializer is running.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Integer columns are declared with no length argument; only the Char columns below
            // pass a width.
            ColumnDefinition col_zoneformfieldnum = new ColumnDefinition( "zoneformfieldnum", DataType.Integer );
            // Each Property string names the private field in this class that holds the column's
            // value. For example, "_zoneformfieldnum" matches the long field of that name further
            // down.
            col_zoneformfieldnum.Property = "_zoneformfieldnum";
            // The only column with IsPrimary set to true, and the only one with a nonzero
            // MaxNumKey (395). Every other column sets MaxNumKey to 0.
            col_zoneformfieldnum.IsPrimary = true;
            // IsIdentity is false here, so the database does not assign this key; SetMaxnumKey
            // below supplies it instead.
            col_zoneformfieldnum.IsIdentity = false;
            col_zoneformfieldnum.MaxNumKey = 395;

            // From here on, each column repeats the same pattern: not primary, not identity,
            // MaxNumKey 0. Only the name, the Property string, the data type and, for Char
            // columns, the width differ.
            ColumnDefinition col_zoneocrformnum = new ColumnDefinition( "zoneocrformnum", DataType.Integer );
            col_zoneocrformnum.Property = "_zoneocrformnum";
            col_zoneocrformnum.IsPrimary = false;
            col_zoneocrformnum.IsIdentity = false;
            col_zoneocrformnum.MaxNumKey = 0;

            ColumnDefinition col_itempagenum = new ColumnDefinition( "itempagenum", DataType.Integer );
            col_itempagenum.Property = "_itempagenum";
            col_itempagenum.IsPrimary = false;
            col_itempagenum.IsIdentity = false;
            col_itempagenum.MaxNumKey = 0;

            ColumnDefinition col_keytypenum = new ColumnDefinition( "keytypenum", DataType.Integer );
            col_keytypenum.Property = "_keytypenum";
            col_keytypenum.IsPrimary = false;
            col_keytypenum.IsIdentity = false;
            col_keytypenum.MaxNumKey = 0;

            ColumnDefinition col_zoneleft = new ColumnDefinition( "zoneleft", DataType.Integer );
            col_zoneleft.Property = "_zoneleft";
            col_zoneleft.IsPrimary = false;
            col_zoneleft.IsIdentity = false;
            col_zoneleft.MaxNumKey = 0;

            ColumnDefinition col_zonetop = new ColumnDefinition( "zonetop", DataType.Integer );
            col_zonetop.Property = "_zonetop";
            col_zonetop.IsPrimary = false;
            col_zonetop.IsIdentity = false;
            col_zonetop.MaxNumKey = 0;

            ColumnDefinition col_zoneright = new ColumnDefinition( "zoneright", DataType.Integer );
            col_zoneright.Property = "_zoneright";
            col_zoneright.IsPrimary = false;
            col_zoneright.IsIdentity = false;
            col_zoneright.MaxNumKey = 0;

            ColumnDefinition col_zonebottom = new ColumnDefinition( "zonebottom", DataType.Integer );
            col_zonebottom.Property = "_zonebottom";
            col_zonebottom.IsPrimary = false;
            col_zonebottom.IsIdentity = false;
            col_zonebottom.MaxNumKey = 0;

            ColumnDefinition col_filtertype = new ColumnDefinition( "filtertype", DataType.Integer );
            col_filtertype.Property = "_filtertype";
            col_filtertype.IsPrimary = false;
            col_filtertype.IsIdentity = false;
            col_filtertype.MaxNumKey = 0;

            // A Char column of width 255; negexpression and trashexpression use the same width.
            // The matching property setter stores whatever string it is given and does not check
            // it against this width.
            ColumnDefinition col_matchexpression = new ColumnDefinition( "matchexpression", DataType.Char, 255 );
            col_matchexpression.Property = "_matchexpression";
            col_matchexpression.IsPrimary = false;
            col_matchexpression.IsIdentity = false;
            col_matchexpression.MaxNumKey = 0;

            ColumnDefinition col_applyrules = new ColumnDefinition( "applyrules", DataType.Integer );
            col_applyrules.Property = "_applyrules";
            col_applyrules.IsPrimary = false;
            col_applyrules.IsIdentity = false;
            col_applyrules.MaxNumKey = 0;

            ColumnDefinition col_groupid = new ColumnDefinition( "groupid", DataType.Integer );
            col_groupid.Property = "_groupid";
            col_groupid.IsPrimary = false;
            col_groupid.IsIdentity = false;
            col_groupid.MaxNumKey = 0;

            ColumnDefinition col_vbscriptnum = new ColumnDefinition( "vbscriptnum", DataType.Integer );
            col_vbscriptnum.Property = "_vbscriptnum";
            col_vbscriptnum.IsPrimary = false;
            col_vbscriptnum.IsIdentity = false;
            col_vbscriptnum.MaxNumKey = 0;

            // A Char column of width 50, narrower than the expression columns.
            ColumnDefinition col_aggregateguid = new ColumnDefinition( "aggregateguid", DataType.Char, 50 );
            col_aggregateguid.Property = "_aggregateguid";
            col_aggregateguid.IsPrimary = false;
            col_aggregateguid.IsIdentity = false;
            col_aggregateguid.MaxNumKey = 0;

            ColumnDefinition col_negexpression = new ColumnDefinition( "negexpression", DataType.Char, 255 );
            col_negexpression.Property = "_negexpression";
            col_negexpression.IsPrimary = false;
            col_negexpression.IsIdentity = false;
            col_negexpression.MaxNumKey = 0;

            ColumnDefinition col_trashexpression = new ColumnDefinition( "trashexpression", DataType.Char, 255 );
            col_trashexpression.Property = "_trashexpression";
            col_trashexpression.IsPrimary = false;
            col_trashexpression.IsIdentity = false;
            col_trashexpression.MaxNumKey = 0;

            ColumnDefinition col_applyrules2 = new ColumnDefinition( "applyrules2", DataType.Integer );
            col_applyrules2.Property = "_applyrules2";
            col_applyrules2.IsPrimary = false;
            col_applyrules2.IsIdentity = false;
            col_applyrules2.MaxNumKey = 0;

            ColumnDefinition col_seqnum = new ColumnDefinition( "seqnum", DataType.Integer );
            col_seqnum.Property = "_seqnum";
            col_seqnum.IsPrimary = false;
            col_seqnum.IsIdentity = false;
            col_seqnum.MaxNumKey = 0;

            // A Char column of width 100.
            ColumnDefinition col_zonegroupname = new ColumnDefinition( "zonegroupname", DataType.Char, 100 );
            col_zonegroupname.Property = "_zonegroupname";
            col_zonegroupname.IsPrimary = false;
            col_zonegroupname.IsIdentity = false;
            col_zonegroupname.MaxNumKey = 0;

            // A Char column of width 80.
            ColumnDefinition col_keysetname = new ColumnDefinition( "keysetname", DataType.Char, 80 );
            col_keysetname.Property = "_keysetname";
            col_keysetname.IsPrimary = false;
            col_keysetname.IsIdentity = false;
            col_keysetname.MaxNumKey = 0;

            ColumnDefinition col_omrrules = new ColumnDefinition( "omrrules", DataType.Integer );
            col_omrrules.Property = "_omrrules";
            col_omrrules.IsPrimary = false;
            col_omrrules.IsIdentity = false;
            col_omrrules.MaxNumKey = 0;

            ColumnDefinition col_displaycolor = new ColumnDefinition( "displaycolor", DataType.Integer );
            col_displaycolor.Property = "_displaycolor";
            col_displaycolor.IsPrimary = false;
            col_displaycolor.IsIdentity = false;
            col_displaycolor.MaxNumKey = 0;

            ColumnDefinition col_suspectcolor = new ColumnDefinition( "suspectcolor", DataType.Integer );
            col_suspectcolor.Property = "_suspectcolor";
            col_suspectcolor.IsPrimary = false;
            col_suspectcolor.IsIdentity = false;
            col_suspectcolor.MaxNumKey = 0;

            ColumnDefinition col_extractlocale = new ColumnDefinition( "extractlocale", DataType.Integer );
            col_extractlocale.Property = "_extractlocale";
            col_extractlocale.IsPrimary = false;
            col_extractlocale.IsIdentity = false;
            col_extractlocale.MaxNumKey = 0;

            ColumnDefinition col_barcodetype = new ColumnDefinition( "barcodetype", DataType.Integer );
            col_barcodetype.Property = "_barcodetype";
            col_barcodetype.IsPrimary = false;
            col_barcodetype.IsIdentity = false;
            col_barcodetype.MaxNumKey = 0;

            ColumnDefinition col_tagdirection = new ColumnDefinition( "tagdirection", DataType.Integer );
            col_tagdirection.Property = "_tagdirection";
            col_tagdirection.IsPrimary = false;
            col_tagdirection.IsIdentity = false;
            col_tagdirection.MaxNumKey = 0;

            ColumnDefinition col_tagdistance = new ColumnDefinition( "tagdistance", DataType.Integer );
            col_tagdistance.Property = "_tagdistance";
            col_tagdistance.IsPrimary = false;
            col_tagdistance.IsIdentity = false;
            col_tagdistance.MaxNumKey = 0;

            ColumnDefinition col_itemtypenum = new ColumnDefinition( "itemtypenum", DataType.Integer );
            col_itemtypenum.Property = "_itemtypenum";
            col_itemtypenum.IsPrimary = false;
            col_itemtypenum.IsIdentity = false;
            col_itemtypenum.MaxNumKey = 0;

            ColumnDefinition col_applyrules3 = new ColumnDefinition( "applyrules3", DataType.Integer );
            col_applyrules3.Property = "_applyrules3";
            col_applyrules3.IsPrimary = false;
            col_applyrules3.IsIdentity = false;
            col_applyrules3.MaxNumKey = 0;

            // A unique index on the key column alone, so two rows cannot share a zoneformfieldnum.
            IndexDefinition ind_zoneformfields1 = new IndexDefinition("zoneformfields1", new ColumnDefinition[] { col_zoneformfieldnum }, DbSpace.dranerel );
            ind_zoneformfields1.IsUnique = true;

            // A second index, on zoneocrformnum alone. IsUnique is not set for it here, unlike the
            // key index.
            IndexDefinition ind_zoneformfields2 = new IndexDefinition("zoneformfields2", new ColumnDefinition[] { col_zoneocrformnum }, DbSpace.dranerel );

            // The order of this array is the table's column order and should match Columns.All.
            // The last two arguments tie the table to this class and to the "dranerel" space.
            return new TableDefinition( "zoneformfields", new ColumnDefinition[] { col_zoneformfieldnum, col_zoneocrformnum, col_itempagenum, col_keytypenum, col_zoneleft, col_zonetop, col_zoneright, col_zonebottom, col_filtertype, col_matchexpression, col_applyrules, col_groupid, col_vbscriptnum, col_aggregateguid, col_negexpression, col_trashexpression, col_applyrules2, col_seqnum, col_zonegroupname, col_keysetname, col_omrrules, col_displaycolor, col_suspectcolor, col_extractlocale, col_barcodetype, col_tagdirection, col_tagdistance, col_itemtypenum, col_applyrules3 }, new IndexDefinition[] { ind_zoneformfields1, ind_zoneformfields2 }, DbSpace.dranerel, typeof(zoneformfields), "dranerel" );
        }

        /// <summary>
        /// Built once per process when the type is first used, and returned by GetTableDefinition.
        /// Because it is static, it belongs to no instance and is never part of an object's
        /// serialized data.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// The six string-backed columns start at the shared default string from Default rather
        /// than at null. The long fields below get no initializer and start at zero.
        /// </summary>
        private string _matchexpression = Default.ONBASE_DEFAULT_STRING;
        private string _aggregateguid = Default.ONBASE_DEFAULT_STRING;
        private string _negexpression = Default.ONBASE_DEFAULT_STRING;
        private string _trashexpression = Default.ONBASE_DEFAULT_STRING;
        private string _zonegroupname = Default.ONBASE_DEFAULT_STRING;
        private string _keysetname = Default.ONBASE_DEFAULT_STRING;
        #endregion
        #endregion   // Methods

        #region Properties

        /// <summary>
        /// Primary key. A value of zero is treated as "no key yet" by SetMaxnumKey, and a new
        /// object starts at zero because its backing field has no initializer.
        /// </summary>
        public long zoneformfieldnum
        {
            get
            {
                return _zoneformfieldnum;
            }
            set
            {
                // Every setter follows this same pattern: it passes a reference to its own backing
                // field, the new value, and the column name string, which must match the
                // ColumnDefinition name in initTableDef.
                setFieldIfDifferent( ref _zoneformfieldnum, value, "zoneformfieldnum" );
            }
        }

        /// <summary>
        /// Holds the value of the column covered by the second, non-unique index.
        /// </summary>
        public long zoneocrformnum
        {
            get
            {
                return _zoneocrformnum;
            }
            set
            {
                setFieldIfDifferent( ref _zoneocrformnum, value, "zoneocrformnum" );
            }
        }

        public long itempagenum
        {
            get
            {
                return _itempagenum;
            }
            set
            {
                setFieldIfDifferent( ref _itempagenum, value, "itempagenum" );
            }
        }

        public long keytypenum
        {
            get
            {
                return _keytypenum;
            }
            set
            {
                setFieldIfDifferent( ref _keytypenum, value, "keytypenum" );
            }
        }

        /// <summary>
        /// zoneleft, zonetop, zoneright and zonebottom are stored exactly as given. Nothing in this
        /// class checks their order or sign; for example, setting zoneleft to 500 and zoneright to
        /// 100 is accepted unchanged.
        /// </summary>
        public long zoneleft
        {
            get
            {
                return _zoneleft;
            }
            set
            {
                setFieldIfDifferent( ref _zoneleft, value, "zoneleft" );
            }
        }

        public long zonetop
        {
            get
            {
                return _zonetop;
            }
            set
            {
                setFieldIfDifferent( ref _zonetop, value, "zonetop" );
            }
        }

        public long zoneright
        {
            get
            {
                return _zoneright;
            }
            set
            {
                setFieldIfDifferent( ref _zoneright, value, "zoneright" );
            }
        }

        public long zonebottom
        {
            get
            {
                return _zonebottom;
            }
            set
            {
                setFieldIfDifferent( ref _zonebottom, value, "zonebottom" );
            }
        }

        public long filtertype
        {
            get
            {
                return _filtertype;
            }
            set
            {
                setFieldIfDifferent( ref _filtertype, value, "filtertype" );
            }
        }

        /// <summary>
        /// String-backed property. Its getter returns the default string until a value is set or
        /// mapped in.
        /// </summary>
        public string matchexpression
        {
            get
            {
                return _matchexpression;
            }
            set
            {
                // A null value is passed on to setFieldIfDifferent unchanged. This class does not
                // replace null with the default string.
                setFieldIfDifferent( ref _matchexpression, value, "matchexpression" );
            }
        }

        public long applyrules
        {
            get
            {
                return _applyrules;
            }
            set
            {
                setFieldIfDifferent( ref _applyrules, value, "applyrules" );
            }
        }

        public long groupid
        {
            get
            {
                return _groupid;
            }
            set
            {
                setFieldIfDifferent( ref _groupid, value, "groupid" );
            }
        }

        public long vbscriptnum
        {
            get
            {
                return _vbscriptnum;
            }
            set
            {
                setFieldIfDifferent( ref _vbscriptnum, value, "vbscriptnum" );
            }
        }

        public string aggregateguid
        {
            get
            {
                return _aggregateguid;
            }
            set
            {
                setFieldIfDifferent( ref _aggregateguid, value, "aggregateguid" );
            }
        }

        public string negexpression
        {
            get
            {
                return _negexpression;
            }
            set
            {
                setFieldIfDifferent( ref _negexpression, value, "negexpression" );
            }
        }

        public string trashexpression
        {
            get
            {
                return _trashexpression;
            }
            set
            {
                setFieldIfDifferent( ref _trashexpression, value, "trashexpression" );
            }
        }

        public long applyrules2
        {
            get
            {
                return _applyrules2;
            }
            set
            {
                setFieldIfDifferent( ref _applyrules2, value, "applyrules2" );
            }
        }

        /// <summary>
        /// Another long column, stored as given with no range check. Any ordering of rows by this
        /// value happens outside this class.
        /// </summary>
        public long seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                setFieldIfDifferent( ref _seqnum, value, "seqnum" );
            }
        }

        public string zonegroupname
        {
            get
            {
                return _zonegroupname;
            }
            set
            {
                setFieldIfDifferent( ref _zonegroupname, value, "zonegroupname" );
            }
        }

        public string keysetname
        {
            get
            {
                return _keysetname;
            }
            set
            {
                setFieldIfDifferent( ref _keysetname, value, "keysetname" );
            }
        }

        public long omrrules
        {
            get
            {
                return _omrrules;
            }
            set
            {
                setFieldIfDifferent( ref _omrrules, value, "omrrules" );
            }
        }

        public long displaycolor
        {
            get
            {
                return _displaycolor;
            }
            set
            {
                setFieldIfDifferent( ref _displaycolor, value, "displaycolor" );
            }
        }

        public long suspectcolor
        {
            get
            {
                return _suspectcolor;
            }
            set
            {
                setFieldIfDifferent( ref _suspectcolor, value, "suspectcolor" );
            }
        }

        public long extractlocale
        {
            get
            {
                return _extractlocale;
            }
            set
            {
                setFieldIfDifferent( ref _extractlocale, value, "extractlocale" );
            }
        }

        public long barcodetype
        {
            get
            {
                return _barcodetype;
            }
            set
            {
                setFieldIfDifferent( ref _barcodetype, value, "barcodetype" );
            }
        }

        public long tagdirection
        {
            get
            {
                return _tagdirection;
            }
            set
            {
                setFieldIfDifferent( ref _tagdirection, value, "tagdirection" );
            }
        }

        public long tagdistance
        {
            get
            {
                return _tagdistance;
            }
            set
            {
                setFieldIfDifferent( ref _tagdistance, value, "tagdistance" );
            }
        }

        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
                setFieldIfDifferent( ref _itemtypenum, value, "itemtypenum" );
            }
        }

        public long applyrules3
        {
            get
            {
                return _applyrules3;
            }
            set
            {
                setFieldIfDifferent( ref _applyrules3, value, "applyrules3" );
            }
        }

        /// <summary>
        /// Backing fields for the 23 integer columns, passed by reference both to the setters and
        /// to the map delegate in InitializeColumns. Each name must stay equal to the Property
        /// string given for its column in initTableDef.
        /// </summary>
        private long _zoneformfieldnum;
        private long _zoneocrformnum;
        private long _itempagenum;
        private long _keytypenum;
        private long _zoneleft;
        private long _zonetop;
        private long _zoneright;
        private long _zonebottom;
        private long _filtertype;
        private long _applyrules;
        private long _groupid;
        private long _vbscriptnum;
        private long _applyrules2;
        private long _seqnum;
        private long _omrrules;
        private long _displaycolor;
        private long _suspectcolor;
        private long _extractlocale;
        private long _barcodetype;
        private long _tagdirection;
        private long _tagdistance;
        private long _itemtypenum;
        private long _applyrules3;

        /// <summary>
        /// A cache for TableName, filled on first read. It is static, so all instances share it.
        /// </summary>
        private static string _tableName = null;

        /// <summary>TableName</summary>
        public static string TableName
        {
            get
            {
                // It is computed only while the field is still null, so after the first read every
                // later call returns the cached string.
                if( _tableName == null )
                {
                    // Uses the class's own type name, "zoneformfields", which happens to equal the
                    // table name passed to TableDefinition. Renaming the class would change this
                    // value but not the table name given in initTableDef.
                    _tableName = typeof( zoneformfields ).Name;
                }
                return _tableName;
            }
        }

        #endregion   // Properties

        #region DataObject implementation
        /// <summary>
        /// Gives the builder a delegate rather than values. The delegate captures this instance and
        /// passes each backing field by reference, so the mapper can both read a field and assign
        /// to it.
        /// </summary>
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // One MapColumn call per column, 29 in all, in the same order as Columns.All. A field
            // left out of this list would not be connected to its column by the mapper.
            builder.SetMapAction(
                delegate( IDataObjectMapper objectMapper )
                {
                    // The key field is mapped like any other column. Assignments made through this
                    // reference go straight to the field and bypass the zoneformfieldnum setter.
                    objectMapper.MapColumn( ref this._zoneformfieldnum, Columns.ZONEFORMFIELDNUM );
                    objectMapper.MapColumn( ref this._zoneocrformnum, Columns.ZONEOCRFORMNUM );
                    objectMapper.MapColumn( ref this._itempagenum, Columns.ITEMPAGENUM );
                    objectMapper.MapColumn( ref this._keytypenum, Columns.KEYTYPENUM );
                    objectMapper.MapColumn( ref this._zoneleft, Columns.ZONELEFT );
                    objectMapper.MapColumn( ref this._zonetop, Columns.ZONETOP );
                    objectMapper.MapColumn( ref this._zoneright, Columns.ZONERIGHT );
                    objectMapper.MapColumn( ref this._zonebottom, Columns.ZONEBOTTOM );
                    objectMapper.MapColumn( ref this._filtertype, Columns.FILTERTYPE );
                    // String fields are mapped with CharColumn handles, and long fields with
                    // IntegerColumn handles. Each field's type has to match the kind of handle it
                    // is paired with.
                    objectMapper.MapColumn( ref this._matchexpression, Columns.MATCHEXPRESSION );
                    objectMapper.MapColumn( ref this._applyrules, Columns.APPLYRULES );
                    objectMapper.MapColumn( ref this._groupid, Columns.GROUPID );
                    objectMapper.MapColumn( ref this._vbscriptnum, Columns.VBSCRIPTNUM );
                    objectMapper.MapColumn( ref this._aggregateguid, Columns.AGGREGATEGUID );
                    objectMapper.MapColumn( ref this._negexpression, Columns.NEGEXPRESSION );
                    objectMapper.MapColumn( ref this._trashexpression, Columns.TRASHEXPRESSION );
                    objectMapper.MapColumn( ref this._applyrules2, Columns.APPLYRULES2 );
                    objectMapper.MapColumn( ref this._seqnum, Columns.SEQNUM );
                    objectMapper.MapColumn( ref this._zonegroupname, Columns.ZONEGROUPNAME );
                    objectMapper.MapColumn( ref this._keysetname, Columns.KEYSETNAME );
                    objectMapper.MapColumn( ref this._omrrules, Columns.OMRRULES );
                    objectMapper.MapColumn( ref this._displaycolor, Columns.DISPLAYCOLOR );
                    objectMapper.MapColumn( ref this._suspectcolor, Columns.SUSPECTCOLOR );
                    objectMapper.MapColumn( ref this._extractlocale, Columns.EXTRACTLOCALE );
                    objectMapper.MapColumn( ref this._barcodetype, Columns.BARCODETYPE );
                    objectMapper.MapColumn( ref this._tagdirection, Columns.TAGDIRECTION );
                    objectMapper.MapColumn( ref this._tagdistance, Columns.TAGDISTANCE );
                    objectMapper.MapColumn( ref this._itemtypenum, Columns.ITEMTYPENUM );
                    objectMapper.MapColumn( ref this._applyrules3, Columns.APPLYRULES3 );
                }
            );
        }

        /// <summary>
        /// Fills in the primary key for a given data source, but only when the key is still zero.
        /// For example, a new object with key 0 receives a generated value, while an object already
        /// holding key 42 keeps 42 and the generator is not called.
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName )
        {
            // Zero is the only value that counts as "no key". Any negative or positive key,
            // including one set directly by a caller, is left unchanged.
            if( zoneformfieldnum == 0 )
            {
                // The key comes from the shared legacy key source named by
                // LegacyKeys.ZoneFormFieldNum for this data source, not from the database, because
                // the key column is not an identity column.
                // The key goes through the property, not the field, so setFieldIfDifferent sees
                // the new key the same way it sees any other edit.
                zoneformfieldnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.ZoneFormFieldNum );
            }
        }

        /// <summary>
        /// Returns false for every instance of this type.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #endregion   // DataObject implementation
    }
}
