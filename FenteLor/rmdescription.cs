/*
 * Maps one row of the rmdescription table onto a serializable data object with four columns: a
 * long key rmdescriptionid, a long descriptiontype, a char text of length 255 and a varchar long
 * description of length 64000. One static TableDefinition is built by initTableDef and shared by
 * instances and by the Columns holders. InitializeColumns ties the four private fields to those
 * holders, and setters pass changes to the base class by property name. No key value is generated
 * in this class.
 */
using Meldanix.Data;
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;

namespace FenteLor {

    [Serializable()]
    public sealed class rmdescription : Meldanix.Data.DataObject {
        /// <summary>
        /// Lazily filled cache for TableName.
        /// </summary>
        static string _tableName;
        long _rmdescriptionid;
        long _descriptiontype;
        /// <summary>
        /// Both string fields start from the shared Common.Default value; the two longs start at 0.
        /// </summary>
        string _rmdescriptiontext = Common.Default.ONBASE_DEFAULT_STRING;
        string _rmlongdescription = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gives every instance the same static schema object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

        public long rmdescriptionid {
            get { return _rmdescriptionid;  }
            // Writes go through the base class's setFieldIfDifferent with the field by reference
            // and its property name.
            set { base.setFieldIfDifferent(ref _rmdescriptionid, value, nameof(rmdescriptionid)); }
        }

        public long descriptiontype {
            get { return _descriptiontype; }
            set { base.setFieldIfDifferent(ref _descriptiontype, value, nameof(descriptiontype)); }
        }

        public string rmdescriptiontext {
            get { return _rmdescriptiontext; }
            set { base.setFieldIfDifferent(ref _rmdescriptiontext, value, nameof(rmdescriptiontext)); }
        }

        public string rmlongdescription {
            get { return _rmlongdescription; }
            set { base.setFieldIfDifferent(ref _rmlongdescription, value, nameof(rmlongdescription)); }
        }

        /// <summary>
        /// <para>This property is the name of the table.</para>
        /// <para> The name is obtained by looking at the class definition that defines the schema for this object</para>
        /// </summary>
        public static string TableName {
            get {
                // typeof(rmdescription).Name yields "rmdescription", the same text passed as the
                // table name in initTableDef.
                if (_tableName == null) {
                    _tableName = typeof(rmdescription).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Binds each of the four fields by reference to its column, in schema order.
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _rmdescriptionid, Columns.RMDESCRIPTIONID);
                objectMapper.MapColumn(ref _descriptiontype, Columns.DESCRIPTIONTYPE);
                objectMapper.MapColumn(ref _rmdescriptiontext, Columns.RMDESCRIPTIONTEXT);
                objectMapper.MapColumn(ref _rmlongdescription, Columns.RMLONGDESCRIPTION);
            });
        }

        /// <summary>
        /// Empty, so rmdescriptionid is not assigned here and stays at the caller's value, 0 on a
        /// new object.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// Returns true; every column also has a MaxNumKey of 0.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => true;

        /// <summary>
        /// Assigned once; Columns reads it, so any access to Columns forces this initialization
        /// first.
        /// </summary>
        [NonSerialized()]
        static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Create a column object that can be used with the new Select syntax
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn RMDESCRIPTIONID = DatabaseColumn.Create<IntegerColumn>("rmdescriptionid", _tableDef);
            public static readonly IntegerColumn DESCRIPTIONTYPE = DatabaseColumn.Create<IntegerColumn>("descriptiontype", _tableDef);
            public static readonly CharColumn RMDESCRIPTIONTEXT = DatabaseColumn.Create<CharColumn>("rmdescriptiontext", _tableDef);
            /// <summary>
            /// VarcharColumn matches the Varchar type given to rmlongdescription in initTableDef.
            /// </summary>
            public static readonly VarcharColumn RMLONGDESCRIPTION = DatabaseColumn.Create<VarcharColumn>("rmlongdescription", _tableDef);
            /// <summary>
            /// All lists the four columns in schema order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { RMDESCRIPTIONID, DESCRIPTIONTYPE, RMDESCRIPTIONTEXT, RMLONGDESCRIPTION });
        }

        /// <summary>
        /// Provides constant access to the column names for the rmdescription table.
        /// </summary>
        public static class ColumnNames {
            /// <summary>
            /// These repeat the literals used in Columns and initTableDef; a rename has to change
            /// all three.
            /// </summary>
            public const string RMDESCRIPTIONID = "rmdescriptionid";
            public const string DESCRIPTIONTYPE = "descriptiontype";
            public const string RMDESCRIPTIONTEXT = "rmdescriptiontext";
            public const string RMLONGDESCRIPTION = "rmlongdescription";
        }

        internal static TableDefinition initTableDef() {
            // The array holds four columns, which must match the definitions below.
            ColumnDefinition[] cols = new Meldanix.Data.ColumnDefinition[4];

            cols[0] = new Meldanix.Data.ColumnDefinition("rmdescriptionid", Meldanix.Data.DataType.Integer);
            cols[0].Property = "_rmdescriptionid";
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 0;

            cols[1] = new Meldanix.Data.ColumnDefinition("descriptiontype", Meldanix.Data.DataType.Integer);
            cols[1].Property = "_descriptiontype";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;

            cols[2] = new Meldanix.Data.ColumnDefinition("rmdescriptiontext", Meldanix.Data.DataType.Char, 255);
            cols[2].Property = "_rmdescriptiontext";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;

            // Varchar with length 64000, while rmdescriptiontext in cols[2] is Char of length 255.
            cols[3] = new Meldanix.Data.ColumnDefinition("rmlongdescription", Meldanix.Data.DataType.Varchar, 64000);
            cols[3].Property = "_rmlongdescription";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;


            var indexes = new Meldanix.Data.IndexDefinition[1];

            // Unique index rmdescription1 on the key column alone, in DataParkFixed like the
            // table.
            indexes[0] = new Meldanix.Data.IndexDefinition("rmdescription1", new ColumnDefinition[] { cols[0] }, Meldanix.Data.DbSpace.DataParkFixed);
            indexes[0].IsUnique = true;


            return new TableDefinition(
                "rmdescription",
                cols,
                indexes,
                DbSpace.DataParkFixed,
                typeof(rmdescription), "dranerel");
        }


        /// <summary>
        /// The parameterless constructor keeps the field initializers.
        /// </summary>
        public rmdescription() {}
    }
}
