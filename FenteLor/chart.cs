/*
 * Maps one row of the chart table onto a serializable object. Fifty-seven private fields hold the
 * column values. Each public property returns its field and hands writes to the base class's
 * setFieldIfDifferent together with the column name as a string. The nested ColumnNames and
 * Columns classes expose every column both as a string constant and as a typed column object bound
 * to the shared table definition. InitializeColumns registers a lambda that pairs each backing
 * field, by reference, with its column object. The static table definition is built once by
 * initTableDef, and SetMaxnumKey fills the key column chtnum from KeyGenerator only while it is
 * still zero.
 */
using System;
using System.Data.Common;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// The chart table within DranerelStandard.
    /// </summary>
    /// <remarks>
    /// Represents encounter-level data and metadata.
    /// </remarks>
    [Serializable]
    public sealed class chart : Meldanix.Data.DataObject
    {

        #region Fields

        /// <summary>
        /// Has no initializer, so it starts at zero for a new chart. SetMaxnumKey reads zero as "no
        /// key yet". A caller that assigns any nonzero value before that method runs keeps its own
        /// value, and no key is generated.
        /// </summary>
        private long _chtnum;
        /// <summary>
        /// Every string field in this class starts at the shared default constant from
        /// FenteLor.Common.Default instead of null. A freshly constructed chart therefore carries
        /// that constant in each text column it is never given, and code that compares against it
        /// must use the same constant.
        /// </summary>
        private string _chtidnumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _chttitle = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _mpinumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _medrecnumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Numeric reference and flag fields like this one have no initializer and start at the
        /// long default of zero. Nothing in this class tells an unset reference apart from one
        /// deliberately set to zero.
        /// </summary>
        private long _mrnum;
        private long _facilitynum;
        private long _defchtgroupnum;
        private long _dptnum;
        private long _defunitnum;
        private long _nursestationnum;
        private string _bed = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ptfirstname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ptlastname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Every DateTime field here starts at the shared default date constant instead of relying
        /// on the language default for DateTime. Code that checks whether a date was supplied
        /// should compare against that same constant.
        /// </summary>
        private DateTime _ptdob = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _ptssn = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _ptsex;
        private long _ptdischargestat;
        private long _admittypenum;
        private long _daystodelay;
        private DateTime _admitdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _dischargedate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _admitphysnum;
        private long _attendphysnum;
        private long _chtstatus;
        private long _chtanalysisreq;
        private string _primarydiagnosis = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Stored as given. Nothing in this class derives it from _admitdate and _dischargedate, so
        /// the three can drift apart unless the caller sets them together.
        /// </summary>
        private long _lengthofstay;
        private long _chtlockusernum;
        private DateTime _availablemrdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _uiprefnum;
        private long _chtrevnum;
        private long _vipflag;
        private long _hoursonhold;
        private long _mpinum;
        private long _holdusernum;
        private DateTime _holddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Kept separately from _holdusernum, _holddate, _holdreason and _holdhours. Writing one of
        /// them leaves the others untouched, so any pairing between them, such as setting a reason
        /// whenever the flag is raised, is up to the caller.
        /// </summary>
        private long _onhold;
        private string _holdreason = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _holdhours;
        private long _codingholdusernum;
        private DateTime _codingholduserdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Parallels the general hold group above but uses its own columns and its own index
        /// (chart4 versus chart3). Changing the coding hold never alters _onhold or the other plain
        /// hold fields, and the reverse is also true.
        /// </summary>
        private long _codingonhold;
        private string _codingholdreason = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _codingholdhours;
        private long _needsreviewcode;
        private DateTime _datereanalyzed = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _decisioning;
        private string _altmedrecnumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _encountertype = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _patientclass = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _patienttype = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _encountercomment = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ptmiddlename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _mrcontrolsys;
        private long _wfitemnum;
        private string _hl7root = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        #endregion


        #region Properties

        /// <summary>
        /// Returns the single static definition shared by every chart instance. The base class
        /// therefore sees the same columns, indexes and key settings whichever instance it asks.
        /// Schema changes belong in initTableDef, not here.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion


        #region Column Definitions



        /// <summary>
        /// Chart ID
        /// </summary>
        public long chtnum
        {
            // This is the primary key: it is marked IsPrimary in initTableDef and has the unique
            // index chart20. SetMaxnumKey writes through this property rather than the field, so a
            // generated key reaches the base setter the same way a key assigned by hand does.
            get { return _chtnum; }
            // Each setter passes its backing field by reference plus a literal column name. That
            // literal must match the ColumnNames constant, the string given to
            // DatabaseColumn.Create and the ColumnDefinition name. The four are kept in step by
            // hand, not derived from one another.
            set { base.setFieldIfDifferent( ref _chtnum, value, "chtnum" ); }
        }


        /// <summary>
        /// ID Specified interface
        /// </summary>
        public string chtidnumber
        {
            // Limited to 20 characters by its VarChar definition. It leads index chart5 and,
            // paired with hl7root, forms the unique index chart21. Two charts may share this value
            // only when their hl7root values differ.
            get { return _chtidnumber; }
            set { base.setFieldIfDifferent( ref _chtidnumber, value, "chtidnumber" ); }
        }


        /// <summary>
        /// chart title or primary account/encounter
        /// </summary>
        public string chttitle
        {
            // Declared as VarChar(100) and not part of any index, so searches on it get no index
            // support from this table definition.
            get { return _chttitle; }
            set { base.setFieldIfDifferent( ref _chttitle, value, "chttitle" ); }
        }


        /// <summary>
        /// MPI external number
        /// </summary>
        public string mpinumber
        {
            // Text column limited to 20 characters and indexed alone by chart12. It is separate
            // from the numeric mpinum (index chart6), and nothing here keeps the two in step.
            get { return _mpinumber; }
            set { base.setFieldIfDifferent( ref _mpinumber, value, "mpinumber" ); }
        }


        /// <summary>
        /// Patient Id external number
        /// </summary>
        public string medrecnumber
        {
            // Limited to 20 characters and indexed alone by chart11. The similarly named
            // altmedrecnumber has the same length but no index.
            get { return _medrecnumber; }
            set { base.setFieldIfDifferent( ref _medrecnumber, value, "medrecnumber" ); }
        }


        /// <summary>
        /// points to the patient table
        /// </summary>
        public long mrnum
        {
            // Indexed alone by chart15 and also the second column of chart5. Because chart5 starts
            // with chtidnumber, chart15 is the index that covers lookups by this value alone.
            get { return _mrnum; }
            set { base.setFieldIfDifferent( ref _mrnum, value, "mrnum" ); }
        }


        /// <summary>
        /// Facility number, Points to facility table
        /// 1987
        /// </summary>
        public long facilitynum
        {
            // Indexed alone by chart18, so filtering charts by facility can use that index.
            get { return _facilitynum; }
            set { base.setFieldIfDifferent( ref _facilitynum, value, "facilitynum" ); }
        }


        /// <summary>
        /// Points to the activity table
        /// </summary>
        public long defchtgroupnum
        {
            // Stored as a BigInt column with no index of its own in initTableDef.
            get { return _defchtgroupnum; }
            set { base.setFieldIfDifferent( ref _defchtgroupnum, value, "defchtgroupnum" ); }
        }


        /// <summary>
        /// points to the department table
        /// </summary>
        public long dptnum
        {
            // Indexed alone by chart8.
            get { return _dptnum; }
            set { base.setFieldIfDifferent( ref _dptnum, value, "dptnum" ); }
        }


        /// <summary>
        /// points to the service table
        /// </summary>
        public long defunitnum
        {
            // A BigInt column with no index; like the other reference fields, it stays zero until
            // assigned.
            get { return _defunitnum; }
            set { base.setFieldIfDifferent( ref _defunitnum, value, "defunitnum" ); }
        }


        /// <summary>
        /// points to the nursestation table
        /// </summary>
        public long nursestationnum
        {
            // A BigInt column with no index in initTableDef.
            get { return _nursestationnum; }
            set { base.setFieldIfDifferent( ref _nursestationnum, value, "nursestationnum" ); }
        }


        /// <summary>
        /// bed number
        /// </summary>
        public string bed
        {
            // VarChar(9), the shortest text column in the table. The limit lives only in the
            // schema, and nothing in this class trims a longer value before it is stored in the
            // field.
            get { return _bed; }
            set { base.setFieldIfDifferent( ref _bed, value, "bed" ); }
        }


        /// <summary>
        /// first name of patient for simple retrieval
        /// </summary>
        public string ptfirstname
        {
            // VarChar(40). This is the second column of chart10, so that index helps a first-name
            // search only when the last name is also given.
            get { return _ptfirstname; }
            set { base.setFieldIfDifferent( ref _ptfirstname, value, "ptfirstname" ); }
        }


        /// <summary>
        /// last name of patient for simple retrieval
        /// </summary>
        public string ptlastname
        {
            // VarChar(100). It leads index chart10 (last name, first name), so lookups by last
            // name alone, or by last name plus first name, can use that index.
            get { return _ptlastname; }
            set { base.setFieldIfDifferent( ref _ptlastname, value, "ptlastname" ); }
        }


        /// <summary>
        /// birthday for patient
        /// </summary>
        public DateTime ptdob
        {
            // A DateTime column. Until assigned it holds the shared default date constant rather
            // than a real birth date.
            get { return _ptdob; }
            set { base.setFieldIfDifferent( ref _ptdob, value, "ptdob" ); }
        }


        /// <summary>
        /// SOCIAL SECURITY NUMBER FOR PATIENT
        /// </summary>
        public string ptssn
        {
            // VarChar(20) and the third column of chart5. The setter applies no format check, so
            // whatever string the caller gives is what the field holds.
            get { return _ptssn; }
            set { base.setFieldIfDifferent( ref _ptssn, value, "ptssn" ); }
        }


        /// <summary>
        /// M=male, F=Female, U=unknown
        /// 1987
        /// </summary>
        public long ptsex
        {
            get { return _ptsex; }
            set { base.setFieldIfDifferent( ref _ptsex, value, "ptsex" ); }
        }


        /// <summary>
        /// points to the dischargestat table
        /// </summary>
        public long ptdischargestat
        {
            // A BigInt column with no index in initTableDef.
            get { return _ptdischargestat; }
            set { base.setFieldIfDifferent( ref _ptdischargestat, value, "ptdischargestat" ); }
        }


        /// <summary>
        /// points to the admittype table
        /// </summary>
        public long admittypenum
        {
            // Indexed alone by chart9.
            get { return _admittypenum; }
            set { base.setFieldIfDifferent( ref _admittypenum, value, "admittypenum" ); }
        }


        /// <summary>
        /// Number of days to hold chart for delays reason= dietary
        /// where reasonnum= 1
        /// </summary>
        public long daystodelay
        {
            // A plain BigInt column. Nothing in this class uses it to compute a date or a hold.
            get { return _daystodelay; }
            set { base.setFieldIfDifferent( ref _daystodelay, value, "daystodelay" ); }
        }


        /// <summary>
        /// Date patient first arrived for treatment.
        /// Comes from ARIS on patient admission.
        /// </summary>
        public DateTime admitdate
        {
            // Leads index chart17 (admitdate, chtstatus). That index serves filters on admit date
            // alone or on admit date together with status.
            get { return _admitdate; }
            set { base.setFieldIfDifferent( ref _admitdate, value, "admitdate" ); }
        }


        /// <summary>
        /// Date patient leaves institution.
        /// Comes from ARIS on patient discharge.
        /// </summary>
        public DateTime dischargedate
        {
            // Leads index chart2 (dischargedate, chtstatus). Together with chart17, this gives
            // both the admit date and the discharge date an index that starts with the date and
            // then narrows by status.
            get { return _dischargedate; }
            set { base.setFieldIfDifferent( ref _dischargedate, value, "dischargedate" ); }
        }


        /// <summary>
        /// points to the physician table
        /// </summary>
        public long admitphysnum
        {
            get { return _admitphysnum; }
            set { base.setFieldIfDifferent( ref _admitphysnum, value, "admitphysnum" ); }
        }


        /// <summary>
        /// points to the physician table
        /// </summary>
        public long attendphysnum
        {
            get { return _attendphysnum; }
            set { base.setFieldIfDifferent( ref _attendphysnum, value, "attendphysnum" ); }
        }


        /// <summary>
        /// where in the process of analysis- 0=unanalyzed, 1=complete,
        /// 2=held, D=deleted, 9=BatchIndex Errored, G=Generic Error
        /// </summary>
        public long chtstatus
        {
            // Stored as a BigInt. It is the second column of chart2 and chart17, and the first
            // column of chart7 (with datereanalyzed), so chart7 is the index that serves filters
            // on status alone.
            get { return _chtstatus; }
            set { base.setFieldIfDifferent( ref _chtstatus, value, "chtstatus" ); }
        }


        /// <summary>
        /// needs analysis yes or no
        /// </summary>
        public long chtanalysisreq
        {
            // A BigInt column with no index. Like the other flags, it starts at zero on a new
            // chart.
            get { return _chtanalysisreq; }
            set { base.setFieldIfDifferent( ref _chtanalysisreq, value, "chtanalysisreq" ); }
        }


        /// <summary>
        /// The principal or primary diagnosis of a patient.
        /// </summary>
        public string primarydiagnosis
        {
            // VarChar(10). Like every string column, the limit is declared only in initTableDef.
            get { return _primarydiagnosis; }
            set { base.setFieldIfDifferent( ref _primarydiagnosis, value, "primarydiagnosis" ); }
        }


        /// <summary>
        /// Patients original length of stay from date admitted to
        /// date discharged.
        /// </summary>
        public long lengthofstay
        {
            get { return _lengthofstay; }
            set { base.setFieldIfDifferent( ref _lengthofstay, value, "lengthofstay" ); }
        }


        /// <summary>
        /// points to the user table
        /// </summary>
        public long chtlockusernum
        {
            // A BigInt column with no index. This class applies no locking based on its value; it
            // is stored and mapped like any other field.
            get { return _chtlockusernum; }
            set { base.setFieldIfDifferent( ref _chtlockusernum, value, "chtlockusernum" ); }
        }


        /// <summary>
        /// Date MR will be available for review by physician and
        /// coder.
        /// 2006
        /// </summary>
        public DateTime availablemrdate
        {
            // A DateTime column with no index. It starts at the shared default date constant until
            // assigned.
            get { return _availablemrdate; }
            set { base.setFieldIfDifferent( ref _availablemrdate, value, "availablemrdate" ); }
        }


        /// <summary>
        /// points to the uipref table
        /// 2006
        /// </summary>
        public long uiprefnum
        {
            get { return _uiprefnum; }
            set { base.setFieldIfDifferent( ref _uiprefnum, value, "uiprefnum" ); }
        }


        /// <summary>
        /// points to the chtrev table
        /// 2006
        /// newly added column to chart table
        /// </summary>
        public long chtrevnum
        {
            get { return _chtrevnum; }
            set { base.setFieldIfDifferent( ref _chtrevnum, value, "chtrevnum" ); }
        }


        /// <summary>
        /// 1 == yes, 0 == no/don't display any VIP related messages
        /// 2006
        /// </summary>
        public long vipflag
        {
            // A BigInt column with no index. Nothing in this class restricts it to the values
            // listed above.
            get { return _vipflag; }
            set { base.setFieldIfDifferent( ref _vipflag, value, "vipflag" ); }
        }


        /// <summary>
        /// for opi charts
        /// </summary>
        public long hoursonhold
        {
            get { return _hoursonhold; }
            set { base.setFieldIfDifferent( ref _hoursonhold, value, "hoursonhold" ); }
        }


        /// <summary>
        /// MPI Id
        /// </summary>
        public long mpinum
        {
            // Indexed alone by chart6. It is distinct from the string mpinumber and its index
            // chart12.
            get { return _mpinum; }
            set { base.setFieldIfDifferent( ref _mpinum, value, "mpinum" ); }
        }


        /// <summary>
        /// points to the user table. User who placed the chart on hold.
        /// </summary>
        public long holdusernum
        {
            get { return _holdusernum; }
            set { base.setFieldIfDifferent( ref _holdusernum, value, "holdusernum" ); }
        }


        /// <summary>
        /// Date/time at which the chart was placed on hold.
        /// </summary>
        public DateTime holddate
        {
            // A DateTime column that is set independently of onhold. It keeps the shared default
            // date until a caller assigns it.
            get { return _holddate; }
            set { base.setFieldIfDifferent( ref _holddate, value, "holddate" ); }
        }


        /// <summary>
        /// Flag indicating whether or not the chart was placed on hold.
        /// </summary>
        public long onhold
        {
            // Indexed alone by chart3, so queries that pick out held charts by this flag can use
            // that index.
            get { return _onhold; }
            set { base.setFieldIfDifferent( ref _onhold, value, "onhold" ); }
        }


        /// <summary>
        /// Encoder's reason for holding the chart.
        /// </summary>
        public string holdreason
        {
            // VarChar(250). This matches codingholdreason, and these two are the longest text
            // columns in the table.
            get { return _holdreason; }
            set { base.setFieldIfDifferent( ref _holdreason, value, "holdreason" ); }
        }


        /// <summary>
        /// Number of hours the chart was held.  Note that this column
        /// is NOT updated when the chart is taken off hold - only the
        /// onhold flag is set to 0.
        /// </summary>
        public long holdhours
        {
            get { return _holdhours; }
            set { base.setFieldIfDifferent( ref _holdhours, value, "holdhours" ); }
        }


        /// <summary>
        /// points to the User table.
        /// </summary>
        public long codingholdusernum
        {
            // A BigInt column with no index; it is separate from holdusernum.
            get { return _codingholdusernum; }
            set { base.setFieldIfDifferent( ref _codingholdusernum, value, "codingholdusernum" ); }
        }


        /// <summary>
        /// Date/time at which the coding hold action occurred.
        /// </summary>
        public DateTime codingholduserdate
        {
            get { return _codingholduserdate; }
            set { base.setFieldIfDifferent( ref _codingholduserdate, value, "codingholduserdate" ); }
        }


        /// <summary>
        /// Flag indicating whether or not the chart was placed on hold.
        /// </summary>
        public long codingonhold
        {
            // Indexed alone by chart4. It is independent of onhold, so a chart can carry either
            // hold flag without the other.
            get { return _codingonhold; }
            set { base.setFieldIfDifferent( ref _codingonhold, value, "codingonhold" ); }
        }


        /// <summary>
        /// Encoder's reason for holding the chart.
        /// </summary>
        public string codingholdreason
        {
            // VarChar(250), the same limit as holdreason. It is stored in its own column.
            get { return _codingholdreason; }
            set { base.setFieldIfDifferent( ref _codingholdreason, value, "codingholdreason" ); }
        }


        /// <summary>
        /// Number of hours the chart was held.  Note that this column
        /// is NOT updated when the chart is taken off hold - only the
        /// onhold flag is set to 0.
        /// </summary>
        public long codingholdhours
        {
            get { return _codingholdhours; }
            set { base.setFieldIfDifferent( ref _codingholdhours, value, "codingholdhours" ); }
        }


        /// <summary>
        /// This field should be checked before sending info to CEC.
        /// A value of 1 indicates that the chart had some kind of
        /// problem, like not being able to successfully determine
        /// the admit date.
        /// </summary>
        public long needsreviewcode
        {
            // A BigInt column with no index. This class reads it nowhere; it is only stored and
            // mapped.
            get { return _needsreviewcode; }
            set { base.setFieldIfDifferent( ref _needsreviewcode, value, "needsreviewcode" ); }
        }


        /// <summary>
        /// Date that this chart was reanalyzed.  This column is set
        /// to the current date if Analyze is called on a chart that
        /// already exists in the chart table.
        /// </summary>
        public DateTime datereanalyzed
        {
            // The second column of chart7 (chtstatus, datereanalyzed). That index serves status
            // filters that are then narrowed or ordered by this date.
            get { return _datereanalyzed; }
            set { base.setFieldIfDifferent( ref _datereanalyzed, value, "datereanalyzed" ); }
        }


        /// <summary>
        /// points to the decisioning table - not in use anymore
        /// </summary>
        public long decisioning
        {
            // Still declared, mapped and listed in the table definition like every other column,
            // so it stays part of each read and write of the row.
            get { return _decisioning; }
            set { base.setFieldIfDifferent( ref _decisioning, value, "decisioning" ); }
        }


        /// <summary>
        /// alternate external number
        /// </summary>
        public string altmedrecnumber
        {
            // VarChar(20) with no index, unlike medrecnumber, which has the same length and index
            // chart11.
            get { return _altmedrecnumber; }
            set { base.setFieldIfDifferent( ref _altmedrecnumber, value, "altmedrecnumber" ); }
        }


        /// <summary>
        /// Denotes the encounter type of an encounter.  An example
        /// in an outpatient-only analysis project is 'Eye Exam.'
        /// Possible values come from the ENCTYPES database.
        /// </summary>
        public string encountertype
        {
            // VarChar(20) with no index. The setter accepts any string; it does not check against
            // a list of allowed values.
            get { return _encountertype; }
            set { base.setFieldIfDifferent( ref _encountertype, value, "encountertype" ); }
        }


        /// <summary>
        /// Denotes the classification that a patient has been
        /// assigned to.  Possible values come from the
        /// Transaction Processing Workstation - examples
        /// include 'SCC' and 'IMPATIENTIL'.
        /// </summary>
        public string patientclass
        {
            // VarChar(20) with no index. Values are stored exactly as given.
            get { return _patientclass; }
            set { base.setFieldIfDifferent( ref _patientclass, value, "patientclass" ); }
        }


        /// <summary>
        /// Stores a patient type for an encounter.
        /// </summary>
        public string patienttype
        {
            // VarChar(20) with no index.
            get { return _patienttype; }
            set { base.setFieldIfDifferent( ref _patienttype, value, "patienttype" ); }
        }


        /// <summary>
        /// optional text file associated with the chart - comes in
        /// via HL7
        /// </summary>
        public string encountercomment
        {
            // VarChar(50). A longer text is held in the field as given; only the schema declares
            // the limit.
            get { return _encountercomment; }
            set { base.setFieldIfDifferent( ref _encountercomment, value, "encountercomment" ); }
        }


        /// <summary>
        /// Middle name of patient for sorting, grouping and retrieval
        /// of MRD's.  Approximates eUPIN.
        /// </summary>
        public string ptmiddlename
        {
            // VarChar(36). It is not part of index chart10, which covers only the last and first
            // names.
            get { return _ptmiddlename; }
            set { base.setFieldIfDifferent( ref _ptmiddlename, value, "ptmiddlename" ); }
        }


        public long mrcontrolsys
        {
            // Mapped to the BigInt column of the same name and not indexed. It follows the same
            // getter and setter pattern as every other property.
            get { return _mrcontrolsys; }
            set { base.setFieldIfDifferent( ref _mrcontrolsys, value, "mrcontrolsys" ); }
        }


        public long wfitemnum
        {
            // Mapped to a BigInt column that is indexed alone by chart16.
            get { return _wfitemnum; }
            set { base.setFieldIfDifferent( ref _wfitemnum, value, "wfitemnum" ); }
        }


        /// <summary>
        /// HL7 Batch Root Identifier
        /// </summary>
        public string hl7root
        {
            // VarChar(120). It is the second column of the unique index chart21, so together with
            // chtidnumber it must be unique across the table.
            get { return _hl7root; }
            set { base.setFieldIfDifferent( ref _hl7root, value, "hl7root" ); }
        }


        #endregion


        #region Table DDL and related functions

        /// <summary>
        /// Column name static strings
        /// </summary>
        public static class ColumnNames
        {
        /// <summary>
        /// Each constant equals the column name used by the matching property setter, the Columns
        /// factory call and the ColumnDefinition. Query code can use these instead of repeating
        /// literals. Renaming a column means changing all of these places plus the mapping in
        /// InitializeColumns.
        /// </summary>
        public const string CHTNUM = "chtnum";
            public const string CHTIDNUMBER = "chtidnumber";
            public const string CHTTITLE = "chttitle";
            public const string MPINUMBER = "mpinumber";
            public const string MEDRECNUMBER = "medrecnumber";
            public const string MRNUM = "mrnum";
            public const string FACILITYNUM = "facilitynum";
            public const string DEFCHTGROUPNUM = "defchtgroupnum";
            public const string DPTNUM = "dptnum";
            public const string DEFUNITNUM = "defunitnum";
            public const string NURSESTATIONNUM = "nursestationnum";
            public const string BED = "bed";
            public const string PTFIRSTNAME = "ptfirstname";
            public const string PTLASTNAME = "ptlastname";
            public const string PTDOB = "ptdob";
            public const string PTSSN = "ptssn";
            public const string PTSEX = "ptsex";
            public const string PTDISCHARGESTAT = "ptdischargestat";
            public const string ADMITTYPENUM = "admittypenum";
            public const string DAYSTODELAY = "daystodelay";
            public const string ADMITDATE = "admitdate";
            public const string DISCHARGEDATE = "dischargedate";
            public const string ADMITPHYSNUM = "admitphysnum";
            public const string ATTENDPHYSNUM = "attendphysnum";
            public const string CHTSTATUS = "chtstatus";
            public const string CHTANALYSISREQ = "chtanalysisreq";
            public const string PRIMARYDIAGNOSIS = "primarydiagnosis";
            public const string LENGTHOFSTAY = "lengthofstay";
            public const string CHTLOCKUSERNUM = "chtlockusernum";
            public const string AVAILABLEMRDATE = "availablemrdate";
            public const string UIPREFNUM = "uiprefnum";
            public const string CHTREVNUM = "chtrevnum";
            public const string VIPFLAG = "vipflag";
            public const string HOURSONHOLD = "hoursonhold";
            public const string MPINUM = "mpinum";
            public const string HOLDUSERNUM = "holdusernum";
            public const string HOLDDATE = "holddate";
            public const string ONHOLD = "onhold";
            public const string HOLDREASON = "holdreason";
            public const string HOLDHOURS = "holdhours";
            public const string CODINGHOLDUSERNUM = "codingholdusernum";
            public const string CODINGHOLDUSERDATE = "codingholduserdate";
            public const string CODINGONHOLD = "codingonhold";
            public const string CODINGHOLDREASON = "codingholdreason";
            public const string CODINGHOLDHOURS = "codingholdhours";
            public const string NEEDSREVIEWCODE = "needsreviewcode";
            public const string DATEREANALYZED = "datereanalyzed";
            public const string DECISIONING = "decisioning";
            public const string ALTMEDRECNUMBER = "altmedrecnumber";
            public const string ENCOUNTERTYPE = "encountertype";
            public const string PATIENTCLASS = "patientclass";
            public const string PATIENTTYPE = "patienttype";
            public const string ENCOUNTERCOMMENT = "encountercomment";
            public const string PTMIDDLENAME = "ptmiddlename";
            public const string MRCONTROLSYS = "mrcontrolsys";
            public const string WFITEMNUM = "wfitemnum";
            public const string HL7ROOT = "hl7root";}
        /// <summary>
        /// Column name static objects
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each typed column object is created against _tableDef. Reading chart._tableDef runs
            /// chart's static initialization first if it has not run yet, so the definition exists
            /// before these fields. The column class follows the data type in initTableDef:
            /// IntegerColumn for BigInt, CharColumn for VarChar, DateTimeColumn for DateTime.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CHTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "chtnum", _tableDef );
            public static readonly Meldanix.Data.CharColumn CHTIDNUMBER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "chtidnumber", _tableDef );
            public static readonly Meldanix.Data.CharColumn CHTTITLE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "chttitle", _tableDef );
            public static readonly Meldanix.Data.CharColumn MPINUMBER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "mpinumber", _tableDef );
            public static readonly Meldanix.Data.CharColumn MEDRECNUMBER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "medrecnumber", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn MRNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "mrnum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn FACILITYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "facilitynum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn DEFCHTGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "defchtgroupnum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn DPTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "dptnum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn DEFUNITNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "defunitnum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn NURSESTATIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "nursestationnum", _tableDef );
            public static readonly Meldanix.Data.CharColumn BED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "bed", _tableDef );
            public static readonly Meldanix.Data.CharColumn PTFIRSTNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "ptfirstname", _tableDef );
            public static readonly Meldanix.Data.CharColumn PTLASTNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "ptlastname", _tableDef );
            public static readonly Meldanix.Data.DateTimeColumn PTDOB = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>( "ptdob", _tableDef );
            public static readonly Meldanix.Data.CharColumn PTSSN = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "ptssn", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn PTSEX = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "ptsex", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn PTDISCHARGESTAT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "ptdischargestat", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn ADMITTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "admittypenum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn DAYSTODELAY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "daystodelay", _tableDef );
            public static readonly Meldanix.Data.DateTimeColumn ADMITDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>( "admitdate", _tableDef );
            public static readonly Meldanix.Data.DateTimeColumn DISCHARGEDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>( "dischargedate", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn ADMITPHYSNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "admitphysnum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn ATTENDPHYSNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "attendphysnum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn CHTSTATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "chtstatus", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn CHTANALYSISREQ = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "chtanalysisreq", _tableDef );
            public static readonly Meldanix.Data.CharColumn PRIMARYDIAGNOSIS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "primarydiagnosis", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn LENGTHOFSTAY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "lengthofstay", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn CHTLOCKUSERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "chtlockusernum", _tableDef );
            public static readonly Meldanix.Data.DateTimeColumn AVAILABLEMRDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>( "availablemrdate", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn UIPREFNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "uiprefnum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn CHTREVNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "chtrevnum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn VIPFLAG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "vipflag", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn HOURSONHOLD = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "hoursonhold", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn MPINUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "mpinum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn HOLDUSERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "holdusernum", _tableDef );
            public static readonly Meldanix.Data.DateTimeColumn HOLDDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>( "holddate", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn ONHOLD = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "onhold", _tableDef );
            public static readonly Meldanix.Data.CharColumn HOLDREASON = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "holdreason", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn HOLDHOURS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "holdhours", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn CODINGHOLDUSERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "codingholdusernum", _tableDef );
            public static readonly Meldanix.Data.DateTimeColumn CODINGHOLDUSERDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>( "codingholduserdate", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn CODINGONHOLD = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "codingonhold", _tableDef );
            public static readonly Meldanix.Data.CharColumn CODINGHOLDREASON = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "codingholdreason", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn CODINGHOLDHOURS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "codingholdhours", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn NEEDSREVIEWCODE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "needsreviewcode", _tableDef );
            public static readonly Meldanix.Data.DateTimeColumn DATEREANALYZED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>( "datereanalyzed", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn DECISIONING = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "decisioning", _tableDef );
            public static readonly Meldanix.Data.CharColumn ALTMEDRECNUMBER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "altmedrecnumber", _tableDef );
            public static readonly Meldanix.Data.CharColumn ENCOUNTERTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "encountertype", _tableDef );
            public static readonly Meldanix.Data.CharColumn PATIENTCLASS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "patientclass", _tableDef );
            public static readonly Meldanix.Data.CharColumn PATIENTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "patienttype", _tableDef );
            public static readonly Meldanix.Data.CharColumn ENCOUNTERCOMMENT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "encountercomment", _tableDef );
            public static readonly Meldanix.Data.CharColumn PTMIDDLENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "ptmiddlename", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn MRCONTROLSYS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "mrcontrolsys", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn WFITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "wfitemnum", _tableDef );
            public static readonly Meldanix.Data.CharColumn HL7ROOT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "hl7root", _tableDef );
            /// <summary>
            /// Gathers the fifty-seven column objects in the same order as the table definition's
            /// column array. It reads the fields declared above it, and C# runs static field
            /// initializers in textual order. Moving this declaration above them would pass null
            /// entries to Create.
            /// </summary>
            public  static readonly Meldanix.Data.AllColumns All =
                Meldanix.Data.DatabaseColumn.Create( new Meldanix.Data.DatabaseColumn[] { CHTNUM, CHTIDNUMBER, CHTTITLE, MPINUMBER, MEDRECNUMBER, MRNUM, FACILITYNUM, DEFCHTGROUPNUM, DPTNUM, DEFUNITNUM, NURSESTATIONNUM, BED, PTFIRSTNAME, PTLASTNAME, PTDOB, PTSSN, PTSEX, PTDISCHARGESTAT, ADMITTYPENUM, DAYSTODELAY, ADMITDATE, DISCHARGEDATE, ADMITPHYSNUM, ATTENDPHYSNUM, CHTSTATUS, CHTANALYSISREQ, PRIMARYDIAGNOSIS, LENGTHOFSTAY, CHTLOCKUSERNUM, AVAILABLEMRDATE, UIPREFNUM, CHTREVNUM, VIPFLAG, HOURSONHOLD, MPINUM, HOLDUSERNUM, HOLDDATE, ONHOLD, HOLDREASON, HOLDHOURS, CODINGHOLDUSERNUM, CODINGHOLDUSERDATE, CODINGONHOLD, CODINGHOLDREASON, CODINGHOLDHOURS, NEEDSREVIEWCODE, DATEREANALYZED, DECISIONING, ALTMEDRECNUMBER, ENCOUNTERTYPE, PATIENTCLASS, PATIENTTYPE, ENCOUNTERCOMMENT, PTMIDDLENAME, MRCONTROLSYS, WFITEMNUM, HL7ROOT } );
        }

        /// <summary>
        /// Name of the table within the database schema
        /// </summary>
        public static string TableName
        {
            // Computed lazily from the type name, which gives "chart", the same name passed to the
            // TableDefinition in initTableDef. Renaming the class would change this value but not
            // that literal.
            get
            {
                // There is no locking. Two threads reading the property for the first time may
                // both assign it, but both store the same string.
                if (_tableName == null)
                {
                _tableName = typeof( chart ).Name;
                }

                return _tableName;
            }
        }
        /// <summary>
        /// Stays null until TableName is first read, and from then on caches the type name.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Instead of mapping anything immediately, this method hands the builder a lambda that
        /// describes how each backing field pairs with its typed column.
        /// </summary>
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // Each MapColumn call receives the backing field itself by reference, not the
            // property. Whatever the mapper writes through it bypasses setFieldIfDifferent.
            builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
            {
            // The calls follow the Columns order, and each pairs a field with the column object of
            // the same name. A field paired with the wrong column object would be linked to that
            // column's data.
            objectMapper.MapColumn( ref _chtnum, Columns.CHTNUM );
            objectMapper.MapColumn( ref _chtidnumber, Columns.CHTIDNUMBER );
            objectMapper.MapColumn( ref _chttitle, Columns.CHTTITLE );
            objectMapper.MapColumn( ref _mpinumber, Columns.MPINUMBER );
            objectMapper.MapColumn( ref _medrecnumber, Columns.MEDRECNUMBER );
            objectMapper.MapColumn( ref _mrnum, Columns.MRNUM );
            objectMapper.MapColumn( ref _facilitynum, Columns.FACILITYNUM );
            objectMapper.MapColumn( ref _defchtgroupnum, Columns.DEFCHTGROUPNUM );
            objectMapper.MapColumn( ref _dptnum, Columns.DPTNUM );
            objectMapper.MapColumn( ref _defunitnum, Columns.DEFUNITNUM );
            objectMapper.MapColumn( ref _nursestationnum, Columns.NURSESTATIONNUM );
            objectMapper.MapColumn( ref _bed, Columns.BED );
            objectMapper.MapColumn( ref _ptfirstname, Columns.PTFIRSTNAME );
            objectMapper.MapColumn( ref _ptlastname, Columns.PTLASTNAME );
            objectMapper.MapColumn( ref _ptdob, Columns.PTDOB );
            objectMapper.MapColumn( ref _ptssn, Columns.PTSSN );
            objectMapper.MapColumn( ref _ptsex, Columns.PTSEX );
            objectMapper.MapColumn( ref _ptdischargestat, Columns.PTDISCHARGESTAT );
            objectMapper.MapColumn( ref _admittypenum, Columns.ADMITTYPENUM );
            objectMapper.MapColumn( ref _daystodelay, Columns.DAYSTODELAY );
            objectMapper.MapColumn( ref _admitdate, Columns.ADMITDATE );
            objectMapper.MapColumn( ref _dischargedate, Columns.DISCHARGEDATE );
            objectMapper.MapColumn( ref _admitphysnum, Columns.ADMITPHYSNUM );
            objectMapper.MapColumn( ref _attendphysnum, Columns.ATTENDPHYSNUM );
            objectMapper.MapColumn( ref _chtstatus, Columns.CHTSTATUS );
            objectMapper.MapColumn( ref _chtanalysisreq, Columns.CHTANALYSISREQ );
            objectMapper.MapColumn( ref _primarydiagnosis, Columns.PRIMARYDIAGNOSIS );
            objectMapper.MapColumn( ref _lengthofstay, Columns.LENGTHOFSTAY );
            objectMapper.MapColumn( ref _chtlockusernum, Columns.CHTLOCKUSERNUM );
            objectMapper.MapColumn( ref _availablemrdate, Columns.AVAILABLEMRDATE );
            objectMapper.MapColumn( ref _uiprefnum, Columns.UIPREFNUM );
            objectMapper.MapColumn( ref _chtrevnum, Columns.CHTREVNUM );
            objectMapper.MapColumn( ref _vipflag, Columns.VIPFLAG );
            objectMapper.MapColumn( ref _hoursonhold, Columns.HOURSONHOLD );
            objectMapper.MapColumn( ref _mpinum, Columns.MPINUM );
            objectMapper.MapColumn( ref _holdusernum, Columns.HOLDUSERNUM );
            objectMapper.MapColumn( ref _holddate, Columns.HOLDDATE );
            objectMapper.MapColumn( ref _onhold, Columns.ONHOLD );
            objectMapper.MapColumn( ref _holdreason, Columns.HOLDREASON );
            objectMapper.MapColumn( ref _holdhours, Columns.HOLDHOURS );
            objectMapper.MapColumn( ref _codingholdusernum, Columns.CODINGHOLDUSERNUM );
            objectMapper.MapColumn( ref _codingholduserdate, Columns.CODINGHOLDUSERDATE );
            objectMapper.MapColumn( ref _codingonhold, Columns.CODINGONHOLD );
            objectMapper.MapColumn( ref _codingholdreason, Columns.CODINGHOLDREASON );
            objectMapper.MapColumn( ref _codingholdhours, Columns.CODINGHOLDHOURS );
            objectMapper.MapColumn( ref _needsreviewcode, Columns.NEEDSREVIEWCODE );
            objectMapper.MapColumn( ref _datereanalyzed, Columns.DATEREANALYZED );
            objectMapper.MapColumn( ref _decisioning, Columns.DECISIONING );
            objectMapper.MapColumn( ref _altmedrecnumber, Columns.ALTMEDRECNUMBER );
            objectMapper.MapColumn( ref _encountertype, Columns.ENCOUNTERTYPE );
            objectMapper.MapColumn( ref _patientclass, Columns.PATIENTCLASS );
            objectMapper.MapColumn( ref _patienttype, Columns.PATIENTTYPE );
            objectMapper.MapColumn( ref _encountercomment, Columns.ENCOUNTERCOMMENT );
            objectMapper.MapColumn( ref _ptmiddlename, Columns.PTMIDDLENAME );
            objectMapper.MapColumn( ref _mrcontrolsys, Columns.MRCONTROLSYS );
            objectMapper.MapColumn( ref _wfitemnum, Columns.WFITEMNUM );
            // This is the last of fifty-seven mapped fields. A new column needs its own line here
            // as well as a field, a property, a ColumnNames constant, a Columns entry, a place in
            // Columns.All and a definition in initTableDef.
            objectMapper.MapColumn( ref _hl7root, Columns.HL7ROOT );
            } );
        }

        /// <summary>
        /// Assigns a key only to a chart that has none. A new chart has chtnum 0, so the call
        /// stores a generated key. A chart loaded or set with chtnum 42 keeps 42. Once the first
        /// call stores a nonzero key, later calls leave it alone. A negative value also counts as
        /// "already set".
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if(chtnum == 0)
            {
                // Writes through the chtnum property, not the field, so the generated key passes
                // through the base setter. The key is requested by data source name together with
                // the LegacyKeys.ChtNum selector.
                chtnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.ChtNum );
            }
        }

        /// <summary>
        /// This is a constant false that depends on no instance state. Every chart reports the same
        /// answer.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Table definition and schema for DranerelStandard.chart
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Runs once, from the initializer of the static _tableDef. It must not read the Columns
        /// class: those initializers read _tableDef, which is still null until this method returns.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // The key column is a BigInt with IsPrimary true and IsIdentity false, so the database
            // does not assign its value. In this class, SetMaxnumKey supplies it in code.
            // MaxNumKey 179 is the only nonzero MaxNumKey set in this method.
            Meldanix.Data.ColumnDefinition chtnum = new Meldanix.Data.ColumnDefinition("chtnum", Meldanix.Data.DataType.BigInt);
            // Property names the private backing field, with its underscore, not the public
            // property. Each definition below follows the same pattern.
            chtnum.Property = "_chtnum";
            chtnum.IsPrimary = true;
            chtnum.IsIdentity = false;
            chtnum.MaxNumKey = 179;

            // For VarChar columns, the third constructor argument is the maximum length, here 20.
            // None of the columns after the key is primary or identity, and all have MaxNumKey 0.
            Meldanix.Data.ColumnDefinition chtidnumber = new Meldanix.Data.ColumnDefinition("chtidnumber", Meldanix.Data.DataType.VarChar,20);
            chtidnumber.Property = "_chtidnumber";
            chtidnumber.IsPrimary = false;
            chtidnumber.IsIdentity = false;
            chtidnumber.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition chttitle = new Meldanix.Data.ColumnDefinition("chttitle", Meldanix.Data.DataType.VarChar,100);
            chttitle.Property = "_chttitle";
            chttitle.IsPrimary = false;
            chttitle.IsIdentity = false;
            chttitle.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition mpinumber = new Meldanix.Data.ColumnDefinition("mpinumber", Meldanix.Data.DataType.VarChar,20);
            mpinumber.Property = "_mpinumber";
            mpinumber.IsPrimary = false;
            mpinumber.IsIdentity = false;
            mpinumber.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition medrecnumber = new Meldanix.Data.ColumnDefinition("medrecnumber", Meldanix.Data.DataType.VarChar,20);
            medrecnumber.Property = "_medrecnumber";
            medrecnumber.IsPrimary = false;
            medrecnumber.IsIdentity = false;
            medrecnumber.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition mrnum = new Meldanix.Data.ColumnDefinition("mrnum", Meldanix.Data.DataType.BigInt);
            mrnum.Property = "_mrnum";
            mrnum.IsPrimary = false;
            mrnum.IsIdentity = false;
            mrnum.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition facilitynum = new Meldanix.Data.ColumnDefinition("facilitynum", Meldanix.Data.DataType.BigInt);
            facilitynum.Property = "_facilitynum";
            facilitynum.IsPrimary = false;
            facilitynum.IsIdentity = false;
            facilitynum.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition defchtgroupnum = new Meldanix.Data.ColumnDefinition("defchtgroupnum", Meldanix.Data.DataType.BigInt);
            defchtgroupnum.Property = "_defchtgroupnum";
            defchtgroupnum.IsPrimary = false;
            defchtgroupnum.IsIdentity = false;
            defchtgroupnum.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition dptnum = new Meldanix.Data.ColumnDefinition("dptnum", Meldanix.Data.DataType.BigInt);
            dptnum.Property = "_dptnum";
            dptnum.IsPrimary = false;
            dptnum.IsIdentity = false;
            dptnum.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition defunitnum = new Meldanix.Data.ColumnDefinition("defunitnum", Meldanix.Data.DataType.BigInt);
            defunitnum.Property = "_defunitnum";
            defunitnum.IsPrimary = false;
            defunitnum.IsIdentity = false;
            defunitnum.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition nursestationnum = new Meldanix.Data.ColumnDefinition("nursestationnum", Meldanix.Data.DataType.BigInt);
            nursestationnum.Property = "_nursestationnum";
            nursestationnum.IsPrimary = false;
            nursestationnum.IsIdentity = false;
            nursestationnum.MaxNumKey = 0;

            // At 9 characters, bed is the narrowest VarChar column in the table.
            Meldanix.Data.ColumnDefinition bed = new Meldanix.Data.ColumnDefinition("bed", Meldanix.Data.DataType.VarChar,9);
            bed.Property = "_bed";
            bed.IsPrimary = false;
            bed.IsIdentity = false;
            bed.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition ptfirstname = new Meldanix.Data.ColumnDefinition("ptfirstname", Meldanix.Data.DataType.VarChar,40);
            ptfirstname.Property = "_ptfirstname";
            ptfirstname.IsPrimary = false;
            ptfirstname.IsIdentity = false;
            ptfirstname.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition ptlastname = new Meldanix.Data.ColumnDefinition("ptlastname", Meldanix.Data.DataType.VarChar,100);
            ptlastname.Property = "_ptlastname";
            ptlastname.IsPrimary = false;
            ptlastname.IsIdentity = false;
            ptlastname.MaxNumKey = 0;

            // DateTime columns take no length argument. The same holds for every BigInt column.
            Meldanix.Data.ColumnDefinition ptdob = new Meldanix.Data.ColumnDefinition("ptdob", Meldanix.Data.DataType.DateTime);
            ptdob.Property = "_ptdob";
            ptdob.IsPrimary = false;
            ptdob.IsIdentity = false;
            ptdob.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition ptssn = new Meldanix.Data.ColumnDefinition("ptssn", Meldanix.Data.DataType.VarChar,20);
            ptssn.Property = "_ptssn";
            ptssn.IsPrimary = false;
            ptssn.IsIdentity = false;
            ptssn.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition ptsex = new Meldanix.Data.ColumnDefinition("ptsex", Meldanix.Data.DataType.BigInt);
            ptsex.Property = "_ptsex";
            ptsex.IsPrimary = false;
            ptsex.IsIdentity = false;
            ptsex.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition ptdischargestat = new Meldanix.Data.ColumnDefinition("ptdischargestat", Meldanix.Data.DataType.BigInt);
            ptdischargestat.Property = "_ptdischargestat";
            ptdischargestat.IsPrimary = false;
            ptdischargestat.IsIdentity = false;
            ptdischargestat.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition admittypenum = new Meldanix.Data.ColumnDefinition("admittypenum", Meldanix.Data.DataType.BigInt);
            admittypenum.Property = "_admittypenum";
            admittypenum.IsPrimary = false;
            admittypenum.IsIdentity = false;
            admittypenum.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition daystodelay = new Meldanix.Data.ColumnDefinition("daystodelay", Meldanix.Data.DataType.BigInt);
            daystodelay.Property = "_daystodelay";
            daystodelay.IsPrimary = false;
            daystodelay.IsIdentity = false;
            daystodelay.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition admitdate = new Meldanix.Data.ColumnDefinition("admitdate", Meldanix.Data.DataType.DateTime);
            admitdate.Property = "_admitdate";
            admitdate.IsPrimary = false;
            admitdate.IsIdentity = false;
            admitdate.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition dischargedate = new Meldanix.Data.ColumnDefinition("dischargedate", Meldanix.Data.DataType.DateTime);
            dischargedate.Property = "_dischargedate";
            dischargedate.IsPrimary = false;
            dischargedate.IsIdentity = false;
            dischargedate.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition admitphysnum = new Meldanix.Data.ColumnDefinition("admitphysnum", Meldanix.Data.DataType.BigInt);
            admitphysnum.Property = "_admitphysnum";
            admitphysnum.IsPrimary = false;
            admitphysnum.IsIdentity = false;
            admitphysnum.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition attendphysnum = new Meldanix.Data.ColumnDefinition("attendphysnum", Meldanix.Data.DataType.BigInt);
            attendphysnum.Property = "_attendphysnum";
            attendphysnum.IsPrimary = false;
            attendphysnum.IsIdentity = false;
            attendphysnum.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition chtstatus = new Meldanix.Data.ColumnDefinition("chtstatus", Meldanix.Data.DataType.BigInt);
            chtstatus.Property = "_chtstatus";
            chtstatus.IsPrimary = false;
            chtstatus.IsIdentity = false;
            chtstatus.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition chtanalysisreq = new Meldanix.Data.ColumnDefinition("chtanalysisreq", Meldanix.Data.DataType.BigInt);
            chtanalysisreq.Property = "_chtanalysisreq";
            chtanalysisreq.IsPrimary = false;
            chtanalysisreq.IsIdentity = false;
            chtanalysisreq.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition primarydiagnosis = new Meldanix.Data.ColumnDefinition("primarydiagnosis", Meldanix.Data.DataType.VarChar,10);
            primarydiagnosis.Property = "_primarydiagnosis";
            primarydiagnosis.IsPrimary = false;
            primarydiagnosis.IsIdentity = false;
            primarydiagnosis.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition lengthofstay = new Meldanix.Data.ColumnDefinition("lengthofstay", Meldanix.Data.DataType.BigInt);
            lengthofstay.Property = "_lengthofstay";
            lengthofstay.IsPrimary = false;
            lengthofstay.IsIdentity = false;
            lengthofstay.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition chtlockusernum = new Meldanix.Data.ColumnDefinition("chtlockusernum", Meldanix.Data.DataType.BigInt);
            chtlockusernum.Property = "_chtlockusernum";
            chtlockusernum.IsPrimary = false;
            chtlockusernum.IsIdentity = false;
            chtlockusernum.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition availablemrdate = new Meldanix.Data.ColumnDefinition("availablemrdate", Meldanix.Data.DataType.DateTime);
            availablemrdate.Property = "_availablemrdate";
            availablemrdate.IsPrimary = false;
            availablemrdate.IsIdentity = false;
            availablemrdate.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition uiprefnum = new Meldanix.Data.ColumnDefinition("uiprefnum", Meldanix.Data.DataType.BigInt);
            uiprefnum.Property = "_uiprefnum";
            uiprefnum.IsPrimary = false;
            uiprefnum.IsIdentity = false;
            uiprefnum.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition chtrevnum = new Meldanix.Data.ColumnDefinition("chtrevnum", Meldanix.Data.DataType.BigInt);
            chtrevnum.Property = "_chtrevnum";
            chtrevnum.IsPrimary = false;
            chtrevnum.IsIdentity = false;
            chtrevnum.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition vipflag = new Meldanix.Data.ColumnDefinition("vipflag", Meldanix.Data.DataType.BigInt);
            vipflag.Property = "_vipflag";
            vipflag.IsPrimary = false;
            vipflag.IsIdentity = false;
            vipflag.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition hoursonhold = new Meldanix.Data.ColumnDefinition("hoursonhold", Meldanix.Data.DataType.BigInt);
            hoursonhold.Property = "_hoursonhold";
            hoursonhold.IsPrimary = false;
            hoursonhold.IsIdentity = false;
            hoursonhold.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition mpinum = new Meldanix.Data.ColumnDefinition("mpinum", Meldanix.Data.DataType.BigInt);
            mpinum.Property = "_mpinum";
            mpinum.IsPrimary = false;
            mpinum.IsIdentity = false;
            mpinum.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition holdusernum = new Meldanix.Data.ColumnDefinition("holdusernum", Meldanix.Data.DataType.BigInt);
            holdusernum.Property = "_holdusernum";
            holdusernum.IsPrimary = false;
            holdusernum.IsIdentity = false;
            holdusernum.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition holddate = new Meldanix.Data.ColumnDefinition("holddate", Meldanix.Data.DataType.DateTime);
            holddate.Property = "_holddate";
            holddate.IsPrimary = false;
            holddate.IsIdentity = false;
            holddate.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition onhold = new Meldanix.Data.ColumnDefinition("onhold", Meldanix.Data.DataType.BigInt);
            onhold.Property = "_onhold";
            onhold.IsPrimary = false;
            onhold.IsIdentity = false;
            onhold.MaxNumKey = 0;

            // holdreason and codingholdreason, at 250 characters each, are the widest text
            // columns.
            Meldanix.Data.ColumnDefinition holdreason = new Meldanix.Data.ColumnDefinition("holdreason", Meldanix.Data.DataType.VarChar,250);
            holdreason.Property = "_holdreason";
            holdreason.IsPrimary = false;
            holdreason.IsIdentity = false;
            holdreason.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition holdhours = new Meldanix.Data.ColumnDefinition("holdhours", Meldanix.Data.DataType.BigInt);
            holdhours.Property = "_holdhours";
            holdhours.IsPrimary = false;
            holdhours.IsIdentity = false;
            holdhours.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition codingholdusernum = new Meldanix.Data.ColumnDefinition("codingholdusernum", Meldanix.Data.DataType.BigInt);
            codingholdusernum.Property = "_codingholdusernum";
            codingholdusernum.IsPrimary = false;
            codingholdusernum.IsIdentity = false;
            codingholdusernum.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition codingholduserdate = new Meldanix.Data.ColumnDefinition("codingholduserdate", Meldanix.Data.DataType.DateTime);
            codingholduserdate.Property = "_codingholduserdate";
            codingholduserdate.IsPrimary = false;
            codingholduserdate.IsIdentity = false;
            codingholduserdate.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition codingonhold = new Meldanix.Data.ColumnDefinition("codingonhold", Meldanix.Data.DataType.BigInt);
            codingonhold.Property = "_codingonhold";
            codingonhold.IsPrimary = false;
            codingonhold.IsIdentity = false;
            codingonhold.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition codingholdreason = new Meldanix.Data.ColumnDefinition("codingholdreason", Meldanix.Data.DataType.VarChar,250);
            codingholdreason.Property = "_codingholdreason";
            codingholdreason.IsPrimary = false;
            codingholdreason.IsIdentity = false;
            codingholdreason.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition codingholdhours = new Meldanix.Data.ColumnDefinition("codingholdhours", Meldanix.Data.DataType.BigInt);
            codingholdhours.Property = "_codingholdhours";
            codingholdhours.IsPrimary = false;
            codingholdhours.IsIdentity = false;
            codingholdhours.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition needsreviewcode = new Meldanix.Data.ColumnDefinition("needsreviewcode", Meldanix.Data.DataType.BigInt);
            needsreviewcode.Property = "_needsreviewcode";
            needsreviewcode.IsPrimary = false;
            needsreviewcode.IsIdentity = false;
            needsreviewcode.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition datereanalyzed = new Meldanix.Data.ColumnDefinition("datereanalyzed", Meldanix.Data.DataType.DateTime);
            datereanalyzed.Property = "_datereanalyzed";
            datereanalyzed.IsPrimary = false;
            datereanalyzed.IsIdentity = false;
            datereanalyzed.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition decisioning = new Meldanix.Data.ColumnDefinition("decisioning", Meldanix.Data.DataType.BigInt);
            decisioning.Property = "_decisioning";
            decisioning.IsPrimary = false;
            decisioning.IsIdentity = false;
            decisioning.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition altmedrecnumber = new Meldanix.Data.ColumnDefinition("altmedrecnumber", Meldanix.Data.DataType.VarChar,20);
            altmedrecnumber.Property = "_altmedrecnumber";
            altmedrecnumber.IsPrimary = false;
            altmedrecnumber.IsIdentity = false;
            altmedrecnumber.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition encountertype = new Meldanix.Data.ColumnDefinition("encountertype", Meldanix.Data.DataType.VarChar,20);
            encountertype.Property = "_encountertype";
            encountertype.IsPrimary = false;
            encountertype.IsIdentity = false;
            encountertype.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition patientclass = new Meldanix.Data.ColumnDefinition("patientclass", Meldanix.Data.DataType.VarChar,20);
            patientclass.Property = "_patientclass";
            patientclass.IsPrimary = false;
            patientclass.IsIdentity = false;
            patientclass.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition patienttype = new Meldanix.Data.ColumnDefinition("patienttype", Meldanix.Data.DataType.VarChar,20);
            patienttype.Property = "_patienttype";
            patienttype.IsPrimary = false;
            patienttype.IsIdentity = false;
            patienttype.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition encountercomment = new Meldanix.Data.ColumnDefinition("encountercomment", Meldanix.Data.DataType.VarChar,50);
            encountercomment.Property = "_encountercomment";
            encountercomment.IsPrimary = false;
            encountercomment.IsIdentity = false;
            encountercomment.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition ptmiddlename = new Meldanix.Data.ColumnDefinition("ptmiddlename", Meldanix.Data.DataType.VarChar,36);
            ptmiddlename.Property = "_ptmiddlename";
            ptmiddlename.IsPrimary = false;
            ptmiddlename.IsIdentity = false;
            ptmiddlename.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition mrcontrolsys = new Meldanix.Data.ColumnDefinition("mrcontrolsys", Meldanix.Data.DataType.BigInt);
            mrcontrolsys.Property = "_mrcontrolsys";
            mrcontrolsys.IsPrimary = false;
            mrcontrolsys.IsIdentity = false;
            mrcontrolsys.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition wfitemnum = new Meldanix.Data.ColumnDefinition("wfitemnum", Meldanix.Data.DataType.BigInt);
            wfitemnum.Property = "_wfitemnum";
            wfitemnum.IsPrimary = false;
            wfitemnum.IsIdentity = false;
            wfitemnum.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition hl7root = new Meldanix.Data.ColumnDefinition("hl7root", Meldanix.Data.DataType.VarChar,120);
            hl7root.Property = "_hl7root";
            hl7root.IsPrimary = false;
            hl7root.IsIdentity = false;
            hl7root.MaxNumKey = 0;

            // Column order in a composite index matters. This index leads with dischargedate, so
            // it helps filters on discharge date with or without chtstatus, but not filters on
            // chtstatus alone.
            Meldanix.Data.IndexDefinition chart2 = new Meldanix.Data.IndexDefinition("chart2",
                new Meldanix.Data.ColumnDefinition[] {
                    dischargedate,
                    chtstatus},
                Meldanix.Data.DbSpace.ACQDB_AUTO);

            // chart3 and chart4 each index a single hold flag, so the general hold and the coding
            // hold can be filtered independently.
            Meldanix.Data.IndexDefinition chart3 = new Meldanix.Data.IndexDefinition("chart3",
                new Meldanix.Data.ColumnDefinition[] {
                    onhold},
                Meldanix.Data.DbSpace.ACQDB_AUTO);

            Meldanix.Data.IndexDefinition chart4 = new Meldanix.Data.IndexDefinition("chart4",
                new Meldanix.Data.ColumnDefinition[] {
                    codingonhold},
                Meldanix.Data.DbSpace.ACQDB_AUTO);

            // Three-column index led by chtidnumber. Lookups by mrnum or ptssn alone cannot use it
            // from the left, which is why mrnum also has its own index, chart15.
            Meldanix.Data.IndexDefinition chart5 = new Meldanix.Data.IndexDefinition("chart5",
                new Meldanix.Data.ColumnDefinition[] {
                    chtidnumber,
                    mrnum,
                    ptssn},
                Meldanix.Data.DbSpace.ACQDB_AUTO);

            Meldanix.Data.IndexDefinition chart6 = new Meldanix.Data.IndexDefinition("chart6",
                new Meldanix.Data.ColumnDefinition[] {
                    mpinum},
                Meldanix.Data.DbSpace.ACQDB_AUTO);

            // Leads with chtstatus. This makes it the index for status-only filters, since chart2
            // and chart17 put the status second.
            Meldanix.Data.IndexDefinition chart7 = new Meldanix.Data.IndexDefinition("chart7",
                new Meldanix.Data.ColumnDefinition[] {
                    chtstatus,
                    datereanalyzed},
                Meldanix.Data.DbSpace.ACQDB_AUTO);

            Meldanix.Data.IndexDefinition chart8 = new Meldanix.Data.IndexDefinition("chart8",
                new Meldanix.Data.ColumnDefinition[] {
                    dptnum},
                Meldanix.Data.DbSpace.ACQDB_AUTO);

            Meldanix.Data.IndexDefinition chart9 = new Meldanix.Data.IndexDefinition("chart9",
                new Meldanix.Data.ColumnDefinition[] {
                    admittypenum},
                Meldanix.Data.DbSpace.ACQDB_AUTO);

            // Leads with ptlastname and then ptfirstname. ptmiddlename is not included.
            Meldanix.Data.IndexDefinition chart10 = new Meldanix.Data.IndexDefinition("chart10",
                new Meldanix.Data.ColumnDefinition[] {
                    ptlastname,
                    ptfirstname},
                Meldanix.Data.DbSpace.ACQDB_AUTO);

            Meldanix.Data.IndexDefinition chart11 = new Meldanix.Data.IndexDefinition("chart11",
                new Meldanix.Data.ColumnDefinition[] {
                    medrecnumber},
                Meldanix.Data.DbSpace.ACQDB_AUTO);

            Meldanix.Data.IndexDefinition chart12 = new Meldanix.Data.IndexDefinition("chart12",
                new Meldanix.Data.ColumnDefinition[] {
                    mpinumber},
                Meldanix.Data.DbSpace.ACQDB_AUTO);

            Meldanix.Data.IndexDefinition chart15 = new Meldanix.Data.IndexDefinition("chart15",
                new Meldanix.Data.ColumnDefinition[] {
                    mrnum},
                Meldanix.Data.DbSpace.ACQDB_AUTO);

            Meldanix.Data.IndexDefinition chart16 = new Meldanix.Data.IndexDefinition("chart16",
                new Meldanix.Data.ColumnDefinition[] {
                    wfitemnum},
                Meldanix.Data.DbSpace.ACQDB_AUTO);

            Meldanix.Data.IndexDefinition chart17 = new Meldanix.Data.IndexDefinition("chart17",
                new Meldanix.Data.ColumnDefinition[] {
                    admitdate,
                    chtstatus},
                Meldanix.Data.DbSpace.ACQDB_AUTO);

            Meldanix.Data.IndexDefinition chart18 = new Meldanix.Data.IndexDefinition("chart18",
                new Meldanix.Data.ColumnDefinition[] {
                    facilitynum},
                Meldanix.Data.DbSpace.ACQDB_AUTO);

            // Unique index on the primary key column alone. It rejects a second row with the same
            // chtnum.
            Meldanix.Data.IndexDefinition chart20 = new Meldanix.Data.IndexDefinition("chart20",
                new Meldanix.Data.ColumnDefinition[] {
                    chtnum},
                Meldanix.Data.DbSpace.ACQDB_AUTO);
            chart20.IsUnique = true;

            // Unique over the pair. For example, ("A1", rootX) and ("A1", rootY) can coexist, but
            // a second ("A1", rootX) is rejected.
            Meldanix.Data.IndexDefinition chart21 = new Meldanix.Data.IndexDefinition("chart21",
                new Meldanix.Data.ColumnDefinition[] {
                    chtidnumber,
                    hl7root},
                Meldanix.Data.DbSpace.ACQDB_AUTO);
            chart21.IsUnique = true;

            // The table name passed here is the literal "chart". The columns are listed in the
            // same order as the fields, all seventeen indexes defined above are attached, and the
            // definition is linked back to the chart type.
            Meldanix.Data.TableDefinition table = new Meldanix.Data.TableDefinition("chart",
                new Meldanix.Data.ColumnDefinition[] {
                    chtnum,
                    chtidnumber,
                    chttitle,
                    mpinumber,
                    medrecnumber,
                    mrnum,
                    facilitynum,
                    defchtgroupnum,
                    dptnum,
                    defunitnum,
                    nursestationnum,
                    bed,
                    ptfirstname,
                    ptlastname,
                    ptdob,
                    ptssn,
                    ptsex,
                    ptdischargestat,
                    admittypenum,
                    daystodelay,
                    admitdate,
                    dischargedate,
                    admitphysnum,
                    attendphysnum,
                    chtstatus,
                    chtanalysisreq,
                    primarydiagnosis,
                    lengthofstay,
                    chtlockusernum,
                    availablemrdate,
                    uiprefnum,
                    chtrevnum,
                    vipflag,
                    hoursonhold,
                    mpinum,
                    holdusernum,
                    holddate,
                    onhold,
                    holdreason,
                    holdhours,
                    codingholdusernum,
                    codingholduserdate,
                    codingonhold,
                    codingholdreason,
                    codingholdhours,
                    needsreviewcode,
                    datereanalyzed,
                    decisioning,
                    altmedrecnumber,
                    encountertype,
                    patientclass,
                    patienttype,
                    encountercomment,
                    ptmiddlename,
                    mrcontrolsys,
                    wfitemnum,
                    hl7root },
                new Meldanix.Data.IndexDefinition[] {
                    chart2,
                    chart3,
                    chart4,
                    chart5,
                    chart6,
                    chart7,
                    chart8,
                    chart9,
                    chart10,
                    chart11,
                    chart12,
                    chart15,
                    chart16,
                    chart17,
                    chart18,
                    chart20,
                    chart21 },
                    Meldanix.Data.DbSpace.ACQDB_AUTO,
                    typeof( chart ),
                    "dranerel"
                );
            // This return value becomes the static _tableDef that GetTableDefinition returns and
            // that every Columns entry is created against.
            return table;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The constructor does nothing itself; all state comes from the field initializers. A new
        /// chart has chtnum 0, default strings and default dates until it is loaded, set, or given
        /// a key by SetMaxnumKey.
        /// </summary>
        public chart()
        {
        }

        #endregion
    }
}
