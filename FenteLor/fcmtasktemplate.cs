/*
 * Maps one row of the fcmtasktemplate table onto an object with 51 typed fields, and each field is
 * exposed through a property whose setter reports changes under that column's name. The
 * ColumnNames strings are the single source for those names. They feed the column objects in
 * Columns, the ColumnDefinitions that initTableDef builds, and the setter tags. initTableDef runs
 * as the initializer of the static _tableDef and returns the column list, four indexes and the
 * storage space. Columns then creates each column object against that same definition, and
 * InitializeColumns pairs every backing field with its column so loading writes the fields
 * directly. SetMaxnumKey fills the key from a legacy counter, but only while the key is still 0.
 */
using System;
using Microsoft.Extensions.Logging;
using Meldanix.Data;
using Meldanix.Types;

namespace FenteLor
{
    ///<summary>
    ///This file is generated. Any changes made to it will not be persisted.
    ///</summary>
    [Serializable]
    public sealed class fcmtasktemplate : Meldanix.Data.DataObject
    {
        #region Columns
        /// <summary>
        /// Each column object is built against _tableDef of the outer class, so that table
        /// definition must not read from Columns. initTableDef works only from ColumnNames and its
        /// own local list, which keeps static initialization free of a cycle.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// FCTASKTEMPLATENUM is the key column object. Its definition uses DataType.Integer
            /// even though the backing field is a long, unlike fcmreminder and the other short
            /// tables above, whose keys are declared as DataType.Long. Changing the type here also
            /// means changing the matching entry in initTableDef and keeping the long field, or the
            /// mapper pairing below no longer lines up.
            /// </summary>
            public static readonly IntegerColumn FCTASKTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCTASKTEMPLATENUM, _tableDef);
            /// <summary>
            /// Column objects are created in the same order as the column definitions and the map
            /// calls. This does not change behaviour, but it lets a reader check the three lists
            /// side by side, entry by entry, when a column is added.
            /// </summary>
            public static readonly IntegerColumn FCSECTIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCSECTIONNUM, _tableDef);
            /// <summary>
            /// fcclosemonthmap is a single IntegerColumn. This class does not split the value or
            /// read any structure inside it, so any meaning packed into the number is left entirely
            /// to the code that sets and reads it.
            /// </summary>
            public static readonly IntegerColumn FCCLOSEMONTHMAP = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCCLOSEMONTHMAP, _tableDef);
            public static readonly IntegerColumn FCCOMPANYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCCOMPANYNUM, _tableDef);
            /// <summary>
            /// FCTASKNAME and FCTASKTYPE are CharColumns with lengths of 200 and 100 in
            /// initTableDef. Those lengths are declared only in the definition. The string
            /// properties accept values of any length, and this class never checks one against the
            /// other.
            /// </summary>
            public static readonly CharColumn FCTASKNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.FCTASKNAME, _tableDef);
            public static readonly CharColumn FCTASKTYPE = DatabaseColumn.Create<CharColumn>(ColumnNames.FCTASKTYPE, _tableDef);
            /// <summary>
            /// FCDESCRIPTIONNOTENUM is not the same column as FCDESCRIPTIONNUM further down. The
            /// two names differ only by NOTE, and each has its own field, its own definition and
            /// its own map call. Only FCDESCRIPTIONNUM is part of an index.
            /// </summary>
            public static readonly IntegerColumn FCDESCRIPTIONNOTENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCDESCRIPTIONNOTENUM, _tableDef);
            /// <summary>
            /// The preparer, the first reviewer and reviewers 2 to 5 are six separate
            /// IntegerColumns, not a list. Adding another reviewer therefore means a new constant,
            /// column object, field, property, map call and definition, plus an entry in All.
            /// </summary>
            public static readonly IntegerColumn PREPARERUSERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PREPARERUSERNUM, _tableDef);
            public static readonly IntegerColumn REVIEWERUSERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REVIEWERUSERNUM, _tableDef);
            /// <summary>
            /// FCPARENTTASKNUM leads index fcmtasktemplate3, which pairs it with fccompanynum. That
            /// index is the one that supports finding templates by parent number, narrowed by
            /// company.
            /// </summary>
            public static readonly IntegerColumn FCPARENTTASKNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCPARENTTASKNUM, _tableDef);
            /// <summary>
            /// STATUS leads two of the four indexes, fcmtasktemplate2 and fcmtasktemplate4, and
            /// both follow it with fcentitynum. A lookup by status alone, or by status and entity,
            /// can therefore be served by either index.
            /// </summary>
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATUS, _tableDef);
            public static readonly IntegerColumn FCSTAGENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCSTAGENUM, _tableDef);
            public static readonly IntegerColumn FCTASKPERIOD = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCTASKPERIOD, _tableDef);
            /// <summary>
            /// FCDESCRIPTIONNUM is the third column of index fcmtasktemplate4, after status and
            /// fcentitynum. An equality search on those first two columns can narrow further by
            /// this value through the same index.
            /// </summary>
            public static readonly IntegerColumn FCDESCRIPTIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCDESCRIPTIONNUM, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            /// <summary>
            /// FCSECUREENTRY is an IntegerColumn backed by a long, not by a bool. Any nonzero value
            /// is stored as given, and this class reads no yes-or-no meaning into it.
            /// </summary>
            public static readonly IntegerColumn FCSECUREENTRY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCSECUREENTRY, _tableDef);
            /// <summary>
            /// FCTIMESTOGENERATE is a plain count held as a long. This class applies no lower or
            /// upper bound, so 0 or a negative number is stored unchanged.
            /// </summary>
            public static readonly IntegerColumn FCTIMESTOGENERATE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCTIMESTOGENERATE, _tableDef);
            public static readonly IntegerColumn REVIEWER2USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REVIEWER2USERNUM, _tableDef);
            public static readonly IntegerColumn REVIEWER3USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REVIEWER3USERNUM, _tableDef);
            public static readonly IntegerColumn REVIEWER4USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REVIEWER4USERNUM, _tableDef);
            public static readonly IntegerColumn REVIEWER5USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REVIEWER5USERNUM, _tableDef);
            /// <summary>
            /// The specific date is kept twice: as text in FCSPECIFICDATETEXT (up to 50 characters)
            /// and as a DateTime in FCSPECIFICDUEDATE. The two are independent columns, and nothing
            /// here keeps them in step when only one is set.
            /// </summary>
            public static readonly CharColumn FCSPECIFICDATETEXT = DatabaseColumn.Create<CharColumn>(ColumnNames.FCSPECIFICDATETEXT, _tableDef);
            /// <summary>
            /// A DateTimeColumn whose field starts at ONBASE_DEFAULT_DATETIME. A row that never
            /// sets this date still holds that shared default, not default(DateTime).
            /// </summary>
            public static readonly DateTimeColumn FCSPECIFICDUEDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.FCSPECIFICDUEDATE, _tableDef);
            public static readonly IntegerColumn FCCLASSIFICATION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCCLASSIFICATION, _tableDef);
            public static readonly IntegerColumn FCMGRNOTENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCMGRNOTENUM, _tableDef);
            public static readonly IntegerColumn FCACCTINGNOTENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCACCTINGNOTENUM, _tableDef);
            /// <summary>
            /// RETURNTOREVIEWER is an IntegerColumn on a long field. Like the other yes-or-no style
            /// columns in this table, it is not typed as bool.
            /// </summary>
            public static readonly IntegerColumn RETURNTOREVIEWER = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RETURNTOREVIEWER, _tableDef);
            /// <summary>
            /// NUMADDREVIEWSREQ and NUMADDREVIEWSDONE are separate counters. No rule here ties one
            /// to the other, so done may be set above required without any check.
            /// </summary>
            public static readonly IntegerColumn NUMADDREVIEWSREQ = DatabaseColumn.Create<IntegerColumn>(ColumnNames.NUMADDREVIEWSREQ, _tableDef);
            public static readonly IntegerColumn NUMADDREVIEWSDONE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.NUMADDREVIEWSDONE, _tableDef);
            /// <summary>
            /// FCPROPOSALNUM is stored as a plain long, with no index or link declared for it in
            /// initTableDef.
            /// </summary>
            public static readonly IntegerColumn FCPROPOSALNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCPROPOSALNUM, _tableDef);
            public static readonly IntegerColumn FCCONTROLTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCCONTROLTYPE, _tableDef);
            public static readonly IntegerColumn POSTERUSERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.POSTERUSERNUM, _tableDef);
            public static readonly IntegerColumn PARENTENTITYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PARENTENTITYNUM, _tableDef);
            /// <summary>
            /// FCSPAWNDUEDAYS is a CharColumn capped at 15 characters. The value is held as text,
            /// and this class never converts it to a number of days.
            /// </summary>
            public static readonly CharColumn FCSPAWNDUEDAYS = DatabaseColumn.Create<CharColumn>(ColumnNames.FCSPAWNDUEDAYS, _tableDef);
            /// <summary>
            /// FCENTITYNUM is an ordinary, non-key column in this table, even though
            /// fcmreportingentity uses the same name for its key. No foreign key is declared for it
            /// here. It is the second column of indexes fcmtasktemplate2 and fcmtasktemplate4.
            /// </summary>
            public static readonly IntegerColumn FCENTITYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCENTITYNUM, _tableDef);
            public static readonly IntegerColumn FCPRIORITY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCPRIORITY, _tableDef);
            /// <summary>
            /// FCLASTPROCUPDATE is a DateTimeColumn that starts from the shared default date. It
            /// changes only when a caller assigns it or a row is loaded.
            /// </summary>
            public static readonly DateTimeColumn FCLASTPROCUPDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.FCLASTPROCUPDATE, _tableDef);
            public static readonly IntegerColumn FCCREATEDFROM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCCREATEDFROM, _tableDef);
            public static readonly IntegerColumn FCATTACHMENTSREQ = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCATTACHMENTSREQ, _tableDef);
            /// <summary>
            /// FCREVPROCNUM is the fourth column of index fcmtasktemplate4, sitting just before the
            /// key that closes that index. It is at position 39 in columnList.
            /// </summary>
            public static readonly IntegerColumn FCREVPROCNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCREVPROCNUM, _tableDef);
            public static readonly IntegerColumn FCADDLREVIEWREQMAP = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCADDLREVIEWREQMAP, _tableDef);
            public static readonly IntegerColumn FCSUBSTITUTEARMAP = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCSUBSTITUTEARMAP, _tableDef);
            public static readonly IntegerColumn FCREVIEWTHRESHOLD = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCREVIEWTHRESHOLD, _tableDef);
            /// <summary>
            /// FCMATERIALITY is the only CurrencyColumn in this table. Its backing field is a
            /// decimal and its definition uses DataType.Currency, and all three must keep matching.
            /// </summary>
            public static readonly CurrencyColumn FCMATERIALITY = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.FCMATERIALITY, _tableDef);
            /// <summary>
            /// FCFLEXNUMERIC1 is a CharColumn of length 30 backed by a string. The number is kept
            /// as text, so no numeric parsing or rounding happens in this class.
            /// </summary>
            public static readonly CharColumn FCFLEXNUMERIC1 = DatabaseColumn.Create<CharColumn>(ColumnNames.FCFLEXNUMERIC1, _tableDef);
            /// <summary>
            /// FCFLEXDATE1 is a DateTimeColumn whose field starts at the shared default date, the
            /// same as the other two date fields.
            /// </summary>
            public static readonly DateTimeColumn FCFLEXDATE1 = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.FCFLEXDATE1, _tableDef);
            public static readonly CharColumn FCFLEXTEXT1 = DatabaseColumn.Create<CharColumn>(ColumnNames.FCFLEXTEXT1, _tableDef);
            /// <summary>
            /// FCSEQUENCESTR and FCIDENTIFIER are both CharColumns of length 25. Neither is
            /// indexed, and neither is checked for uniqueness by the definitions in this class.
            /// </summary>
            public static readonly CharColumn FCSEQUENCESTR = DatabaseColumn.Create<CharColumn>(ColumnNames.FCSEQUENCESTR, _tableDef);
            /// <summary>
            /// FCINITSTAGENUM is a separate column from FCSTAGENUM. Setting one never changes the
            /// other.
            /// </summary>
            public static readonly IntegerColumn FCINITSTAGENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FCINITSTAGENUM, _tableDef);
            public static readonly CharColumn FCIDENTIFIER = DatabaseColumn.Create<CharColumn>(ColumnNames.FCIDENTIFIER, _tableDef);
            /// <summary>
            /// FCCOMPLETEOFFSET is the 51st and last column, at position 50 in columnList.
            /// Appending a new column after it keeps the positions that the index list relies on,
            /// whereas inserting one earlier would shift every position above the insertion point.
            /// </summary>
            public static readonly CharColumn FCCOMPLETEOFFSET = DatabaseColumn.Create<CharColumn>(ColumnNames.FCCOMPLETEOFFSET, _tableDef);
            /// <summary>
            /// All lists every column in the same order as the column definitions in initTableDef.
            /// A column added to one place must be added to the other, and to the map action in
            /// InitializeColumns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FCTASKTEMPLATENUM, FCSECTIONNUM, FCCLOSEMONTHMAP, FCCOMPANYNUM, FCTASKNAME, FCTASKTYPE, FCDESCRIPTIONNOTENUM, PREPARERUSERNUM, REVIEWERUSERNUM, FCPARENTTASKNUM, STATUS, FCSTAGENUM, FCTASKPERIOD, FCDESCRIPTIONNUM, FLAGS, FCSECUREENTRY, FCTIMESTOGENERATE, REVIEWER2USERNUM, REVIEWER3USERNUM, REVIEWER4USERNUM, REVIEWER5USERNUM, FCSPECIFICDATETEXT, FCSPECIFICDUEDATE, FCCLASSIFICATION, FCMGRNOTENUM, FCACCTINGNOTENUM, RETURNTOREVIEWER, NUMADDREVIEWSREQ, NUMADDREVIEWSDONE, FCPROPOSALNUM, FCCONTROLTYPE, POSTERUSERNUM, PARENTENTITYNUM, FCSPAWNDUEDAYS, FCENTITYNUM, FCPRIORITY, FCLASTPROCUPDATE, FCCREATEDFROM, FCATTACHMENTSREQ, FCREVPROCNUM, FCADDLREVIEWREQMAP, FCSUBSTITUTEARMAP, FCREVIEWTHRESHOLD, FCMATERIALITY, FCFLEXNUMERIC1, FCFLEXDATE1, FCFLEXTEXT1, FCSEQUENCESTR, FCINITSTAGENUM, FCIDENTIFIER, FCCOMPLETEOFFSET });
        }
        #endregion //Columns

        #region Column Names

        /// <summary>
        /// These strings are the physical column names. They are used three ways: to build the
        /// Columns objects, to name the ColumnDefinitions, and to tag field changes in every
        /// property setter. Renaming one changes all three at once.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Unlike fcmreminder and the other short tables above, which build their names with
            /// nameof, these names are string literals. Renaming a property therefore does not
            /// rename its column. Each literal is currently spelled the same as its property.
            /// </summary>
            public const string FCTASKTEMPLATENUM = "fctasktemplatenum";
            public const string FCSECTIONNUM = "fcsectionnum";
            public const string FCCLOSEMONTHMAP = "fcclosemonthmap";
            public const string FCCOMPANYNUM = "fccompanynum";
            public const string FCTASKNAME = "fctaskname";
            public const string FCTASKTYPE = "fctasktype";
            public const string FCDESCRIPTIONNOTENUM = "fcdescriptionnotenum";
            /// <summary>
            /// The user-number columns are spelled preparerusernum, reviewerusernum and
            /// reviewer2usernum through reviewer5usernum. The first reviewer has no digit in its
            /// name.
            /// </summary>
            public const string PREPARERUSERNUM = "preparerusernum";
            public const string REVIEWERUSERNUM = "reviewerusernum";
            public const string FCPARENTTASKNUM = "fcparenttasknum";
            /// <summary>
            /// The column is named simply status. It is the first column of two indexes, so
            /// changing this string changes the column that both of those indexes are built on.
            /// </summary>
            public const string STATUS = "status";
            public const string FCSTAGENUM = "fcstagenum";
            public const string FCTASKPERIOD = "fctaskperiod";
            public const string FCDESCRIPTIONNUM = "fcdescriptionnum";
            /// <summary>
            /// flags is also a column name in fcmreportingentity and fcmrisk. Column names only
            /// need to be unique within one table, because each ColumnDefinition belongs to its own
            /// TableDefinition.
            /// </summary>
            public const string FLAGS = "flags";
            public const string FCSECUREENTRY = "fcsecureentry";
            public const string FCTIMESTOGENERATE = "fctimestogenerate";
            public const string REVIEWER2USERNUM = "reviewer2usernum";
            public const string REVIEWER3USERNUM = "reviewer3usernum";
            public const string REVIEWER4USERNUM = "reviewer4usernum";
            public const string REVIEWER5USERNUM = "reviewer5usernum";
            public const string FCSPECIFICDATETEXT = "fcspecificdatetext";
            /// <summary>
            /// The text and date forms of the specific date get separate names, fcspecificdatetext
            /// and fcspecificduedate. Neither constant derives from the other.
            /// </summary>
            public const string FCSPECIFICDUEDATE = "fcspecificduedate";
            public const string FCCLASSIFICATION = "fcclassification";
            public const string FCMGRNOTENUM = "fcmgrnotenum";
            public const string FCACCTINGNOTENUM = "fcacctingnotenum";
            public const string RETURNTOREVIEWER = "returntoreviewer";
            public const string NUMADDREVIEWSREQ = "numaddreviewsreq";
            public const string NUMADDREVIEWSDONE = "numaddreviewsdone";
            public const string FCPROPOSALNUM = "fcproposalnum";
            public const string FCCONTROLTYPE = "fccontroltype";
            public const string POSTERUSERNUM = "posterusernum";
            public const string PARENTENTITYNUM = "parententitynum";
            public const string FCSPAWNDUEDAYS = "fcspawnduedays";
            /// <summary>
            /// This literal equals the key name used by fcmreportingentity. In this table it names
            /// an ordinary column, not a key.
            /// </summary>
            public const string FCENTITYNUM = "fcentitynum";
            public const string FCPRIORITY = "fcpriority";
            public const string FCLASTPROCUPDATE = "fclastprocupdate";
            public const string FCCREATEDFROM = "fccreatedfrom";
            public const string FCATTACHMENTSREQ = "fcattachmentsreq";
            public const string FCREVPROCNUM = "fcrevprocnum";
            public const string FCADDLREVIEWREQMAP = "fcaddlreviewreqmap";
            public const string FCSUBSTITUTEARMAP = "fcsubstitutearmap";
            public const string FCREVIEWTHRESHOLD = "fcreviewthreshold";
            /// <summary>
            /// fcmateriality names the only currency column. Its definition, column object and
            /// field must all stay Currency, CurrencyColumn and decimal.
            /// </summary>
            public const string FCMATERIALITY = "fcmateriality";
            public const string FCFLEXNUMERIC1 = "fcflexnumeric1";
            public const string FCFLEXDATE1 = "fcflexdate1";
            public const string FCFLEXTEXT1 = "fcflextext1";
            public const string FCSEQUENCESTR = "fcsequencestr";
            public const string FCINITSTAGENUM = "fcinitstagenum";
            public const string FCIDENTIFIER = "fcidentifier";
            /// <summary>
            /// This is the final name, and it matches the last entry of All, of columnList and of
            /// the map action.
            /// </summary>
            public const string FCCOMPLETEOFFSET = "fccompleteoffset";
        }

        #endregion //Column Names

        #region DataObject Methods

        /// <summary>
        /// Every instance returns the one shared static definition, so nothing may change the
        /// result per instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // The returned definition is the same object that every Columns entry was created
            // against. Instance code and column objects therefore always agree on names, lengths
            // and index layout.
            return _tableDef;
        }

        /// <summary>
        /// _fctasktemplatenum has no initializer, so a new object starts with 0. That is the value
        /// SetMaxnumKey treats as unassigned, which means a freshly constructed template always
        /// qualifies for a generated key.
        /// </summary>
        private long _fctasktemplatenum;
        /// <summary>
        /// This is the primary key. Zero means no key has been assigned yet, and SetMaxnumKey fills
        /// it only in that state.
        /// </summary>
        public long fctasktemplatenum
        {
            get { return _fctasktemplatenum; }
            // Every setter passes the ColumnNames constant for its own column, so change tracking
            // is keyed by the database column name and not by the property name.
            set { setFieldIfDifferent(ref _fctasktemplatenum, value, ColumnNames.FCTASKTEMPLATENUM); }
        }

        /// <summary>
        /// _fcsectionnum and every other long field start at 0, because only the string and date
        /// fields are given an initializer naming a shared default.
        /// </summary>
        private long _fcsectionnum;
        public long fcsectionnum
        {
            get { return _fcsectionnum; }
            set { setFieldIfDifferent(ref _fcsectionnum, value, ColumnNames.FCSECTIONNUM); }
        }

        /// <summary>
        /// _fcclosemonthmap is an ordinary long. The setter stores whatever value it is given, with
        /// no masking or range check.
        /// </summary>
        private long _fcclosemonthmap;
        public long fcclosemonthmap
        {
            get { return _fcclosemonthmap; }
            set { setFieldIfDifferent(ref _fcclosemonthmap, value, ColumnNames.FCCLOSEMONTHMAP); }
        }

        /// <summary>
        /// _fccompanynum is the last column of indexes fcmtasktemplate2 and fcmtasktemplate3. A
        /// lookup that fixes the leading columns of either index can therefore also narrow by
        /// company.
        /// </summary>
        private long _fccompanynum;
        public long fccompanynum
        {
            get { return _fccompanynum; }
            set { setFieldIfDifferent(ref _fccompanynum, value, ColumnNames.FCCOMPANYNUM); }
        }

        /// <summary>
        /// String fields start from the shared schema default and not from null, so a new, unloaded
        /// instance already holds the same value the other string columns use.
        /// </summary>
        private string _fctaskname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The setter accepts any string, including null or a value longer than the 200 characters
        /// declared for fctaskname. This class does no trimming and no length check, so any
        /// enforcement has to happen outside it.
        /// </summary>
        public string fctaskname
        {
            get { return _fctaskname; }
            set { setFieldIfDifferent(ref _fctaskname, value, ColumnNames.FCTASKNAME); }
        }

        /// <summary>
        /// _fctasktype starts at the shared default string, like fctaskname. A new row that never
        /// sets a type still holds that default, not null.
        /// </summary>
        private string _fctasktype = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string fctasktype
        {
            get { return _fctasktype; }
            set { setFieldIfDifferent(ref _fctasktype, value, ColumnNames.FCTASKTYPE); }
        }

        /// <summary>
        /// _fcdescriptionnotenum is independent of _fcdescriptionnum. Writing one never touches the
        /// other.
        /// </summary>
        private long _fcdescriptionnotenum;
        public long fcdescriptionnotenum
        {
            get { return _fcdescriptionnotenum; }
            set { setFieldIfDifferent(ref _fcdescriptionnotenum, value, ColumnNames.FCDESCRIPTIONNOTENUM); }
        }

        /// <summary>
        /// The preparer number is stored as given. No lookup or check against another table happens
        /// here.
        /// </summary>
        private long _preparerusernum;
        public long preparerusernum
        {
            get { return _preparerusernum; }
            set { setFieldIfDifferent(ref _preparerusernum, value, ColumnNames.PREPARERUSERNUM); }
        }

        /// <summary>
        /// reviewerusernum is the first of five reviewer fields. The others are named
        /// reviewer2usernum to reviewer5usernum, and each is set on its own.
        /// </summary>
        private long _reviewerusernum;
        public long reviewerusernum
        {
            get { return _reviewerusernum; }
            set { setFieldIfDifferent(ref _reviewerusernum, value, ColumnNames.REVIEWERUSERNUM); }
        }

        /// <summary>
        /// The parent number is a plain long. This class neither loads the parent row nor checks
        /// that it exists.
        /// </summary>
        private long _fcparenttasknum;
        public long fcparenttasknum
        {
            get { return _fcparenttasknum; }
            set { setFieldIfDifferent(ref _fcparenttasknum, value, ColumnNames.FCPARENTTASKNUM); }
        }

        /// <summary>
        /// The status setter keeps any long. Because status leads two indexes, changing it moves
        /// the row within both of them once it is written.
        /// </summary>
        private long _status;
        public long status
        {
            get { return _status; }
            set { setFieldIfDifferent(ref _status, value, ColumnNames.STATUS); }
        }

        private long _fcstagenum;
        public long fcstagenum
        {
            get { return _fcstagenum; }
            set { setFieldIfDifferent(ref _fcstagenum, value, ColumnNames.FCSTAGENUM); }
        }

        /// <summary>
        /// _fctaskperiod is a long with no range rule in this class, so any value, including 0 or a
        /// negative number, is stored.
        /// </summary>
        private long _fctaskperiod;
        public long fctaskperiod
        {
            get { return _fctaskperiod; }
            set { setFieldIfDifferent(ref _fctaskperiod, value, ColumnNames.FCTASKPERIOD); }
        }

        /// <summary>
        /// _fcdescriptionnum belongs to index fcmtasktemplate4. As with the other indexed fields,
        /// its value here only matters to that index once the row is written.
        /// </summary>
        private long _fcdescriptionnum;
        public long fcdescriptionnum
        {
            get { return _fcdescriptionnum; }
            set { setFieldIfDifferent(ref _fcdescriptionnum, value, ColumnNames.FCDESCRIPTIONNUM); }
        }

        /// <summary>
        /// flags is one long, and no property exposes a single part of it. Callers read and write
        /// the whole value at once.
        /// </summary>
        private long _flags;
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
        }

        /// <summary>
        /// _fcsecureentry is a long, not a bool. The class stores whatever number is assigned.
        /// </summary>
        private long _fcsecureentry;
        public long fcsecureentry
        {
            get { return _fcsecureentry; }
            set { setFieldIfDifferent(ref _fcsecureentry, value, ColumnNames.FCSECUREENTRY); }
        }

        /// <summary>
        /// _fctimestogenerate starts at 0 and is stored as given. Nothing here stops negative
        /// counts.
        /// </summary>
        private long _fctimestogenerate;
        public long fctimestogenerate
        {
            get { return _fctimestogenerate; }
            set { setFieldIfDifferent(ref _fctimestogenerate, value, ColumnNames.FCTIMESTOGENERATE); }
        }

        /// <summary>
        /// Reviewer numbers 2 to 5 have identical shape. Each has its own field, property, column
        /// and definition, and none of them depends on another being set.
        /// </summary>
        private long _reviewer2usernum;
        public long reviewer2usernum
        {
            get { return _reviewer2usernum; }
            set { setFieldIfDifferent(ref _reviewer2usernum, value, ColumnNames.REVIEWER2USERNUM); }
        }

        private long _reviewer3usernum;
        public long reviewer3usernum
        {
            get { return _reviewer3usernum; }
            set { setFieldIfDifferent(ref _reviewer3usernum, value, ColumnNames.REVIEWER3USERNUM); }
        }

        private long _reviewer4usernum;
        public long reviewer4usernum
        {
            get { return _reviewer4usernum; }
            set { setFieldIfDifferent(ref _reviewer4usernum, value, ColumnNames.REVIEWER4USERNUM); }
        }

        private long _reviewer5usernum;
        public long reviewer5usernum
        {
            get { return _reviewer5usernum; }
            set { setFieldIfDifferent(ref _reviewer5usernum, value, ColumnNames.REVIEWER5USERNUM); }
        }

        /// <summary>
        /// _fcspecificdatetext starts at the shared default string. Setting it does not parse into
        /// or update _fcspecificduedate.
        /// </summary>
        private string _fcspecificdatetext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string fcspecificdatetext
        {
            get { return _fcspecificdatetext; }
            set { setFieldIfDifferent(ref _fcspecificdatetext, value, ColumnNames.FCSPECIFICDATETEXT); }
        }

        /// <summary>
        /// Date fields likewise start from the shared schema default and not from
        /// default(DateTime).
        /// </summary>
        private System.DateTime _fcspecificduedate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        public System.DateTime fcspecificduedate
        {
            get { return _fcspecificduedate; }
            set { setFieldIfDifferent(ref _fcspecificduedate, value, ColumnNames.FCSPECIFICDUEDATE); }
        }

        /// <summary>
        /// _fcclassification is a plain long with no index or range check.
        /// </summary>
        private long _fcclassification;
        public long fcclassification
        {
            get { return _fcclassification; }
            set { setFieldIfDifferent(ref _fcclassification, value, ColumnNames.FCCLASSIFICATION); }
        }

        /// <summary>
        /// _fcmgrnotenum and _fcacctingnotenum are two separate note numbers, each stored as a long
        /// on its own.
        /// </summary>
        private long _fcmgrnotenum;
        public long fcmgrnotenum
        {
            get { return _fcmgrnotenum; }
            set { setFieldIfDifferent(ref _fcmgrnotenum, value, ColumnNames.FCMGRNOTENUM); }
        }

        private long _fcacctingnotenum;
        public long fcacctingnotenum
        {
            get { return _fcacctingnotenum; }
            set { setFieldIfDifferent(ref _fcacctingnotenum, value, ColumnNames.FCACCTINGNOTENUM); }
        }

        /// <summary>
        /// _returntoreviewer is a long. Any nonzero value is kept as it is.
        /// </summary>
        private long _returntoreviewer;
        public long returntoreviewer
        {
            get { return _returntoreviewer; }
            set { setFieldIfDifferent(ref _returntoreviewer, value, ColumnNames.RETURNTOREVIEWER); }
        }

        /// <summary>
        /// _numaddreviewsreq is not compared with _numaddreviewsdone anywhere in this class. Each
        /// counter is set independently.
        /// </summary>
        private long _numaddreviewsreq;
        public long numaddreviewsreq
        {
            get { return _numaddreviewsreq; }
            set { setFieldIfDifferent(ref _numaddreviewsreq, value, ColumnNames.NUMADDREVIEWSREQ); }
        }

        /// <summary>
        /// _numaddreviewsdone may be raised past _numaddreviewsreq without any error here, because
        /// no setter checks the other field.
        /// </summary>
        private long _numaddreviewsdone;
        public long numaddreviewsdone
        {
            get { return _numaddreviewsdone; }
            set { setFieldIfDifferent(ref _numaddreviewsdone, value, ColumnNames.NUMADDREVIEWSDONE); }
        }

        private long _fcproposalnum;
        public long fcproposalnum
        {
            get { return _fcproposalnum; }
            set { setFieldIfDifferent(ref _fcproposalnum, value, ColumnNames.FCPROPOSALNUM); }
        }

        /// <summary>
        /// _fccontroltype is a long with no range rule. Whatever is assigned is stored.
        /// </summary>
        private long _fccontroltype;
        public long fccontroltype
        {
            get { return _fccontroltype; }
            set { setFieldIfDifferent(ref _fccontroltype, value, ColumnNames.FCCONTROLTYPE); }
        }

        /// <summary>
        /// _posterusernum is a further user number alongside the preparer and the reviewers, and
        /// like them it is stored without any check.
        /// </summary>
        private long _posterusernum;
        public long posterusernum
        {
            get { return _posterusernum; }
            set { setFieldIfDifferent(ref _posterusernum, value, ColumnNames.POSTERUSERNUM); }
        }

        /// <summary>
        /// _parententitynum is separate from _fcentitynum. Only _fcentitynum appears in any index.
        /// </summary>
        private long _parententitynum;
        public long parententitynum
        {
            get { return _parententitynum; }
            set { setFieldIfDifferent(ref _parententitynum, value, ColumnNames.PARENTENTITYNUM); }
        }

        /// <summary>
        /// _fcspawnduedays holds the due days as text, starting from the shared default string. The
        /// column allows at most 15 characters, but the setter does not check this.
        /// </summary>
        private string _fcspawnduedays = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string fcspawnduedays
        {
            get { return _fcspawnduedays; }
            set { setFieldIfDifferent(ref _fcspawnduedays, value, ColumnNames.FCSPAWNDUEDAYS); }
        }

        /// <summary>
        /// _fcentitynum starts at 0 and is stored as given. It is the second column of indexes
        /// fcmtasktemplate2 and fcmtasktemplate4.
        /// </summary>
        private long _fcentitynum;
        public long fcentitynum
        {
            get { return _fcentitynum; }
            set { setFieldIfDifferent(ref _fcentitynum, value, ColumnNames.FCENTITYNUM); }
        }

        /// <summary>
        /// _fcpriority is a long with no bounds applied in this class.
        /// </summary>
        private long _fcpriority;
        public long fcpriority
        {
            get { return _fcpriority; }
            set { setFieldIfDifferent(ref _fcpriority, value, ColumnNames.FCPRIORITY); }
        }

        /// <summary>
        /// _fclastprocupdate starts at the shared default date. It is never updated automatically;
        /// only a caller or a load changes it.
        /// </summary>
        private System.DateTime _fclastprocupdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        public System.DateTime fclastprocupdate
        {
            get { return _fclastprocupdate; }
            set { setFieldIfDifferent(ref _fclastprocupdate, value, ColumnNames.FCLASTPROCUPDATE); }
        }

        /// <summary>
        /// _fccreatedfrom is a plain long, stored as assigned.
        /// </summary>
        private long _fccreatedfrom;
        public long fccreatedfrom
        {
            get { return _fccreatedfrom; }
            set { setFieldIfDifferent(ref _fccreatedfrom, value, ColumnNames.FCCREATEDFROM); }
        }

        /// <summary>
        /// _fcattachmentsreq is a long, not a bool.
        /// </summary>
        private long _fcattachmentsreq;
        public long fcattachmentsreq
        {
            get { return _fcattachmentsreq; }
            set { setFieldIfDifferent(ref _fcattachmentsreq, value, ColumnNames.FCATTACHMENTSREQ); }
        }

        /// <summary>
        /// _fcrevprocnum is a long and sits at position 39 of columnList, which index
        /// fcmtasktemplate4 uses.
        /// </summary>
        private long _fcrevprocnum;
        public long fcrevprocnum
        {
            get { return _fcrevprocnum; }
            set { setFieldIfDifferent(ref _fcrevprocnum, value, ColumnNames.FCREVPROCNUM); }
        }

        /// <summary>
        /// _fcaddlreviewreqmap and _fcsubstitutearmap are each one long. The class does not read or
        /// split whatever structure those values carry.
        /// </summary>
        private long _fcaddlreviewreqmap;
        public long fcaddlreviewreqmap
        {
            get { return _fcaddlreviewreqmap; }
            set { setFieldIfDifferent(ref _fcaddlreviewreqmap, value, ColumnNames.FCADDLREVIEWREQMAP); }
        }

        private long _fcsubstitutearmap;
        public long fcsubstitutearmap
        {
            get { return _fcsubstitutearmap; }
            set { setFieldIfDifferent(ref _fcsubstitutearmap, value, ColumnNames.FCSUBSTITUTEARMAP); }
        }

        /// <summary>
        /// The review threshold is a whole-number long, unlike fcmateriality, which is held as a
        /// decimal currency amount.
        /// </summary>
        private long _fcreviewthreshold;
        public long fcreviewthreshold
        {
            get { return _fcreviewthreshold; }
            set { setFieldIfDifferent(ref _fcreviewthreshold, value, ColumnNames.FCREVIEWTHRESHOLD); }
        }

        /// <summary>
        /// This field maps to a Currency column. It is held as decimal, so the amount is not
        /// rounded by binary floating point.
        /// </summary>
        private decimal _fcmateriality;
        public decimal fcmateriality
        {
            get { return _fcmateriality; }
            set { setFieldIfDifferent(ref _fcmateriality, value, ColumnNames.FCMATERIALITY); }
        }

        /// <summary>
        /// _fcflexnumeric1 is a string with a 30-character column. Its numeric content stays text
        /// in this class.
        /// </summary>
        private string _fcflexnumeric1 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string fcflexnumeric1
        {
            get { return _fcflexnumeric1; }
            set { setFieldIfDifferent(ref _fcflexnumeric1, value, ColumnNames.FCFLEXNUMERIC1); }
        }

        /// <summary>
        /// _fcflexdate1 starts at the shared default date, just like the other two DateTime fields.
        /// </summary>
        private System.DateTime _fcflexdate1 = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        public System.DateTime fcflexdate1
        {
            get { return _fcflexdate1; }
            set { setFieldIfDifferent(ref _fcflexdate1, value, ColumnNames.FCFLEXDATE1); }
        }

        /// <summary>
        /// _fcflextext1 has a 50-character column, the same length as fcspecificdatetext.
        /// </summary>
        private string _fcflextext1 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string fcflextext1
        {
            get { return _fcflextext1; }
            set { setFieldIfDifferent(ref _fcflextext1, value, ColumnNames.FCFLEXTEXT1); }
        }

        /// <summary>
        /// _fcsequencestr is text of up to 25 characters. Because it is a string, its ordering is
        /// not numeric unless the values are padded.
        /// </summary>
        private string _fcsequencestr = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string fcsequencestr
        {
            get { return _fcsequencestr; }
            set { setFieldIfDifferent(ref _fcsequencestr, value, ColumnNames.FCSEQUENCESTR); }
        }

        /// <summary>
        /// _fcinitstagenum is independent of _fcstagenum. Setting one does not copy it into the
        /// other.
        /// </summary>
        private long _fcinitstagenum;
        public long fcinitstagenum
        {
            get { return _fcinitstagenum; }
            set { setFieldIfDifferent(ref _fcinitstagenum, value, ColumnNames.FCINITSTAGENUM); }
        }

        /// <summary>
        /// _fcidentifier is a 25-character text column with no unique index, so two rows may hold
        /// the same identifier.
        /// </summary>
        private string _fcidentifier = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string fcidentifier
        {
            get { return _fcidentifier; }
            set { setFieldIfDifferent(ref _fcidentifier, value, ColumnNames.FCIDENTIFIER); }
        }

        /// <summary>
        /// _fccompleteoffset is the last field, with a 20-character column. The offset is kept as
        /// text.
        /// </summary>
        private string _fccompleteoffset = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string fccompleteoffset
        {
            get { return _fccompleteoffset; }
            set { setFieldIfDifferent(ref _fccompleteoffset, value, ColumnNames.FCCOMPLETEOFFSET); }
        }

        /// <summary>
        /// The definition is rebuilt by initTableDef in each process rather than carried with a
        /// serialized object.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// _tableName starts null and is filled on the first read of TableName. Unlike _tableDef,
        /// it is not computed when the type is initialized.
        /// </summary>
        private static string _tableName = null;
        /// <summary>
        /// The name is built lazily from the type name, so it equals the literal "fcmtasktemplate"
        /// passed to TableDefinition. Renaming the class would make the two differ.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Two threads may both see null here, but both store the same string, so the value
                // read is always the same.
                if (_tableName == null)
                {
                    // typeof(fcmtasktemplate).Name gives the simple type name without its
                    // namespace. For example, it yields "fcmtasktemplate", not
                    // "FenteLor.fcmtasktemplate".
                    _tableName = typeof(fcmtasktemplate).Name;
                }

                // After the first read, the cached string is returned without another reflection
                // call.
                return _tableName;
            }
        }

        /// <summary>
        /// The map action binds backing fields by ref, so loading a row writes the fields directly
        /// and skips the setters. A loaded row is therefore not marked as changed field by field.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field must be paired with the Columns entry of the same name. A swapped pair
            // would fill a field from another column with no compile error whenever the two types
            // match.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                // The map calls follow the same order as All and columnList, starting with the
                // key. Keeping that order lets a missing or swapped pair be found by comparing the
                // lists line by line.
                objectMapper.MapColumn(ref _fctasktemplatenum, Columns.FCTASKTEMPLATENUM);
                objectMapper.MapColumn(ref _fcsectionnum, Columns.FCSECTIONNUM);
                objectMapper.MapColumn(ref _fcclosemonthmap, Columns.FCCLOSEMONTHMAP);
                objectMapper.MapColumn(ref _fccompanynum, Columns.FCCOMPANYNUM);
                // Loading a string column overwrites the ONBASE_DEFAULT_STRING starting value. A
                // field left out of this action would keep that default after a load.
                objectMapper.MapColumn(ref _fctaskname, Columns.FCTASKNAME);
                objectMapper.MapColumn(ref _fctasktype, Columns.FCTASKTYPE);
                objectMapper.MapColumn(ref _fcdescriptionnotenum, Columns.FCDESCRIPTIONNOTENUM);
                objectMapper.MapColumn(ref _preparerusernum, Columns.PREPARERUSERNUM);
                objectMapper.MapColumn(ref _reviewerusernum, Columns.REVIEWERUSERNUM);
                objectMapper.MapColumn(ref _fcparenttasknum, Columns.FCPARENTTASKNUM);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                // fcstagenum is mapped here, and fcinitstagenum much later. They are two different
                // columns and must not be paired the other way round.
                objectMapper.MapColumn(ref _fcstagenum, Columns.FCSTAGENUM);
                objectMapper.MapColumn(ref _fctaskperiod, Columns.FCTASKPERIOD);
                objectMapper.MapColumn(ref _fcdescriptionnum, Columns.FCDESCRIPTIONNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _fcsecureentry, Columns.FCSECUREENTRY);
                // Long fields are paired with IntegerColumns, as in every map call for an integer
                // column in this action.
                objectMapper.MapColumn(ref _fctimestogenerate, Columns.FCTIMESTOGENERATE);
                objectMapper.MapColumn(ref _reviewer2usernum, Columns.REVIEWER2USERNUM);
                objectMapper.MapColumn(ref _reviewer3usernum, Columns.REVIEWER3USERNUM);
                objectMapper.MapColumn(ref _reviewer4usernum, Columns.REVIEWER4USERNUM);
                objectMapper.MapColumn(ref _reviewer5usernum, Columns.REVIEWER5USERNUM);
                objectMapper.MapColumn(ref _fcspecificdatetext, Columns.FCSPECIFICDATETEXT);
                // The DateTime field pairs with a DateTimeColumn. A loaded row replaces the shared
                // default date held since construction.
                objectMapper.MapColumn(ref _fcspecificduedate, Columns.FCSPECIFICDUEDATE);
                objectMapper.MapColumn(ref _fcclassification, Columns.FCCLASSIFICATION);
                objectMapper.MapColumn(ref _fcmgrnotenum, Columns.FCMGRNOTENUM);
                objectMapper.MapColumn(ref _fcacctingnotenum, Columns.FCACCTINGNOTENUM);
                objectMapper.MapColumn(ref _returntoreviewer, Columns.RETURNTOREVIEWER);
                objectMapper.MapColumn(ref _numaddreviewsreq, Columns.NUMADDREVIEWSREQ);
                objectMapper.MapColumn(ref _numaddreviewsdone, Columns.NUMADDREVIEWSDONE);
                objectMapper.MapColumn(ref _fcproposalnum, Columns.FCPROPOSALNUM);
                objectMapper.MapColumn(ref _fccontroltype, Columns.FCCONTROLTYPE);
                objectMapper.MapColumn(ref _posterusernum, Columns.POSTERUSERNUM);
                objectMapper.MapColumn(ref _parententitynum, Columns.PARENTENTITYNUM);
                objectMapper.MapColumn(ref _fcspawnduedays, Columns.FCSPAWNDUEDAYS);
                // fcentitynum is mapped as an ordinary column here. The key mapping is the first
                // call in this action.
                objectMapper.MapColumn(ref _fcentitynum, Columns.FCENTITYNUM);
                objectMapper.MapColumn(ref _fcpriority, Columns.FCPRIORITY);
                objectMapper.MapColumn(ref _fclastprocupdate, Columns.FCLASTPROCUPDATE);
                objectMapper.MapColumn(ref _fccreatedfrom, Columns.FCCREATEDFROM);
                objectMapper.MapColumn(ref _fcattachmentsreq, Columns.FCATTACHMENTSREQ);
                objectMapper.MapColumn(ref _fcrevprocnum, Columns.FCREVPROCNUM);
                objectMapper.MapColumn(ref _fcaddlreviewreqmap, Columns.FCADDLREVIEWREQMAP);
                objectMapper.MapColumn(ref _fcsubstitutearmap, Columns.FCSUBSTITUTEARMAP);
                objectMapper.MapColumn(ref _fcreviewthreshold, Columns.FCREVIEWTHRESHOLD);
                // This is the only decimal field, and it pairs with the only CurrencyColumn. Every
                // other call pairs a long, string or DateTime with an Integer, Char or DateTime
                // column.
                objectMapper.MapColumn(ref _fcmateriality, Columns.FCMATERIALITY);
                objectMapper.MapColumn(ref _fcflexnumeric1, Columns.FCFLEXNUMERIC1);
                objectMapper.MapColumn(ref _fcflexdate1, Columns.FCFLEXDATE1);
                objectMapper.MapColumn(ref _fcflextext1, Columns.FCFLEXTEXT1);
                objectMapper.MapColumn(ref _fcsequencestr, Columns.FCSEQUENCESTR);
                objectMapper.MapColumn(ref _fcinitstagenum, Columns.FCINITSTAGENUM);
                objectMapper.MapColumn(ref _fcidentifier, Columns.FCIDENTIFIER);
                // This is the last of 51 map calls, one for each column object in All. A column
                // added elsewhere needs a call here too, or loading will leave its field
                // untouched.
                objectMapper.MapColumn(ref _fccompleteoffset, Columns.FCCOMPLETEOFFSET);
            });
        }

        /// <summary>
        /// This method creates the TableDefinition for this DataObject subclass.
        /// </summary>
        /// <returns>The TableDefinition.</returns>
        internal static TableDefinition initTableDef()
        {
            // Position in this array matters. The index list below picks columns by array index,
            // so inserting or reordering entries here silently changes which columns those indexes
            // cover.
            ColumnDefinition[] columnList =
            [
                new ColumnDefinition(
                    columnName: ColumnNames.FCTASKTEMPLATENUM,
                    dataType: DataType.Integer)
                {
                    // Each Property string must equal a backing field name exactly, since it is
                    // plain text and not checked by the compiler.
                    Property = "_fctasktemplatenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 574
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCSECTIONNUM,
                    dataType: DataType.Integer)
                {
                    Property = "_fcsectionnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCCLOSEMONTHMAP,
                    dataType: DataType.Integer)
                {
                    Property = "_fcclosemonthmap",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCCOMPANYNUM,
                    dataType: DataType.Integer)
                {
                    Property = "_fccompanynum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCTASKNAME,
                    dataType: DataType.Char,
                    columnLength: 200)
                {
                    Property = "_fctaskname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCTASKTYPE,
                    dataType: DataType.Char,
                    columnLength: 100)
                {
                    Property = "_fctasktype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCDESCRIPTIONNOTENUM,
                    dataType: DataType.Integer)
                {
                    Property = "_fcdescriptionnotenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.PREPARERUSERNUM,
                    dataType: DataType.Integer)
                {
                    Property = "_preparerusernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.REVIEWERUSERNUM,
                    dataType: DataType.Integer)
                {
                    Property = "_reviewerusernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCPARENTTASKNUM,
                    dataType: DataType.Integer)
                {
                    Property = "_fcparenttasknum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.STATUS,
                    dataType: DataType.Integer)
                {
                    Property = "_status",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCSTAGENUM,
                    dataType: DataType.Integer)
                {
                    Property = "_fcstagenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCTASKPERIOD,
                    dataType: DataType.Integer)
                {
                    Property = "_fctaskperiod",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCDESCRIPTIONNUM,
                    dataType: DataType.Integer)
                {
                    Property = "_fcdescriptionnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FLAGS,
                    dataType: DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCSECUREENTRY,
                    dataType: DataType.Integer)
                {
                    Property = "_fcsecureentry",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCTIMESTOGENERATE,
                    dataType: DataType.Integer)
                {
                    Property = "_fctimestogenerate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.REVIEWER2USERNUM,
                    dataType: DataType.Integer)
                {
                    Property = "_reviewer2usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.REVIEWER3USERNUM,
                    dataType: DataType.Integer)
                {
                    Property = "_reviewer3usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.REVIEWER4USERNUM,
                    dataType: DataType.Integer)
                {
                    Property = "_reviewer4usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.REVIEWER5USERNUM,
                    dataType: DataType.Integer)
                {
                    Property = "_reviewer5usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCSPECIFICDATETEXT,
                    dataType: DataType.Char,
                    columnLength: 50)
                {
                    Property = "_fcspecificdatetext",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCSPECIFICDUEDATE,
                    dataType: DataType.DateTime)
                {
                    Property = "_fcspecificduedate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCCLASSIFICATION,
                    dataType: DataType.Integer)
                {
                    Property = "_fcclassification",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCMGRNOTENUM,
                    dataType: DataType.Integer)
                {
                    Property = "_fcmgrnotenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCACCTINGNOTENUM,
                    dataType: DataType.Integer)
                {
                    Property = "_fcacctingnotenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.RETURNTOREVIEWER,
                    dataType: DataType.Integer)
                {
                    Property = "_returntoreviewer",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.NUMADDREVIEWSREQ,
                    dataType: DataType.Integer)
                {
                    Property = "_numaddreviewsreq",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.NUMADDREVIEWSDONE,
                    dataType: DataType.Integer)
                {
                    Property = "_numaddreviewsdone",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCPROPOSALNUM,
                    dataType: DataType.Integer)
                {
                    Property = "_fcproposalnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCCONTROLTYPE,
                    dataType: DataType.Integer)
                {
                    Property = "_fccontroltype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.POSTERUSERNUM,
                    dataType: DataType.Integer)
                {
                    Property = "_posterusernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.PARENTENTITYNUM,
                    dataType: DataType.Integer)
                {
                    Property = "_parententitynum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCSPAWNDUEDAYS,
                    dataType: DataType.Char,
                    columnLength: 15)
                {
                    Property = "_fcspawnduedays",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCENTITYNUM,
                    dataType: DataType.Integer)
                {
                    Property = "_fcentitynum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCPRIORITY,
                    dataType: DataType.Integer)
                {
                    Property = "_fcpriority",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCLASTPROCUPDATE,
                    dataType: DataType.DateTime)
                {
                    Property = "_fclastprocupdate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCCREATEDFROM,
                    dataType: DataType.Integer)
                {
                    Property = "_fccreatedfrom",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCATTACHMENTSREQ,
                    dataType: DataType.Integer)
                {
                    Property = "_fcattachmentsreq",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCREVPROCNUM,
                    dataType: DataType.Integer)
                {
                    Property = "_fcrevprocnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCADDLREVIEWREQMAP,
                    dataType: DataType.Integer)
                {
                    Property = "_fcaddlreviewreqmap",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCSUBSTITUTEARMAP,
                    dataType: DataType.Integer)
                {
                    Property = "_fcsubstitutearmap",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCREVIEWTHRESHOLD,
                    dataType: DataType.Integer)
                {
                    Property = "_fcreviewthreshold",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCMATERIALITY,
                    dataType: DataType.Currency)
                {
                    Property = "_fcmateriality",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCFLEXNUMERIC1,
                    dataType: DataType.Char,
                    columnLength: 30)
                {
                    Property = "_fcflexnumeric1",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCFLEXDATE1,
                    dataType: DataType.DateTime)
                {
                    Property = "_fcflexdate1",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCFLEXTEXT1,
                    dataType: DataType.Char,
                    columnLength: 50)
                {
                    Property = "_fcflextext1",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCSEQUENCESTR,
                    dataType: DataType.Char,
                    columnLength: 25)
                {
                    Property = "_fcsequencestr",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCINITSTAGENUM,
                    dataType: DataType.Integer)
                {
                    Property = "_fcinitstagenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCIDENTIFIER,
                    dataType: DataType.Char,
                    columnLength: 25)
                {
                    Property = "_fcidentifier",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FCCOMPLETEOFFSET,
                    dataType: DataType.Char,
                    columnLength: 20)
                {
                    Property = "_fccompleteoffset",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            ];
            // The indexes refer to columns by position in columnList. Position 0 is
            // fctasktemplatenum, 3 is fccompanynum, 9 is fcparenttasknum, 10 is status, 13 is
            // fcdescriptionnum, 34 is fcentitynum and 39 is fcrevprocnum.
            IndexDefinition[] indexList =
            [
                new IndexDefinition(
                    indexName: "fcmtasktemplate1",
                    columns: [columnList[0]],
                    dbspace: DbSpace.PrimaryIndexes)
                {
                    // Only the index on the primary key is unique. The other three allow duplicate
                    // rows for the same column values.
                    IsUnique = true
                },
                new IndexDefinition(
                    indexName: "fcmtasktemplate2",
                    columns: [columnList[10], columnList[34], columnList[3]],
                    dbspace: DbSpace.PrimaryIndexes),
                new IndexDefinition(
                    indexName: "fcmtasktemplate3",
                    columns: [columnList[9], columnList[3]],
                    dbspace: DbSpace.PrimaryIndexes),
                new IndexDefinition(
                    indexName: "fcmtasktemplate4",
                    columns: [columnList[10], columnList[34], columnList[13], columnList[39], columnList[0]],
                    dbspace: DbSpace.PrimaryIndexes)
            ];

            // The table, its indexes and its storage all go to DbSpace.PrimaryIndexes, and the
            // table name given here matches TableName.
            return new TableDefinition("fcmtasktemplate", columnList, indexList, DbSpace.PrimaryIndexes, typeof(fcmtasktemplate), "dranerel");
        }

        /// <summary>
        /// This assigns a key only when none is set, so a caller-chosen nonzero key is kept and a
        /// second call does nothing. Zero can never be kept as a real key for a row that passes
        /// through here.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only exactly 0 counts as unassigned. A negative key set by a caller is kept as it
            // is, and so is any nonzero key.
            if (fctasktemplatenum == 0)
            {
                // The key comes from the legacy counter named by FCTaskTemplateNum for this data
                // source, and not from a database identity. fctasktemplatenum is declared with
                // IsIdentity false, and it is the only column given a nonzero MaxNumKey.
                // The key is assigned through the property, so it goes through setFieldIfDifferent
                // and is recorded as a change like any other assignment.
                fctasktemplatenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCTaskTemplateNum);
            }
        }
        #endregion //DataObject Methods

        #region Query Methods

        /// <summary>
        /// Returning false means key generation follows the standard path, which is the
        /// SetMaxnumKey override above.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        #endregion //Query Methods
    }//End of class
}//End of namespace
