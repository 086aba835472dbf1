/*
 * Holds one row of the eismsgitemarchive table. It has the same shape as eismsgitem minus
 * retrycount and status: ten private fields, properties that read directly and write through
 * setFieldIfDifferent, and an InitializeColumns map that binds each field by reference to its
 * column. Unlike eismsgitem, its SetMaxnumKey does nothing, so an archive row keeps whatever
 * eismsgitemnum it was given.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;

namespace FenteLor
{
    // tableName: eismsgitemarchive

    [Serializable()]
    public sealed partial class eismsgitemarchive : DataObject
    {
        /// <summary>
        /// Stays 0 unless a caller sets it, because SetMaxnumKey below never generates a value.
        /// </summary>
        private long _eismsgitemnum;
        private long _eismsgitemtypenum;
        private long _trnsfrmsrceismsgitemnum;
        private long _datablobnum;
        private long _responseblobnum;
        /// <summary>
        /// The defaults match those in eismsgitem: Common.Default values for the two dates and the
        /// name, and 0 for every long field.
        /// </summary>
        private DateTime _createddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _completeddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _itemname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _usernum;
        private long _flags;
        private static string _tableName;

        public eismsgitemarchive() : base()
        {
        }

        public long eismsgitemnum
        {
            get { return _eismsgitemnum; }
            // Like the other setters, this one names its property in a literal string that has to
            // be kept in step with the property name.
            set { base.setFieldIfDifferent(ref _eismsgitemnum, value, "eismsgitemnum"); }
        }

        public long eismsgitemtypenum
        {
            get { return _eismsgitemtypenum; }
            set { base.setFieldIfDifferent(ref _eismsgitemtypenum, value, "eismsgitemtypenum"); }
        }

        public long trnsfrmsrceismsgitemnum
        {
            get { return _trnsfrmsrceismsgitemnum; }
            set { base.setFieldIfDifferent(ref _trnsfrmsrceismsgitemnum, value, "trnsfrmsrceismsgitemnum"); }
        }

        public long datablobnum
        {
            get { return _datablobnum; }
            set { base.setFieldIfDifferent(ref _datablobnum, value, "datablobnum"); }
        }

        public long responseblobnum
        {
            get { return _responseblobnum; }
            set { base.setFieldIfDifferent(ref _responseblobnum, value, "responseblobnum"); }
        }

        public DateTime createddate
        {
            get { return _createddate; }
            set { base.setFieldIfDifferent(ref _createddate, value, "createddate"); }
        }

        public DateTime completeddate
        {
            get { return _completeddate; }
            set { base.setFieldIfDifferent(ref _completeddate, value, "completeddate"); }
        }

        public string itemname
        {
            get { return _itemname; }
            set { base.setFieldIfDifferent(ref _itemname, value, "itemname"); }
        }

        public long usernum
        {
            get { return _usernum; }
            set { base.setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }

        public long flags
        {
            get { return _flags; }
            set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Computed from the class name on first read and then cached, giving "eismsgitemarchive".
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(eismsgitemarchive).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // There are ten MapColumn calls, one for each field. A field added to this class must
            // also be mapped here, or it is left out of the column map.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _eismsgitemnum, Columns.EISMSGITEMNUM);
                objectMapper.MapColumn(ref _eismsgitemtypenum, Columns.EISMSGITEMTYPENUM);
                objectMapper.MapColumn(ref _trnsfrmsrceismsgitemnum, Columns.TRNSFRMSRCEISMSGITEMNUM);
                objectMapper.MapColumn(ref _datablobnum, Columns.DATABLOBNUM);
                objectMapper.MapColumn(ref _responseblobnum, Columns.RESPONSEBLOBNUM);
                objectMapper.MapColumn(ref _createddate, Columns.CREATEDDATE);
                objectMapper.MapColumn(ref _completeddate, Columns.COMPLETEDDATE);
                objectMapper.MapColumn(ref _itemname, Columns.ITEMNAME);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Does nothing, so no key is generated here: a row created with eismsgitemnum 0 keeps 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns false, the same as eismsgitem.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
    }
}
