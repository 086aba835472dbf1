/*
 * Maps one row of the rmconstraintset table onto a serializable data object with six fields: a
 * long key, a char name, a class id, a varchar description and two further long columns.
 * initTableDef builds a single static TableDefinition. Every instance, through GetTableDefinition,
 * and the Columns holders used in select syntax all share it. InitializeColumns binds each private
 * backing field to its Columns entry, and the public setters pass writes through the base class's
 * setFieldIfDifferent. This class assigns no key value itself: SetMaxnumKey is empty and
 * UseNonStandardKeyGeneration returns true.
 */
using Meldanix.Data;
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;

namespace FenteLor {
    [Serializable()]
    public sealed class rmconstraintset : Meldanix.Data.DataObject {
        /// <summary>
        /// Cache for TableName; it is filled on the first read and never reset.
        /// </summary>
        static string _tableName;
        long _constraintsetid;
        /// <summary>
        /// String fields start from the shared Common.Default value rather than being left
        /// unassigned.
        /// </summary>
        string _rmname = Common.Default.ONBASE_DEFAULT_STRING;
        long _classid;
        string _rmdescription = Common.Default.ONBASE_DEFAULT_STRING;
        long _bgrouplikeconstraints;
        long _flags;

        /// <summary>
        /// Returns the one static definition, so every instance reports the same schema object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

        public long constraintsetid {
            get { return _constraintsetid;  }
            // Each setter passes the backing field by reference to the base class along with the
            // property name; nameof keeps that name in step if the property is renamed.
            set { base.setFieldIfDifferent(ref _constraintsetid, value, nameof(constraintsetid)); }
        }

        public string rmname {
            get { return _rmname; }
            set { base.setFieldIfDifferent(ref _rmname, value, nameof(rmname)); }
        }

        public long classid {
            get { return _classid; }
            set { base.setFieldIfDifferent(ref _classid, value, nameof(classid)); }
        }

        public string rmdescription {
            get { return _rmdescription; }
            set { base.setFieldIfDifferent(ref _rmdescription, value, nameof(rmdescription)); }
        }

        public long bgrouplikeconstraints {
            get { return _bgrouplikeconstraints; }
            set { base.setFieldIfDifferent(ref _bgrouplikeconstraints, value, nameof(bgrouplikeconstraints)); }
        }

        public long flags {
            get { return _flags; }
            set { base.setFieldIfDifferent(ref _flags, value, nameof(flags)); }
        }

        /// <summary>
        /// <para>This property is the name of the table.</para>
        /// <para> The name is obtained by looking at the class definition that defines the schema for this object</para>
        /// </summary>
        public static string TableName {
            get {
                // The value comes from the type name, "rmconstraintset", which is the same text
                // initTableDef passes as the table name.
                if (_tableName == null) {
                    _tableName = typeof(rmconstraintset).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Binds each private field by reference to its Columns entry, in schema order; a
            // column added to initTableDef needs a matching line here.
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _constraintsetid, Columns.CONSTRAINTSETID);
                objectMapper.MapColumn(ref _rmname, Columns.RMNAME);
                objectMapper.MapColumn(ref _classid, Columns.CLASSID);
                objectMapper.MapColumn(ref _rmdescription, Columns.RMDESCRIPTION);
                objectMapper.MapColumn(ref _bgrouplikeconstraints, Columns.BGROUPLIKECONSTRAINTS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// The body is empty, so this class assigns no key; constraintsetid keeps whatever the
        /// caller set, 0 on a new instance.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// Always true; read it together with the empty SetMaxnumKey and the MaxNumKey of 0 on
        /// every column in initTableDef.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => true;

        /// <summary>
        /// Built once during static initialization. Columns reads this field, and any access to
        /// Columns therefore forces this class's static fields to be set first.
        /// </summary>
        [NonSerialized()]
        static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Create a column object that can be used with the new Select syntax
        /// </summary>
        public static class Columns {
            /// <summary>
            /// Each column object is created by name against _tableDef, and its generic type
            /// follows the DataType given in initTableDef.
            /// </summary>
            public static readonly IntegerColumn CONSTRAINTSETID = DatabaseColumn.Create<IntegerColumn>("constraintsetid", _tableDef);
            public static readonly CharColumn RMNAME = DatabaseColumn.Create<CharColumn>("rmname", _tableDef);
            public static readonly IntegerColumn CLASSID = DatabaseColumn.Create<IntegerColumn>("classid", _tableDef);
            public static readonly VarcharColumn RMDESCRIPTION = DatabaseColumn.Create<VarcharColumn>("rmdescription", _tableDef);
            public static readonly IntegerColumn BGROUPLIKECONSTRAINTS = DatabaseColumn.Create<IntegerColumn>("bgrouplikeconstraints", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { CONSTRAINTSETID, RMNAME, CLASSID, RMDESCRIPTION, BGROUPLIKECONSTRAINTS, FLAGS });
        }

        /// <summary>
        /// Provides constant access to the column names for the rmconstraintset table.
        /// </summary>
        public static class ColumnNames {
            /// <summary>
            /// These literals repeat the names in Columns and initTableDef, so a rename must touch
            /// all three places.
            /// </summary>
            public const string CONSTRAINTSETID = "constraintsetid";
            public const string RMNAME = "rmname";
            public const string CLASSID = "classid";
            public const string RMDESCRIPTION = "rmdescription";
            public const string BGROUPLIKECONSTRAINTS = "bgrouplikeconstraints";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Builds the schema: six columns with constraintsetid as the only primary key, a unique
        /// index on that key, and the table placed in the DataParkFixed space under the "dranerel"
        /// owner.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] cols = new Meldanix.Data.ColumnDefinition[6];

            cols[0] = new Meldanix.Data.ColumnDefinition("constraintsetid", Meldanix.Data.DataType.Integer);
            // Property names the private field as text, so it must match the field's spelling
            // exactly, underscore included.
            cols[0].Property = "_constraintsetid";
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 0;

            // Fixed Char of length 255 for the name; the description in cols[3] uses Varchar with
            // length 1024.
            cols[1] = new Meldanix.Data.ColumnDefinition("rmname", Meldanix.Data.DataType.Char, 255);
            cols[1].Property = "_rmname";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;

            cols[2] = new Meldanix.Data.ColumnDefinition("classid", Meldanix.Data.DataType.Integer);
            cols[2].Property = "_classid";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;

            cols[3] = new Meldanix.Data.ColumnDefinition("rmdescription", Meldanix.Data.DataType.Varchar, 1024);
            cols[3].Property = "_rmdescription";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;

            cols[4] = new Meldanix.Data.ColumnDefinition("bgrouplikeconstraints", Meldanix.Data.DataType.Integer);
            cols[4].Property = "_bgrouplikeconstraints";
            cols[4].IsPrimary = false;
            cols[4].IsIdentity = false;
            cols[4].MaxNumKey = 0;

            cols[5] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
            cols[5].Property = "_flags";
            cols[5].IsPrimary = false;
            cols[5].IsIdentity = false;
            cols[5].MaxNumKey = 0;


            var indexes = new Meldanix.Data.IndexDefinition[1];

            indexes[0] = new Meldanix.Data.IndexDefinition("rmconstraintset1", new ColumnDefinition[] { cols[0] }, Meldanix.Data.DbSpace.DataParkFixed);
            indexes[0].IsUnique = true;


            return new TableDefinition(
                "rmconstraintset",
                cols,
                indexes,
                DbSpace.DataParkFixed,
                typeof(rmconstraintset), "dranerel");
        }

        /// <summary>
        /// Leaves every field at its initializer: 0 for the longs and the Common.Default string for
        /// rmname and rmdescription.
        /// </summary>
        public rmconstraintset() {}
    }
}
