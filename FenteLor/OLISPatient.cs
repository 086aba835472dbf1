/*
 * Maps one row of the olispatient table onto a data object that the shared data layer can load,
 * track and save. The table definition is built once, when the type is first touched, and the
 * typed handles in Columns are created against it for use in queries. InitializeColumns registers
 * a map action that binds each private field by reference to its handle, so loading and saving go
 * past the properties, while the public setters report edits by column name. SetMaxnumKey fills
 * the key from a generator when it is still 0, and the schema fixes column widths, the key and two
 * indexes.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    /// <summary>
    /// One row per patient returned by a lab-results query. The column name strings are repeated in
    /// Columns, ColumnNames, the property setters, the map action and initTableDef, and all five
    /// must match for a field to load, track changes and save under the same column.
    /// </summary>
    [Serializable]
    public sealed class olispatient : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Typed column handles for building queries. Each one is created against _tableDef, so the
        /// first use of this class forces the outer type's static initialisation. For that reason
        /// initTableDef must never read these fields: it would run while they are still null.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Handle for the primary key, the only column covered by the unique olispatient1
            /// index, so a filter on it matches at most one row.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn OLISPATIENTNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("olispatientnum", _tableDef);
            /// <summary>
            /// With OLISSESSIONNUM below, this forms the column pair indexed by olispatient2, query
            /// number first. A filter on both columns, or on the query number alone, lines up with
            /// the front of that index.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn OLISQUERYNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("olisquerynum", _tableDef);
            /// <summary>
            /// Session number handle. It is the second column of olispatient2, so a filter on the
            /// session number alone does not start with the index's leading column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn OLISSESSIONNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("olissessionnum", _tableDef);
            /// <summary>
            /// Handle for olispatientid, a 16-character text column. It is separate from the
            /// numeric key in OLISPATIENTNUM, and nothing in this class derives one from the other.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn OLISPATIENTID = DatabaseColumn.Create<Meldanix.Data.CharColumn>("olispatientid", _tableDef);
            /// <summary>
            /// Patient name parts are separate text columns of differing widths: 100 for the last
            /// name, 40 for the first, 36 for the middle and 10 each for the suffix and prefix.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn PTLASTNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("ptlastname", _tableDef);
            public static readonly Meldanix.Data.CharColumn PTFIRSTNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("ptfirstname", _tableDef);
            public static readonly Meldanix.Data.CharColumn PTMIDDLENAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("ptmiddlename", _tableDef);
            public static readonly Meldanix.Data.CharColumn PTSUFFIX = DatabaseColumn.Create<Meldanix.Data.CharColumn>("ptsuffix", _tableDef);
            public static readonly Meldanix.Data.CharColumn PTPREFIX = DatabaseColumn.Create<Meldanix.Data.CharColumn>("ptprefix", _tableDef);
            /// <summary>
            /// Date of birth uses a DateTimeColumn handle, and the field it maps to is a
            /// non-nullable DateTime.
            /// </summary>
            public static readonly Meldanix.Data.DateTimeColumn PTDOB = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("ptdob", _tableDef);
            /// <summary>
            /// Sex is one of four IntegerColumn handles, with the key and the query and session
            /// numbers. Apart from PTDOB and PTTIMEDEATH, every other handle in this list is a
            /// CharColumn, 47 in all.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn PTSEX = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ptsex", _tableDef);
            /// <summary>
            /// Address columns follow: address1 at 80 characters, a 32-character other designation,
            /// a 200-character city, a 10-character zipcode and a 3-character address type.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn ADDRESS1 = DatabaseColumn.Create<Meldanix.Data.CharColumn>("address1", _tableDef);
            public static readonly Meldanix.Data.CharColumn PTOTHERDESIG = DatabaseColumn.Create<Meldanix.Data.CharColumn>("ptotherdesig", _tableDef);
            public static readonly Meldanix.Data.CharColumn CITY = DatabaseColumn.Create<Meldanix.Data.CharColumn>("city", _tableDef);
            public static readonly Meldanix.Data.CharColumn STATEABBR = DatabaseColumn.Create<Meldanix.Data.CharColumn>("stateabbr", _tableDef);
            public static readonly Meldanix.Data.CharColumn ZIPCODE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("zipcode", _tableDef);
            public static readonly Meldanix.Data.CharColumn PTCOUNTRY = DatabaseColumn.Create<Meldanix.Data.CharColumn>("ptcountry", _tableDef);
            public static readonly Meldanix.Data.CharColumn PTADDRTYPE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("ptaddrtype", _tableDef);
            /// <summary>
            /// Home and work phone are single 30-character text columns. The country code, area
            /// code and extension columns further down are separate columns, not parts derived from
            /// these.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn HOMEPHONE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("homephone", _tableDef);
            public static readonly Meldanix.Data.CharColumn WORKPHONE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("workphone", _tableDef);
            /// <summary>
            /// Time of death is the second and last DateTimeColumn in the list.
            /// </summary>
            public static readonly Meldanix.Data.DateTimeColumn PTTIMEDEATH = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("pttimedeath", _tableDef);
            /// <summary>
            /// The patient class column is 1 character wide, so only a single-character code fits
            /// in it.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn OLISPATIENTCLASS = DatabaseColumn.Create<Meldanix.Data.CharColumn>("olispatientclass", _tableDef);
            public static readonly Meldanix.Data.CharColumn POINTOFCARE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("pointofcare", _tableDef);
            /// <summary>
            /// Attending and admitting provider data each come in two forms: an id of 15 characters
            /// with an 80-character full name here, and a set of split name parts further down. The
            /// class stores both forms and never keeps them in step.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn ATTENDINGID = DatabaseColumn.Create<Meldanix.Data.CharColumn>("attendingid", _tableDef);
            public static readonly Meldanix.Data.CharColumn ATTENDFULLNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("attendfullname", _tableDef);
            /// <summary>
            /// Admitting id and full name handles, with the same 15 and 80 character widths as the
            /// attending pair above.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn ADMITTINGID = DatabaseColumn.Create<Meldanix.Data.CharColumn>("admittingid", _tableDef);
            public static readonly Meldanix.Data.CharColumn ADMITFULLNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("admitfullname", _tableDef);
            /// <summary>
            /// Patient type, jurisdiction, assigning authority and version code are 20, 20, 255 and
            /// 2 characters wide. That makes the assigning authority the widest text column in the
            /// table.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn PATIENTTYPECODE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("patienttypecode", _tableDef);
            public static readonly Meldanix.Data.CharColumn PATIENTJURIS = DatabaseColumn.Create<Meldanix.Data.CharColumn>("patientjuris", _tableDef);
            public static readonly Meldanix.Data.CharColumn PATIENTASSIGNAUTH = DatabaseColumn.Create<Meldanix.Data.CharColumn>("patientassignauth", _tableDef);
            public static readonly Meldanix.Data.CharColumn PATIENTVERSIONCODE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("patientversioncode", _tableDef);
            /// <summary>
            /// Home contact columns: a 50-character e-mail, then phone parts of 3, 5 and 5
            /// characters for country code, area code and extension. The work columns that follow
            /// use the same widths in the same order.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn HOMEEMAIL = DatabaseColumn.Create<Meldanix.Data.CharColumn>("homeemail", _tableDef);
            public static readonly Meldanix.Data.CharColumn HOMECOUNTRYCODE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("homecountrycode", _tableDef);
            public static readonly Meldanix.Data.CharColumn HOMEAREACODE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("homeareacode", _tableDef);
            public static readonly Meldanix.Data.CharColumn HOMEEXTENSION = DatabaseColumn.Create<Meldanix.Data.CharColumn>("homeextension", _tableDef);
            public static readonly Meldanix.Data.CharColumn WORKEMAIL = DatabaseColumn.Create<Meldanix.Data.CharColumn>("workemail", _tableDef);
            public static readonly Meldanix.Data.CharColumn WORKCOUNTRYCODE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("workcountrycode", _tableDef);
            public static readonly Meldanix.Data.CharColumn WORKAREACODE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("workareacode", _tableDef);
            public static readonly Meldanix.Data.CharColumn WORKEXTENSION = DatabaseColumn.Create<Meldanix.Data.CharColumn>("workextension", _tableDef);
            /// <summary>
            /// Attending name parts: last 30, first 20, middle 20, suffix 10 and prefix 10
            /// characters, then a 5-character type and a 20-character jurisdiction text. Together
            /// the five name parts can reach 90 characters before any separators, against 80 for
            /// the full-name column.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn ATTENDLNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("attendlname", _tableDef);
            public static readonly Meldanix.Data.CharColumn ATTENDFNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("attendfname", _tableDef);
            public static readonly Meldanix.Data.CharColumn ATTENDMNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("attendmname", _tableDef);
            public static readonly Meldanix.Data.CharColumn ATTENDSUFFIX = DatabaseColumn.Create<Meldanix.Data.CharColumn>("attendsuffix", _tableDef);
            public static readonly Meldanix.Data.CharColumn ATTENDPREFIX = DatabaseColumn.Create<Meldanix.Data.CharColumn>("attendprefix", _tableDef);
            public static readonly Meldanix.Data.CharColumn ATTENDTYPE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("attendtype", _tableDef);
            public static readonly Meldanix.Data.CharColumn ATTENDJURISTEXT = DatabaseColumn.Create<Meldanix.Data.CharColumn>("attendjuristext", _tableDef);
            /// <summary>
            /// Admitting name parts repeat the attending widths, except the type: admittype is 10
            /// characters here, against 5 for attendtype.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn ADMITLNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("admitlname", _tableDef);
            public static readonly Meldanix.Data.CharColumn ADMITFNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("admitfname", _tableDef);
            public static readonly Meldanix.Data.CharColumn ADMITMNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("admitmname", _tableDef);
            public static readonly Meldanix.Data.CharColumn ADMITSUFFIX = DatabaseColumn.Create<Meldanix.Data.CharColumn>("admitsuffix", _tableDef);
            public static readonly Meldanix.Data.CharColumn ADMITPREFIX = DatabaseColumn.Create<Meldanix.Data.CharColumn>("admitprefix", _tableDef);
            public static readonly Meldanix.Data.CharColumn ADMITTYPE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("admittype", _tableDef);
            /// <summary>
            /// ADMITJURISTEXT is the last column everywhere it appears: in this list, in All, in
            /// the map action and in the schema array.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn ADMITJURISTEXT = DatabaseColumn.Create<Meldanix.Data.CharColumn>("admitjuristext", _tableDef);
            /// <summary>
            /// All lists every column in the same order as initTableDef. A new column has to be
            /// added here as well, or it drops out of anything that works from All.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { OLISPATIENTNUM, 
                OLISQUERYNUM, 
                OLISSESSIONNUM, 
                OLISPATIENTID, 
                PTLASTNAME, 
                PTFIRSTNAME, 
                PTMIDDLENAME, 
                PTSUFFIX, 
                PTPREFIX, 
                PTDOB, 
                PTSEX, 
                ADDRESS1, 
                PTOTHERDESIG, 
                CITY, 
                STATEABBR, 
                ZIPCODE, 
                PTCOUNTRY, 
                PTADDRTYPE, 
                HOMEPHONE, 
                WORKPHONE, 
                PTTIMEDEATH, 
                OLISPATIENTCLASS, 
                POINTOFCARE, 
                ATTENDINGID, 
                ATTENDFULLNAME, 
                ADMITTINGID, 
                ADMITFULLNAME, 
                PATIENTTYPECODE, 
                PATIENTJURIS, 
                PATIENTASSIGNAUTH, 
                PATIENTVERSIONCODE, 
                HOMEEMAIL, 
                HOMECOUNTRYCODE, 
                HOMEAREACODE, 
                HOMEEXTENSION, 
                WORKEMAIL, 
                WORKCOUNTRYCODE, 
                WORKAREACODE, 
                WORKEXTENSION, 
                ATTENDLNAME, 
                ATTENDFNAME, 
                ATTENDMNAME, 
                ATTENDSUFFIX, 
                ATTENDPREFIX, 
                ATTENDTYPE, 
                ATTENDJURISTEXT, 
                ADMITLNAME, 
                ADMITFNAME, 
                ADMITMNAME, 
                ADMITSUFFIX, 
                ADMITPREFIX, 
                ADMITTYPE, 
                ADMITJURISTEXT });
        }

        /// <summary>
        /// Plain string constants for the same columns, usable where a compile-time constant is
        /// needed, such as attribute arguments or switch labels.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Each constant repeats the literal passed to DatabaseColumn.Create above, but nothing
            /// links them. The handles, the setters and the schema each carry their own copy of the
            /// string, so renaming a column means changing every copy.
            /// </summary>
            public const string OLISPATIENTNUM = "olispatientnum";
            /// <summary>
            /// These give only the text of each name. A caller that needs the column's type, or its
            /// tie to this table, uses the handle in Columns instead.
            /// </summary>
            public const string OLISQUERYNUM = "olisquerynum";
            public const string OLISSESSIONNUM = "olissessionnum";
            /// <summary>
            /// Because these are const, other assemblies that use them copy the text in when they
            /// are built. A changed value reaches them only after they are rebuilt.
            /// </summary>
            public const string OLISPATIENTID = "olispatientid";
            public const string PTLASTNAME = "ptlastname";
            public const string PTFIRSTNAME = "ptfirstname";
            public const string PTMIDDLENAME = "ptmiddlename";
            public const string PTSUFFIX = "ptsuffix";
            public const string PTPREFIX = "ptprefix";
            public const string PTDOB = "ptdob";
            public const string PTSEX = "ptsex";
            public const string ADDRESS1 = "address1";
            public const string PTOTHERDESIG = "ptotherdesig";
            public const string CITY = "city";
            public const string STATEABBR = "stateabbr";
            public const string ZIPCODE = "zipcode";
            public const string PTCOUNTRY = "ptcountry";
            public const string PTADDRTYPE = "ptaddrtype";
            public const string HOMEPHONE = "homephone";
            public const string WORKPHONE = "workphone";
            public const string PTTIMEDEATH = "pttimedeath";
            public const string OLISPATIENTCLASS = "olispatientclass";
            public const string POINTOFCARE = "pointofcare";
            public const string ATTENDINGID = "attendingid";
            public const string ATTENDFULLNAME = "attendfullname";
            public const string ADMITTINGID = "admittingid";
            public const string ADMITFULLNAME = "admitfullname";
            public const string PATIENTTYPECODE = "patienttypecode";
            public const string PATIENTJURIS = "patientjuris";
            public const string PATIENTASSIGNAUTH = "patientassignauth";
            public const string PATIENTVERSIONCODE = "patientversioncode";
            public const string HOMEEMAIL = "homeemail";
            public const string HOMECOUNTRYCODE = "homecountrycode";
            public const string HOMEAREACODE = "homeareacode";
            public const string HOMEEXTENSION = "homeextension";
            public const string WORKEMAIL = "workemail";
            public const string WORKCOUNTRYCODE = "workcountrycode";
            public const string WORKAREACODE = "workareacode";
            public const string WORKEXTENSION = "workextension";
            public const string ATTENDLNAME = "attendlname";
            public const string ATTENDFNAME = "attendfname";
            public const string ATTENDMNAME = "attendmname";
            public const string ATTENDSUFFIX = "attendsuffix";
            public const string ATTENDPREFIX = "attendprefix";
            public const string ATTENDTYPE = "attendtype";
            public const string ATTENDJURISTEXT = "attendjuristext";
            public const string ADMITLNAME = "admitlname";
            public const string ADMITFNAME = "admitfname";
            public const string ADMITMNAME = "admitmname";
            public const string ADMITSUFFIX = "admitsuffix";
            public const string ADMITPREFIX = "admitprefix";
            public const string ADMITTYPE = "admittype";
            /// <summary>
            /// Same final column as Columns. Both classes list 53 names, in the same order.
            /// </summary>
            public const string ADMITJURISTEXT = "admitjuristext";
        }


        /// <summary>
        /// The key and the two numeric foreign values start at 0. SetMaxnumKey reads 0 in
        /// _olispatientnum as "no key assigned yet".
        /// </summary>
        long _olispatientnum;
        /// <summary>
        /// Linked query number. It stays 0 until it is set, so a row saved without it carries 0 in
        /// the first column of olispatient2.
        /// </summary>
        long _olisquerynum;
        /// <summary>
        /// Session number, also 0 until set. Because olispatient2 is not unique, the pair (0, 0)
        /// can occur on any number of rows.
        /// </summary>
        long _olissessionnum;
        /// <summary>
        /// String and date fields start at the shared Common.Default values rather than null, so a
        /// new record that is saved without them set stores those defaults.
        /// </summary>
        string _olispatientid = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Reading a name before a load or an assignment returns the shared default string. Code
        /// that checks for a missing name must compare against that default rather than test for
        /// null.
        /// </summary>
        string _ptlastname = Common.Default.ONBASE_DEFAULT_STRING;
        string _ptfirstname = Common.Default.ONBASE_DEFAULT_STRING;
        string _ptmiddlename = Common.Default.ONBASE_DEFAULT_STRING;
        string _ptsuffix = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The prefix is the last patient name part. The prefix and suffix columns are both 10
        /// characters wide.
        /// </summary>
        string _ptprefix = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Date of birth and time of death use the shared default date as their "not given" value,
        /// so check for that value rather than for null.
        /// </summary>
        DateTime _ptdob = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Sex is stored as an integer column, not a character code.
        /// </summary>
        long _ptsex;
        /// <summary>
        /// Address and phone fields, like every other field, change only through their setters or
        /// when the map action writes to the field directly during a load.
        /// </summary>
        string _address1 = Common.Default.ONBASE_DEFAULT_STRING;
        string _ptotherdesig = Common.Default.ONBASE_DEFAULT_STRING;
        string _city = Common.Default.ONBASE_DEFAULT_STRING;
        string _stateabbr = Common.Default.ONBASE_DEFAULT_STRING;
        string _zipcode = Common.Default.ONBASE_DEFAULT_STRING;
        string _ptcountry = Common.Default.ONBASE_DEFAULT_STRING;
        string _ptaddrtype = Common.Default.ONBASE_DEFAULT_STRING;
        string _homephone = Common.Default.ONBASE_DEFAULT_STRING;
        string _workphone = Common.Default.ONBASE_DEFAULT_STRING;
        DateTime _pttimedeath = Common.Default.ONBASE_DEFAULT_DATETIME;
        string _olispatientclass = Common.Default.ONBASE_DEFAULT_STRING;
        string _pointofcare = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Provider ids and full names for the attending and admitting roles start at the default
        /// string like every other text field. None of them is filled from another.
        /// </summary>
        string _attendingid = Common.Default.ONBASE_DEFAULT_STRING;
        string _attendfullname = Common.Default.ONBASE_DEFAULT_STRING;
        string _admittingid = Common.Default.ONBASE_DEFAULT_STRING;
        string _admitfullname = Common.Default.ONBASE_DEFAULT_STRING;
        string _patienttypecode = Common.Default.ONBASE_DEFAULT_STRING;
        string _patientjuris = Common.Default.ONBASE_DEFAULT_STRING;
        string _patientassignauth = Common.Default.ONBASE_DEFAULT_STRING;
        string _patientversioncode = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The home and work contact fields mirror each other one for one, and they appear in the
        /// same order in every list in this class.
        /// </summary>
        string _homeemail = Common.Default.ONBASE_DEFAULT_STRING;
        string _homecountrycode = Common.Default.ONBASE_DEFAULT_STRING;
        string _homeareacode = Common.Default.ONBASE_DEFAULT_STRING;
        string _homeextension = Common.Default.ONBASE_DEFAULT_STRING;
        string _workemail = Common.Default.ONBASE_DEFAULT_STRING;
        string _workcountrycode = Common.Default.ONBASE_DEFAULT_STRING;
        string _workareacode = Common.Default.ONBASE_DEFAULT_STRING;
        string _workextension = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Split name parts for the attending provider, then for the admitting provider from
        /// _admitlname on. The two groups have the same fields in the same order.
        /// </summary>
        string _attendlname = Common.Default.ONBASE_DEFAULT_STRING;
        string _attendfname = Common.Default.ONBASE_DEFAULT_STRING;
        string _attendmname = Common.Default.ONBASE_DEFAULT_STRING;
        string _attendsuffix = Common.Default.ONBASE_DEFAULT_STRING;
        string _attendprefix = Common.Default.ONBASE_DEFAULT_STRING;
        string _attendtype = Common.Default.ONBASE_DEFAULT_STRING;
        string _attendjuristext = Common.Default.ONBASE_DEFAULT_STRING;
        string _admitlname = Common.Default.ONBASE_DEFAULT_STRING;
        string _admitfname = Common.Default.ONBASE_DEFAULT_STRING;
        string _admitmname = Common.Default.ONBASE_DEFAULT_STRING;
        string _admitsuffix = Common.Default.ONBASE_DEFAULT_STRING;
        string _admitprefix = Common.Default.ONBASE_DEFAULT_STRING;
        string _admittype = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Last instance field. Every field from _olispatientnum to here appears once in the map
        /// action and once as a Property string in initTableDef, spelled exactly as declared.
        /// </summary>
        string _admitjuristext = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Filled in lazily by TableName.
        /// </summary>
        static string _tableName;

        /// <summary>
        /// Every instance returns the same static definition, built once per process.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // Returns the static field set by the type initialiser. If initTableDef throws while
            // that initialiser runs, the type cannot be used, and the failure surfaces as a type
            // initialisation error rather than here.
            return _tableDef;
        }

        /// <summary>
        /// Primary key. Leave it at 0 on a new record so that SetMaxnumKey assigns one.
        /// </summary>
        public long olispatientnum 
        { 
            // Returns the raw field, which the mapper fills on load and SetMaxnumKey fills on a
            // new record, with no conversion on the way out.
            get { return _olispatientnum; } 

            // Every setter goes through setFieldIfDifferent with the column name. Assigning an
            // equal value does not mark the field as changed, and the name passed here must match
            // the column name exactly.
            set { base.setFieldIfDifferent(ref _olispatientnum, value, "olispatientnum"); } 
        }

        /// <summary>
        /// Links the row to its query. Together with olissessionnum it forms the non-unique
        /// olispatient2 index, so many patient rows can share one query and session pair.
        /// </summary>
        public long olisquerynum 
        { 
            // Like every getter in this class, this one returns the backing field as stored. None
            // of the getters swaps in another value when the field holds a shared default.
            get { return _olisquerynum; } 

            set { base.setFieldIfDifferent(ref _olisquerynum, value, "olisquerynum"); } 
        }

        /// <summary>
        /// Session number. Setting only one of olisquerynum and olissessionnum leaves the other at
        /// its earlier value, so moving a row to another query and session takes both assignments.
        /// </summary>
        public long olissessionnum 
        { 
            get { return _olissessionnum; } 

            set { base.setFieldIfDifferent(ref _olissessionnum, value, "olissessionnum"); } 
        }

        /// <summary>
        /// A text identifier of up to 16 characters. Changing it has no effect on olispatientnum or
        /// on SetMaxnumKey, which looks only at the numeric key.
        /// </summary>
        public string olispatientid 
        { 
            get { return _olispatientid; } 

            set { base.setFieldIfDifferent(ref _olispatientid, value, "olispatientid"); } 
        }

        public string ptlastname 
        { 
            get { return _ptlastname; } 

            set { base.setFieldIfDifferent(ref _ptlastname, value, "ptlastname"); } 
        }

        public string ptfirstname 
        { 
            get { return _ptfirstname; } 

            set { base.setFieldIfDifferent(ref _ptfirstname, value, "ptfirstname"); } 
        }

        public string ptmiddlename 
        { 
            get { return _ptmiddlename; } 

            set { base.setFieldIfDifferent(ref _ptmiddlename, value, "ptmiddlename"); } 
        }

        public string ptsuffix 
        { 
            get { return _ptsuffix; } 

            set { base.setFieldIfDifferent(ref _ptsuffix, value, "ptsuffix"); } 
        }

        public string ptprefix 
        { 
            get { return _ptprefix; } 

            set { base.setFieldIfDifferent(ref _ptprefix, value, "ptprefix"); } 
        }

        /// <summary>
        /// Because DateTime cannot be null, the shared default date is the only way this field can
        /// record that no birth date was given.
        /// </summary>
        public DateTime ptdob 
        { 
            get { return _ptdob; } 

            // The value is passed on as given. This class does no conversion between local and
            // universal time before storing it.
            set { base.setFieldIfDifferent(ref _ptdob, value, "ptdob"); } 
        }

        /// <summary>
        /// Sex as a long. 0 is both the starting value and a value the column can hold, so a row
        /// that stores 0 reads the same as one where sex was never set.
        /// </summary>
        public long ptsex 
        { 
            get { return _ptsex; } 

            set { base.setFieldIfDifferent(ref _ptsex, value, "ptsex"); } 
        }

        public string address1 
        { 
            get { return _address1; } 

            set { base.setFieldIfDifferent(ref _address1, value, "address1"); } 
        }

        public string ptotherdesig 
        { 
            get { return _ptotherdesig; } 

            set { base.setFieldIfDifferent(ref _ptotherdesig, value, "ptotherdesig"); } 
        }

        public string city 
        { 
            get { return _city; } 

            set { base.setFieldIfDifferent(ref _city, value, "city"); } 
        }

        public string stateabbr 
        { 
            get { return _stateabbr; } 

            set { base.setFieldIfDifferent(ref _stateabbr, value, "stateabbr"); } 
        }

        public string zipcode 
        { 
            get { return _zipcode; } 

            set { base.setFieldIfDifferent(ref _zipcode, value, "zipcode"); } 
        }

        public string ptcountry 
        { 
            get { return _ptcountry; } 

            set { base.setFieldIfDifferent(ref _ptcountry, value, "ptcountry"); } 
        }

        public string ptaddrtype 
        { 
            get { return _ptaddrtype; } 

            set { base.setFieldIfDifferent(ref _ptaddrtype, value, "ptaddrtype"); } 
        }

        /// <summary>
        /// The home phone is kept as text, so leading zeros and formatting characters survive a
        /// save and reload.
        /// </summary>
        public string homephone 
        { 
            get { return _homephone; } 

            set { base.setFieldIfDifferent(ref _homephone, value, "homephone"); } 
        }

        /// <summary>
        /// Work phone, the same 30-character width as homephone.
        /// </summary>
        public string workphone 
        { 
            get { return _workphone; } 

            set { base.setFieldIfDifferent(ref _workphone, value, "workphone"); } 
        }

        public DateTime pttimedeath 
        { 
            get { return _pttimedeath; } 

            set { base.setFieldIfDifferent(ref _pttimedeath, value, "pttimedeath"); } 
        }

        /// <summary>
        /// Patient class code. The column holds exactly one character, so a two-letter code would
        /// already be too long.
        /// </summary>
        public string olispatientclass 
        { 
            get { return _olispatientclass; } 

            set { base.setFieldIfDifferent(ref _olispatientclass, value, "olispatientclass"); } 
        }

        /// <summary>
        /// Point of care, up to 30 characters.
        /// </summary>
        public string pointofcare 
        { 
            get { return _pointofcare; } 

            set { base.setFieldIfDifferent(ref _pointofcare, value, "pointofcare"); } 
        }

        /// <summary>
        /// The attending provider id, up to 15 characters, is separate from the split attending
        /// name fields further down. Setting one does not update the others.
        /// </summary>
        public string attendingid 
        { 
            get { return _attendingid; } 

            set { base.setFieldIfDifferent(ref _attendingid, value, "attendingid"); } 
        }

        /// <summary>
        /// The attending full name, up to 80 characters, is stored as given. It is not built from
        /// attendlname, attendfname or the other parts, and changing those parts leaves it
        /// untouched.
        /// </summary>
        public string attendfullname 
        { 
            get { return _attendfullname; } 

            set { base.setFieldIfDifferent(ref _attendfullname, value, "attendfullname"); } 
        }

        /// <summary>
        /// Admitting provider id, the same 15 characters as attendingid. The two roles use separate
        /// columns throughout, so a record can name a different person for each.
        /// </summary>
        public string admittingid 
        { 
            get { return _admittingid; } 

            set { base.setFieldIfDifferent(ref _admittingid, value, "admittingid"); } 
        }

        public string admitfullname 
        { 
            get { return _admitfullname; } 

            set { base.setFieldIfDifferent(ref _admitfullname, value, "admitfullname"); } 
        }

        /// <summary>
        /// Patient type code and jurisdiction are both 20-character columns.
        /// </summary>
        public string patienttypecode 
        { 
            get { return _patienttypecode; } 

            set { base.setFieldIfDifferent(ref _patienttypecode, value, "patienttypecode"); } 
        }

        public string patientjuris 
        { 
            get { return _patientjuris; } 

            set { base.setFieldIfDifferent(ref _patientjuris, value, "patientjuris"); } 
        }

        /// <summary>
        /// Assigning authority, the widest text column in the table at 255 characters.
        /// </summary>
        public string patientassignauth 
        { 
            get { return _patientassignauth; } 

            set { base.setFieldIfDifferent(ref _patientassignauth, value, "patientassignauth"); } 
        }

        /// <summary>
        /// Version code, in a 2-character column.
        /// </summary>
        public string patientversioncode 
        { 
            get { return _patientversioncode; } 

            set { base.setFieldIfDifferent(ref _patientversioncode, value, "patientversioncode"); } 
        }

        /// <summary>
        /// Home e-mail, up to 50 characters, the same width as workemail.
        /// </summary>
        public string homeemail 
        { 
            get { return _homeemail; } 

            set { base.setFieldIfDifferent(ref _homeemail, value, "homeemail"); } 
        }

        /// <summary>
        /// The home phone is also split into country code (3), area code (5) and extension (5),
        /// each in its own column beside the 30-character homephone. Nothing here joins or splits
        /// them, so each one is set on its own.
        /// </summary>
        public string homecountrycode 
        { 
            get { return _homecountrycode; } 

            set { base.setFieldIfDifferent(ref _homecountrycode, value, "homecountrycode"); } 
        }

        public string homeareacode 
        { 
            get { return _homeareacode; } 

            set { base.setFieldIfDifferent(ref _homeareacode, value, "homeareacode"); } 
        }

        public string homeextension 
        { 
            get { return _homeextension; } 

            set { base.setFieldIfDifferent(ref _homeextension, value, "homeextension"); } 
        }

        /// <summary>
        /// The work contact properties from here on mirror the home ones one for one, with the same
        /// widths.
        /// </summary>
        public string workemail 
        { 
            get { return _workemail; } 

            set { base.setFieldIfDifferent(ref _workemail, value, "workemail"); } 
        }

        public string workcountrycode 
        { 
            get { return _workcountrycode; } 

            set { base.setFieldIfDifferent(ref _workcountrycode, value, "workcountrycode"); } 
        }

        public string workareacode 
        { 
            get { return _workareacode; } 

            set { base.setFieldIfDifferent(ref _workareacode, value, "workareacode"); } 
        }

        public string workextension 
        { 
            get { return _workextension; } 

            set { base.setFieldIfDifferent(ref _workextension, value, "workextension"); } 
        }

        /// <summary>
        /// The attending last name is 30 characters wide, far narrower than the 100 allowed for the
        /// patient's last name, so a surname can fit one column and not the other.
        /// </summary>
        public string attendlname 
        { 
            get { return _attendlname; } 

            set { base.setFieldIfDifferent(ref _attendlname, value, "attendlname"); } 
        }

        public string attendfname 
        { 
            get { return _attendfname; } 

            set { base.setFieldIfDifferent(ref _attendfname, value, "attendfname"); } 
        }

        public string attendmname 
        { 
            get { return _attendmname; } 

            set { base.setFieldIfDifferent(ref _attendmname, value, "attendmname"); } 
        }

        public string attendsuffix 
        { 
            get { return _attendsuffix; } 

            set { base.setFieldIfDifferent(ref _attendsuffix, value, "attendsuffix"); } 
        }

        public string attendprefix 
        { 
            get { return _attendprefix; } 

            set { base.setFieldIfDifferent(ref _attendprefix, value, "attendprefix"); } 
        }

        /// <summary>
        /// Attending type, 5 characters, half the width of admittype.
        /// </summary>
        public string attendtype 
        { 
            get { return _attendtype; } 

            set { base.setFieldIfDifferent(ref _attendtype, value, "attendtype"); } 
        }

        public string attendjuristext 
        { 
            get { return _attendjuristext; } 

            set { base.setFieldIfDifferent(ref _attendjuristext, value, "attendjuristext"); } 
        }

        /// <summary>
        /// The admitting name parts mirror the attending ones and are independent of admitfullname
        /// in the same way.
        /// </summary>
        public string admitlname 
        { 
            get { return _admitlname; } 

            set { base.setFieldIfDifferent(ref _admitlname, value, "admitlname"); } 
        }

        public string admitfname 
        { 
            get { return _admitfname; } 

            set { base.setFieldIfDifferent(ref _admitfname, value, "admitfname"); } 
        }

        public string admitmname 
        { 
            get { return _admitmname; } 

            set { base.setFieldIfDifferent(ref _admitmname, value, "admitmname"); } 
        }

        public string admitsuffix 
        { 
            get { return _admitsuffix; } 

            set { base.setFieldIfDifferent(ref _admitsuffix, value, "admitsuffix"); } 
        }

        public string admitprefix 
        { 
            get { return _admitprefix; } 

            set { base.setFieldIfDifferent(ref _admitprefix, value, "admitprefix"); } 
        }

        /// <summary>
        /// Admitting type, up to 10 characters.
        /// </summary>
        public string admittype 
        { 
            get { return _admittype; } 

            set { base.setFieldIfDifferent(ref _admittype, value, "admittype"); } 
        }

        /// <summary>
        /// Last property. Like every other setter, its setter passes the column name as a literal
        /// rather than a ColumnNames constant.
        /// </summary>
        public string admitjuristext 
        { 
            get { return _admitjuristext; } 

            set { base.setFieldIfDifferent(ref _admitjuristext, value, "admitjuristext"); } 
        }


        /// <summary>
        /// This is the class name, "olispatient", which equals the table name given to
        /// TableDefinition. Renaming the class would change this value but not the table.
        /// </summary>
        public static string TableName
        {
            // The first read stores typeof(olispatient).Name in the static cache. Later reads find
            // it non-null and return the stored string without looking up the type again.
            get { if (_tableName == null) _tableName = typeof(olispatient).Name; return _tableName; }
        }

        /// <summary>
        /// Binds each backing field to its column by reference, so the mapper reads and writes the
        /// fields directly without calling the property setters. A field that is left out here is
        /// neither loaded nor saved.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The lambda passed to SetMapAction captures this, so whenever the mapper invokes it,
            // each MapColumn call reaches the fields of this particular object.
            builder.SetMapAction(
                (IDataObjectMapper objectMapper) => 
                { 
                    // Each call pairs a field with the handle of the same column: long fields with
                    // IntegerColumn handles, strings with CharColumn and DateTime fields with
                    // DateTimeColumn. The key comes first, in the same order as Columns.All and
                    // the schema array.
                    objectMapper.MapColumn(ref this._olispatientnum, 
                        olispatient.Columns.OLISPATIENTNUM);
                    // The query and session numbers come next; these are the two columns behind
                    // olispatient2.
                    objectMapper.MapColumn(ref this._olisquerynum, 
                        olispatient.Columns.OLISQUERYNUM);
                    objectMapper.MapColumn(ref this._olissessionnum, 
                        olispatient.Columns.OLISSESSIONNUM);
                    objectMapper.MapColumn(ref this._olispatientid, 
                        olispatient.Columns.OLISPATIENTID);
                    objectMapper.MapColumn(ref this._ptlastname, 
                        olispatient.Columns.PTLASTNAME);
                    objectMapper.MapColumn(ref this._ptfirstname, 
                        olispatient.Columns.PTFIRSTNAME);
                    objectMapper.MapColumn(ref this._ptmiddlename, 
                        olispatient.Columns.PTMIDDLENAME);
                    objectMapper.MapColumn(ref this._ptsuffix, 
                        olispatient.Columns.PTSUFFIX);
                    objectMapper.MapColumn(ref this._ptprefix, 
                        olispatient.Columns.PTPREFIX);
                    // The first of two DateTime fields, paired with a DateTimeColumn handle.
                    objectMapper.MapColumn(ref this._ptdob, 
                        olispatient.Columns.PTDOB);
                    // The fourth and last long field. The other three are the key and the query
                    // and session numbers.
                    objectMapper.MapColumn(ref this._ptsex, 
                        olispatient.Columns.PTSEX);
                    objectMapper.MapColumn(ref this._address1, 
                        olispatient.Columns.ADDRESS1);
                    objectMapper.MapColumn(ref this._ptotherdesig, 
                        olispatient.Columns.PTOTHERDESIG);
                    objectMapper.MapColumn(ref this._city, 
                        olispatient.Columns.CITY);
                    objectMapper.MapColumn(ref this._stateabbr, 
                        olispatient.Columns.STATEABBR);
                    objectMapper.MapColumn(ref this._zipcode, 
                        olispatient.Columns.ZIPCODE);
                    objectMapper.MapColumn(ref this._ptcountry, 
                        olispatient.Columns.PTCOUNTRY);
                    objectMapper.MapColumn(ref this._ptaddrtype, 
                        olispatient.Columns.PTADDRTYPE);
                    objectMapper.MapColumn(ref this._homephone, 
                        olispatient.Columns.HOMEPHONE);
                    objectMapper.MapColumn(ref this._workphone, 
                        olispatient.Columns.WORKPHONE);
                    objectMapper.MapColumn(ref this._pttimedeath, 
                        olispatient.Columns.PTTIMEDEATH);
                    // Every binding from here to the end pairs a string field with a CharColumn
                    // handle.
                    objectMapper.MapColumn(ref this._olispatientclass, 
                        olispatient.Columns.OLISPATIENTCLASS);
                    objectMapper.MapColumn(ref this._pointofcare, 
                        olispatient.Columns.POINTOFCARE);
                    objectMapper.MapColumn(ref this._attendingid, 
                        olispatient.Columns.ATTENDINGID);
                    objectMapper.MapColumn(ref this._attendfullname, 
                        olispatient.Columns.ATTENDFULLNAME);
                    objectMapper.MapColumn(ref this._admittingid, 
                        olispatient.Columns.ADMITTINGID);
                    objectMapper.MapColumn(ref this._admitfullname, 
                        olispatient.Columns.ADMITFULLNAME);
                    objectMapper.MapColumn(ref this._patienttypecode, 
                        olispatient.Columns.PATIENTTYPECODE);
                    objectMapper.MapColumn(ref this._patientjuris, 
                        olispatient.Columns.PATIENTJURIS);
                    objectMapper.MapColumn(ref this._patientassignauth, 
                        olispatient.Columns.PATIENTASSIGNAUTH);
                    objectMapper.MapColumn(ref this._patientversioncode, 
                        olispatient.Columns.PATIENTVERSIONCODE);
                    objectMapper.MapColumn(ref this._homeemail, 
                        olispatient.Columns.HOMEEMAIL);
                    objectMapper.MapColumn(ref this._homecountrycode, 
                        olispatient.Columns.HOMECOUNTRYCODE);
                    objectMapper.MapColumn(ref this._homeareacode, 
                        olispatient.Columns.HOMEAREACODE);
                    objectMapper.MapColumn(ref this._homeextension, 
                        olispatient.Columns.HOMEEXTENSION);
                    objectMapper.MapColumn(ref this._workemail, 
                        olispatient.Columns.WORKEMAIL);
                    objectMapper.MapColumn(ref this._workcountrycode, 
                        olispatient.Columns.WORKCOUNTRYCODE);
                    objectMapper.MapColumn(ref this._workareacode, 
                        olispatient.Columns.WORKAREACODE);
                    objectMapper.MapColumn(ref this._workextension, 
                        olispatient.Columns.WORKEXTENSION);
                    objectMapper.MapColumn(ref this._attendlname, 
                        olispatient.Columns.ATTENDLNAME);
                    objectMapper.MapColumn(ref this._attendfname, 
                        olispatient.Columns.ATTENDFNAME);
                    objectMapper.MapColumn(ref this._attendmname, 
                        olispatient.Columns.ATTENDMNAME);
                    objectMapper.MapColumn(ref this._attendsuffix, 
                        olispatient.Columns.ATTENDSUFFIX);
                    objectMapper.MapColumn(ref this._attendprefix, 
                        olispatient.Columns.ATTENDPREFIX);
                    objectMapper.MapColumn(ref this._attendtype, 
                        olispatient.Columns.ATTENDTYPE);
                    objectMapper.MapColumn(ref this._attendjuristext, 
                        olispatient.Columns.ATTENDJURISTEXT);
                    objectMapper.MapColumn(ref this._admitlname, 
                        olispatient.Columns.ADMITLNAME);
                    objectMapper.MapColumn(ref this._admitfname, 
                        olispatient.Columns.ADMITFNAME);
                    objectMapper.MapColumn(ref this._admitmname, 
                        olispatient.Columns.ADMITMNAME);
                    objectMapper.MapColumn(ref this._admitsuffix, 
                        olispatient.Columns.ADMITSUFFIX);
                    objectMapper.MapColumn(ref this._admitprefix, 
                        olispatient.Columns.ADMITPREFIX);
                    objectMapper.MapColumn(ref this._admittype, 
                        olispatient.Columns.ADMITTYPE);
                    // Ends the 53 bindings, one for each entry in Columns.All.
                    objectMapper.MapColumn(ref this._admitjuristext, 
                        olispatient.Columns.ADMITJURISTEXT);
                });
        }

        /// <summary>
        /// Assigns a key only when none is set. A caller that presets olispatientnum keeps its
        /// value, and calling this again does not replace a key that is already in place. The new
        /// key goes through the property setter, so it is recorded as a change.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // The test reads the property, which returns _olispatientnum unchanged. Any nonzero
            // key counts as assigned, negative values included: a record at -1 keeps -1, and only
            // a record at exactly 0 calls the generator.
            if (olispatientnum == 0)
            {
                 // The key comes from the legacy key generator for the given data source, not from
                 // the database, which is why the key column is declared with IsIdentity false.
                 olispatientnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.OLISPatientNum);
            }
        }

        /// <summary>
        /// False means this table uses the standard path, which calls SetMaxnumKey, rather than a
        /// custom key scheme.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // The result depends on no field, so every olispatient record takes the same key
                // path whatever its state.
                return false;
            }
        }


        /// <summary>
        /// Builds the schema: column types and character lengths, the primary key and the indexes.
        /// Strings longer than a column's declared length will not fit that column; for example,
        /// stateabbr holds 2 characters and ptcountry holds 3.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The order of this array matters. The index definitions below pick columns by
            // position (0 is the key; 1 and 2 are the query and session numbers), so inserting or
            // reordering entries would silently move the indexes onto other columns.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {   
            new ColumnDefinition("olispatientnum", DataType.Integer)
                  {
                      // Property names the backing field, not the public property, and must match
                      // the field's spelling. Only the key column has a nonzero MaxNumKey, which
                      // ties it to the key generator.
                      Property="_olispatientnum",
                      IsPrimary=true,
                      IsIdentity=false,
                      MaxNumKey=523,
                  },
            new ColumnDefinition("olisquerynum", DataType.Integer)
                  {
                      Property="_olisquerynum",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("olissessionnum", DataType.Integer)
                  {
                      Property="_olissessionnum",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("olispatientid", DataType.Char,16)
                  {
                      Property="_olispatientid",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("ptlastname", DataType.Char,100)
                  {
                      Property="_ptlastname",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("ptfirstname", DataType.Char,40)
                  {
                      Property="_ptfirstname",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("ptmiddlename", DataType.Char,36)
                  {
                      Property="_ptmiddlename",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("ptsuffix", DataType.Char,10)
                  {
                      Property="_ptsuffix",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("ptprefix", DataType.Char,10)
                  {
                      Property="_ptprefix",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("ptdob", DataType.DateTime)
                  {
                      Property="_ptdob",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("ptsex", DataType.Integer)
                  {
                      Property="_ptsex",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("address1", DataType.Char,80)
                  {
                      Property="_address1",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("ptotherdesig", DataType.Char,32)
                  {
                      Property="_ptotherdesig",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("city", DataType.Char,200)
                  {
                      Property="_city",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("stateabbr", DataType.Char,2)
                  {
                      Property="_stateabbr",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("zipcode", DataType.Char,10)
                  {
                      Property="_zipcode",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("ptcountry", DataType.Char,3)
                  {
                      Property="_ptcountry",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("ptaddrtype", DataType.Char,3)
                  {
                      Property="_ptaddrtype",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("homephone", DataType.Char,30)
                  {
                      Property="_homephone",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("workphone", DataType.Char,30)
                  {
                      Property="_workphone",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("pttimedeath", DataType.DateTime)
                  {
                      Property="_pttimedeath",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("olispatientclass", DataType.Char,1)
                  {
                      Property="_olispatientclass",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("pointofcare", DataType.Char,30)
                  {
                      Property="_pointofcare",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("attendingid", DataType.Char,15)
                  {
                      Property="_attendingid",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("attendfullname", DataType.Char,80)
                  {
                      Property="_attendfullname",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("admittingid", DataType.Char,15)
                  {
                      Property="_admittingid",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("admitfullname", DataType.Char,80)
                  {
                      Property="_admitfullname",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("patienttypecode", DataType.Char,20)
                  {
                      Property="_patienttypecode",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("patientjuris", DataType.Char,20)
                  {
                      Property="_patientjuris",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("patientassignauth", DataType.Char,255)
                  {
                      Property="_patientassignauth",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("patientversioncode", DataType.Char,2)
                  {
                      Property="_patientversioncode",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("homeemail", DataType.Char,50)
                  {
                      Property="_homeemail",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("homecountrycode", DataType.Char,3)
                  {
                      Property="_homecountrycode",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("homeareacode", DataType.Char,5)
                  {
                      Property="_homeareacode",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("homeextension", DataType.Char,5)
                  {
                      Property="_homeextension",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("workemail", DataType.Char,50)
                  {
                      Property="_workemail",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("workcountrycode", DataType.Char,3)
                  {
                      Property="_workcountrycode",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("workareacode", DataType.Char,5)
                  {
                      Property="_workareacode",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("workextension", DataType.Char,5)
                  {
                      Property="_workextension",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("attendlname", DataType.Char,30)
                  {
                      Property="_attendlname",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("attendfname", DataType.Char,20)
                  {
                      Property="_attendfname",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("attendmname", DataType.Char,20)
                  {
                      Property="_attendmname",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("attendsuffix", DataType.Char,10)
                  {
                      Property="_attendsuffix",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("attendprefix", DataType.Char,10)
                  {
                      Property="_attendprefix",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("attendtype", DataType.Char,5)
                  {
                      Property="_attendtype",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("attendjuristext", DataType.Char,20)
                  {
                      Property="_attendjuristext",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("admitlname", DataType.Char,30)
                  {
                      Property="_admitlname",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("admitfname", DataType.Char,20)
                  {
                      Property="_admitfname",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("admitmname", DataType.Char,20)
                  {
                      Property="_admitmname",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("admitsuffix", DataType.Char,10)
                  {
                      Property="_admitsuffix",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("admitprefix", DataType.Char,10)
                  {
                      Property="_admitprefix",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("admittype", DataType.Char,10)
                  {
                      Property="_admittype",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  },
            new ColumnDefinition("admitjuristext", DataType.Char,20)
                  {
                      Property="_admitjuristext",
                      IsPrimary=false,
                      IsIdentity=false,
                      MaxNumKey=0,
                  }
            };
            // olispatient1 enforces key uniqueness. olispatient2 serves lookups of the patients
            // for one query and session, and it is not unique.
            var indexes = new IndexDefinition[]
            {   
                      new IndexDefinition("olispatient1", new ColumnDefinition[] {columns[0]}, DbSpace.Data)
                      {
                          // Only the key index is unique. Duplicate query and session pairs are
                          // allowed.
                          IsUnique=true
                      },
                      new IndexDefinition("olispatient2", new ColumnDefinition[] {columns[1],columns[2]}, DbSpace.Data)
            };
            // The table name here must stay equal to TableName, and the type argument ties the
            // definition back to this class.
            return new TableDefinition("olispatient",columns, indexes, DbSpace.Data, typeof(olispatient), "dranerel");
        }
        /// <summary>
        /// Declared after Columns but initialised as part of this type's static setup. The Columns
        /// fields read it once it is set, so it has to stay a static field initialiser on this
        /// class.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
    }
}
