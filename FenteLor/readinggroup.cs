/*
 * Maps one row of the readinggroup table onto a serializable object built on
 * Meldanix.Data.DataObject. One static TableDefinition is built once by initTableDef and describes
 * the 22 columns and two indexes. GetTableDefinition hands that definition to the base class, and
 * the nested Columns class builds its typed column objects against it. InitializeColumns binds
 * each backing field by reference to its column, while the public properties send writes through
 * setFieldIfDifferent with the column name. SetMaxnumKey fills the primary key from a legacy
 * counter only while the key is still zero.
 */
using Microsoft.Extensions.Logging;
using System.Linq;

namespace FenteLor {
#pragma warning disable

/// <summary>
/// Data class for table, readinggroup.
/// </summary>
    [System.Serializable()]
    public sealed class readinggroup : Meldanix.Data.DataObject {
        /// <summary>
        /// Primary key value. Zero means unassigned: SetMaxnumKey draws a new key only while this
        /// is 0, so a freshly constructed object has no key until that call or an explicit
        /// assignment.
        /// </summary>
        private long _readinggroupnum;
        /// <summary>
        /// String columns start from Common.Default.ONBASE_DEFAULT_STRING rather than null, and
        /// long columns start from 0. Every one of the 22 mapped fields therefore has a defined
        /// value as soon as the object is constructed.
        /// </summary>
        private string _readinggroupname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _usagepolicy = Common.Default.ONBASE_DEFAULT_STRING;
        private string _bannertext = Common.Default.ONBASE_DEFAULT_STRING;
        private string _helptext = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The long fields back the Integer columns. Nothing in this class limits their range or
        /// gives the values a meaning, so any long is stored as given.
        /// </summary>
        private long _allowdocdelete;
        private long _enabledocappr;
        private long _requestdocappr;
        private long _hideoldrevisions;
        private string _acknowledgetext = Common.Default.ONBASE_DEFAULT_STRING;
        private long _viewauth;
        private long _viewallpages;
        private long _institution;
        private long _mustreadbydays;
        private long _notifybymail;
        private long _notifyrejected;
        private long _expirationdays;
        private long _digitalsignature;
        private long _enableexam;
        private long _allowrejection;
        /// <summary>
        /// Apart from readinggroupnum, this is the only column with its own index (readinggroup2 in
        /// initTableDef).
        /// </summary>
        private long _crgflags;
        private long _rejectionform;
        /// <summary>
        /// Built once when the type is initialised. The initialisers in Columns read this field,
        /// and reading it forces readinggroup's static initialisation first, so those column
        /// objects never see a null definition.
        /// </summary>
        [System.NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();


        /// <summary>
        /// Returns the shared static definition rather than building a new one. Every instance
        /// reports the same columns, lengths and indexes, so a change to initTableDef affects all
        /// of them.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// Each setter passes the backing field by reference, the new value and the column name to
        /// the base class's setFieldIfDifferent. The name string must equal the ColumnDefinition
        /// name in initTableDef, so renaming a column means changing the setter, Columns,
        /// ColumnNames and initTableDef together.
        /// </summary>
        public long readinggroupnum {
            get { return _readinggroupnum; }
            set { setFieldIfDifferent<long>(ref _readinggroupnum, value, "readinggroupnum"); }
        }

        /// <summary>
        /// Backs a Char column declared with length 255 in initTableDef. This setter neither trims
        /// the value nor checks its length.
        /// </summary>
        public string readinggroupname {
            get { return _readinggroupname; }
            set { setFieldIfDifferent<string>(ref _readinggroupname, value, "readinggroupname"); }
        }

        public string usagepolicy {
            get { return _usagepolicy; }
            set { setFieldIfDifferent<string>(ref _usagepolicy, value, "usagepolicy"); }
        }

        public string bannertext {
            get { return _bannertext; }
            set { setFieldIfDifferent<string>(ref _bannertext, value, "bannertext"); }
        }

        public string helptext {
            get { return _helptext; }
            set { setFieldIfDifferent<string>(ref _helptext, value, "helptext"); }
        }

        public long allowdocdelete {
            get { return _allowdocdelete; }
            set { setFieldIfDifferent<long>(ref _allowdocdelete, value, "allowdocdelete"); }
        }

        public long enabledocappr {
            get { return _enabledocappr; }
            set { setFieldIfDifferent<long>(ref _enabledocappr, value, "enabledocappr"); }
        }

        public long requestdocappr {
            get { return _requestdocappr; }
            set { setFieldIfDifferent<long>(ref _requestdocappr, value, "requestdocappr"); }
        }

        public long hideoldrevisions {
            get { return _hideoldrevisions; }
            set { setFieldIfDifferent<long>(ref _hideoldrevisions, value, "hideoldrevisions"); }
        }

        public string acknowledgetext {
            get { return _acknowledgetext; }
            set { setFieldIfDifferent<string>(ref _acknowledgetext, value, "acknowledgetext"); }
        }

        public long viewauth {
            get { return _viewauth; }
            set { setFieldIfDifferent<long>(ref _viewauth, value, "viewauth"); }
        }

        public long viewallpages {
            get { return _viewallpages; }
            set { setFieldIfDifferent<long>(ref _viewallpages, value, "viewallpages"); }
        }

        public long institution {
            get { return _institution; }
            set { setFieldIfDifferent<long>(ref _institution, value, "institution"); }
        }

        public long mustreadbydays {
            get { return _mustreadbydays; }
            set { setFieldIfDifferent<long>(ref _mustreadbydays, value, "mustreadbydays"); }
        }

        public long notifybymail {
            get { return _notifybymail; }
            set { setFieldIfDifferent<long>(ref _notifybymail, value, "notifybymail"); }
        }

        public long notifyrejected {
            get { return _notifyrejected; }
            set { setFieldIfDifferent<long>(ref _notifyrejected, value, "notifyrejected"); }
        }

        public long expirationdays {
            get { return _expirationdays; }
            set { setFieldIfDifferent<long>(ref _expirationdays, value, "expirationdays"); }
        }

        public long digitalsignature {
            get { return _digitalsignature; }
            set { setFieldIfDifferent<long>(ref _digitalsignature, value, "digitalsignature"); }
        }

        public long enableexam {
            get { return _enableexam; }
            set { setFieldIfDifferent<long>(ref _enableexam, value, "enableexam"); }
        }

        public long allowrejection {
            get { return _allowrejection; }
            set { setFieldIfDifferent<long>(ref _allowrejection, value, "allowrejection"); }
        }

        public long crgflags {
            get { return _crgflags; }
            set { setFieldIfDifferent<long>(ref _crgflags, value, "crgflags"); }
        }

        /// <summary>
        /// Last mapped column; it fills index 21 in initTableDef, the final slot of the 22-element
        /// array.
        /// </summary>
        public long rejectionform {
            get { return _rejectionform; }
            set { setFieldIfDifferent<long>(ref _rejectionform, value, "rejectionform"); }
        }

        private static string _tableName;
        /// <summary>
        /// Returns the CLR type name, readinggroup, which matches the table name string given to
        /// TableDefinition. Renaming the class would change this value but not the definition's
        /// name. The first call caches the string in _tableName; if two threads make the first call
        /// at once, each computes the same string, so whichever write lands last stores an
        /// identical value.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(readinggroup).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Typed column objects, each created by name against the shared _tableDef. Each one's kind
        /// matches the DataType in initTableDef: IntegerColumn for Integer columns, CharColumn for
        /// Char columns.
        /// </summary>
        public static class Columns {

            /// <summary>
            /// The key column is an IntegerColumn because column 0 is declared as DataType.Integer.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn READINGGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("readinggroupnum", _tableDef);

            public static readonly Meldanix.Data.CharColumn READINGGROUPNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("readinggroupname", _tableDef);

            public static readonly Meldanix.Data.CharColumn USAGEPOLICY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("usagepolicy", _tableDef);

            public static readonly Meldanix.Data.CharColumn BANNERTEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("bannertext", _tableDef);

            public static readonly Meldanix.Data.CharColumn HELPTEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("helptext", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn ALLOWDOCDELETE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("allowdocdelete", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn ENABLEDOCAPPR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("enabledocappr", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn REQUESTDOCAPPR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("requestdocappr", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn HIDEOLDREVISIONS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("hideoldrevisions", _tableDef);

            public static readonly Meldanix.Data.CharColumn ACKNOWLEDGETEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("acknowledgetext", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn VIEWAUTH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("viewauth", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn VIEWALLPAGES = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("viewallpages", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn INSTITUTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("institution", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn MUSTREADBYDAYS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mustreadbydays", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn NOTIFYBYMAIL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("notifybymail", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn NOTIFYREJECTED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("notifyrejected", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn EXPIRATIONDAYS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("expirationdays", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn DIGITALSIGNATURE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("digitalsignature", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn ENABLEEXAM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("enableexam", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn ALLOWREJECTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("allowrejection", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn CRGFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("crgflags", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn REJECTIONFORM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rejectionform", _tableDef);

            /// <summary>
            /// Lists all 22 columns, key first, in the same order as the definition array and the
            /// map action.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { READINGGROUPNUM, READINGGROUPNAME, USAGEPOLICY, BANNERTEXT, HELPTEXT, ALLOWDOCDELETE, ENABLEDOCAPPR, REQUESTDOCAPPR, HIDEOLDREVISIONS, ACKNOWLEDGETEXT, VIEWAUTH, VIEWALLPAGES, INSTITUTION, MUSTREADBYDAYS, NOTIFYBYMAIL, NOTIFYREJECTED, EXPIRATIONDAYS, DIGITALSIGNATURE, ENABLEEXAM, ALLOWREJECTION, CRGFLAGS, REJECTIONFORM });
        }
        /// <summary>
        /// Compile-time constants holding the same strings as the Columns entries and the setters.
        /// They can be used where a constant expression is required, such as attribute arguments or
        /// switch cases.
        /// </summary>
        public static class ColumnNames {
            public const string READINGGROUPNUM = "readinggroupnum";
            public const string READINGGROUPNAME = "readinggroupname";
            public const string USAGEPOLICY = "usagepolicy";
            public const string BANNERTEXT = "bannertext";
            public const string HELPTEXT = "helptext";
            public const string ALLOWDOCDELETE = "allowdocdelete";
            public const string ENABLEDOCAPPR = "enabledocappr";
            public const string REQUESTDOCAPPR = "requestdocappr";
            public const string HIDEOLDREVISIONS = "hideoldrevisions";
            public const string ACKNOWLEDGETEXT = "acknowledgetext";
            public const string VIEWAUTH = "viewauth";
            public const string VIEWALLPAGES = "viewallpages";
            public const string INSTITUTION = "institution";
            public const string MUSTREADBYDAYS = "mustreadbydays";
            public const string NOTIFYBYMAIL = "notifybymail";
            public const string NOTIFYREJECTED = "notifyrejected";
            public const string EXPIRATIONDAYS = "expirationdays";
            public const string DIGITALSIGNATURE = "digitalsignature";
            public const string ENABLEEXAM = "enableexam";
            public const string ALLOWREJECTION = "allowrejection";
            public const string CRGFLAGS = "crgflags";
            public const string REJECTIONFORM = "rejectionform";
        }
        /// <summary>
        /// Registers a map action that binds each backing field by reference to its typed column,
        /// so the mapper works on the fields directly and not through the property setters. Each
        /// field declared above is mapped exactly once. A new column needs a line here as well as
        /// entries in initTableDef, Columns, Columns.All and ColumnNames.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
                // The key column comes first, then the remaining columns in definition order.
                objectMapper.MapColumn(ref this._readinggroupnum, Columns.READINGGROUPNUM);
                objectMapper.MapColumn(ref this._readinggroupname, Columns.READINGGROUPNAME);
                objectMapper.MapColumn(ref this._usagepolicy, Columns.USAGEPOLICY);
                objectMapper.MapColumn(ref this._bannertext, Columns.BANNERTEXT);
                objectMapper.MapColumn(ref this._helptext, Columns.HELPTEXT);
                objectMapper.MapColumn(ref this._allowdocdelete, Columns.ALLOWDOCDELETE);
                objectMapper.MapColumn(ref this._enabledocappr, Columns.ENABLEDOCAPPR);
                objectMapper.MapColumn(ref this._requestdocappr, Columns.REQUESTDOCAPPR);
                objectMapper.MapColumn(ref this._hideoldrevisions, Columns.HIDEOLDREVISIONS);
                objectMapper.MapColumn(ref this._acknowledgetext, Columns.ACKNOWLEDGETEXT);
                objectMapper.MapColumn(ref this._viewauth, Columns.VIEWAUTH);
                objectMapper.MapColumn(ref this._viewallpages, Columns.VIEWALLPAGES);
                objectMapper.MapColumn(ref this._institution, Columns.INSTITUTION);
                objectMapper.MapColumn(ref this._mustreadbydays, Columns.MUSTREADBYDAYS);
                objectMapper.MapColumn(ref this._notifybymail, Columns.NOTIFYBYMAIL);
                objectMapper.MapColumn(ref this._notifyrejected, Columns.NOTIFYREJECTED);
                objectMapper.MapColumn(ref this._expirationdays, Columns.EXPIRATIONDAYS);
                objectMapper.MapColumn(ref this._digitalsignature, Columns.DIGITALSIGNATURE);
                objectMapper.MapColumn(ref this._enableexam, Columns.ENABLEEXAM);
                objectMapper.MapColumn(ref this._allowrejection, Columns.ALLOWREJECTION);
                objectMapper.MapColumn(ref this._crgflags, Columns.CRGFLAGS);
                // The final mapping; the count here must stay at 22 to match the definition array.
                objectMapper.MapColumn(ref this._rejectionform, Columns.REJECTIONFORM);
            });
        }
        /// <summary>
        /// Example: a new object has readinggroupnum 0, so the first call stores the drawn key, say
        /// 42. A second call sees 42 and does nothing, so repeated calls before an insert draw at
        /// most one key. An object whose key is already nonzero is never renumbered.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            // Zero is the only value treated as unassigned; a negative key is kept as it is.
            if (this.readinggroupnum == 0) {
                // New keys come from the shared legacy counter named by
                // LegacyKeys.ReadingGroupNum, not from a database identity column, so column 0 is
                // declared with IsIdentity false. Rows inserted outside this path must keep that
                // counter in step, or later drawn keys can collide with them.
                // Goes through the property setter rather than the field, so the new key follows
                // the same change path as any other assignment.
                this.readinggroupnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ReadingGroupNum);
            }
        }

        /// <summary>
        /// Fixed at false for this type; its key comes from SetMaxnumKey above.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;
        /// <summary>
        /// Called once, from the static initialiser of _tableDef. The array size of 22 must equal
        /// the number of entries filled below. Each entry sets the database column name, the type
        /// (plus a length for Char), the backing field name in Property, and the key flags.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            var _columns = new Meldanix.Data.ColumnDefinition[22];
            _columns[0] = new Meldanix.Data.ColumnDefinition("readinggroupnum", Meldanix.Data.DataType.Integer);
            // Property names the private backing field, not the public property, and it matches
            // the field passed by reference in InitializeColumns.
            _columns[0].Property = "_readinggroupnum";
            _columns[0].IsPrimary = true;
            _columns[0].IsIdentity = false;
            // Only the key column has a nonzero MaxNumKey; every other column sets it to 0.
            _columns[0].MaxNumKey = 161;
            // Char columns take a length as a third argument; this one is 255.
            _columns[1] = new Meldanix.Data.ColumnDefinition("readinggroupname", Meldanix.Data.DataType.Char, 255);
            _columns[1].Property = "_readinggroupname";
            _columns[1].IsPrimary = false;
            _columns[1].IsIdentity = false;
            _columns[1].MaxNumKey = 0;
            _columns[2] = new Meldanix.Data.ColumnDefinition("usagepolicy", Meldanix.Data.DataType.Char, 255);
            _columns[2].Property = "_usagepolicy";
            _columns[2].IsPrimary = false;
            _columns[2].IsIdentity = false;
            _columns[2].MaxNumKey = 0;
            _columns[3] = new Meldanix.Data.ColumnDefinition("bannertext", Meldanix.Data.DataType.Char, 255);
            _columns[3].Property = "_bannertext";
            _columns[3].IsPrimary = false;
            _columns[3].IsIdentity = false;
            _columns[3].MaxNumKey = 0;
            // Length 250 here, unlike the other text columns at 255; the setter does not enforce
            // either limit.
            _columns[4] = new Meldanix.Data.ColumnDefinition("helptext", Meldanix.Data.DataType.Char, 250);
            _columns[4].Property = "_helptext";
            _columns[4].IsPrimary = false;
            _columns[4].IsIdentity = false;
            _columns[4].MaxNumKey = 0;
            _columns[5] = new Meldanix.Data.ColumnDefinition("allowdocdelete", Meldanix.Data.DataType.Integer);
            _columns[5].Property = "_allowdocdelete";
            _columns[5].IsPrimary = false;
            _columns[5].IsIdentity = false;
            _columns[5].MaxNumKey = 0;
            _columns[6] = new Meldanix.Data.ColumnDefinition("enabledocappr", Meldanix.Data.DataType.Integer);
            _columns[6].Property = "_enabledocappr";
            _columns[6].IsPrimary = false;
            _columns[6].IsIdentity = false;
            _columns[6].MaxNumKey = 0;
            _columns[7] = new Meldanix.Data.ColumnDefinition("requestdocappr", Meldanix.Data.DataType.Integer);
            _columns[7].Property = "_requestdocappr";
            _columns[7].IsPrimary = false;
            _columns[7].IsIdentity = false;
            _columns[7].MaxNumKey = 0;
            _columns[8] = new Meldanix.Data.ColumnDefinition("hideoldrevisions", Meldanix.Data.DataType.Integer);
            _columns[8].Property = "_hideoldrevisions";
            _columns[8].IsPrimary = false;
            _columns[8].IsIdentity = false;
            _columns[8].MaxNumKey = 0;
            _columns[9] = new Meldanix.Data.ColumnDefinition("acknowledgetext", Meldanix.Data.DataType.Char, 255);
            _columns[9].Property = "_acknowledgetext";
            _columns[9].IsPrimary = false;
            _columns[9].IsIdentity = false;
            _columns[9].MaxNumKey = 0;
            _columns[10] = new Meldanix.Data.ColumnDefinition("viewauth", Meldanix.Data.DataType.Integer);
            _columns[10].Property = "_viewauth";
            _columns[10].IsPrimary = false;
            _columns[10].IsIdentity = false;
            _columns[10].MaxNumKey = 0;
            _columns[11] = new Meldanix.Data.ColumnDefinition("viewallpages", Meldanix.Data.DataType.Integer);
            _columns[11].Property = "_viewallpages";
            _columns[11].IsPrimary = false;
            _columns[11].IsIdentity = false;
            _columns[11].MaxNumKey = 0;
            _columns[12] = new Meldanix.Data.ColumnDefinition("institution", Meldanix.Data.DataType.Integer);
            _columns[12].Property = "_institution";
            _columns[12].IsPrimary = false;
            _columns[12].IsIdentity = false;
            _columns[12].MaxNumKey = 0;
            _columns[13] = new Meldanix.Data.ColumnDefinition("mustreadbydays", Meldanix.Data.DataType.Integer);
            _columns[13].Property = "_mustreadbydays";
            _columns[13].IsPrimary = false;
            _columns[13].IsIdentity = false;
            _columns[13].MaxNumKey = 0;
            _columns[14] = new Meldanix.Data.ColumnDefinition("notifybymail", Meldanix.Data.DataType.Integer);
            _columns[14].Property = "_notifybymail";
            _columns[14].IsPrimary = false;
            _columns[14].IsIdentity = false;
            _columns[14].MaxNumKey = 0;
            _columns[15] = new Meldanix.Data.ColumnDefinition("notifyrejected", Meldanix.Data.DataType.Integer);
            _columns[15].Property = "_notifyrejected";
            _columns[15].IsPrimary = false;
            _columns[15].IsIdentity = false;
            _columns[15].MaxNumKey = 0;
            _columns[16] = new Meldanix.Data.ColumnDefinition("expirationdays", Meldanix.Data.DataType.Integer);
            _columns[16].Property = "_expirationdays";
            _columns[16].IsPrimary = false;
            _columns[16].IsIdentity = false;
            _columns[16].MaxNumKey = 0;
            _columns[17] = new Meldanix.Data.ColumnDefinition("digitalsignature", Meldanix.Data.DataType.Integer);
            _columns[17].Property = "_digitalsignature";
            _columns[17].IsPrimary = false;
            _columns[17].IsIdentity = false;
            _columns[17].MaxNumKey = 0;
            _columns[18] = new Meldanix.Data.ColumnDefinition("enableexam", Meldanix.Data.DataType.Integer);
            _columns[18].Property = "_enableexam";
            _columns[18].IsPrimary = false;
            _columns[18].IsIdentity = false;
            _columns[18].MaxNumKey = 0;
            _columns[19] = new Meldanix.Data.ColumnDefinition("allowrejection", Meldanix.Data.DataType.Integer);
            _columns[19].Property = "_allowrejection";
            _columns[19].IsPrimary = false;
            _columns[19].IsIdentity = false;
            _columns[19].MaxNumKey = 0;
            _columns[20] = new Meldanix.Data.ColumnDefinition("crgflags", Meldanix.Data.DataType.Integer);
            _columns[20].Property = "_crgflags";
            _columns[20].IsPrimary = false;
            _columns[20].IsIdentity = false;
            _columns[20].MaxNumKey = 0;
            _columns[21] = new Meldanix.Data.ColumnDefinition("rejectionform", Meldanix.Data.DataType.Integer);
            _columns[21].Property = "_rejectionform";
            _columns[21].IsPrimary = false;
            _columns[21].IsIdentity = false;
            _columns[21].MaxNumKey = 0;
            // Two indexes: a unique one on the key column and a second one on crgflags.
            var _indexes = new Meldanix.Data.IndexDefinition[2];
            // readinggroup1 covers only column 0 and is placed in DbSpace.Index.
            _indexes[0] = new Meldanix.Data.IndexDefinition("readinggroup1", new Meldanix.Data.ColumnDefinition[] {
                    _columns[0]}, Meldanix.Data.DbSpace.Index);
            // IsUnique is set only on readinggroup1; readinggroup2 does not set it here.
            _indexes[0].IsUnique = true;
            // _columns[20] is crgflags. If the columns are reordered, this index number must move
            // with it.
            _indexes[1] = new Meldanix.Data.IndexDefinition("readinggroup2", new Meldanix.Data.ColumnDefinition[] {
                    _columns[20]}, Meldanix.Data.DbSpace.Index);
            // The table name string and dranerel are passed as they stand. The type argument ties
            // the definition back to this class, and DbSpace.Index is also given for the table.
            return new Meldanix.Data.TableDefinition("readinggroup", _columns, _indexes, Meldanix.Data.DbSpace.Index, typeof(readinggroup), "dranerel");
        }
        /// <summary>
        /// Empty constructor. The field initialisers above supply the defaults, and the key stays 0
        /// until SetMaxnumKey or the property setter assigns it.
        /// </summary>
        public readinggroup() {
        }
    }
#pragma warning restore
}
