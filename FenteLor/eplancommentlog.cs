/*
 * Maps one row of the eplancommentlog table onto a serializable DataObject with nine Int64 or
 * DateTime fields. A single static TableDefinition is built once by initTableDef when the type is
 * initialized, and GetTableDefinition hands that same instance to the base class. The nested
 * Columns class builds typed column handles from that definition, and InitializeColumns binds each
 * handle to its backing field by reference. Property setters pass every write through
 * setFieldIfDifferent along with the column name. SetMaxnumKey fills the primary key only while it
 * is still zero.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class eplancommentlog : DataObject
    {
        #region Private Fields
        /// <summary>
        /// Primary key field. It stays 0 until SetMaxnumKey assigns it or a caller sets it through
        /// the property.
        /// </summary>
        private global::System.Int64 _epcommentlognum;
        private global::System.Int64 _usernum;
        private global::System.Int64 _registernum;
        /// <summary>
        /// Starts at the shared default date from Common.Default, not DateTime.MinValue, so an
        /// unsaved row carries that value until logdate is set.
        /// </summary>
        private DateTime _logdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private global::System.Int64 _actionnum;
        private global::System.Int64 _subactionnum;
        private global::System.Int64 _severityflag;
        private global::System.Int64 _tracelvl;
        /// <summary>
        /// Holds the comment number for this log row, and initTableDef gives it its own index,
        /// eplancommentlog2.
        /// </summary>
        private global::System.Int64 _epcommentnum;
        /// <summary>
        /// Has no initializer, so it starts null until TableName first fills it.
        /// </summary>
        private static string _tableName;
        #endregion

        #region Protected Methods
        /// <summary>
        /// Returns the one static definition, so every instance shares the same column and index
        /// metadata.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Properties
        public global::System.Int64 epcommentlognum
        {
            get
            {
                return _epcommentlognum;
            }
            set
            {
                // The name string passed here is spelled exactly like the column name in
                // initTableDef and ColumnNames. Every setter below follows the same pattern, so
                // renaming a column means keeping all three spellings in step.
                setFieldIfDifferent(ref _epcommentlognum, value, "epcommentlognum");
            }
        }

        public global::System.Int64 usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }

        public global::System.Int64 registernum
        {
            get
            {
                return _registernum;
            }
            set
            {
                setFieldIfDifferent(ref _registernum, value, "registernum");
            }
        }

        public DateTime logdate
        {
            get
            {
                return _logdate;
            }
            set
            {
                setFieldIfDifferent(ref _logdate, value, "logdate");
            }
        }

        public global::System.Int64 actionnum
        {
            get
            {
                return _actionnum;
            }
            set
            {
                setFieldIfDifferent(ref _actionnum, value, "actionnum");
            }
        }

        public global::System.Int64 subactionnum
        {
            get
            {
                return _subactionnum;
            }
            set
            {
                setFieldIfDifferent(ref _subactionnum, value, "subactionnum");
            }
        }

        public global::System.Int64 severityflag
        {
            get
            {
                return _severityflag;
            }
            set
            {
                setFieldIfDifferent(ref _severityflag, value, "severityflag");
            }
        }

        public global::System.Int64 tracelvl
        {
            get
            {
                return _tracelvl;
            }
            set
            {
                setFieldIfDifferent(ref _tracelvl, value, "tracelvl");
            }
        }

        public global::System.Int64 epcommentnum
        {
            get
            {
                return _epcommentnum;
            }
            set
            {
                setFieldIfDifferent(ref _epcommentnum, value, "epcommentnum");
            }
        }

        /// <summary>
        /// typeof(eplancommentlog).Name yields eplancommentlog, the same string initTableDef passes
        /// as the table name. The ?? operator limits the reflection call to the first read, and
        /// each later read returns the cached string.
        /// </summary>
        public static string TableName
        {
            get
            {
                return _tableName ?? (_tableName = typeof(eplancommentlog).Name);
            }
        }
        #endregion

        #region Initialization Methods
        /// <summary>
        /// Each backing field is passed by ref, so the mapper reads and writes the fields
        /// themselves rather than going through the property setters. The mapping order follows the
        /// column array in initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _epcommentlognum, Columns.EPCOMMENTLOGNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
                objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
                objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
                objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
                objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL);
                objectMapper.MapColumn(ref _epcommentnum, Columns.EPCOMMENTNUM);
            });
        }

        /// <summary>
        /// Only a zero key is replaced. A new object holding 0 gets a key from KeyGenerator for the
        /// given data source, while an object whose key is already 42 is left alone. A second call
        /// after generation also does nothing, because the key is no longer 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Generate key for primary key field epcommentlognum
            if (epcommentlognum == 0)
            {
                // Assigning through the property sends the generated key through
                // setFieldIfDifferent like any other write.
                epcommentlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EplanCommentLogNum);
            }
        }

        /// <summary>
        /// Returns a constant false, so this type always reports standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Being static, this definition is not part of any serialized instance. It is built once
        /// during type initialization, which runs before the nested Columns class reads it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Builds nine ColumnDefinitions in the same order as the fields, then two indexes, then
        /// the table definition itself. Each column's Property ties the column name to its private
        /// field name.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var cols = new ColumnDefinition[9];
            // Only epcommentlognum is marked primary, and it is the only column with a nonzero
            // MaxNumKey. Every other column below sets IsPrimary false and MaxNumKey 0.
            cols[0] = new ColumnDefinition(@"epcommentlognum", DataType.Integer);
            {
                var innerObj = cols[0];
                // Property holds the backing field name, underscore included, not the public
                // property name.
                innerObj.Property = @"_epcommentlognum";
                innerObj.IsPrimary = true;
                innerObj.IsIdentity = false;
                innerObj.MaxNumKey = 897;
            }
            cols[1] = new ColumnDefinition(@"usernum", DataType.Integer);
            {
                var innerObj = cols[1];
                innerObj.Property = @"_usernum";
                innerObj.IsPrimary = false;
                innerObj.IsIdentity = false;
                innerObj.MaxNumKey = 0;
            }
            cols[2] = new ColumnDefinition(@"registernum", DataType.Integer);
            {
                var innerObj = cols[2];
                innerObj.Property = @"_registernum";
                innerObj.IsPrimary = false;
                innerObj.IsIdentity = false;
                innerObj.MaxNumKey = 0;
            }
            // This is the one DateTime column; the other eight are DataType.Integer columns backed
            // by Int64 fields.
            cols[3] = new ColumnDefinition(@"logdate", DataType.DateTime);
            {
                var innerObj = cols[3];
                innerObj.Property = @"_logdate";
                innerObj.IsPrimary = false;
                innerObj.IsIdentity = false;
                innerObj.MaxNumKey = 0;
            }
            cols[4] = new ColumnDefinition(@"actionnum", DataType.Integer);
            {
                var innerObj = cols[4];
                innerObj.Property = @"_actionnum";
                innerObj.IsPrimary = false;
                innerObj.IsIdentity = false;
                innerObj.MaxNumKey = 0;
            }
            cols[5] = new ColumnDefinition(@"subactionnum", DataType.Integer);
            {
                var innerObj = cols[5];
                innerObj.Property = @"_subactionnum";
                innerObj.IsPrimary = false;
                innerObj.IsIdentity = false;
                innerObj.MaxNumKey = 0;
            }
            cols[6] = new ColumnDefinition(@"severityflag", DataType.Integer);
            {
                var innerObj = cols[6];
                innerObj.Property = @"_severityflag";
                innerObj.IsPrimary = false;
                innerObj.IsIdentity = false;
                innerObj.MaxNumKey = 0;
            }
            cols[7] = new ColumnDefinition(@"tracelvl", DataType.Integer);
            {
                var innerObj = cols[7];
                innerObj.Property = @"_tracelvl";
                innerObj.IsPrimary = false;
                innerObj.IsIdentity = false;
                innerObj.MaxNumKey = 0;
            }
            cols[8] = new ColumnDefinition(@"epcommentnum", DataType.Integer);
            {
                var innerObj = cols[8];
                innerObj.Property = @"_epcommentnum";
                innerObj.IsPrimary = false;
                innerObj.IsIdentity = false;
                innerObj.MaxNumKey = 0;
            }

            // The first index is marked unique and covers the primary key column alone.
            var indexes = new IndexDefinition[2];
            indexes[0] = new IndexDefinition(@"eplancommentlog1", new []{cols[0]}, DbSpace.Data);
            {
                var innerObj = indexes[0];
                innerObj.IsUnique = true;
            }
            // This index covers cols[8], epcommentnum, and leaves IsUnique unset.
            indexes[1] = new IndexDefinition(@"eplancommentlog2", new []{cols[8]}, DbSpace.Data);

            // The table and both indexes are stored in the Data space and the table is created
            // under the dranerel owner.
            return new TableDefinition(@"eplancommentlog", cols, indexes, DbSpace.Data, typeof(eplancommentlog), @"dranerel");
        }
        #endregion

        #region Constructors
        /// <summary>
        /// A new instance has every Int64 field at 0 and logdate at the default date. A zero
        /// epcommentlognum is exactly what SetMaxnumKey checks for before generating a key.
        /// </summary>
        public eplancommentlog()
        {
        }
        #endregion

        #region Columns
        /// <summary>
        /// Each field here reads _tableDef, so touching Columns for the first time runs
        /// eplancommentlog's static initializer. That way the definition exists before any column
        /// handle is created from it.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn EPCOMMENTLOGNUM = DatabaseColumn.Create<IntegerColumn>(@"epcommentlognum", _tableDef);

            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(@"usernum", _tableDef);

            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>(@"registernum", _tableDef);

            public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>(@"logdate", _tableDef);

            public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>(@"actionnum", _tableDef);

            public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>(@"subactionnum", _tableDef);

            public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>(@"severityflag", _tableDef);

            public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>(@"tracelvl", _tableDef);

            public static readonly IntegerColumn EPCOMMENTNUM = DatabaseColumn.Create<IntegerColumn>(@"epcommentnum", _tableDef);

            /// <summary>
            /// All lists the nine handles in definition order. It has to be declared after them,
            /// because static readonly fields initialize in text order and any handle declared
            /// later would still be null here.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { EPCOMMENTLOGNUM, USERNUM, REGISTERNUM, LOGDATE, ACTIONNUM, SUBACTIONNUM, SEVERITYFLAG, TRACELVL, EPCOMMENTNUM });
        }

        /// <summary>
        /// Holds the same nine names as compile-time string constants, usable where a constant is
        /// required, such as in attribute arguments or switch cases.
        /// </summary>
        public static class ColumnNames
        {
            public const string EPCOMMENTLOGNUM = @"epcommentlognum";

            public const string USERNUM = @"usernum";

            public const string REGISTERNUM = @"registernum";

            public const string LOGDATE = @"logdate";

            public const string ACTIONNUM = @"actionnum";

            public const string SUBACTIONNUM = @"subactionnum";

            public const string SEVERITYFLAG = @"severityflag";

            public const string TRACELVL = @"tracelvl";

            public const string EPCOMMENTNUM = @"epcommentnum";
        }
        #endregion
    }
}
