/*
 * Describes one row of the "resulttable" table as a serializable data object. Nine private fields
 * back public properties, and each setter hands its field by reference, with the column name, to
 * the inherited setFieldIfDifferent. A single static TableDefinition is built once by initTableDef
 * when the type initializes, and it supplies the column metadata. The nested Columns class builds
 * its typed column objects from that same definition, and InitializeColumns binds those columns
 * back to the fields through a map delegate. Rows are keyed by the composite of offset, jobnum and
 * itemnum, with a secondary index on jobnum and itemnum.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    #pragma warning disable 1591

    [SerializableAttribute]
    public sealed class resulttable : DataObject
    {
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Stays null until TableName is first read.
        /// </summary>
        private static string _tableName;
        private long _offset;
        private long _jobnum;
        private long _itemnum;
        private long _foundlinenum;
        private long _foundpagenum;
        private long _searchlen;
        private long _status;
        /// <summary>
        /// Starts at a shared default string rather than null, so a new row has a textline value
        /// before any mapping or setter runs; the column is declared with length 200.
        /// </summary>
        private string _textline = Common.Default.ONBASE_DEFAULT_STRING;
        private long _searchheight;

        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the static field, so every instance hands back the same definition object.
            return _tableDef;
        }

        /// <summary>
        /// offset is the first part of the three-column primary key declared in initTableDef.
        /// </summary>
        public long offset
        {
            get
            {
                return this._offset;
            }

            set
            {
                // Passes the backing field by reference together with the same column name used in
                // ColumnNames and initTableDef; every setter below follows this pattern.
                this.setFieldIfDifferent(ref this._offset, value, "offset");
            }
        }

        /// <summary>
        /// jobnum is the middle part of the primary key and the leading column of index
        /// resulttable2.
        /// </summary>
        public long jobnum
        {
            get
            {
                return this._jobnum;
            }

            set
            {
                this.setFieldIfDifferent(ref this._jobnum, value, "jobnum");
            }
        }

        /// <summary>
        /// itemnum is the last part of the primary key and the second column of index resulttable2.
        /// </summary>
        public long itemnum
        {
            get
            {
                return this._itemnum;
            }

            set
            {
                this.setFieldIfDifferent(ref this._itemnum, value, "itemnum");
            }
        }

        public long foundlinenum
        {
            get
            {
                return this._foundlinenum;
            }

            set
            {
                this.setFieldIfDifferent(ref this._foundlinenum, value, "foundlinenum");
            }
        }

        public long foundpagenum
        {
            get
            {
                return this._foundpagenum;
            }

            set
            {
                this.setFieldIfDifferent(ref this._foundpagenum, value, "foundpagenum");
            }
        }

        public long searchlen
        {
            get
            {
                return this._searchlen;
            }

            set
            {
                this.setFieldIfDifferent(ref this._searchlen, value, "searchlen");
            }
        }

        public long status
        {
            get
            {
                return this._status;
            }

            set
            {
                this.setFieldIfDifferent(ref this._status, value, "status");
            }
        }

        /// <summary>
        /// textline is the only string property; all the others are long.
        /// </summary>
        public string textline
        {
            get
            {
                return this._textline;
            }

            set
            {
                this.setFieldIfDifferent(ref this._textline, value, "textline");
            }
        }

        public long searchheight
        {
            get
            {
                return this._searchheight;
            }

            set
            {
                this.setFieldIfDifferent(ref this._searchheight, value, "searchheight");
            }
        }

        public static string TableName
        {
            get
            {
                // Computed lazily: the first read stores typeof(resulttable).Name, which is
                // "resulttable", the same name initTableDef gives the table, and later reads
                // return the cached string.
                if (_tableName == null)
                {
                    _tableName = typeof(resulttable).Name;
                }

                return _tableName;
            }
        }

        #region Column Definitions
        /// <summary>
        /// Each column is created against _tableDef; reading that static field makes the runtime
        /// run resulttable's static initializer first, so the definition is already built when
        /// these columns are created.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn OFFSET = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("offset", _tableDef);
            public static readonly IntegerColumn JOBNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("jobnum", _tableDef);
            public static readonly IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn FOUNDLINENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("foundlinenum", _tableDef);
            public static readonly IntegerColumn FOUNDPAGENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("foundpagenum", _tableDef);
            public static readonly IntegerColumn SEARCHLEN = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("searchlen", _tableDef);
            public static readonly IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly CharColumn TEXTLINE = Meldanix.Data.DatabaseColumn.Create<CharColumn>("textline", _tableDef);
            public static readonly IntegerColumn SEARCHHEIGHT = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("searchheight", _tableDef);
            /// <summary>
            /// All lists the nine columns in the same order as the fields and the TableDefinition;
            /// a new column has to be added here as well as above.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { OFFSET, JOBNUM, ITEMNUM, FOUNDLINENUM, FOUNDPAGENUM, SEARCHLEN, STATUS, TEXTLINE, SEARCHHEIGHT });
        }

        /// <summary>
        /// Constant copies of the column name strings used by Columns and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string OFFSET = "offset";
            public const string JOBNUM = "jobnum";
            public const string ITEMNUM = "itemnum";
            public const string FOUNDLINENUM = "foundlinenum";
            public const string FOUNDPAGENUM = "foundpagenum";
            public const string SEARCHLEN = "searchlen";
            public const string STATUS = "status";
            public const string TEXTLINE = "textline";
            public const string SEARCHHEIGHT = "searchheight";
        }
        #endregion

        #region Column Mapping
        /// <summary>
        /// Registers a delegate instead of mapping at once; the delegate captures this, so each
        /// call works on this instance's fields, and passing them by ref lets the mapper act on the
        /// field itself rather than a copy.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
                {
                    // Each field is paired with its matching column from Columns; a field left out
                    // of this list is not mapped by the delegate.
                    objectMapper.MapColumn(ref this._offset, resulttable.Columns.OFFSET);
                    objectMapper.MapColumn(ref this._jobnum, resulttable.Columns.JOBNUM);
                    objectMapper.MapColumn(ref this._itemnum, resulttable.Columns.ITEMNUM);
                    objectMapper.MapColumn(ref this._foundlinenum, resulttable.Columns.FOUNDLINENUM);
                    objectMapper.MapColumn(ref this._foundpagenum, resulttable.Columns.FOUNDPAGENUM);
                    objectMapper.MapColumn(ref this._searchlen, resulttable.Columns.SEARCHLEN);
                    objectMapper.MapColumn(ref this._status, resulttable.Columns.STATUS);
                    objectMapper.MapColumn(ref this._textline, resulttable.Columns.TEXTLINE);
                    objectMapper.MapColumn(ref this._searchheight, resulttable.Columns.SEARCHHEIGHT);
                }
            );
        }
        #endregion

        #region Table Definition

        internal static TableDefinition initTableDef()
        {
            // Each column gets its name, data type, backing field name, primary-key flag, no
            // identity and a MaxNumKey of 0; Property holds the field name as a plain string,
            // which the compiler does not check against the actual field.
            Meldanix.Data.ColumnDefinition offset = new Meldanix.Data.ColumnDefinition("offset", DataType.Integer);
            offset.Property = "_offset";
            // offset, jobnum and itemnum all set IsPrimary, giving a three-column composite key;
            // for example, (offset 0, job 5, item 7) and (offset 1, job 5, item 7) are different
            // keys.
            offset.IsPrimary = true;
            offset.IsIdentity = false;
            offset.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition jobnum = new Meldanix.Data.ColumnDefinition("jobnum", DataType.Integer);
            jobnum.Property = "_jobnum";
            jobnum.IsPrimary = true;
            jobnum.IsIdentity = false;
            jobnum.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition itemnum = new Meldanix.Data.ColumnDefinition("itemnum", DataType.Integer);
            itemnum.Property = "_itemnum";
            itemnum.IsPrimary = true;
            itemnum.IsIdentity = false;
            itemnum.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition foundlinenum = new Meldanix.Data.ColumnDefinition("foundlinenum", DataType.Integer);
            foundlinenum.Property = "_foundlinenum";
            foundlinenum.IsPrimary = false;
            foundlinenum.IsIdentity = false;
            foundlinenum.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition foundpagenum = new Meldanix.Data.ColumnDefinition("foundpagenum", DataType.Integer);
            foundpagenum.Property = "_foundpagenum";
            foundpagenum.IsPrimary = false;
            foundpagenum.IsIdentity = false;
            foundpagenum.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition searchlen = new Meldanix.Data.ColumnDefinition("searchlen", DataType.Integer);
            searchlen.Property = "_searchlen";
            searchlen.IsPrimary = false;
            searchlen.IsIdentity = false;
            searchlen.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition status = new Meldanix.Data.ColumnDefinition("status", DataType.Integer);
            status.Property = "_status";
            status.IsPrimary = false;
            status.IsIdentity = false;
            status.MaxNumKey = 0;
            // The only string column: DataType.WideString with a length argument of 200, while
            // every other column is DataType.Integer.
            Meldanix.Data.ColumnDefinition textline = new Meldanix.Data.ColumnDefinition("textline", DataType.WideString, 200);
            textline.Property = "_textline";
            textline.IsPrimary = false;
            textline.IsIdentity = false;
            textline.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition searchheight = new Meldanix.Data.ColumnDefinition("searchheight", DataType.Integer);
            searchheight.Property = "_searchheight";
            searchheight.IsPrimary = false;
            searchheight.IsIdentity = false;
            searchheight.MaxNumKey = 0;
            // Index resulttable2 covers jobnum then itemnum, the trailing two key columns, and is
            // placed in DbSpace.Data like the table itself.
            Meldanix.Data.IndexDefinition resulttable2 = new Meldanix.Data.IndexDefinition("resulttable2", new Meldanix.Data.ColumnDefinition[] {
                            jobnum,
                            itemnum}, Meldanix.Data.DbSpace.Data);
            // Column order here matches the field order, Columns.All and the mapping delegate; the
            // final string argument is passed through as given.
            return new Meldanix.Data.TableDefinition("resulttable", new Meldanix.Data.ColumnDefinition[] {
                            offset,
                            jobnum,
                            itemnum,
                            foundlinenum,
                            foundpagenum,
                            searchlen,
                            status,
                            textline,
                            searchheight}, new Meldanix.Data.IndexDefinition[] {
                            resulttable2}, Meldanix.Data.DbSpace.Data, typeof(resulttable), "dranerel");
        }
        #endregion

        #region Keys
        /// <summary>
        /// Left empty: with no identity column and MaxNumKey 0 on every column, the class assigns
        /// no key values itself, so key fields hold whatever was set through the properties or
        /// mapped in.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Reports false, telling the base class that this table uses no non-standard key
                // generation.
                return false;
            }
        }
        #endregion
    };

    #pragma warning restore 1591
}
