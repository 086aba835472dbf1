/*
 * Holds one row of the eismsgitem table as a DataObject. Twelve private fields carry the column
 * values. Each public property reads its field directly and writes it through the base class's
 * setFieldIfDifferent, passing the property's own name. InitializeColumns binds every field by
 * reference to its column in Columns. The class is partial, and its key generation sits in
 * eismsgitem.partial.cs.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;

namespace FenteLor
{
    // tableName: eismsgitem

    [Serializable()]
    public sealed partial class eismsgitem : DataObject
    {
        /// <summary>
        /// Row key. It stays 0 until set, and SetMaxnumKey in the partial part treats 0 as not yet
        /// assigned.
        /// </summary>
        private long _eismsgitemnum;
        private long _eismsgitemtypenum;
        private long _trnsfrmsrceismsgitemnum;
        private long _datablobnum;
        private long _responseblobnum;
        /// <summary>
        /// Date and string fields start at Common.Default values rather than DateTime.MinValue or
        /// null, while every long field starts at 0.
        /// </summary>
        private DateTime _createddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _completeddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _itemname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _usernum;
        private long _flags;
        private long _retrycount;
        private long _status;
        private static string _tableName;

        public eismsgitem() : base()
        {
        }

        public long eismsgitemnum
        {
            get { return _eismsgitemnum; }
            // Every setter passes its property name as a string literal, so renaming a property
            // means editing that string by hand as well.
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

        public long retrycount
        {
            get { return _retrycount; }
            set { base.setFieldIfDifferent(ref _retrycount, value, "retrycount"); }
        }

        public long status
        {
            get { return _status; }
            set { base.setFieldIfDifferent(ref _status, value, "status"); }
        }

        /// <summary>
        /// Computed on first read and then cached in the static field. typeof(eismsgitem).Name
        /// gives "eismsgitem", so renaming the class changes the value returned here.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(eismsgitem).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda takes each field by ref, so the mapper works on the backing field itself
            // rather than going through the property setter. Any field added to the class needs a
            // matching MapColumn line here, or it is left out of the map.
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
                objectMapper.MapColumn(ref _retrycount, Columns.RETRYCOUNT);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
            });
        }
    }
}
