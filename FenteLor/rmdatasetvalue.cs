/*
 * Maps one row of the rmdatasetvalue table onto a serializable data object: a long key dsvalueid,
 * a datasetid column, a char datavalue of length 255, a parentdsvalueid, a sequenceid and a long
 * rmnumericvalue. As in the other table classes, a static TableDefinition built by initTableDef is
 * shared by every instance and by the Columns holders. InitializeColumns links fields to columns
 * by reference, and setters report changes to the base class by property name. The schema declares
 * only the primary-key index, so datasetid and parentdsvalueid carry plain long values with no
 * index or constraint defined here.
 */
using Meldanix.Data;
using System;
using System.ComponentModel;
using System.Collections.Generic;


namespace FenteLor {
    [Serializable()]
    public sealed class rmdatasetvalue : Meldanix.Data.DataObject {
        /// <summary>
        /// Cache for TableName, set on first read.
        /// </summary>
        static string _tableName;
        long _dsvalueid;
        long _datasetid;
        /// <summary>
        /// datavalue starts from the shared Common.Default string; the five long fields start at 0.
        /// </summary>
        string _datavalue = Common.Default.ONBASE_DEFAULT_STRING;
        long _parentdsvalueid;
        long _sequenceid;
        long _rmnumericvalue;

        /// <summary>
        /// Returns the single static definition shared by all instances.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

        public long dsvalueid {
            get { return _dsvalueid;  }
            // The setter passes the field by reference and the property name to
            // setFieldIfDifferent in the base class.
            set { base.setFieldIfDifferent(ref _dsvalueid, value, nameof(dsvalueid)); }
        }

        public long datasetid {
            get { return _datasetid; }
            // The column name datasetid matches the key of rmdataset, but this definition adds no
            // index or constraint on it.
            set { base.setFieldIfDifferent(ref _datasetid, value, nameof(datasetid)); }
        }

        public string datavalue {
            get { return _datavalue; }
            set { base.setFieldIfDifferent(ref _datavalue, value, nameof(datavalue)); }
        }

        public long parentdsvalueid {
            get { return _parentdsvalueid; }
            // Holds a long with no link declared in this schema; the code here enforces no
            // relationship between it and dsvalueid.
            set { base.setFieldIfDifferent(ref _parentdsvalueid, value, nameof(parentdsvalueid)); }
        }

        public long sequenceid {
            get { return _sequenceid; }
            set { base.setFieldIfDifferent(ref _sequenceid, value, nameof(sequenceid)); }
        }

        public long rmnumericvalue {
            get { return _rmnumericvalue; }
            set { base.setFieldIfDifferent(ref _rmnumericvalue, value, nameof(rmnumericvalue)); }
        }

        /// <summary>
        /// <para>This property is the name of the table.</para>
        /// <para> The name is obtained by looking at the class definition that defines the schema for this object</para>
        /// </summary>
        public static string TableName {
            get {
                // The class name "rmdatasetvalue" is the same text initTableDef passes as the
                // table name.
                if (_tableName == null) {
                    _tableName = typeof(rmdatasetvalue).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Field order here follows initTableDef; each new column needs both a definition there
            // and a MapColumn call here.
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _dsvalueid, Columns.DSVALUEID);
                objectMapper.MapColumn(ref _datasetid, Columns.DATASETID);
                objectMapper.MapColumn(ref _datavalue, Columns.DATAVALUE);
                objectMapper.MapColumn(ref _parentdsvalueid, Columns.PARENTDSVALUEID);
                objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
                objectMapper.MapColumn(ref _rmnumericvalue, Columns.RMNUMERICVALUE);
            });
        }

        /// <summary>
        /// An empty body: dsvalueid is never assigned here and keeps the caller's value, 0 by
        /// default.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// Always true, alongside the empty SetMaxnumKey and MaxNumKey of 0 on each column.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => true;

        /// <summary>
        /// Assigned once during static initialization, before any Columns field can read it.
        /// </summary>
        [NonSerialized()]
        static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Create a column object that can be used with the new Select syntax
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn DSVALUEID = DatabaseColumn.Create<IntegerColumn>("dsvalueid", _tableDef);
            /// <summary>
            /// This DATASETID is created against this class's _tableDef, so it is a different
            /// object from rmdataset.Columns.DATASETID even though the names match.
            /// </summary>
            public static readonly IntegerColumn DATASETID = DatabaseColumn.Create<IntegerColumn>("datasetid", _tableDef);
            public static readonly CharColumn DATAVALUE = DatabaseColumn.Create<CharColumn>("datavalue", _tableDef);
            public static readonly IntegerColumn PARENTDSVALUEID = DatabaseColumn.Create<IntegerColumn>("parentdsvalueid", _tableDef);
            public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef);
            public static readonly IntegerColumn RMNUMERICVALUE = DatabaseColumn.Create<IntegerColumn>("rmnumericvalue", _tableDef);
            /// <summary>
            /// All holds the six columns in schema order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { DSVALUEID, DATASETID, DATAVALUE, PARENTDSVALUEID, SEQUENCEID, RMNUMERICVALUE });
        }

        /// <summary>
        /// Provides constant access to the column names for the rmdatasetvalue table.
        /// </summary>
        public static class ColumnNames {
            /// <summary>
            /// These constants duplicate the literals in Columns and initTableDef.
            /// </summary>
            public const string DSVALUEID = "dsvalueid";
            public const string DATASETID = "datasetid";
            public const string DATAVALUE = "datavalue";
            public const string PARENTDSVALUEID = "parentdsvalueid";
            public const string SEQUENCEID = "sequenceid";
            public const string RMNUMERICVALUE = "rmnumericvalue";
        }

        internal static TableDefinition initTableDef() {
            // The length of six must match the definitions filled in below.
            ColumnDefinition[] cols = new Meldanix.Data.ColumnDefinition[6];

            cols[0] = new Meldanix.Data.ColumnDefinition("dsvalueid", Meldanix.Data.DataType.Integer);
            // The Property string has to equal the private field name exactly.
            cols[0].Property = "_dsvalueid";
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 0;

            cols[1] = new Meldanix.Data.ColumnDefinition("datasetid", Meldanix.Data.DataType.Integer);
            cols[1].Property = "_datasetid";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;

            // Char of length 255, matching the CharColumn type of DATAVALUE.
            cols[2] = new Meldanix.Data.ColumnDefinition("datavalue", Meldanix.Data.DataType.Char, 255);
            cols[2].Property = "_datavalue";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;

            cols[3] = new Meldanix.Data.ColumnDefinition("parentdsvalueid", Meldanix.Data.DataType.Integer);
            cols[3].Property = "_parentdsvalueid";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;

            cols[4] = new Meldanix.Data.ColumnDefinition("sequenceid", Meldanix.Data.DataType.Integer);
            cols[4].Property = "_sequenceid";
            cols[4].IsPrimary = false;
            cols[4].IsIdentity = false;
            cols[4].MaxNumKey = 0;

            cols[5] = new Meldanix.Data.ColumnDefinition("rmnumericvalue", Meldanix.Data.DataType.Integer);
            cols[5].Property = "_rmnumericvalue";
            cols[5].IsPrimary = false;
            cols[5].IsIdentity = false;
            cols[5].MaxNumKey = 0;


            var indexes = new Meldanix.Data.IndexDefinition[1];

            // A unique index on dsvalueid alone, placed in DataParkFixed.
            indexes[0] = new Meldanix.Data.IndexDefinition("rmdatasetvalue1", new ColumnDefinition[] { cols[0] }, Meldanix.Data.DbSpace.DataParkFixed);
            indexes[0].IsUnique = true;


            return new TableDefinition(
                "rmdatasetvalue",
                cols,
                indexes,
                DbSpace.DataParkFixed,
                typeof(rmdatasetvalue), "dranerel");
        }


        /// <summary>
        /// The parameterless constructor leaves the field initializers in effect.
        /// </summary>
        public rmdatasetvalue() {}
    }
}
