/*
 * Keeps one task record's values in private fields and exposes each through a property whose
 * setter hands the field, the new value and the property name to the inherited
 * setFieldIfDifferent. A single static TableDefinition, built once by initTableDef, describes the
 * columns and indexes and is shared by every instance. The nested Columns class builds typed
 * handles against that definition, and ColumnNames repeats the same names as constants.
 * InitializeColumns registers a delegate that binds each field by ref to its handle. SetMaxnumKey
 * fills the key from a legacy key generator only while the key is still 0.
 */
namespace FenteLor
{
    using System;
    using System.Security.Permissions;
    using Microsoft.Extensions.Logging;
    using Meldanix.Data;

    /// <summary>
    /// One row of the fcmtask table. The column list, field mapping and indexes are declared
    /// separately in Columns, ColumnNames, InitializeColumns and initTableDef, so adding, removing
    /// or renaming a column means updating all of them together.
    /// </summary>
    [Serializable()]
    public sealed class fcmtask : DataObject
    {
        #region Data

        /// <summary>
        /// The key starts at 0, and SetMaxnumKey treats 0 as "no key yet". A new task keeps 0 until
        /// a key is generated or assigned.
        /// </summary>
        private long _fctasknum;
        /// <summary>
        /// String and DateTime fields start at the shared Common.Default values rather than null or
        /// DateTime.MinValue. Numeric fields start at 0, so 0 is also their "unset" value.
        /// </summary>
        private string _fctaskname = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Backed by a Char column 100 wide, half the 200 declared for the task name, at position 2
        /// in the column array.
        /// </summary>
        private string _fctasktype = Common.Default.ONBASE_DEFAULT_STRING;
        private long _fcdescriptionnum;
        /// <summary>
        /// Position 4 in the column array and the only column of index fcmtask5, so lookups by this
        /// number alone have an index of their own.
        /// </summary>
        private long _fctasktemplatenum;
        /// <summary>
        /// Position 5. It leads index fcmtask10, followed by the preparer, status and entity
        /// columns, and it is the fifth of six columns in fcmtask12.
        /// </summary>
        private long _fccompanynum;
        /// <summary>
        /// Position 6, and the only column of index fcmtask2.
        /// </summary>
        private long _fcsectionnum;
        /// <summary>
        /// Month is position 7 and year is position 8. Both are plain longs, so the field's type
        /// puts no calendar range such as 1 to 12 on the month.
        /// </summary>
        private long _fcclosemonth;
        private long _fccloseyear;
        /// <summary>
        /// Position 9. It is the last column of fcmtask7 and the second of fcmtask10, after the
        /// company number.
        /// </summary>
        private long _preparerusernum;
        /// <summary>
        /// Position 10. It is the last column of fcmtask8, whose first four columns are the same as
        /// those of fcmtask7 and fcmtask9.
        /// </summary>
        private long _reviewerusernum;
        /// <summary>
        /// Position 11, and the sole column of fcmtask4, which serves lookups by this number alone.
        /// </summary>
        private long _fcparenttasknum;
        /// <summary>
        /// Position 12. Because several indexes lead with it, moving this definition in
        /// initTableDef would change the leading column of fcmtask7, 8, 9 and 13 at once.
        /// </summary>
        private long _status;
        private long _supportingitemnum;
        private long _fcclosemonthmap;
        /// <summary>
        /// Position 15. None of the twelve indexes defined in initTableDef includes it.
        /// </summary>
        private System.DateTime _completeddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Position 16, the second column of fcmtask13 right after status. The separate
        /// _fcinitstagenum at position 67 is not indexed, and this class never copies one of the
        /// two into the other.
        /// </summary>
        private long _fcstagenum;
        private long _fctaskperiod;
        /// <summary>
        /// Held as one long in an Integer column at position 18. This class defines no meaning for
        /// individual bits.
        /// </summary>
        private long _flags;
        private long _fcsecureentry;
        /// <summary>
        /// Position 20, the last column of fcmtask9. Reviewers three to five, at positions 21 to
        /// 23, appear in no index.
        /// </summary>
        private long _reviewer2usernum;
        private long _reviewer3usernum;
        private long _reviewer4usernum;
        private long _reviewer5usernum;
        /// <summary>
        /// Position 24. It is the fourth column of fcmtask7, 8, 9 and 12 and the fifth of
        /// fcmtask13, and in each of them it comes right after the entity number.
        /// </summary>
        private System.DateTime _fcspecificduedate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _fcclassification;
        private long _fcmgrnotenum;
        private long _fcacctingnotenum;
        /// <summary>
        /// Position 28. It is a separate column from _fcinitprepareddate at position 65, and
        /// assigning one leaves the other unchanged.
        /// </summary>
        private System.DateTime _prepareddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private System.DateTime _revieweddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _returntoreviewer;
        private long _numaddreviewsreq;
        private long _numaddreviewsdone;
        private long _fcexception;
        private long _fcexceptionreasonnum;
        private long _fcexceptionflaggedby;
        private long _fcreverseentry;
        /// <summary>
        /// Position 37. Its name differs from _fcreverseentry on the line above by a single letter,
        /// and the two map to distinct columns, 36 and 37.
        /// </summary>
        private long _fcreversedentry;
        private System.DateTime _fcreversaldate = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Position 39, a DateTime column that no index includes, unlike _fcspecificduedate at
        /// position 24.
        /// </summary>
        private System.DateTime _fcpreparebydate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _fccontroltype;
        private long _posterusernum;
        private System.DateTime _fcpostingdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Position 43, directly before _fcentitynum. Only the entity number at 44 takes part in
        /// indexes; this one does not.
        /// </summary>
        private long _parententitynum;
        private long _fcentitynum;
        /// <summary>
        /// Position 45. It leads fcmtask11, with status second, is the second column of fcmtask7,
        /// 8, 9 and 12, and is the third of fcmtask13.
        /// </summary>
        private long _fccloseeventnum;
        /// <summary>
        /// Position 46. It is a different column from _preparerusernum at position 9, and only that
        /// one is indexed.
        /// </summary>
        private long _preparedbyusernum;
        /// <summary>
        /// Position 47, distinct from _reviewerusernum at position 10. As with the preparer pair,
        /// only the column at position 10 is indexed.
        /// </summary>
        private long _reviewedbyusernum;
        private long _reviewedby2usernum;
        private long _fcpriority;
        /// <summary>
        /// Stored as a plain number at position 50. Nothing in this class derives it by counting,
        /// so it holds whatever was last assigned or loaded.
        /// </summary>
        private long _fcnumattachments;
        private long _fcrevprocnum;
        private long _fcreturnnotenum;
        private long _fcpreparernoterf;
        private long _fcreviewernoterf;
        /// <summary>
        /// Position 55, a date column apart from _revieweddate at position 29. Each is stored and
        /// mapped on its own.
        /// </summary>
        private System.DateTime _reviewed2date = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _returnforclarnum;
        /// <summary>
        /// Position 57, a column separate from _fcpriority at position 49. Neither is indexed, and
        /// this class derives neither one from the other.
        /// </summary>
        private long _fcimportance;
        /// <summary>
        /// Mapped to a Currency column, so values are limited to what that column type holds.
        /// </summary>
        private decimal _fcmateriality;
        /// <summary>
        /// Although named numeric, this is a string backed by a 30-character Char column. Callers
        /// must format and parse any number themselves.
        /// </summary>
        private string _fcflexnumeric1 = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Position 60. Like every DateTime field here it starts at the shared default date, so an
        /// unset value compares equal to Common.Default.ONBASE_DEFAULT_DATETIME.
        /// </summary>
        private System.DateTime _fcflexdate1 = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Position 61, a Char column 50 wide. The second text field, _fcflextext2 at position 64,
        /// has the same width.
        /// </summary>
        private string _fcflextext1 = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Position 62. Like _fcflexnumeric1 it is a string held in a Char column 30 wide, so the
        /// same formatting and parsing rule applies.
        /// </summary>
        private string _fcflexnumeric2 = Common.Default.ONBASE_DEFAULT_STRING;
        private System.DateTime _fcflexdate2 = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _fcflextext2 = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Position 65, a DateTime column apart from _prepareddate. This class never sets either
        /// field from the other.
        /// </summary>
        private System.DateTime _fcinitprepareddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Position 66, a Char column 25 wide. Because it holds text, comparisons are textual: "10"
        /// sorts before "9" because the first characters, '1' and '9', are compared first.
        /// </summary>
        private string _fcsequencestr = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Position 67, an Integer column that no index includes.
        /// </summary>
        private long _fcinitstagenum;
        /// <summary>
        /// Position 68, a Char column 25 wide. It is the last definition in initTableDef, the last
        /// entry of Columns.All and the last line of the mapping.
        /// </summary>
        private string _fcidentifier = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Field initializers run before this empty body, so a new instance already holds the
        /// shared defaults and a key of 0. That 0 makes SetMaxnumKey generate a key for it.
        /// </summary>
        public fcmtask() {}

        /// <summary>
        /// Returns the static field filled by initTableDef. No schema is built or held per
        /// instance, so every fcmtask reports the same definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Built once when the type is first used. Columns and the column mapping read this same
        /// instance, so it must exist before anything touches Columns.
        /// </summary>
        [NonSerializedAttribute()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Primary key, and the only column marked IsPrimary in initTableDef. The unique index
        /// fcmtask1 is built on it.
        /// </summary>
        public long fctasknum
        {
            get { return _fctasknum; }
            // Every setter goes through setFieldIfDifferent with the property name. Assigning a
            // value equal to the current one is passed through that same path, not written
            // directly to the field.
            set { this.setFieldIfDifferent(ref _fctasknum, value, nameof(fctasknum)); }
        }

        /// <summary>
        /// Returns the stored string as it is. The getter does no trimming or padding, even though
        /// the column is declared as Char 200.
        /// </summary>
        public string fctaskname
        {
            get { return _fctaskname; }
            set { this.setFieldIfDifferent(ref _fctaskname, value, nameof(fctaskname)); }
        }

        public string fctasktype
        {
            get { return _fctasktype; }
            set { this.setFieldIfDifferent(ref _fctasktype, value, nameof(fctasktype)); }
        }

        public long fcdescriptionnum
        {
            get { return _fcdescriptionnum; }
            set { this.setFieldIfDifferent(ref _fcdescriptionnum, value, nameof(fcdescriptionnum)); }
        }

        public long fctasktemplatenum
        {
            get { return _fctasktemplatenum; }
            set { this.setFieldIfDifferent(ref _fctasktemplatenum, value, nameof(fctasktemplatenum)); }
        }

        public long fccompanynum
        {
            get { return _fccompanynum; }
            set { this.setFieldIfDifferent(ref _fccompanynum, value, nameof(fccompanynum)); }
        }

        public long fcsectionnum
        {
            get { return _fcsectionnum; }
            set { this.setFieldIfDifferent(ref _fcsectionnum, value, nameof(fcsectionnum)); }
        }

        /// <summary>
        /// Close month and close year are held as separate numbers. Index fcmtask3 orders them year
        /// first, then month.
        /// </summary>
        public long fcclosemonth
        {
            get { return _fcclosemonth; }
            set { this.setFieldIfDifferent(ref _fcclosemonth, value, nameof(fcclosemonth)); }
        }

        public long fccloseyear
        {
            get { return _fccloseyear; }
            set { this.setFieldIfDifferent(ref _fccloseyear, value, nameof(fccloseyear)); }
        }

        /// <summary>
        /// Reads and writes only _preparerusernum. The separate preparedbyusernum property does not
        /// change when this one is set.
        /// </summary>
        public long preparerusernum
        {
            get { return _preparerusernum; }
            set { this.setFieldIfDifferent(ref _preparerusernum, value, nameof(preparerusernum)); }
        }

        /// <summary>
        /// Bound to position 10. The reviewedbyusernum and reviewedby2usernum properties map to
        /// other columns and are not touched by this setter.
        /// </summary>
        public long reviewerusernum
        {
            get { return _reviewerusernum; }
            set { this.setFieldIfDifferent(ref _reviewerusernum, value, nameof(reviewerusernum)); }
        }

        public long fcparenttasknum
        {
            get { return _fcparenttasknum; }
            set { this.setFieldIfDifferent(ref _fcparenttasknum, value, nameof(fcparenttasknum)); }
        }

        /// <summary>
        /// Status is the leading column of indexes fcmtask7, 8, 9 and 13, and appears in fcmtask10,
        /// 11 and 12. Lookups filtered by status can use those indexes.
        /// </summary>
        public long status
        {
            get { return _status; }
            set { this.setFieldIfDifferent(ref _status, value, nameof(status)); }
        }

        public long supportingitemnum
        {
            get { return _supportingitemnum; }
            set { this.setFieldIfDifferent(ref _supportingitemnum, value, nameof(supportingitemnum)); }
        }

        public long fcclosemonthmap
        {
            get { return _fcclosemonthmap; }
            set { this.setFieldIfDifferent(ref _fcclosemonthmap, value, nameof(fcclosemonthmap)); }
        }

        /// <summary>
        /// An unset completion date reads back as Common.Default.ONBASE_DEFAULT_DATETIME. Code that
        /// tests whether this date has been set must compare with that value, not with
        /// DateTime.MinValue.
        /// </summary>
        public System.DateTime completeddate
        {
            get { return _completeddate; }
            set { this.setFieldIfDifferent(ref _completeddate, value, nameof(completeddate)); }
        }

        public long fcstagenum
        {
            get { return _fcstagenum; }
            set { this.setFieldIfDifferent(ref _fcstagenum, value, nameof(fcstagenum)); }
        }

        public long fctaskperiod
        {
            get { return _fctaskperiod; }
            set { this.setFieldIfDifferent(ref _fctaskperiod, value, nameof(fctaskperiod)); }
        }

        /// <summary>
        /// Each set replaces the whole long. To change one bit, read flags, combine the change and
        /// assign the result. If two writers start from the same old value, the later assignment
        /// overwrites the other's change.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { this.setFieldIfDifferent(ref _flags, value, nameof(flags)); }
        }

        public long fcsecureentry
        {
            get { return _fcsecureentry; }
            set { this.setFieldIfDifferent(ref _fcsecureentry, value, nameof(fcsecureentry)); }
        }

        /// <summary>
        /// The second to fifth reviewer slots are four independent properties. Clearing one does
        /// not shift the others, and no order among them is kept here.
        /// </summary>
        public long reviewer2usernum
        {
            get { return _reviewer2usernum; }
            set { this.setFieldIfDifferent(ref _reviewer2usernum, value, nameof(reviewer2usernum)); }
        }

        public long reviewer3usernum
        {
            get { return _reviewer3usernum; }
            set { this.setFieldIfDifferent(ref _reviewer3usernum, value, nameof(reviewer3usernum)); }
        }

        public long reviewer4usernum
        {
            get { return _reviewer4usernum; }
            set { this.setFieldIfDifferent(ref _reviewer4usernum, value, nameof(reviewer4usernum)); }
        }

        public long reviewer5usernum
        {
            get { return _reviewer5usernum; }
            set { this.setFieldIfDifferent(ref _reviewer5usernum, value, nameof(reviewer5usernum)); }
        }

        /// <summary>
        /// Rows that never set this date all carry the same shared default date in the five indexes
        /// that include it, so they share one key value there.
        /// </summary>
        public System.DateTime fcspecificduedate
        {
            get { return _fcspecificduedate; }
            set { this.setFieldIfDifferent(ref _fcspecificduedate, value, nameof(fcspecificduedate)); }
        }

        public long fcclassification
        {
            get { return _fcclassification; }
            set { this.setFieldIfDifferent(ref _fcclassification, value, nameof(fcclassification)); }
        }

        public long fcmgrnotenum
        {
            get { return _fcmgrnotenum; }
            set { this.setFieldIfDifferent(ref _fcmgrnotenum, value, nameof(fcmgrnotenum)); }
        }

        public long fcacctingnotenum
        {
            get { return _fcacctingnotenum; }
            set { this.setFieldIfDifferent(ref _fcacctingnotenum, value, nameof(fcacctingnotenum)); }
        }

        public System.DateTime prepareddate
        {
            get { return _prepareddate; }
            set { this.setFieldIfDifferent(ref _prepareddate, value, nameof(prepareddate)); }
        }

        public System.DateTime revieweddate
        {
            get { return _revieweddate; }
            set { this.setFieldIfDifferent(ref _revieweddate, value, nameof(revieweddate)); }
        }

        public long returntoreviewer
        {
            get { return _returntoreviewer; }
            set { this.setFieldIfDifferent(ref _returntoreviewer, value, nameof(returntoreviewer)); }
        }

        /// <summary>
        /// The required and done counts are separate properties, and each setter stores only its
        /// own value. Keeping them consistent with each other is left to the caller.
        /// </summary>
        public long numaddreviewsreq
        {
            get { return _numaddreviewsreq; }
            set { this.setFieldIfDifferent(ref _numaddreviewsreq, value, nameof(numaddreviewsreq)); }
        }

        public long numaddreviewsdone
        {
            get { return _numaddreviewsdone; }
            set { this.setFieldIfDifferent(ref _numaddreviewsdone, value, nameof(numaddreviewsdone)); }
        }

        public long fcexception
        {
            get { return _fcexception; }
            set { this.setFieldIfDifferent(ref _fcexception, value, nameof(fcexception)); }
        }

        public long fcexceptionreasonnum
        {
            get { return _fcexceptionreasonnum; }
            set { this.setFieldIfDifferent(ref _fcexceptionreasonnum, value, nameof(fcexceptionreasonnum)); }
        }

        public long fcexceptionflaggedby
        {
            get { return _fcexceptionflaggedby; }
            set { this.setFieldIfDifferent(ref _fcexceptionflaggedby, value, nameof(fcexceptionflaggedby)); }
        }

        /// <summary>
        /// This property and fcreversedentry just below differ by one letter and bind to different
        /// columns. Check which one a change is meant for.
        /// </summary>
        public long fcreverseentry
        {
            get { return _fcreverseentry; }
            set { this.setFieldIfDifferent(ref _fcreverseentry, value, nameof(fcreverseentry)); }
        }

        public long fcreversedentry
        {
            get { return _fcreversedentry; }
            set { this.setFieldIfDifferent(ref _fcreversedentry, value, nameof(fcreversedentry)); }
        }

        public System.DateTime fcreversaldate
        {
            get { return _fcreversaldate; }
            set { this.setFieldIfDifferent(ref _fcreversaldate, value, nameof(fcreversaldate)); }
        }

        public System.DateTime fcpreparebydate
        {
            get { return _fcpreparebydate; }
            set { this.setFieldIfDifferent(ref _fcpreparebydate, value, nameof(fcpreparebydate)); }
        }

        public long fccontroltype
        {
            get { return _fccontroltype; }
            set { this.setFieldIfDifferent(ref _fccontroltype, value, nameof(fccontroltype)); }
        }

        public long posterusernum
        {
            get { return _posterusernum; }
            set { this.setFieldIfDifferent(ref _posterusernum, value, nameof(posterusernum)); }
        }

        public System.DateTime fcpostingdate
        {
            get { return _fcpostingdate; }
            set { this.setFieldIfDifferent(ref _fcpostingdate, value, nameof(fcpostingdate)); }
        }

        public long parententitynum
        {
            get { return _parententitynum; }
            set { this.setFieldIfDifferent(ref _parententitynum, value, nameof(parententitynum)); }
        }

        /// <summary>
        /// Position 44. It is part of fcmtask7, 8, 9, 10, 12 and 13, but not of fcmtask11.
        /// </summary>
        public long fcentitynum
        {
            get { return _fcentitynum; }
            set { this.setFieldIfDifferent(ref _fcentitynum, value, nameof(fcentitynum)); }
        }

        /// <summary>
        /// Close event number sits at position 45 in the column array, and fcentitynum at 44.
        /// Several indexes refer to them by those positions.
        /// </summary>
        public long fccloseeventnum
        {
            get { return _fccloseeventnum; }
            set { this.setFieldIfDifferent(ref _fccloseeventnum, value, nameof(fccloseeventnum)); }
        }

        public long preparedbyusernum
        {
            get { return _preparedbyusernum; }
            set { this.setFieldIfDifferent(ref _preparedbyusernum, value, nameof(preparedbyusernum)); }
        }

        public long reviewedbyusernum
        {
            get { return _reviewedbyusernum; }
            set { this.setFieldIfDifferent(ref _reviewedbyusernum, value, nameof(reviewedbyusernum)); }
        }

        public long reviewedby2usernum
        {
            get { return _reviewedby2usernum; }
            set { this.setFieldIfDifferent(ref _reviewedby2usernum, value, nameof(reviewedby2usernum)); }
        }

        public long fcpriority
        {
            get { return _fcpriority; }
            set { this.setFieldIfDifferent(ref _fcpriority, value, nameof(fcpriority)); }
        }

        public long fcnumattachments
        {
            get { return _fcnumattachments; }
            set { this.setFieldIfDifferent(ref _fcnumattachments, value, nameof(fcnumattachments)); }
        }

        public long fcrevprocnum
        {
            get { return _fcrevprocnum; }
            set { this.setFieldIfDifferent(ref _fcrevprocnum, value, nameof(fcrevprocnum)); }
        }

        public long fcreturnnotenum
        {
            get { return _fcreturnnotenum; }
            set { this.setFieldIfDifferent(ref _fcreturnnotenum, value, nameof(fcreturnnotenum)); }
        }

        public long fcpreparernoterf
        {
            get { return _fcpreparernoterf; }
            set { this.setFieldIfDifferent(ref _fcpreparernoterf, value, nameof(fcpreparernoterf)); }
        }

        public long fcreviewernoterf
        {
            get { return _fcreviewernoterf; }
            set { this.setFieldIfDifferent(ref _fcreviewernoterf, value, nameof(fcreviewernoterf)); }
        }

        /// <summary>
        /// Pairs by name with reviewedby2usernum but is stored on its own. Setting one never sets
        /// the other in this class.
        /// </summary>
        public System.DateTime reviewed2date
        {
            get { return _reviewed2date; }
            set { this.setFieldIfDifferent(ref _reviewed2date, value, nameof(reviewed2date)); }
        }

        public long returnforclarnum
        {
            get { return _returnforclarnum; }
            set { this.setFieldIfDifferent(ref _returnforclarnum, value, nameof(returnforclarnum)); }
        }

        public long fcimportance
        {
            get { return _fcimportance; }
            set { this.setFieldIfDifferent(ref _fcimportance, value, nameof(fcimportance)); }
        }

        public decimal fcmateriality
        {
            get { return _fcmateriality; }
            set { this.setFieldIfDifferent(ref _fcmateriality, value, nameof(fcmateriality)); }
        }

        public string fcflexnumeric1
        {
            get { return _fcflexnumeric1; }
            set { this.setFieldIfDifferent(ref _fcflexnumeric1, value, nameof(fcflexnumeric1)); }
        }

        public System.DateTime fcflexdate1
        {
            get { return _fcflexdate1; }
            set { this.setFieldIfDifferent(ref _fcflexdate1, value, nameof(fcflexdate1)); }
        }

        public string fcflextext1
        {
            get { return _fcflextext1; }
            set { this.setFieldIfDifferent(ref _fcflextext1, value, nameof(fcflextext1)); }
        }

        public string fcflexnumeric2
        {
            get { return _fcflexnumeric2; }
            set { this.setFieldIfDifferent(ref _fcflexnumeric2, value, nameof(fcflexnumeric2)); }
        }

        public System.DateTime fcflexdate2
        {
            get { return _fcflexdate2; }
            set { this.setFieldIfDifferent(ref _fcflexdate2, value, nameof(fcflexdate2)); }
        }

        public string fcflextext2
        {
            get { return _fcflextext2; }
            set { this.setFieldIfDifferent(ref _fcflextext2, value, nameof(fcflextext2)); }
        }

        public System.DateTime fcinitprepareddate
        {
            get { return _fcinitprepareddate; }
            set { this.setFieldIfDifferent(ref _fcinitprepareddate, value, nameof(fcinitprepareddate)); }
        }

        public string fcsequencestr
        {
            get { return _fcsequencestr; }
            set { this.setFieldIfDifferent(ref _fcsequencestr, value, nameof(fcsequencestr)); }
        }

        public long fcinitstagenum
        {
            get { return _fcinitstagenum; }
            set { this.setFieldIfDifferent(ref _fcinitstagenum, value, nameof(fcinitstagenum)); }
        }

        public string fcidentifier
        {
            get { return _fcidentifier; }
            set { this.setFieldIfDifferent(ref _fcidentifier, value, nameof(fcidentifier)); }
        }

        /// <summary>
        /// Column handles bound to _tableDef. Each name here must match the name in initTableDef,
        /// or the handle will not refer to a defined column.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Handles are created in declaration order. Reading _tableDef runs fcmtask's static
            /// initialization first, so the definition already exists here. For the same reason
            /// initTableDef must not read Columns: during that initialization _tableDef is still
            /// null. Each generic type follows the column's DataType: Integer to IntegerColumn,
            /// Char to CharColumn, DateTime to DateTimeColumn and Currency to CurrencyColumn.
            /// </summary>
            public static readonly IntegerColumn FCTASKNUM = DatabaseColumn.Create<IntegerColumn>("fctasknum", _tableDef);
            /// <summary>
            /// The name string is written out separately here, in ColumnNames and in initTableDef,
            /// so a rename has to change all three copies.
            /// </summary>
            public static readonly CharColumn FCTASKNAME = DatabaseColumn.Create<CharColumn>("fctaskname", _tableDef);
            public static readonly CharColumn FCTASKTYPE = DatabaseColumn.Create<CharColumn>("fctasktype", _tableDef);
            public static readonly IntegerColumn FCDESCRIPTIONNUM = DatabaseColumn.Create<IntegerColumn>("fcdescriptionnum", _tableDef);
            public static readonly IntegerColumn FCTASKTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("fctasktemplatenum", _tableDef);
            public static readonly IntegerColumn FCCOMPANYNUM = DatabaseColumn.Create<IntegerColumn>("fccompanynum", _tableDef);
            public static readonly IntegerColumn FCSECTIONNUM = DatabaseColumn.Create<IntegerColumn>("fcsectionnum", _tableDef);
            public static readonly IntegerColumn FCCLOSEMONTH = DatabaseColumn.Create<IntegerColumn>("fcclosemonth", _tableDef);
            public static readonly IntegerColumn FCCLOSEYEAR = DatabaseColumn.Create<IntegerColumn>("fccloseyear", _tableDef);
            public static readonly IntegerColumn PREPARERUSERNUM = DatabaseColumn.Create<IntegerColumn>("preparerusernum", _tableDef);
            public static readonly IntegerColumn REVIEWERUSERNUM = DatabaseColumn.Create<IntegerColumn>("reviewerusernum", _tableDef);
            public static readonly IntegerColumn FCPARENTTASKNUM = DatabaseColumn.Create<IntegerColumn>("fcparenttasknum", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly IntegerColumn SUPPORTINGITEMNUM = DatabaseColumn.Create<IntegerColumn>("supportingitemnum", _tableDef);
            public static readonly IntegerColumn FCCLOSEMONTHMAP = DatabaseColumn.Create<IntegerColumn>("fcclosemonthmap", _tableDef);
            /// <summary>
            /// The first DateTimeColumn. Every DateTime handle pairs with a System.DateTime field
            /// that starts at the shared default date.
            /// </summary>
            public static readonly DateTimeColumn COMPLETEDDATE = DatabaseColumn.Create<DateTimeColumn>("completeddate", _tableDef);
            public static readonly IntegerColumn FCSTAGENUM = DatabaseColumn.Create<IntegerColumn>("fcstagenum", _tableDef);
            public static readonly IntegerColumn FCTASKPERIOD = DatabaseColumn.Create<IntegerColumn>("fctaskperiod", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn FCSECUREENTRY = DatabaseColumn.Create<IntegerColumn>("fcsecureentry", _tableDef);
            public static readonly IntegerColumn REVIEWER2USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer2usernum", _tableDef);
            public static readonly IntegerColumn REVIEWER3USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer3usernum", _tableDef);
            public static readonly IntegerColumn REVIEWER4USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer4usernum", _tableDef);
            public static readonly IntegerColumn REVIEWER5USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer5usernum", _tableDef);
            public static readonly DateTimeColumn FCSPECIFICDUEDATE = DatabaseColumn.Create<DateTimeColumn>("fcspecificduedate", _tableDef);
            public static readonly IntegerColumn FCCLASSIFICATION = DatabaseColumn.Create<IntegerColumn>("fcclassification", _tableDef);
            public static readonly IntegerColumn FCMGRNOTENUM = DatabaseColumn.Create<IntegerColumn>("fcmgrnotenum", _tableDef);
            public static readonly IntegerColumn FCACCTINGNOTENUM = DatabaseColumn.Create<IntegerColumn>("fcacctingnotenum", _tableDef);
            public static readonly DateTimeColumn PREPAREDDATE = DatabaseColumn.Create<DateTimeColumn>("prepareddate", _tableDef);
            public static readonly DateTimeColumn REVIEWEDDATE = DatabaseColumn.Create<DateTimeColumn>("revieweddate", _tableDef);
            public static readonly IntegerColumn RETURNTOREVIEWER = DatabaseColumn.Create<IntegerColumn>("returntoreviewer", _tableDef);
            public static readonly IntegerColumn NUMADDREVIEWSREQ = DatabaseColumn.Create<IntegerColumn>("numaddreviewsreq", _tableDef);
            public static readonly IntegerColumn NUMADDREVIEWSDONE = DatabaseColumn.Create<IntegerColumn>("numaddreviewsdone", _tableDef);
            public static readonly IntegerColumn FCEXCEPTION = DatabaseColumn.Create<IntegerColumn>("fcexception", _tableDef);
            public static readonly IntegerColumn FCEXCEPTIONREASONNUM = DatabaseColumn.Create<IntegerColumn>("fcexceptionreasonnum", _tableDef);
            public static readonly IntegerColumn FCEXCEPTIONFLAGGEDBY = DatabaseColumn.Create<IntegerColumn>("fcexceptionflaggedby", _tableDef);
            public static readonly IntegerColumn FCREVERSEENTRY = DatabaseColumn.Create<IntegerColumn>("fcreverseentry", _tableDef);
            public static readonly IntegerColumn FCREVERSEDENTRY = DatabaseColumn.Create<IntegerColumn>("fcreversedentry", _tableDef);
            public static readonly DateTimeColumn FCREVERSALDATE = DatabaseColumn.Create<DateTimeColumn>("fcreversaldate", _tableDef);
            public static readonly DateTimeColumn FCPREPAREBYDATE = DatabaseColumn.Create<DateTimeColumn>("fcpreparebydate", _tableDef);
            public static readonly IntegerColumn FCCONTROLTYPE = DatabaseColumn.Create<IntegerColumn>("fccontroltype", _tableDef);
            public static readonly IntegerColumn POSTERUSERNUM = DatabaseColumn.Create<IntegerColumn>("posterusernum", _tableDef);
            public static readonly DateTimeColumn FCPOSTINGDATE = DatabaseColumn.Create<DateTimeColumn>("fcpostingdate", _tableDef);
            public static readonly IntegerColumn PARENTENTITYNUM = DatabaseColumn.Create<IntegerColumn>("parententitynum", _tableDef);
            public static readonly IntegerColumn FCENTITYNUM = DatabaseColumn.Create<IntegerColumn>("fcentitynum", _tableDef);
            public static readonly IntegerColumn FCCLOSEEVENTNUM = DatabaseColumn.Create<IntegerColumn>("fccloseeventnum", _tableDef);
            public static readonly IntegerColumn PREPAREDBYUSERNUM = DatabaseColumn.Create<IntegerColumn>("preparedbyusernum", _tableDef);
            public static readonly IntegerColumn REVIEWEDBYUSERNUM = DatabaseColumn.Create<IntegerColumn>("reviewedbyusernum", _tableDef);
            public static readonly IntegerColumn REVIEWEDBY2USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewedby2usernum", _tableDef);
            public static readonly IntegerColumn FCPRIORITY = DatabaseColumn.Create<IntegerColumn>("fcpriority", _tableDef);
            public static readonly IntegerColumn FCNUMATTACHMENTS = DatabaseColumn.Create<IntegerColumn>("fcnumattachments", _tableDef);
            public static readonly IntegerColumn FCREVPROCNUM = DatabaseColumn.Create<IntegerColumn>("fcrevprocnum", _tableDef);
            public static readonly IntegerColumn FCRETURNNOTENUM = DatabaseColumn.Create<IntegerColumn>("fcreturnnotenum", _tableDef);
            public static readonly IntegerColumn FCPREPARERNOTERF = DatabaseColumn.Create<IntegerColumn>("fcpreparernoterf", _tableDef);
            public static readonly IntegerColumn FCREVIEWERNOTERF = DatabaseColumn.Create<IntegerColumn>("fcreviewernoterf", _tableDef);
            public static readonly DateTimeColumn REVIEWED2DATE = DatabaseColumn.Create<DateTimeColumn>("reviewed2date", _tableDef);
            public static readonly IntegerColumn RETURNFORCLARNUM = DatabaseColumn.Create<IntegerColumn>("returnforclarnum", _tableDef);
            public static readonly IntegerColumn FCIMPORTANCE = DatabaseColumn.Create<IntegerColumn>("fcimportance", _tableDef);
            /// <summary>
            /// The only CurrencyColumn in the class, paired with the decimal field _fcmateriality.
            /// </summary>
            public static readonly CurrencyColumn FCMATERIALITY = DatabaseColumn.Create<CurrencyColumn>("fcmateriality", _tableDef);
            /// <summary>
            /// A CharColumn despite the numeric name, matching the string field and the Char 30
            /// definition.
            /// </summary>
            public static readonly CharColumn FCFLEXNUMERIC1 = DatabaseColumn.Create<CharColumn>("fcflexnumeric1", _tableDef);
            public static readonly DateTimeColumn FCFLEXDATE1 = DatabaseColumn.Create<DateTimeColumn>("fcflexdate1", _tableDef);
            public static readonly CharColumn FCFLEXTEXT1 = DatabaseColumn.Create<CharColumn>("fcflextext1", _tableDef);
            public static readonly CharColumn FCFLEXNUMERIC2 = DatabaseColumn.Create<CharColumn>("fcflexnumeric2", _tableDef);
            public static readonly DateTimeColumn FCFLEXDATE2 = DatabaseColumn.Create<DateTimeColumn>("fcflexdate2", _tableDef);
            public static readonly CharColumn FCFLEXTEXT2 = DatabaseColumn.Create<CharColumn>("fcflextext2", _tableDef);
            public static readonly DateTimeColumn FCINITPREPAREDDATE = DatabaseColumn.Create<DateTimeColumn>("fcinitprepareddate", _tableDef);
            public static readonly CharColumn FCSEQUENCESTR = DatabaseColumn.Create<CharColumn>("fcsequencestr", _tableDef);
            public static readonly IntegerColumn FCINITSTAGENUM = DatabaseColumn.Create<IntegerColumn>("fcinitstagenum", _tableDef);
            /// <summary>
            /// The last individual handle. All, just below, must stay after every handle: static
            /// fields initialize in textual order, so an All declared above them would capture null
            /// entries.
            /// </summary>
            public static readonly CharColumn FCIDENTIFIER = DatabaseColumn.Create<CharColumn>("fcidentifier", _tableDef);

            /// <summary>
            /// Lists every column in the same order as the definitions in initTableDef. A new
            /// column must be added here as well as to the definitions.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
        {FCTASKNUM, FCTASKNAME, FCTASKTYPE, FCDESCRIPTIONNUM, FCTASKTEMPLATENUM, FCCOMPANYNUM, FCSECTIONNUM, FCCLOSEMONTH, FCCLOSEYEAR, PREPARERUSERNUM, REVIEWERUSERNUM, FCPARENTTASKNUM, STATUS, SUPPORTINGITEMNUM, FCCLOSEMONTHMAP, COMPLETEDDATE, FCSTAGENUM, FCTASKPERIOD, FLAGS, FCSECUREENTRY, REVIEWER2USERNUM, REVIEWER3USERNUM, REVIEWER4USERNUM, REVIEWER5USERNUM, FCSPECIFICDUEDATE, FCCLASSIFICATION, FCMGRNOTENUM, FCACCTINGNOTENUM, PREPAREDDATE, REVIEWEDDATE, RETURNTOREVIEWER, NUMADDREVIEWSREQ, NUMADDREVIEWSDONE, FCEXCEPTION, FCEXCEPTIONREASONNUM, FCEXCEPTIONFLAGGEDBY, FCREVERSEENTRY, FCREVERSEDENTRY, FCREVERSALDATE, FCPREPAREBYDATE, FCCONTROLTYPE, POSTERUSERNUM, FCPOSTINGDATE, PARENTENTITYNUM, FCENTITYNUM, FCCLOSEEVENTNUM, PREPAREDBYUSERNUM, REVIEWEDBYUSERNUM, REVIEWEDBY2USERNUM, FCPRIORITY, FCNUMATTACHMENTS, FCREVPROCNUM, FCRETURNNOTENUM, FCPREPARERNOTERF, FCREVIEWERNOTERF, REVIEWED2DATE, RETURNFORCLARNUM, FCIMPORTANCE, FCMATERIALITY, FCFLEXNUMERIC1, FCFLEXDATE1, FCFLEXTEXT1, FCFLEXNUMERIC2, FCFLEXDATE2, FCFLEXTEXT2, FCINITPREPAREDDATE, FCSEQUENCESTR, FCINITSTAGENUM, FCIDENTIFIER});
        }
        /// <summary>
        /// Plain string constants for the same names, for use where a column handle cannot be used,
        /// such as const contexts. They must stay in step with Columns and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are const, so the compiler copies their values into any code that uses them. A
            /// change here reaches other assemblies only after they are rebuilt.
            /// </summary>
            public const string FCTASKNUM = "fctasknum";
            public const string FCTASKNAME = "fctaskname";
            public const string FCTASKTYPE = "fctasktype";
            public const string FCDESCRIPTIONNUM = "fcdescriptionnum";
            public const string FCTASKTEMPLATENUM = "fctasktemplatenum";
            public const string FCCOMPANYNUM = "fccompanynum";
            public const string FCSECTIONNUM = "fcsectionnum";
            public const string FCCLOSEMONTH = "fcclosemonth";
            public const string FCCLOSEYEAR = "fccloseyear";
            public const string PREPARERUSERNUM = "preparerusernum";
            public const string REVIEWERUSERNUM = "reviewerusernum";
            public const string FCPARENTTASKNUM = "fcparenttasknum";
            public const string STATUS = "status";
            public const string SUPPORTINGITEMNUM = "supportingitemnum";
            public const string FCCLOSEMONTHMAP = "fcclosemonthmap";
            public const string COMPLETEDDATE = "completeddate";
            public const string FCSTAGENUM = "fcstagenum";
            public const string FCTASKPERIOD = "fctaskperiod";
            public const string FLAGS = "flags";
            public const string FCSECUREENTRY = "fcsecureentry";
            public const string REVIEWER2USERNUM = "reviewer2usernum";
            public const string REVIEWER3USERNUM = "reviewer3usernum";
            public const string REVIEWER4USERNUM = "reviewer4usernum";
            public const string REVIEWER5USERNUM = "reviewer5usernum";
            public const string FCSPECIFICDUEDATE = "fcspecificduedate";
            public const string FCCLASSIFICATION = "fcclassification";
            public const string FCMGRNOTENUM = "fcmgrnotenum";
            public const string FCACCTINGNOTENUM = "fcacctingnotenum";
            public const string PREPAREDDATE = "prepareddate";
            public const string REVIEWEDDATE = "revieweddate";
            public const string RETURNTOREVIEWER = "returntoreviewer";
            public const string NUMADDREVIEWSREQ = "numaddreviewsreq";
            public const string NUMADDREVIEWSDONE = "numaddreviewsdone";
            public const string FCEXCEPTION = "fcexception";
            public const string FCEXCEPTIONREASONNUM = "fcexceptionreasonnum";
            public const string FCEXCEPTIONFLAGGEDBY = "fcexceptionflaggedby";
            public const string FCREVERSEENTRY = "fcreverseentry";
            public const string FCREVERSEDENTRY = "fcreversedentry";
            public const string FCREVERSALDATE = "fcreversaldate";
            public const string FCPREPAREBYDATE = "fcpreparebydate";
            public const string FCCONTROLTYPE = "fccontroltype";
            public const string POSTERUSERNUM = "posterusernum";
            public const string FCPOSTINGDATE = "fcpostingdate";
            public const string PARENTENTITYNUM = "parententitynum";
            public const string FCENTITYNUM = "fcentitynum";
            public const string FCCLOSEEVENTNUM = "fccloseeventnum";
            public const string PREPAREDBYUSERNUM = "preparedbyusernum";
            public const string REVIEWEDBYUSERNUM = "reviewedbyusernum";
            public const string REVIEWEDBY2USERNUM = "reviewedby2usernum";
            public const string FCPRIORITY = "fcpriority";
            public const string FCNUMATTACHMENTS = "fcnumattachments";
            public const string FCREVPROCNUM = "fcrevprocnum";
            public const string FCRETURNNOTENUM = "fcreturnnotenum";
            public const string FCPREPARERNOTERF = "fcpreparernoterf";
            public const string FCREVIEWERNOTERF = "fcreviewernoterf";
            public const string REVIEWED2DATE = "reviewed2date";
            public const string RETURNFORCLARNUM = "returnforclarnum";
            public const string FCIMPORTANCE = "fcimportance";
            public const string FCMATERIALITY = "fcmateriality";
            public const string FCFLEXNUMERIC1 = "fcflexnumeric1";
            public const string FCFLEXDATE1 = "fcflexdate1";
            public const string FCFLEXTEXT1 = "fcflextext1";
            public const string FCFLEXNUMERIC2 = "fcflexnumeric2";
            public const string FCFLEXDATE2 = "fcflexdate2";
            public const string FCFLEXTEXT2 = "fcflextext2";
            public const string FCINITPREPAREDDATE = "fcinitprepareddate";
            public const string FCSEQUENCESTR = "fcsequencestr";
            public const string FCINITSTAGENUM = "fcinitstagenum";
            /// <summary>
            /// The last of 69 names, one per column definition. A new column needs a constant here
            /// as well.
            /// </summary>
            public const string FCIDENTIFIER = "fcidentifier";
        }
        /// <summary>
        /// Lazily set to the class name. Any thread that races here computes the same string, so a
        /// repeated assignment is harmless. The value equals the table name passed to
        /// TableDefinition only because the class and table are both named fcmtask.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The field has no initializer, so it is null only before the first read of this
                // property.
                if (_tableName == null)
                {
                    // Type.Name gives the bare type name without the namespace, so this yields
                    // "fcmtask" and not "FenteLor.fcmtask".
                    _tableName = typeof(fcmtask).Name;
                }

                // Every later read returns the cached string without reflection.
                return _tableName;
            }
        }
        /// <summary>
        /// Static and shared by all instances, and written only by the TableName getter.
        /// </summary>
        private static string _tableName;
        #region Database Information

        /// <summary>
        /// Binds each backing field by ref to its column, so reads and writes bypass the property
        /// setters. Every column in Columns.All needs a line here, or that column will not be
        /// transferred.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // SetMapAction only stores the delegate. No column is read or written until the
            // builder or its callers invoke it with a mapper. Because the anonymous method passes
            // instance fields by ref, it captures this instance and acts on its fields.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
            // The mapping follows the order of initTableDef and Columns.All, starting with the key
            // at position 0.
            objectMapper.MapColumn(ref _fctasknum, fcmtask.Columns.FCTASKNUM);
            // Throughout this list, string fields pair with CharColumn handles, longs with
            // IntegerColumn, DateTime fields with DateTimeColumn and the single decimal with
            // CurrencyColumn.
            objectMapper.MapColumn(ref _fctaskname, fcmtask.Columns.FCTASKNAME);
            objectMapper.MapColumn(ref _fctasktype, fcmtask.Columns.FCTASKTYPE);
            objectMapper.MapColumn(ref _fcdescriptionnum, fcmtask.Columns.FCDESCRIPTIONNUM);
            objectMapper.MapColumn(ref _fctasktemplatenum, fcmtask.Columns.FCTASKTEMPLATENUM);
            objectMapper.MapColumn(ref _fccompanynum, fcmtask.Columns.FCCOMPANYNUM);
            objectMapper.MapColumn(ref _fcsectionnum, fcmtask.Columns.FCSECTIONNUM);
            objectMapper.MapColumn(ref _fcclosemonth, fcmtask.Columns.FCCLOSEMONTH);
            objectMapper.MapColumn(ref _fccloseyear, fcmtask.Columns.FCCLOSEYEAR);
            objectMapper.MapColumn(ref _preparerusernum, fcmtask.Columns.PREPARERUSERNUM);
            objectMapper.MapColumn(ref _reviewerusernum, fcmtask.Columns.REVIEWERUSERNUM);
            objectMapper.MapColumn(ref _fcparenttasknum, fcmtask.Columns.FCPARENTTASKNUM);
            objectMapper.MapColumn(ref _status, fcmtask.Columns.STATUS);
            objectMapper.MapColumn(ref _supportingitemnum, fcmtask.Columns.SUPPORTINGITEMNUM);
            objectMapper.MapColumn(ref _fcclosemonthmap, fcmtask.Columns.FCCLOSEMONTHMAP);
            objectMapper.MapColumn(ref _completeddate, fcmtask.Columns.COMPLETEDDATE);
            objectMapper.MapColumn(ref _fcstagenum, fcmtask.Columns.FCSTAGENUM);
            objectMapper.MapColumn(ref _fctaskperiod, fcmtask.Columns.FCTASKPERIOD);
            objectMapper.MapColumn(ref _flags, fcmtask.Columns.FLAGS);
            objectMapper.MapColumn(ref _fcsecureentry, fcmtask.Columns.FCSECUREENTRY);
            objectMapper.MapColumn(ref _reviewer2usernum, fcmtask.Columns.REVIEWER2USERNUM);
            objectMapper.MapColumn(ref _reviewer3usernum, fcmtask.Columns.REVIEWER3USERNUM);
            objectMapper.MapColumn(ref _reviewer4usernum, fcmtask.Columns.REVIEWER4USERNUM);
            objectMapper.MapColumn(ref _reviewer5usernum, fcmtask.Columns.REVIEWER5USERNUM);
            objectMapper.MapColumn(ref _fcspecificduedate, fcmtask.Columns.FCSPECIFICDUEDATE);
            objectMapper.MapColumn(ref _fcclassification, fcmtask.Columns.FCCLASSIFICATION);
            objectMapper.MapColumn(ref _fcmgrnotenum, fcmtask.Columns.FCMGRNOTENUM);
            objectMapper.MapColumn(ref _fcacctingnotenum, fcmtask.Columns.FCACCTINGNOTENUM);
            objectMapper.MapColumn(ref _prepareddate, fcmtask.Columns.PREPAREDDATE);
            objectMapper.MapColumn(ref _revieweddate, fcmtask.Columns.REVIEWEDDATE);
            objectMapper.MapColumn(ref _returntoreviewer, fcmtask.Columns.RETURNTOREVIEWER);
            objectMapper.MapColumn(ref _numaddreviewsreq, fcmtask.Columns.NUMADDREVIEWSREQ);
            objectMapper.MapColumn(ref _numaddreviewsdone, fcmtask.Columns.NUMADDREVIEWSDONE);
            objectMapper.MapColumn(ref _fcexception, fcmtask.Columns.FCEXCEPTION);
            objectMapper.MapColumn(ref _fcexceptionreasonnum, fcmtask.Columns.FCEXCEPTIONREASONNUM);
            objectMapper.MapColumn(ref _fcexceptionflaggedby, fcmtask.Columns.FCEXCEPTIONFLAGGEDBY);
            objectMapper.MapColumn(ref _fcreverseentry, fcmtask.Columns.FCREVERSEENTRY);
            objectMapper.MapColumn(ref _fcreversedentry, fcmtask.Columns.FCREVERSEDENTRY);
            objectMapper.MapColumn(ref _fcreversaldate, fcmtask.Columns.FCREVERSALDATE);
            objectMapper.MapColumn(ref _fcpreparebydate, fcmtask.Columns.FCPREPAREBYDATE);
            objectMapper.MapColumn(ref _fccontroltype, fcmtask.Columns.FCCONTROLTYPE);
            objectMapper.MapColumn(ref _posterusernum, fcmtask.Columns.POSTERUSERNUM);
            objectMapper.MapColumn(ref _fcpostingdate, fcmtask.Columns.FCPOSTINGDATE);
            objectMapper.MapColumn(ref _parententitynum, fcmtask.Columns.PARENTENTITYNUM);
            objectMapper.MapColumn(ref _fcentitynum, fcmtask.Columns.FCENTITYNUM);
            objectMapper.MapColumn(ref _fccloseeventnum, fcmtask.Columns.FCCLOSEEVENTNUM);
            objectMapper.MapColumn(ref _preparedbyusernum, fcmtask.Columns.PREPAREDBYUSERNUM);
            objectMapper.MapColumn(ref _reviewedbyusernum, fcmtask.Columns.REVIEWEDBYUSERNUM);
            objectMapper.MapColumn(ref _reviewedby2usernum, fcmtask.Columns.REVIEWEDBY2USERNUM);
            objectMapper.MapColumn(ref _fcpriority, fcmtask.Columns.FCPRIORITY);
            objectMapper.MapColumn(ref _fcnumattachments, fcmtask.Columns.FCNUMATTACHMENTS);
            objectMapper.MapColumn(ref _fcrevprocnum, fcmtask.Columns.FCREVPROCNUM);
            objectMapper.MapColumn(ref _fcreturnnotenum, fcmtask.Columns.FCRETURNNOTENUM);
            objectMapper.MapColumn(ref _fcpreparernoterf, fcmtask.Columns.FCPREPARERNOTERF);
            objectMapper.MapColumn(ref _fcreviewernoterf, fcmtask.Columns.FCREVIEWERNOTERF);
            objectMapper.MapColumn(ref _reviewed2date, fcmtask.Columns.REVIEWED2DATE);
            objectMapper.MapColumn(ref _returnforclarnum, fcmtask.Columns.RETURNFORCLARNUM);
            objectMapper.MapColumn(ref _fcimportance, fcmtask.Columns.FCIMPORTANCE);
            // The one decimal-to-Currency pairing in the mapping.
            objectMapper.MapColumn(ref _fcmateriality, fcmtask.Columns.FCMATERIALITY);
            // A string field paired with a CharColumn even though the name reads as numeric, so
            // the value is mapped as text.
            objectMapper.MapColumn(ref _fcflexnumeric1, fcmtask.Columns.FCFLEXNUMERIC1);
            objectMapper.MapColumn(ref _fcflexdate1, fcmtask.Columns.FCFLEXDATE1);
            objectMapper.MapColumn(ref _fcflextext1, fcmtask.Columns.FCFLEXTEXT1);
            objectMapper.MapColumn(ref _fcflexnumeric2, fcmtask.Columns.FCFLEXNUMERIC2);
            objectMapper.MapColumn(ref _fcflexdate2, fcmtask.Columns.FCFLEXDATE2);
            objectMapper.MapColumn(ref _fcflextext2, fcmtask.Columns.FCFLEXTEXT2);
            objectMapper.MapColumn(ref _fcinitprepareddate, fcmtask.Columns.FCINITPREPAREDDATE);
            objectMapper.MapColumn(ref _fcsequencestr, fcmtask.Columns.FCSEQUENCESTR);
            objectMapper.MapColumn(ref _fcinitstagenum, fcmtask.Columns.FCINITSTAGENUM);
            // The last mapping, for position 68. There are 69 MapColumn calls in all, one for each
            // entry of Columns.All.
            objectMapper.MapColumn(ref _fcidentifier, fcmtask.Columns.FCIDENTIFIER);
            });
        }

        /// <summary>
        /// Assigns a key only when fctasknum is 0. Any nonzero value, including a negative one, is
        /// kept as is. Set fctasknum to 0 before calling this if a fresh key is wanted.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Generate a key if necessary
            if (this.fctasknum == 0)
            {
                // The key comes from the FCTaskNum legacy key for the given data source, not from
                // a database identity column. The key column is declared with IsIdentity = false.
                // Goes through the property setter, unlike the mapper, so the new key is recorded
                // in the same way as any other property change.
                this.fctasknum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCTaskNum);
            }
        }

        /// <summary>
        /// Always false, so this type does not opt into non-standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // A constant that does not depend on instance state or on the data source.
            get { return false; }
        }

        /// <summary>
        /// Builds the schema used by GetTableDefinition and by every handle in Columns. Only the
        /// primary key column has a nonzero MaxNumKey. The Char lengths (200, 100, 50, 30, 25)
        /// limit the string fields.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // This array's order defines positions 0 to 68, which the index definitions below use,
            // and Columns.All and the mapping follow the same order. Each Property string names a
            // private backing field as plain text, not through nameof, so renaming a field means
            // editing its string here too. Every entry except the key sets IsPrimary false and
            // MaxNumKey 0, and no entry sets IsIdentity true.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
           new ColumnDefinition("fctasknum", DataType.Integer) { Property = "_fctasknum", IsPrimary = true, IsIdentity = false, MaxNumKey = 573 },
           new ColumnDefinition("fctaskname", DataType.Char, 200) { Property = "_fctaskname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fctasktype", DataType.Char, 100) { Property = "_fctasktype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcdescriptionnum", DataType.Integer) { Property = "_fcdescriptionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fctasktemplatenum", DataType.Integer) { Property = "_fctasktemplatenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fccompanynum", DataType.Integer) { Property = "_fccompanynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcsectionnum", DataType.Integer) { Property = "_fcsectionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcclosemonth", DataType.Integer) { Property = "_fcclosemonth", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fccloseyear", DataType.Integer) { Property = "_fccloseyear", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("preparerusernum", DataType.Integer) { Property = "_preparerusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("reviewerusernum", DataType.Integer) { Property = "_reviewerusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcparenttasknum", DataType.Integer) { Property = "_fcparenttasknum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("status", DataType.Integer) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("supportingitemnum", DataType.Integer) { Property = "_supportingitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcclosemonthmap", DataType.Integer) { Property = "_fcclosemonthmap", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("completeddate", DataType.DateTime) { Property = "_completeddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcstagenum", DataType.Integer) { Property = "_fcstagenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fctaskperiod", DataType.Integer) { Property = "_fctaskperiod", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcsecureentry", DataType.Integer) { Property = "_fcsecureentry", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("reviewer2usernum", DataType.Integer) { Property = "_reviewer2usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("reviewer3usernum", DataType.Integer) { Property = "_reviewer3usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("reviewer4usernum", DataType.Integer) { Property = "_reviewer4usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("reviewer5usernum", DataType.Integer) { Property = "_reviewer5usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcspecificduedate", DataType.DateTime) { Property = "_fcspecificduedate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcclassification", DataType.Integer) { Property = "_fcclassification", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcmgrnotenum", DataType.Integer) { Property = "_fcmgrnotenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcacctingnotenum", DataType.Integer) { Property = "_fcacctingnotenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("prepareddate", DataType.DateTime) { Property = "_prepareddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("revieweddate", DataType.DateTime) { Property = "_revieweddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("returntoreviewer", DataType.Integer) { Property = "_returntoreviewer", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("numaddreviewsreq", DataType.Integer) { Property = "_numaddreviewsreq", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("numaddreviewsdone", DataType.Integer) { Property = "_numaddreviewsdone", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcexception", DataType.Integer) { Property = "_fcexception", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcexceptionreasonnum", DataType.Integer) { Property = "_fcexceptionreasonnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcexceptionflaggedby", DataType.Integer) { Property = "_fcexceptionflaggedby", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcreverseentry", DataType.Integer) { Property = "_fcreverseentry", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcreversedentry", DataType.Integer) { Property = "_fcreversedentry", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcreversaldate", DataType.DateTime) { Property = "_fcreversaldate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcpreparebydate", DataType.DateTime) { Property = "_fcpreparebydate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fccontroltype", DataType.Integer) { Property = "_fccontroltype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("posterusernum", DataType.Integer) { Property = "_posterusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcpostingdate", DataType.DateTime) { Property = "_fcpostingdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("parententitynum", DataType.Integer) { Property = "_parententitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcentitynum", DataType.Integer) { Property = "_fcentitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fccloseeventnum", DataType.Integer) { Property = "_fccloseeventnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("preparedbyusernum", DataType.Integer) { Property = "_preparedbyusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("reviewedbyusernum", DataType.Integer) { Property = "_reviewedbyusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("reviewedby2usernum", DataType.Integer) { Property = "_reviewedby2usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcpriority", DataType.Integer) { Property = "_fcpriority", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcnumattachments", DataType.Integer) { Property = "_fcnumattachments", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcrevprocnum", DataType.Integer) { Property = "_fcrevprocnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcreturnnotenum", DataType.Integer) { Property = "_fcreturnnotenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcpreparernoterf", DataType.Integer) { Property = "_fcpreparernoterf", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcreviewernoterf", DataType.Integer) { Property = "_fcreviewernoterf", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("reviewed2date", DataType.DateTime) { Property = "_reviewed2date", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("returnforclarnum", DataType.Integer) { Property = "_returnforclarnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcimportance", DataType.Integer) { Property = "_fcimportance", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcmateriality", DataType.Currency) { Property = "_fcmateriality", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcflexnumeric1", DataType.Char, 30) { Property = "_fcflexnumeric1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcflexdate1", DataType.DateTime) { Property = "_fcflexdate1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcflextext1", DataType.Char, 50) { Property = "_fcflextext1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcflexnumeric2", DataType.Char, 30) { Property = "_fcflexnumeric2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcflexdate2", DataType.DateTime) { Property = "_fcflexdate2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcflextext2", DataType.Char, 50) { Property = "_fcflextext2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcinitprepareddate", DataType.DateTime) { Property = "_fcinitprepareddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcsequencestr", DataType.Char, 25) { Property = "_fcsequencestr", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcinitstagenum", DataType.Integer) { Property = "_fcinitstagenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
           new ColumnDefinition("fcidentifier", DataType.Char, 25) { Property = "_fcidentifier", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };

            // Index columns are chosen by array position, not by name. Inserting or reordering a
            // column definition silently changes which columns these indexes cover. For example,
            // 44 is fcentitynum, 45 is fccloseeventnum, 24 is fcspecificduedate, and 9, 10 and 20
            // are the preparer, reviewer and second-reviewer user numbers.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("fcmtask1", new ColumnDefinition[] { columns[0], }, DbSpace.Default) { IsUnique = true },
                new IndexDefinition("fcmtask2", new ColumnDefinition[] { columns[6], }, DbSpace.Default),
                new IndexDefinition("fcmtask3", new ColumnDefinition[] { columns[8], columns[7], }, DbSpace.Default),
                new IndexDefinition("fcmtask4", new ColumnDefinition[] { columns[11], }, DbSpace.Default),
                new IndexDefinition("fcmtask5", new ColumnDefinition[] { columns[4], }, DbSpace.Default),
                new IndexDefinition("fcmtask7", new ColumnDefinition[] { columns[12], columns[45], columns[44], columns[24], columns[9], }, DbSpace.Default),
                new IndexDefinition("fcmtask8", new ColumnDefinition[] { columns[12], columns[45], columns[44], columns[24], columns[10], }, DbSpace.Default),
                new IndexDefinition("fcmtask9", new ColumnDefinition[] { columns[12], columns[45], columns[44], columns[24], columns[20], }, DbSpace.Default),
                new IndexDefinition("fcmtask10", new ColumnDefinition[] { columns[5], columns[9], columns[12], columns[44], }, DbSpace.Default),
                new IndexDefinition("fcmtask11", new ColumnDefinition[] { columns[45], columns[12], }, DbSpace.Default),
                new IndexDefinition("fcmtask12", new ColumnDefinition[] { columns[0], columns[45], columns[44], columns[24], columns[5], columns[12], }, DbSpace.Default),
                new IndexDefinition("fcmtask13", new ColumnDefinition[] { columns[12], columns[16], columns[45], columns[44], columns[24], }, DbSpace.Default),
            };

            // The table is created in the default space under the "dranerel" qualifier, and its name is
            // the literal "fcmtask" rather than TableName.
            return new TableDefinition(
                "fcmtask",
                columns,
                indexes,
                DbSpace.Default,
                typeof(fcmtask),
                "dranerel");
        }

        #endregion
        #endregion
    }
}
