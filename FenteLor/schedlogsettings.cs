using System;
using System.Collections.Generic;
using System.Data.Common;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>Represents a row in the 'schedlogsettings' table. When there
    /// is no row in this table, the defaults are assumed. When there is a row, it controls the settings.
    /// It does NOT have to be a singleton table, i.e. there can theoretically be more than one row,
    /// but that is not how it is used by V10.</summary>
    /// <seealso cref="Meldanix.Data.DataObject"/>
    [Serializable]
    public sealed class schedlogsettings
        : Meldanix.Data.DataObject
    {
        #region Table Column Definitions

        /// <summary>Provides enumerated access to all columns that
        ///  exist in this table.</summary>
        /// <remarks>
        /// <para>This class groups all columns that are direct
        /// members of the 'schedlogsettings' table.</para>
        /// </remarks>
        /// <seealso cref="Meldanix.Data.AllColumns"/>
        public static class Columns
        {
            /// <summary>Represents the physical column in the
            /// database named 'defwkstngroupnum'.</summary>
            public static readonly IntegerColumn DEFWKSTNGROUPNUM =
                DatabaseColumn.Create<IntegerColumn>(ColumnNames.DEFWKSTNGROUPNUM, _tableDef);

            /// <summary>Represents the physical column in the
            /// database named 'flags'.</summary>
            public static readonly IntegerColumn FLAGS =
                DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);


            /// <summary>Represents the expression used to select all
            /// columns in the table.</summary>
            /// <remarks>This column is identified by the '*' text, where the
            /// specific semantics are determined by the issuing database.</remarks>
            public static readonly AllColumns All =
                DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]
                    {
                        DEFWKSTNGROUPNUM,
                        FLAGS
                    });
        }

        /// <summary>Provides the logical column names for the table.</summary>
        /// <remarks>This class provides constant values that can be used in places
        /// where column names are required. Using string literals, or raw strings throughout
        /// the code can lead to runtime errors.</remarks>
        public static class ColumnNames
        {
            /// <summary>This constant represents the name of the column
            /// in the table (also known as the logical database
            /// column name).</summary>
            public const string DEFWKSTNGROUPNUM =   "defwkstngroupnum";

            /// <summary>This constant represents the name of the column
            /// in the table (also known as the logical database
            /// column name).</summary>
            public const string FLAGS =   "flags";

        }

        #endregion
        #region Properties
        /// <summary>Gets or sets the value of the database field 'defwkstngroupnum'.</summary>
        public long defwkstngroupnum
        {
            get
            {
                return _defwkstngroupnum;
            }
            set
            {
                // The setter records defwkstngroupnum as changed only when the value actually
                // differs.
                base.setFieldIfDifferent(ref _defwkstngroupnum, value, ColumnNames.DEFWKSTNGROUPNUM);
            }
        }
        /// <summary>Gets or sets the value of the database field 'flags'.</summary>
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                base.setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
            }
        }
        #endregion

        #region Table Definition

        /// <summary>
        /// Both fields start at zero; no column in this table is marked as a primary key.
        /// </summary>
        private long _defwkstngroupnum;
        private long _flags;

        /// <summary>
        /// TableName is derived from the class name, separately from the "schedlogsettings" literal
        /// given to the TableDefinition.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// The definition is shared by all instances and built once per type; being static, it is
        /// never part of an instance's serialized state.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the table definition for the underlying
        /// table. All tables in the DRANEREL are defined as a static member that
        /// is initalized via the static constructor if the class.
        /// </summary>
        /// <returns>The table definition.</returns>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>Represents the name of the table in the database.</summary>
        public static string TableName
        { 
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(schedlogsettings).Name;
                }
                return _tableName;
            }
        }

        /// <summary>Initialize the columns used by the object relational mapping framework.</summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Both fields must stay mapped here, or that column is never loaded or saved.
            builder.SetMapAction(
               delegate(IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _defwkstngroupnum, Columns.DEFWKSTNGROUPNUM);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);

                }
            );
        }
        #endregion

        //
        // These are the primary/identifier key's implementations. The data layer uses
        // this implementation to emit new keys in the columns that are marked as primary
        // keys when an Insert event occurs.
        //
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        // Indicate if we should use the DAOBase default mechanism, or the derived class implementation
        public override bool UseNonStandardKeyGeneration
        {
            // With no primary key column, there is no key here for either generation mechanism to
            // fill.
            get { return false; }
        }
        //
        // End of generated primary key implementation
        //

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Neither column is primary and both MaxNumKey values are zero, so nothing marks a key
            // for generation.
            var columns = new ColumnDefinition[]
            {
                new ColumnDefinition(
                "defwkstngroupnum",
                DataType.Integer)
                {
                    Property = "_defwkstngroupnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                "flags",
                DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // The index list is empty, so the table has no unique constraint, and duplicate rows
            // are not rejected by any definition here.
            var indicies = new IndexDefinition[]
            {
            };
            // Unlike the two log tables, this table uses the OracleSmall space rather than
            // ObjectIndex.
            return new Meldanix.Data.TableDefinition("schedlogsettings", columns, indicies, DbSpace.OracleSmall, typeof(schedlogsettings), "dranerel");
        }
    }
}
