/*
 * Maps one row of the fcmtestworkpaper table onto a DataObject. Each column has four parts: a
 * private backing field with a declared default, a public property whose setter hands changes to
 * setFieldIfDifferent, a typed column object in Columns, and a string constant in ColumnNames.
 * When the type initializes, the static table definition from initTableDef is built first, and the
 * Columns objects are bound to it afterwards. InitializeColumns then pairs every backing field
 * with its column object, so the data layer can move values between a row and this object by ref.
 * A new record gets its primary key from SetMaxnumKey, which draws a legacy key only while the key
 * is still 0.
 */
using System;
using System.Linq;

using Meldanix.Data;
using FenteLor.Common;
using static FenteLor.Common.Default;

namespace FenteLor
{
    /// <summary>
    /// This class maps one row of the fcmtestworkpaper table. Field defaults, column names, mapping
    /// and table definition are declared separately below and must stay consistent with each other.
    /// </summary>
    [Serializable]
    public sealed class fcmtestworkpaper : DataObject
    {
        /// <summary>
        /// This returns the one shared static definition built by initTableDef, so all instances
        /// describe the table the same way.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Reading the static _tableDef runs the class's static initialization if it has not
            // run yet, so initTableDef has finished before this returns. The result is never null
            // at this point.
            return _tableDef;
        }

        /// <summary>
        /// [Primary Key], 
        /// MaxNumKey (797)
        /// </summary>
		public long fctestwpnum
		{
			// Every getter in this class returns its backing field directly, with no conversion or
			// fallback. A record that was neither loaded nor set therefore shows the field's
			// declared default, which for this key is 0 until a load or SetMaxnumKey fills it.
			get { return _fctestwpnum; }
            // setFieldIfDifferent receives the property name through nameof, so renaming a
            // property also changes the name reported for the change.
            set { this.setFieldIfDifferent(ref this._fctestwpnum, value, nameof(fctestwpnum)); } 
		} 

		/// <summary>
		/// fcgeneratedfromnum, like every long property here, maps to an Integer column. Nothing in
		/// this class checks that the number it holds matches any existing row.
		/// </summary>
		public long fcgeneratedfromnum
		{
			get { return _fcgeneratedfromnum; }
            // Each setter passes the field by ref, together with the incoming value and its own
            // property name. setFieldIfDifferent therefore works on the field itself, not on a
            // copy, and can tell which property changed.
            set { this.setFieldIfDifferent(ref this._fcgeneratedfromnum, value, nameof(fcgeneratedfromnum)); } 
		} 

		/// <summary>
		/// fcextendedinfonum is the fifth column of index fcmtestworkpaper3.
		/// </summary>
		public long fcextendedinfonum
		{
			// Because it sits fifth in the composite index, fcextendedinfonum only narrows an
			// index lookup that already fixes entity, status, year and month.
			get { return _fcextendedinfonum; }
            set { this.setFieldIfDifferent(ref this._fcextendedinfonum, value, nameof(fcextendedinfonum)); } 
		} 

		/// <summary>
		/// fctestcontrolnum is in none of the three indexes declared in initTableDef, so this
		/// definition gives no index to a lookup by it alone.
		/// </summary>
		public long fctestcontrolnum
		{
			get { return _fctestcontrolnum; }
            set { this.setFieldIfDifferent(ref this._fctestcontrolnum, value, nameof(fctestcontrolnum)); } 
		} 

		/// <summary>
		/// testerusernum and the five reviewer slots below are separate columns from
		/// testedbyusernum, reviewedbyusernum and reviewedby2usernum further down. This class keeps
		/// no link between the assigned values and the recorded ones.
		/// </summary>
		public long testerusernum
		{
			get { return _testerusernum; }
            set { this.setFieldIfDifferent(ref this._testerusernum, value, nameof(testerusernum)); } 
		} 

		/// <summary>
		/// The reviewer slots, reviewerusernum through reviewer5usernum, are independent Integer
		/// columns. Setting one does not shift, clear or check any of the others.
		/// </summary>
		public long reviewerusernum
		{
			get { return _reviewerusernum; }
            set { this.setFieldIfDifferent(ref this._reviewerusernum, value, nameof(reviewerusernum)); } 
		} 

		/// <summary>
		/// reviewer2usernum starts at 0 like every long field, so an unassigned slot and a slot
		/// explicitly set to 0 look the same.
		/// </summary>
		public long reviewer2usernum
		{
			get { return _reviewer2usernum; }
            set { this.setFieldIfDifferent(ref this._reviewer2usernum, value, nameof(reviewer2usernum)); } 
		} 

		public long reviewer3usernum
		{
			get { return _reviewer3usernum; }
            set { this.setFieldIfDifferent(ref this._reviewer3usernum, value, nameof(reviewer3usernum)); } 
		} 

		public long reviewer4usernum
		{
			get { return _reviewer4usernum; }
            set { this.setFieldIfDifferent(ref this._reviewer4usernum, value, nameof(reviewer4usernum)); } 
		} 

		/// <summary>
		/// reviewer5usernum is the last slot. A sixth one would need a new field, property, column
		/// object, name constant, MapColumn call and column definition, all added together.
		/// </summary>
		public long reviewer5usernum
		{
			get { return _reviewer5usernum; }
            set { this.setFieldIfDifferent(ref this._reviewer5usernum, value, nameof(reviewer5usernum)); } 
		} 

		/// <summary>
		/// This column is Char(25), so longer text will not fit in the database column.
		/// </summary>
		public string fctesttimeactual
		{
			// The property passes any string through unchanged, so this class neither trims nor
			// checks a value against the 25-character column width.
			get { return _fctesttimeactual; }
            set { this.setFieldIfDifferent(ref this._fctesttimeactual, value, nameof(fctesttimeactual)); } 
		} 

		/// <summary>
		/// The begin and end dates have separate setters, and neither property compares one date
		/// with the other. A caller changing a sample period therefore has to set both dates for
		/// them to agree.
		/// </summary>
		public DateTime fcsampleperiodbegindate
		{
			get { return _fcsampleperiodbegindate; }
            set { this.setFieldIfDifferent(ref this._fcsampleperiodbegindate, value, nameof(fcsampleperiodbegindate)); } 
		} 

		/// <summary>
		/// An end date that was never set still holds ONBASE_DEFAULT_DATETIME. Code that measures a
		/// period by subtracting begin from end has to test both dates against that constant first.
		/// </summary>
		public DateTime fcsampleperiodenddate
		{
			get { return _fcsampleperiodenddate; }
            set { this.setFieldIfDifferent(ref this._fcsampleperiodenddate, value, nameof(fcsampleperiodenddate)); } 
		} 

		/// <summary>
		/// This column is Char(25).
		/// </summary>
		public string fctestphase
		{
			// The phase is stored as free text, not as a numeric code. In C# the default string
			// comparison is ordinal and case-sensitive, so matching on it depends on the exact
			// stored text.
			get { return _fctestphase; }
            set { this.setFieldIfDifferent(ref this._fctestphase, value, nameof(fctestphase)); } 
		} 

		/// <summary>
		/// The population size is held as text in a Char(60) column, so callers must parse it
		/// before doing any arithmetic with it.
		/// </summary>
		public string fcpopulationsize
		{
			// A value still equal to ONBASE_DEFAULT_STRING has to be recognised by comparing it
			// with that constant before any parse. Text such as "1200" parses to the number 1200.
			get { return _fcpopulationsize; }
            set { this.setFieldIfDifferent(ref this._fcpopulationsize, value, nameof(fcpopulationsize)); } 
		} 

		/// <summary>
		/// The sample size is also text in a Char(60) column, the same as fcpopulationsize.
		/// </summary>
		public string fctestsamplesize
		{
			// A sample-to-population ratio needs both strings parsed first. With "25" and "1200"
			// parsed as integers, 25 / 1200 gives 0, so one side must be converted to a floating
			// type to get about 0.0208.
			get { return _fctestsamplesize; }
            set { this.setFieldIfDifferent(ref this._fctestsamplesize, value, nameof(fctestsamplesize)); } 
		} 

		/// <summary>
		/// fchowsampled is an integer column; the meaning of its values is not defined anywhere in
		/// this class.
		/// </summary>
		public long fchowsampled
		{
			get { return _fchowsampled; }
            set { this.setFieldIfDifferent(ref this._fchowsampled, value, nameof(fchowsampled)); } 
		} 

		/// <summary>
		/// The number of exceptions is text in a Char(60) column, not a count type.
		/// </summary>
		public string fcnumberofex
		{
			// Compared as text, exception counts sort by characters, so "9" comes after "10". They
			// have to be parsed before any numeric comparison or sum.
			get { return _fcnumberofex; }
            set { this.setFieldIfDifferent(ref this._fcnumberofex, value, nameof(fcnumberofex)); } 
		} 

		/// <summary>
		/// fcmonth is the fourth column of index fcmtestworkpaper3, after entity, status and year.
		/// </summary>
		public long fcmonth
		{
			// The month is a plain long and the property has no range check. Any value, including
			// 0 or 13, is accepted and mapped as it stands.
			get { return _fcmonth; }
            set { this.setFieldIfDifferent(ref this._fcmonth, value, nameof(fcmonth)); } 
		} 

		/// <summary>
		/// fcyear is indexed on its own in fcmtestworkpaper2 and is also the third column of
		/// fcmtestworkpaper3.
		/// </summary>
		public long fcyear
		{
			// Since fcyear has its own single-column index, fcmtestworkpaper2, a filter on year
			// alone can use that index. In the composite index, year comes third.
			get { return _fcyear; }
            set { this.setFieldIfDifferent(ref this._fcyear, value, nameof(fcyear)); } 
		} 

		/// <summary>
		/// fcduedate is not indexed in this definition and, like the other date fields, holds
		/// ONBASE_DEFAULT_DATETIME until something sets it.
		/// </summary>
		public DateTime fcduedate
		{
			get { return _fcduedate; }
            set { this.setFieldIfDifferent(ref this._fcduedate, value, nameof(fcduedate)); } 
		} 

		/// <summary>
		/// fcparenttestnum is the last column of index fcmtestworkpaper3.
		/// </summary>
		public long fcparenttestnum
		{
			// Being last in fcmtestworkpaper3, fcparenttestnum only narrows an index lookup once
			// all five earlier columns of that index are fixed.
			get { return _fcparenttestnum; }
            set { this.setFieldIfDifferent(ref this._fcparenttestnum, value, nameof(fcparenttestnum)); } 
		} 

		/// <summary>
		/// fcpriority is a plain long; no ordering, range or default other than 0 is expressed for
		/// it in this class.
		/// </summary>
		public long fcpriority
		{
			get { return _fcpriority; }
            set { this.setFieldIfDifferent(ref this._fcpriority, value, nameof(fcpriority)); } 
		} 

		/// <summary>
		/// status is the second column of index fcmtestworkpaper3, right after fcentitynum.
		/// </summary>
		public long status
		{
			// status has no initializer, so a new record carries status 0 unless a caller sets it
			// before the record is written.
			get { return _status; }
            set { this.setFieldIfDifferent(ref this._status, value, nameof(status)); } 
		} 

		/// <summary>
		/// fcentitynum leads index fcmtestworkpaper3, so queries filtering on it can use that
		/// index.
		/// </summary>
		public long fcentitynum
		{
			// A new record holds fcentitynum 0 until it is set, and such rows all share the same
			// leading value in the composite index.
			get { return _fcentitynum; }
            set { this.setFieldIfDifferent(ref this._fcentitynum, value, nameof(fcentitynum)); } 
		} 

		/// <summary>
		/// fccompanynum is stored beside fcentitynum but is in no index, so the composite index
		/// does not help a filter on company alone.
		/// </summary>
		public long fccompanynum
		{
			get { return _fccompanynum; }
            set { this.setFieldIfDifferent(ref this._fccompanynum, value, nameof(fccompanynum)); } 
		} 

		/// <summary>
		/// fcevidencetype is an integer code; the set of allowed codes is not enforced by this
		/// property.
		/// </summary>
		public long fcevidencetype
		{
			get { return _fcevidencetype; }
            set { this.setFieldIfDifferent(ref this._fcevidencetype, value, nameof(fcevidencetype)); } 
		} 

		/// <summary>
		/// fccompleteddate and status are independent here. Setting either one leaves the other
		/// unchanged, so code that marks completion must set both.
		/// </summary>
		public DateTime fccompleteddate
		{
			get { return _fccompleteddate; }
            set { this.setFieldIfDifferent(ref this._fccompleteddate, value, nameof(fccompleteddate)); } 
		} 

		/// <summary>
		/// fctestresultsnum, fcexceptionsnum and fccommentsnum each hold a number that defaults to
		/// 0. Nothing in this class checks them against any other table.
		/// </summary>
		public long fctestresultsnum
		{
			get { return _fctestresultsnum; }
            set { this.setFieldIfDifferent(ref this._fctestresultsnum, value, nameof(fctestresultsnum)); } 
		} 

		/// <summary>
		/// fcexceptionsnum is a different column from fcexception and from the text column
		/// fcnumberofex. Writing one of them updates none of the others.
		/// </summary>
		public long fcexceptionsnum
		{
			get { return _fcexceptionsnum; }
            set { this.setFieldIfDifferent(ref this._fcexceptionsnum, value, nameof(fcexceptionsnum)); } 
		} 

		public long fccommentsnum
		{
			get { return _fccommentsnum; }
            set { this.setFieldIfDifferent(ref this._fccommentsnum, value, nameof(fccommentsnum)); } 
		} 

		/// <summary>
		/// returntoreviewer is stored as an Integer column, and the class sets no limit on which
		/// values it may take.
		/// </summary>
		public long returntoreviewer
		{
			get { return _returntoreviewer; }
            set { this.setFieldIfDifferent(ref this._returntoreviewer, value, nameof(returntoreviewer)); } 
		} 

		/// <summary>
		/// numaddreviewsreq and numaddreviewsdone are independent counters. This class never
		/// compares them, so done can be written lower or higher than required.
		/// </summary>
		public long numaddreviewsreq
		{
			get { return _numaddreviewsreq; }
            set { this.setFieldIfDifferent(ref this._numaddreviewsreq, value, nameof(numaddreviewsreq)); } 
		} 

		/// <summary>
		/// Both counters start at 0, so a new record shows no reviews required and none done until
		/// callers set them.
		/// </summary>
		public long numaddreviewsdone
		{
			get { return _numaddreviewsdone; }
            set { this.setFieldIfDifferent(ref this._numaddreviewsdone, value, nameof(numaddreviewsdone)); } 
		} 

		public long fcexception
		{
			get { return _fcexception; }
            set { this.setFieldIfDifferent(ref this._fcexception, value, nameof(fcexception)); } 
		} 

		/// <summary>
		/// fcexceptionflaggedby is a long like the user-number columns, but it is only ever read
		/// and written as given.
		/// </summary>
		public long fcexceptionflaggedby
		{
			get { return _fcexceptionflaggedby; }
            set { this.setFieldIfDifferent(ref this._fcexceptionflaggedby, value, nameof(fcexceptionflaggedby)); } 
		} 

		/// <summary>
		/// fcsecureentry is mapped like any other long; nothing in this class acts on its value
		/// when reading or writing.
		/// </summary>
		public long fcsecureentry
		{
			get { return _fcsecureentry; }
            set { this.setFieldIfDifferent(ref this._fcsecureentry, value, nameof(fcsecureentry)); } 
		} 

		public long fcremediationplannum
		{
			get { return _fcremediationplannum; }
            set { this.setFieldIfDifferent(ref this._fcremediationplannum, value, nameof(fcremediationplannum)); } 
		} 

		/// <summary>
		/// Each flexible text column is Char(50).
		/// </summary>
		public string fcflextext1
		{
			// The three flexible text fields share one shape. Code that picks one by number can
			// use Columns.FCFLEXTEXT1 to FCFLEXTEXT3 or the matching ColumnNames constants.
			get { return _fcflextext1; }
            set { this.setFieldIfDifferent(ref this._fcflextext1, value, nameof(fcflextext1)); } 
		} 

		public string fcflextext2
		{
			get { return _fcflextext2; }
            set { this.setFieldIfDifferent(ref this._fcflextext2, value, nameof(fcflextext2)); } 
		} 

		public string fcflextext3
		{
			get { return _fcflextext3; }
            set { this.setFieldIfDifferent(ref this._fcflextext3, value, nameof(fcflextext3)); } 
		} 

		/// <summary>
		/// All three flexible dates default to ONBASE_DEFAULT_DATETIME. An unused slot can only be
		/// told apart from a used one by comparing it with that constant.
		/// </summary>
		public DateTime fcflexdate1
		{
			get { return _fcflexdate1; }
            set { this.setFieldIfDifferent(ref this._fcflexdate1, value, nameof(fcflexdate1)); } 
		} 

		public DateTime fcflexdate2
		{
			get { return _fcflexdate2; }
            set { this.setFieldIfDifferent(ref this._fcflexdate2, value, nameof(fcflexdate2)); } 
		} 

		public DateTime fcflexdate3
		{
			get { return _fcflexdate3; }
            set { this.setFieldIfDifferent(ref this._fcflexdate3, value, nameof(fcflexdate3)); } 
		} 

		/// <summary>
		/// Despite the name, the flexible numeric values are stored as strings in Char(30) columns.
		/// </summary>
		public string fcflexnumeric1
		{
			// A number stored here is whatever text the caller formatted, with the decimal
			// separator of the culture used. For example, 1234.5 formatted with a culture that
			// writes "1234,5" would not read back as 1234.5 under the invariant culture.
			get { return _fcflexnumeric1; }
            set { this.setFieldIfDifferent(ref this._fcflexnumeric1, value, nameof(fcflexnumeric1)); } 
		} 

		public string fcflexnumeric2
		{
			get { return _fcflexnumeric2; }
            set { this.setFieldIfDifferent(ref this._fcflexnumeric2, value, nameof(fcflexnumeric2)); } 
		} 

		public string fcflexnumeric3
		{
			get { return _fcflexnumeric3; }
            set { this.setFieldIfDifferent(ref this._fcflexnumeric3, value, nameof(fcflexnumeric3)); } 
		} 

		/// <summary>
		/// flags is one long that holds whatever bits callers set, and no bit meanings are defined
		/// here. The setter replaces the whole value, so changing one bit means reading, combining
		/// with a bitwise operator and writing the result back.
		/// </summary>
		public long flags
		{
			get { return _flags; }
            set { this.setFieldIfDifferent(ref this._flags, value, nameof(flags)); } 
		} 

		/// <summary>
		/// testedbyusernum and testeddate are set separately; the class fills neither one from the
		/// other.
		/// </summary>
		public long testedbyusernum
		{
			get { return _testedbyusernum; }
            set { this.setFieldIfDifferent(ref this._testedbyusernum, value, nameof(testedbyusernum)); } 
		} 

		/// <summary>
		/// There are two recorded reviewer columns, reviewedbyusernum and reviewedby2usernum, each
		/// with its own date column, even though five assigned reviewer slots exist above.
		/// </summary>
		public long reviewedbyusernum
		{
			get { return _reviewedbyusernum; }
            set { this.setFieldIfDifferent(ref this._reviewedbyusernum, value, nameof(reviewedbyusernum)); } 
		} 

		public long reviewedby2usernum
		{
			get { return _reviewedby2usernum; }
            set { this.setFieldIfDifferent(ref this._reviewedby2usernum, value, nameof(reviewedby2usernum)); } 
		} 

		/// <summary>
		/// testeddate, revieweddate and reviewed2date start at ONBASE_DEFAULT_DATETIME, and nothing
		/// here checks their order against one another.
		/// </summary>
		public DateTime testeddate
		{
			get { return _testeddate; }
            set { this.setFieldIfDifferent(ref this._testeddate, value, nameof(testeddate)); } 
		} 

		public DateTime revieweddate
		{
			get { return _revieweddate; }
            set { this.setFieldIfDifferent(ref this._revieweddate, value, nameof(revieweddate)); } 
		} 

		public DateTime reviewed2date
		{
			get { return _reviewed2date; }
            set { this.setFieldIfDifferent(ref this._reviewed2date, value, nameof(reviewed2date)); } 
		} 

		/// <summary>
		/// fcimprovnotenum is the last column definition. Appending a new column after it leaves
		/// every index position in initTableDef unchanged, whereas inserting one earlier does not.
		/// </summary>
		public long fcimprovnotenum
		{
			get { return _fcimprovnotenum; }
            set { this.setFieldIfDifferent(ref this._fcimprovnotenum, value, nameof(fcimprovnotenum)); } 
		}

        // Table Accessor
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// _tableName is filled lazily by TableName. Concurrent first calls can each assign it, but
        /// they always assign the same constant, so its value is the same either way.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// The name is built once, on first use, from the class name. It therefore stays equal to
        /// "fcmtestworkpaper" only as long as the class keeps that name.
        /// </summary>
        public static string TableName { get { return _tableName ?? (_tableName = nameof(fcmtestworkpaper));  } }

        /// <summary>
        /// The names passed to Create must match the names given in initTableDef and in
        /// ColumnNames, because the three lists are kept in step by hand.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column object is bound to _tableDef, so these fields can only be built after
            /// initTableDef has produced the table definition.
            /// </summary>
            public static readonly IntegerColumn FCTESTWPNUM = DatabaseColumn.Create<IntegerColumn>("fctestwpnum", _tableDef);
            /// <summary>
            /// The type argument of each Create call matches the property's C# type: long uses
            /// IntegerColumn, string uses CharColumn and DateTime uses DateTimeColumn. The DataType
            /// given in initTableDef for the same column must agree with it.
            /// </summary>
            public static readonly IntegerColumn FCGENERATEDFROMNUM = DatabaseColumn.Create<IntegerColumn>("fcgeneratedfromnum", _tableDef);
            /// <summary>
            /// initTableDef uses none of these fields. If it did, Columns would initialize while
            /// _tableDef was still null, because the outer initializer has not yet stored its
            /// result, and every column would be bound to null.
            /// </summary>
            public static readonly IntegerColumn FCEXTENDEDINFONUM = DatabaseColumn.Create<IntegerColumn>("fcextendedinfonum", _tableDef);
            public static readonly IntegerColumn FCTESTCONTROLNUM = DatabaseColumn.Create<IntegerColumn>("fctestcontrolnum", _tableDef);
            public static readonly IntegerColumn TESTERUSERNUM = DatabaseColumn.Create<IntegerColumn>("testerusernum", _tableDef);
            public static readonly IntegerColumn REVIEWERUSERNUM = DatabaseColumn.Create<IntegerColumn>("reviewerusernum", _tableDef);
            public static readonly IntegerColumn REVIEWER2USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer2usernum", _tableDef);
            public static readonly IntegerColumn REVIEWER3USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer3usernum", _tableDef);
            public static readonly IntegerColumn REVIEWER4USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer4usernum", _tableDef);
            public static readonly IntegerColumn REVIEWER5USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer5usernum", _tableDef);
            public static readonly CharColumn FCTESTTIMEACTUAL = DatabaseColumn.Create<CharColumn>("fctesttimeactual", _tableDef);
            public static readonly DateTimeColumn FCSAMPLEPERIODBEGINDATE = DatabaseColumn.Create<DateTimeColumn>("fcsampleperiodbegindate", _tableDef);
            public static readonly DateTimeColumn FCSAMPLEPERIODENDDATE = DatabaseColumn.Create<DateTimeColumn>("fcsampleperiodenddate", _tableDef);
            public static readonly CharColumn FCTESTPHASE = DatabaseColumn.Create<CharColumn>("fctestphase", _tableDef);
            public static readonly CharColumn FCPOPULATIONSIZE = DatabaseColumn.Create<CharColumn>("fcpopulationsize", _tableDef);
            public static readonly CharColumn FCTESTSAMPLESIZE = DatabaseColumn.Create<CharColumn>("fctestsamplesize", _tableDef);
            public static readonly IntegerColumn FCHOWSAMPLED = DatabaseColumn.Create<IntegerColumn>("fchowsampled", _tableDef);
            public static readonly CharColumn FCNUMBEROFEX = DatabaseColumn.Create<CharColumn>("fcnumberofex", _tableDef);
            public static readonly IntegerColumn FCMONTH = DatabaseColumn.Create<IntegerColumn>("fcmonth", _tableDef);
            public static readonly IntegerColumn FCYEAR = DatabaseColumn.Create<IntegerColumn>("fcyear", _tableDef);
            public static readonly DateTimeColumn FCDUEDATE = DatabaseColumn.Create<DateTimeColumn>("fcduedate", _tableDef);
            public static readonly IntegerColumn FCPARENTTESTNUM = DatabaseColumn.Create<IntegerColumn>("fcparenttestnum", _tableDef);
            public static readonly IntegerColumn FCPRIORITY = DatabaseColumn.Create<IntegerColumn>("fcpriority", _tableDef);
            /// <summary>
            /// The string passed to Create is the database column name, the same text as
            /// ColumnNames.STATUS and the first argument of its ColumnDefinition. The upper-case
            /// field name is never passed and plays no part in the lookup.
            /// </summary>
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly IntegerColumn FCENTITYNUM = DatabaseColumn.Create<IntegerColumn>("fcentitynum", _tableDef);
            public static readonly IntegerColumn FCCOMPANYNUM = DatabaseColumn.Create<IntegerColumn>("fccompanynum", _tableDef);
            public static readonly IntegerColumn FCEVIDENCETYPE = DatabaseColumn.Create<IntegerColumn>("fcevidencetype", _tableDef);
            public static readonly DateTimeColumn FCCOMPLETEDDATE = DatabaseColumn.Create<DateTimeColumn>("fccompleteddate", _tableDef);
            public static readonly IntegerColumn FCTESTRESULTSNUM = DatabaseColumn.Create<IntegerColumn>("fctestresultsnum", _tableDef);
            public static readonly IntegerColumn FCEXCEPTIONSNUM = DatabaseColumn.Create<IntegerColumn>("fcexceptionsnum", _tableDef);
            public static readonly IntegerColumn FCCOMMENTSNUM = DatabaseColumn.Create<IntegerColumn>("fccommentsnum", _tableDef);
            public static readonly IntegerColumn RETURNTOREVIEWER = DatabaseColumn.Create<IntegerColumn>("returntoreviewer", _tableDef);
            public static readonly IntegerColumn NUMADDREVIEWSREQ = DatabaseColumn.Create<IntegerColumn>("numaddreviewsreq", _tableDef);
            public static readonly IntegerColumn NUMADDREVIEWSDONE = DatabaseColumn.Create<IntegerColumn>("numaddreviewsdone", _tableDef);
            public static readonly IntegerColumn FCEXCEPTION = DatabaseColumn.Create<IntegerColumn>("fcexception", _tableDef);
            public static readonly IntegerColumn FCEXCEPTIONFLAGGEDBY = DatabaseColumn.Create<IntegerColumn>("fcexceptionflaggedby", _tableDef);
            public static readonly IntegerColumn FCSECUREENTRY = DatabaseColumn.Create<IntegerColumn>("fcsecureentry", _tableDef);
            public static readonly IntegerColumn FCREMEDIATIONPLANNUM = DatabaseColumn.Create<IntegerColumn>("fcremediationplannum", _tableDef);
            public static readonly CharColumn FCFLEXTEXT1 = DatabaseColumn.Create<CharColumn>("fcflextext1", _tableDef);
            public static readonly CharColumn FCFLEXTEXT2 = DatabaseColumn.Create<CharColumn>("fcflextext2", _tableDef);
            public static readonly CharColumn FCFLEXTEXT3 = DatabaseColumn.Create<CharColumn>("fcflextext3", _tableDef);
            public static readonly DateTimeColumn FCFLEXDATE1 = DatabaseColumn.Create<DateTimeColumn>("fcflexdate1", _tableDef);
            public static readonly DateTimeColumn FCFLEXDATE2 = DatabaseColumn.Create<DateTimeColumn>("fcflexdate2", _tableDef);
            public static readonly DateTimeColumn FCFLEXDATE3 = DatabaseColumn.Create<DateTimeColumn>("fcflexdate3", _tableDef);
            public static readonly CharColumn FCFLEXNUMERIC1 = DatabaseColumn.Create<CharColumn>("fcflexnumeric1", _tableDef);
            public static readonly CharColumn FCFLEXNUMERIC2 = DatabaseColumn.Create<CharColumn>("fcflexnumeric2", _tableDef);
            public static readonly CharColumn FCFLEXNUMERIC3 = DatabaseColumn.Create<CharColumn>("fcflexnumeric3", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn TESTEDBYUSERNUM = DatabaseColumn.Create<IntegerColumn>("testedbyusernum", _tableDef);
            public static readonly IntegerColumn REVIEWEDBYUSERNUM = DatabaseColumn.Create<IntegerColumn>("reviewedbyusernum", _tableDef);
            public static readonly IntegerColumn REVIEWEDBY2USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewedby2usernum", _tableDef);
            public static readonly DateTimeColumn TESTEDDATE = DatabaseColumn.Create<DateTimeColumn>("testeddate", _tableDef);
            public static readonly DateTimeColumn REVIEWEDDATE = DatabaseColumn.Create<DateTimeColumn>("revieweddate", _tableDef);
            public static readonly DateTimeColumn REVIEWED2DATE = DatabaseColumn.Create<DateTimeColumn>("reviewed2date", _tableDef);
            /// <summary>
            /// Static field initializers run in declaration order. Every column field must
            /// therefore be declared above All, or All would capture null for it.
            /// </summary>
            public static readonly IntegerColumn FCIMPROVNOTENUM = DatabaseColumn.Create<IntegerColumn>("fcimprovnotenum", _tableDef);

            /// <summary>
            /// All lists every column in table order. A column added to the class must also be
            /// added here, or anything working from All will leave it out.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FCTESTWPNUM, FCGENERATEDFROMNUM, FCEXTENDEDINFONUM, FCTESTCONTROLNUM, TESTERUSERNUM, REVIEWERUSERNUM, REVIEWER2USERNUM, REVIEWER3USERNUM, REVIEWER4USERNUM, REVIEWER5USERNUM, FCTESTTIMEACTUAL, FCSAMPLEPERIODBEGINDATE, FCSAMPLEPERIODENDDATE, FCTESTPHASE, FCPOPULATIONSIZE, FCTESTSAMPLESIZE, FCHOWSAMPLED, FCNUMBEROFEX, FCMONTH, FCYEAR, FCDUEDATE, FCPARENTTESTNUM, FCPRIORITY, STATUS, FCENTITYNUM, FCCOMPANYNUM, FCEVIDENCETYPE, FCCOMPLETEDDATE, FCTESTRESULTSNUM, FCEXCEPTIONSNUM, FCCOMMENTSNUM, RETURNTOREVIEWER, NUMADDREVIEWSREQ, NUMADDREVIEWSDONE, FCEXCEPTION, FCEXCEPTIONFLAGGEDBY, FCSECUREENTRY, FCREMEDIATIONPLANNUM, FCFLEXTEXT1, FCFLEXTEXT2, FCFLEXTEXT3, FCFLEXDATE1, FCFLEXDATE2, FCFLEXDATE3, FCFLEXNUMERIC1, FCFLEXNUMERIC2, FCFLEXNUMERIC3, FLAGS, TESTEDBYUSERNUM, REVIEWEDBYUSERNUM, REVIEWEDBY2USERNUM, TESTEDDATE, REVIEWEDDATE, REVIEWED2DATE, FCIMPROVNOTENUM });
        }

        /// <summary>
        /// These constants repeat the column names as compile-time strings, for places such as
        /// attribute arguments or switch labels where the column objects cannot be used.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// A const string is copied into every assembly that uses it when that assembly is
            /// compiled. If one of these values changes, the assemblies using it must be rebuilt to
            /// see the new name.
            /// </summary>
            public const string FCTESTWPNUM = "fctestwpnum";
            public const string FCGENERATEDFROMNUM = "fcgeneratedfromnum";
            public const string FCEXTENDEDINFONUM = "fcextendedinfonum";
            public const string FCTESTCONTROLNUM = "fctestcontrolnum";
            public const string TESTERUSERNUM = "testerusernum";
            public const string REVIEWERUSERNUM = "reviewerusernum";
            public const string REVIEWER2USERNUM = "reviewer2usernum";
            public const string REVIEWER3USERNUM = "reviewer3usernum";
            public const string REVIEWER4USERNUM = "reviewer4usernum";
            public const string REVIEWER5USERNUM = "reviewer5usernum";
            public const string FCTESTTIMEACTUAL = "fctesttimeactual";
            public const string FCSAMPLEPERIODBEGINDATE = "fcsampleperiodbegindate";
            public const string FCSAMPLEPERIODENDDATE = "fcsampleperiodenddate";
            public const string FCTESTPHASE = "fctestphase";
            public const string FCPOPULATIONSIZE = "fcpopulationsize";
            public const string FCTESTSAMPLESIZE = "fctestsamplesize";
            public const string FCHOWSAMPLED = "fchowsampled";
            public const string FCNUMBEROFEX = "fcnumberofex";
            public const string FCMONTH = "fcmonth";
            public const string FCYEAR = "fcyear";
            public const string FCDUEDATE = "fcduedate";
            public const string FCPARENTTESTNUM = "fcparenttestnum";
            public const string FCPRIORITY = "fcpriority";
            public const string STATUS = "status";
            public const string FCENTITYNUM = "fcentitynum";
            public const string FCCOMPANYNUM = "fccompanynum";
            public const string FCEVIDENCETYPE = "fcevidencetype";
            public const string FCCOMPLETEDDATE = "fccompleteddate";
            public const string FCTESTRESULTSNUM = "fctestresultsnum";
            public const string FCEXCEPTIONSNUM = "fcexceptionsnum";
            public const string FCCOMMENTSNUM = "fccommentsnum";
            public const string RETURNTOREVIEWER = "returntoreviewer";
            public const string NUMADDREVIEWSREQ = "numaddreviewsreq";
            public const string NUMADDREVIEWSDONE = "numaddreviewsdone";
            public const string FCEXCEPTION = "fcexception";
            public const string FCEXCEPTIONFLAGGEDBY = "fcexceptionflaggedby";
            public const string FCSECUREENTRY = "fcsecureentry";
            public const string FCREMEDIATIONPLANNUM = "fcremediationplannum";
            public const string FCFLEXTEXT1 = "fcflextext1";
            public const string FCFLEXTEXT2 = "fcflextext2";
            public const string FCFLEXTEXT3 = "fcflextext3";
            public const string FCFLEXDATE1 = "fcflexdate1";
            public const string FCFLEXDATE2 = "fcflexdate2";
            public const string FCFLEXDATE3 = "fcflexdate3";
            public const string FCFLEXNUMERIC1 = "fcflexnumeric1";
            public const string FCFLEXNUMERIC2 = "fcflexnumeric2";
            public const string FCFLEXNUMERIC3 = "fcflexnumeric3";
            public const string FLAGS = "flags";
            public const string TESTEDBYUSERNUM = "testedbyusernum";
            public const string REVIEWEDBYUSERNUM = "reviewedbyusernum";
            public const string REVIEWEDBY2USERNUM = "reviewedby2usernum";
            public const string TESTEDDATE = "testeddate";
            public const string REVIEWEDDATE = "revieweddate";
            public const string REVIEWED2DATE = "reviewed2date";
            /// <summary>
            /// Nothing links these literals to Columns or initTableDef at compile time, so a typo
            /// in any of the three copies still compiles and only shows up when the name is used.
            /// </summary>
            public const string FCIMPROVNOTENUM = "fcimprovnotenum";
        }

        /// <summary>
        /// A key of 0 is the cue for SetMaxnumKey to generate a new one, so this field has to keep
        /// the language default of 0.
        /// </summary>
        private long _fctestwpnum;
        /// <summary>
        /// Each long field has no initializer and starts at 0, which is the value written for that
        /// column when a new record is saved without setting it.
        /// </summary>
        private long _fcgeneratedfromnum;
        private long _fcextendedinfonum;
        private long _fctestcontrolnum;
        private long _testerusernum;
        private long _reviewerusernum;
        private long _reviewer2usernum;
        private long _reviewer3usernum;
        private long _reviewer4usernum;
        private long _reviewer5usernum;
        /// <summary>
        /// String fields start at ONBASE_DEFAULT_STRING and date fields at ONBASE_DEFAULT_DATETIME,
        /// while long fields start at 0. A new record therefore holds these defaults, not null or
        /// DateTime.MinValue, in every column it has not set.
        /// </summary>
        private string _fctesttimeactual = ONBASE_DEFAULT_STRING;
        private DateTime _fcsampleperiodbegindate = ONBASE_DEFAULT_DATETIME;
        private DateTime _fcsampleperiodenddate = ONBASE_DEFAULT_DATETIME;
        private string _fctestphase = ONBASE_DEFAULT_STRING;
        private string _fcpopulationsize = ONBASE_DEFAULT_STRING;
        private string _fctestsamplesize = ONBASE_DEFAULT_STRING;
        /// <summary>
        /// _fchowsampled is placed among the string fields but is a long, so it starts at 0, not at
        /// the string default.
        /// </summary>
        private long _fchowsampled;
        private string _fcnumberofex = ONBASE_DEFAULT_STRING;
        private long _fcmonth;
        private long _fcyear;
        private DateTime _fcduedate = ONBASE_DEFAULT_DATETIME;
        private long _fcparenttestnum;
        private long _fcpriority;
        private long _status;
        private long _fcentitynum;
        private long _fccompanynum;
        private long _fcevidencetype;
        private DateTime _fccompleteddate = ONBASE_DEFAULT_DATETIME;
        private long _fctestresultsnum;
        private long _fcexceptionsnum;
        private long _fccommentsnum;
        private long _returntoreviewer;
        private long _numaddreviewsreq;
        private long _numaddreviewsdone;
        private long _fcexception;
        private long _fcexceptionflaggedby;
        private long _fcsecureentry;
        private long _fcremediationplannum;
        private string _fcflextext1 = ONBASE_DEFAULT_STRING;
        private string _fcflextext2 = ONBASE_DEFAULT_STRING;
        private string _fcflextext3 = ONBASE_DEFAULT_STRING;
        private DateTime _fcflexdate1 = ONBASE_DEFAULT_DATETIME;
        private DateTime _fcflexdate2 = ONBASE_DEFAULT_DATETIME;
        private DateTime _fcflexdate3 = ONBASE_DEFAULT_DATETIME;
        private string _fcflexnumeric1 = ONBASE_DEFAULT_STRING;
        private string _fcflexnumeric2 = ONBASE_DEFAULT_STRING;
        private string _fcflexnumeric3 = ONBASE_DEFAULT_STRING;
        /// <summary>
        /// _flags starts at 0, so a new record begins with no bits set.
        /// </summary>
        private long _flags;
        private long _testedbyusernum;
        private long _reviewedbyusernum;
        private long _reviewedby2usernum;
        private DateTime _testeddate = ONBASE_DEFAULT_DATETIME;
        private DateTime _revieweddate = ONBASE_DEFAULT_DATETIME;
        private DateTime _reviewed2date = ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// These fields are per-record state, while _tableDef and _tableName are static and shared
        /// by every instance.
        /// </summary>
        private long _fcimprovnotenum;

        /// <summary>
        /// Every column in Columns must be mapped here against its own backing field. A column that
        /// is left out, or paired with the wrong field, is not carried between the row and the
        /// object.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action receives each field by ref, so the mapper can both read the current
            // value and write a loaded value straight into the field, bypassing the property
            // setters.
            builder.SetMapAction(objectMapper =>
            {
                // The lambda captures this, so the action reads and writes only this instance's
                // fields. Each call pairs a field with the column object of the same name, and
                // that object already carries its binding to _tableDef.
                objectMapper.MapColumn(ref this._fctestwpnum, Columns.FCTESTWPNUM);
                objectMapper.MapColumn(ref this._fcgeneratedfromnum, Columns.FCGENERATEDFROMNUM);
                objectMapper.MapColumn(ref this._fcextendedinfonum, Columns.FCEXTENDEDINFONUM);
                objectMapper.MapColumn(ref this._fctestcontrolnum, Columns.FCTESTCONTROLNUM);
                objectMapper.MapColumn(ref this._testerusernum, Columns.TESTERUSERNUM);
                objectMapper.MapColumn(ref this._reviewerusernum, Columns.REVIEWERUSERNUM);
                objectMapper.MapColumn(ref this._reviewer2usernum, Columns.REVIEWER2USERNUM);
                objectMapper.MapColumn(ref this._reviewer3usernum, Columns.REVIEWER3USERNUM);
                objectMapper.MapColumn(ref this._reviewer4usernum, Columns.REVIEWER4USERNUM);
                objectMapper.MapColumn(ref this._reviewer5usernum, Columns.REVIEWER5USERNUM);
                objectMapper.MapColumn(ref this._fctesttimeactual, Columns.FCTESTTIMEACTUAL);
                objectMapper.MapColumn(ref this._fcsampleperiodbegindate, Columns.FCSAMPLEPERIODBEGINDATE);
                objectMapper.MapColumn(ref this._fcsampleperiodenddate, Columns.FCSAMPLEPERIODENDDATE);
                objectMapper.MapColumn(ref this._fctestphase, Columns.FCTESTPHASE);
                objectMapper.MapColumn(ref this._fcpopulationsize, Columns.FCPOPULATIONSIZE);
                objectMapper.MapColumn(ref this._fctestsamplesize, Columns.FCTESTSAMPLESIZE);
                objectMapper.MapColumn(ref this._fchowsampled, Columns.FCHOWSAMPLED);
                objectMapper.MapColumn(ref this._fcnumberofex, Columns.FCNUMBEROFEX);
                objectMapper.MapColumn(ref this._fcmonth, Columns.FCMONTH);
                objectMapper.MapColumn(ref this._fcyear, Columns.FCYEAR);
                objectMapper.MapColumn(ref this._fcduedate, Columns.FCDUEDATE);
                objectMapper.MapColumn(ref this._fcparenttestnum, Columns.FCPARENTTESTNUM);
                objectMapper.MapColumn(ref this._fcpriority, Columns.FCPRIORITY);
                // Passing a field by ref requires its type to match the parameter exactly, so a
                // long field cannot be handed to a slot typed for string or DateTime. Pairing two
                // columns of the same type the wrong way round would still compile.
                objectMapper.MapColumn(ref this._status, Columns.STATUS);
                objectMapper.MapColumn(ref this._fcentitynum, Columns.FCENTITYNUM);
                objectMapper.MapColumn(ref this._fccompanynum, Columns.FCCOMPANYNUM);
                objectMapper.MapColumn(ref this._fcevidencetype, Columns.FCEVIDENCETYPE);
                objectMapper.MapColumn(ref this._fccompleteddate, Columns.FCCOMPLETEDDATE);
                objectMapper.MapColumn(ref this._fctestresultsnum, Columns.FCTESTRESULTSNUM);
                objectMapper.MapColumn(ref this._fcexceptionsnum, Columns.FCEXCEPTIONSNUM);
                objectMapper.MapColumn(ref this._fccommentsnum, Columns.FCCOMMENTSNUM);
                objectMapper.MapColumn(ref this._returntoreviewer, Columns.RETURNTOREVIEWER);
                objectMapper.MapColumn(ref this._numaddreviewsreq, Columns.NUMADDREVIEWSREQ);
                objectMapper.MapColumn(ref this._numaddreviewsdone, Columns.NUMADDREVIEWSDONE);
                objectMapper.MapColumn(ref this._fcexception, Columns.FCEXCEPTION);
                objectMapper.MapColumn(ref this._fcexceptionflaggedby, Columns.FCEXCEPTIONFLAGGEDBY);
                objectMapper.MapColumn(ref this._fcsecureentry, Columns.FCSECUREENTRY);
                objectMapper.MapColumn(ref this._fcremediationplannum, Columns.FCREMEDIATIONPLANNUM);
                objectMapper.MapColumn(ref this._fcflextext1, Columns.FCFLEXTEXT1);
                objectMapper.MapColumn(ref this._fcflextext2, Columns.FCFLEXTEXT2);
                objectMapper.MapColumn(ref this._fcflextext3, Columns.FCFLEXTEXT3);
                objectMapper.MapColumn(ref this._fcflexdate1, Columns.FCFLEXDATE1);
                objectMapper.MapColumn(ref this._fcflexdate2, Columns.FCFLEXDATE2);
                objectMapper.MapColumn(ref this._fcflexdate3, Columns.FCFLEXDATE3);
                objectMapper.MapColumn(ref this._fcflexnumeric1, Columns.FCFLEXNUMERIC1);
                objectMapper.MapColumn(ref this._fcflexnumeric2, Columns.FCFLEXNUMERIC2);
                objectMapper.MapColumn(ref this._fcflexnumeric3, Columns.FCFLEXNUMERIC3);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._testedbyusernum, Columns.TESTEDBYUSERNUM);
                objectMapper.MapColumn(ref this._reviewedbyusernum, Columns.REVIEWEDBYUSERNUM);
                objectMapper.MapColumn(ref this._reviewedby2usernum, Columns.REVIEWEDBY2USERNUM);
                objectMapper.MapColumn(ref this._testeddate, Columns.TESTEDDATE);
                objectMapper.MapColumn(ref this._revieweddate, Columns.REVIEWEDDATE);
                objectMapper.MapColumn(ref this._reviewed2date, Columns.REVIEWED2DATE);
                // The map calls follow the same order as the column definitions and the Columns
                // fields. A missing or doubled pair can be found by comparing the lists side by
                // side.
                objectMapper.MapColumn(ref this._fcimprovnotenum, Columns.FCIMPROVNOTENUM);
            });
        }

        /// <summary>
        /// A new key is assigned only while fctestwpnum is still 0, so 0 means "no key yet". A
        /// record whose key was already set, whether loaded from the database or assigned by the
        /// caller, keeps that key on every later call.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Trace: a new object has fctestwpnum 0, so this branch runs and the property receives
            // the generated key, say 1001. A second call then sees 1001, skips the branch and
            // keeps it. A negative key or any key set by the caller also skips generation.
            if (this.fctestwpnum == 0)
            {
                // The key comes from the legacy key generator for the given data source rather
                // than from an identity column, which matches IsIdentity = false on fctestwpnum.
                // Assigning through the property rather than the field sends the new key through
                // setFieldIfDifferent, so it is recorded like any other change.
                this.fctestwpnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCTestWPNum);
            }
        }

        /// <summary>
        /// Returning false keeps this table on the standard path, where SetMaxnumKey supplies the
        /// key.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        /// <summary>
        /// Each call builds a new definition object. Only the one stored in _tableDef by the static
        /// initializer is shared with instances and Columns, so calling this again yields a
        /// separate object unrelated to it. Char columns carry their width as a third constructor
        /// argument; Integer and DateTime columns take none.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Each Property value names the private backing field (with its leading underscore),
            // not the public property. Renaming a field without updating its string here breaks
            // the link between column and field.
            var columnDefinitions = new ColumnDefinition[]
            {
                new ColumnDefinition("fctestwpnum", DataType.Integer)
                {
                    // MaxNumKey 797 matches the value recorded in the key property's summary, and
                    // SetMaxnumKey draws the same key through LegacyKeys.FCTestWPNum. These need
                    // to be changed together.
                    Property = "_fctestwpnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 797,
                },
                new ColumnDefinition("fcgeneratedfromnum", DataType.Integer)
                {
                    Property = "_fcgeneratedfromnum",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcextendedinfonum", DataType.Integer)
                {
                    Property = "_fcextendedinfonum",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fctestcontrolnum", DataType.Integer)
                {
                    Property = "_fctestcontrolnum",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("testerusernum", DataType.Integer)
                {
                    Property = "_testerusernum",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("reviewerusernum", DataType.Integer)
                {
                    Property = "_reviewerusernum",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("reviewer2usernum", DataType.Integer)
                {
                    Property = "_reviewer2usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("reviewer3usernum", DataType.Integer)
                {
                    Property = "_reviewer3usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("reviewer4usernum", DataType.Integer)
                {
                    Property = "_reviewer4usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("reviewer5usernum", DataType.Integer)
                {
                    Property = "_reviewer5usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fctesttimeactual", DataType.Char, 25)
                {
                    Property = "_fctesttimeactual",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcsampleperiodbegindate", DataType.DateTime)
                {
                    Property = "_fcsampleperiodbegindate",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcsampleperiodenddate", DataType.DateTime)
                {
                    Property = "_fcsampleperiodenddate",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fctestphase", DataType.Char, 25)
                {
                    Property = "_fctestphase",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcpopulationsize", DataType.Char, 60)
                {
                    Property = "_fcpopulationsize",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fctestsamplesize", DataType.Char, 60)
                {
                    Property = "_fctestsamplesize",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fchowsampled", DataType.Integer)
                {
                    Property = "_fchowsampled",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcnumberofex", DataType.Char, 60)
                {
                    Property = "_fcnumberofex",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcmonth", DataType.Integer)
                {
                    Property = "_fcmonth",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcyear", DataType.Integer)
                {
                    Property = "_fcyear",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcduedate", DataType.DateTime)
                {
                    Property = "_fcduedate",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcparenttestnum", DataType.Integer)
                {
                    Property = "_fcparenttestnum",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcpriority", DataType.Integer)
                {
                    Property = "_fcpriority",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("status", DataType.Integer)
                {
                    Property = "_status",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcentitynum", DataType.Integer)
                {
                    Property = "_fcentitynum",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fccompanynum", DataType.Integer)
                {
                    Property = "_fccompanynum",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcevidencetype", DataType.Integer)
                {
                    Property = "_fcevidencetype",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fccompleteddate", DataType.DateTime)
                {
                    Property = "_fccompleteddate",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fctestresultsnum", DataType.Integer)
                {
                    Property = "_fctestresultsnum",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcexceptionsnum", DataType.Integer)
                {
                    Property = "_fcexceptionsnum",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fccommentsnum", DataType.Integer)
                {
                    Property = "_fccommentsnum",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("returntoreviewer", DataType.Integer)
                {
                    Property = "_returntoreviewer",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("numaddreviewsreq", DataType.Integer)
                {
                    Property = "_numaddreviewsreq",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("numaddreviewsdone", DataType.Integer)
                {
                    Property = "_numaddreviewsdone",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcexception", DataType.Integer)
                {
                    Property = "_fcexception",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcexceptionflaggedby", DataType.Integer)
                {
                    Property = "_fcexceptionflaggedby",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcsecureentry", DataType.Integer)
                {
                    Property = "_fcsecureentry",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcremediationplannum", DataType.Integer)
                {
                    Property = "_fcremediationplannum",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcflextext1", DataType.Char, 50)
                {
                    Property = "_fcflextext1",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcflextext2", DataType.Char, 50)
                {
                    Property = "_fcflextext2",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcflextext3", DataType.Char, 50)
                {
                    Property = "_fcflextext3",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcflexdate1", DataType.DateTime)
                {
                    Property = "_fcflexdate1",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcflexdate2", DataType.DateTime)
                {
                    Property = "_fcflexdate2",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcflexdate3", DataType.DateTime)
                {
                    Property = "_fcflexdate3",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcflexnumeric1", DataType.Char, 30)
                {
                    Property = "_fcflexnumeric1",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcflexnumeric2", DataType.Char, 30)
                {
                    Property = "_fcflexnumeric2",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcflexnumeric3", DataType.Char, 30)
                {
                    Property = "_fcflexnumeric3",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("flags", DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("testedbyusernum", DataType.Integer)
                {
                    Property = "_testedbyusernum",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("reviewedbyusernum", DataType.Integer)
                {
                    Property = "_reviewedbyusernum",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("reviewedby2usernum", DataType.Integer)
                {
                    Property = "_reviewedby2usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("testeddate", DataType.DateTime)
                {
                    Property = "_testeddate",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("revieweddate", DataType.DateTime)
                {
                    Property = "_revieweddate",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("reviewed2date", DataType.DateTime)
                {
                    Property = "_reviewed2date",
                    IsPrimary = false,
                    IsIdentity = false,
                },
                new ColumnDefinition("fcimprovnotenum", DataType.Integer)
                {
                    Property = "_fcimprovnotenum",
                    IsPrimary = false,
                    IsIdentity = false,
                },
            }; 
            // Indexes refer to columns by their position in the array above, not by name, so
            // inserting, removing or reordering a column definition silently moves every index
            // onto different columns. At present position 0 is fctestwpnum, 2 is
            // fcextendedinfonum, 18 is fcmonth, 19 is fcyear, 21 is fcparenttestnum, 23 is status
            // and 24 is fcentitynum.
            var indexDefinitions = new IndexDefinition[]
            {
                new IndexDefinition("fcmtestworkpaper1", new ColumnDefinition[] { columnDefinitions[0] }, DbSpace.Index)
                {
                    // The primary key fctestwpnum gets its own unique index, so two rows with the
                    // same generated key are rejected by the database rather than both being
                    // stored.
                    IsUnique = true,
                },
                new IndexDefinition("fcmtestworkpaper2", new ColumnDefinition[] { columnDefinitions[19] }, DbSpace.Index),
                new IndexDefinition("fcmtestworkpaper3", new ColumnDefinition[] { columnDefinitions[24], columnDefinitions[23], columnDefinitions[19], columnDefinitions[18], columnDefinitions[2], columnDefinitions[21] }, DbSpace.Index),
            }; 
            // The table name passed here must stay equal to the one TableName returns, and
            // typeof(fcmtestworkpaper) ties the definition back to this class for mapping.
            return new TableDefinition(
                            "fcmtestworkpaper",
                            columnDefinitions,
                            indexDefinitions,
                            DbSpace.Index,
                            typeof(fcmtestworkpaper),
                            "dranerel");
        }

        /// <summary>
        /// The parameterless constructor leaves every field at its declared default, including a
        /// key of 0, which SetMaxnumKey later replaces.
        /// </summary>
        public fcmtestworkpaper() {}
    }
}
