/*
 * Maps one row of the two-column vnastudyhashtag table onto a DataObject, following the same
 * pattern as vnastudy. initTableDef builds the static schema once, with dicomtagnum as the only
 * primary column and no indexes. The Columns entries are created from that schema.
 * InitializeColumns binds both fields for the mapper, and the properties write through
 * setFieldIfDifferent.
 */
using System;

using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// This is a DataObject class for the vnastudyhashtag table.
    /// </summary>
    [Serializable()]
    public sealed class vnastudyhashtag : DataObject
    {
        /// <summary>
        /// Creating these entries reads _tableDef, which forces initTableDef to run first.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn DICOMTAGNUM = DatabaseColumn.Create<IntegerColumn>("dicomtagnum", _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Holds both columns in the same order as columnDefinitions.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DICOMTAGNUM, FLAGS });
        }
        public static class ColumnNames
        {
            public const string DICOMTAGNUM = "dicomtagnum";
            public const string FLAGS = "flags";
        }

        #region Private Fields

        /// <summary>
        /// Both fields start at 0 until a row is mapped in or a property is set.
        /// </summary>
        private long _dicomtagnum;
        private long _flags;

        #endregion

        #region Constructors

public vnastudyhashtag()
        {
        }

        #endregion

        #region Data Object interface

        /// <summary>
        /// All instances share the one static definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return vnastudyhashtag._tableDef;
        }

        #region Private Things

        #region Primary Key Properties and Member Variables

        /// <summary>
        /// DataObject implementation of primary key property
        /// </summary>
        public long dicomtagnum
        {
            get
            {
                return _dicomtagnum;
            }
            set
            {
                // The name "dicomtagnum" must match the column definition and the Columns entry.
                base.setFieldIfDifferent(ref _dicomtagnum, value, "dicomtagnum");
            }
        }

        #endregion

        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                base.setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        #endregion

        private static string _tableName;

        /// <summary>
        /// The name of the associated table in FenteLor
        /// </summary>
        public static string TableName
        {
            get
            {
                // Gives "vnastudyhashtag", the same name passed to TableDefinition.
                if (_tableName is null)
                {
                    _tableName = typeof(vnastudyhashtag).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Binds both fields by reference, so mapped values bypass the setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                objectMapper =>
                {
                    objectMapper.MapColumn(ref _dicomtagnum, vnastudyhashtag.Columns.DICOMTAGNUM);
                    objectMapper.MapColumn(ref _flags, vnastudyhashtag.Columns.FLAGS);
                } );
        }
        #endregion

        /// <summary>
        /// Built when the type is initialized. The Columns entries depend on it.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        #region Descriptions Functions

        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[]
            {
                new ColumnDefinition("dicomtagnum", DataType.INTEGER_4)
                {
                    // This is the only primary column, so each dicomtagnum value identifies one
                    // row.
                    Property = "_dicomtagnum",
                    IsPrimary = true
                },
                new ColumnDefinition("flags", DataType.INTEGER_4)
                {
                    Property = "_flags"
                }
            };

            // No secondary indexes are defined, so flags has no index of its own.
            IndexDefinition[] indexDefinitions = new IndexDefinition[]
            {
            };

            // Unlike vnastudy, this table is placed in DbSpace.DICOM_DATA.
            return new TableDefinition("vnastudyhashtag", columnDefinitions, indexDefinitions, DbSpace.DICOM_DATA, typeof(vnastudyhashtag), "dranerel");
        }
        #endregion
    }
}
