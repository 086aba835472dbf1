/*
 * Maps one row of the amrollcallitem table, five integer columns, onto a data object. Unlike the
 * other tables here, none of its columns is marked primary and SetMaxnumKey is empty, so every
 * column value, identifying ones included, comes from the caller. The shared static table
 * definition lists the columns and one non-unique index on amrollcallnum, the same column name
 * that amrollcall uses for its key. InitializeColumns binds each backing field to its Columns
 * handle by reference, and the setters write through setFieldIfDifferent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Data;
namespace FenteLor
{
    [Serializable]
    public sealed class amrollcallitem : Meldanix.Data.DataObject
    {
        #region Protected Members
        /// <summary>
        /// Returns the one static definition shared by every instance.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion
        #region Private Members
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        private long _amrollcallnum;
        private long _ammembernum;
        private long _amrolenum;
        private long _amattendtypenum;
        private long _seqnum;
        private static string _tableName;
        #endregion
        #region DataObject Implementation
        public long amrollcallnum
        {
            get
            {
                return _amrollcallnum;
            }
            set
            {
                // The field goes in by reference with its column name, so the base helper does the
                // assignment; all five setters share this shape.
                setFieldIfDifferent(ref _amrollcallnum, value, "amrollcallnum");
            }
        }

        public long ammembernum
        {
            get
            {
                return _ammembernum;
            }
            set
            {
                setFieldIfDifferent(ref _ammembernum, value, "ammembernum");
            }
        }

        public long amrolenum
        {
            get
            {
                return _amrolenum;
            }
            set
            {
                setFieldIfDifferent(ref _amrolenum, value, "amrolenum");
            }
        }

        public long amattendtypenum
        {
            get
            {
                return _amattendtypenum;
            }
            set
            {
                setFieldIfDifferent(ref _amattendtypenum, value, "amattendtypenum");
            }
        }

        public long seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                setFieldIfDifferent(ref _seqnum, value, "seqnum");
            }
        }


        public static string TableName
        {
            get
            {
                // Lazily caches the type name, which matches the "amrollcallitem" literal given to
                // TableDefinition.
                if (_tableName == null)
                {
					_tableName =
					typeof(amrollcallitem).Name;
				}
                return _tableName;
            }
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds each of the five fields by reference to its handle. None of them is treated as
            // a key here, matching the definition.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _amrollcallnum, Columns.AMROLLCALLNUM);
                objectMapper.MapColumn(ref _ammembernum, Columns.AMMEMBERNUM);
                objectMapper.MapColumn(ref _amrolenum, Columns.AMROLENUM);
                objectMapper.MapColumn(ref _amattendtypenum, Columns.AMATTENDTYPENUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            });
        }
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn AMROLLCALLNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("amrollcallnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn AMMEMBERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("ammembernum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn AMROLENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("amrolenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn AMATTENDTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("amattendtypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// The five handles collected in declaration order. All must stay below them, because
            /// static fields initialize top to bottom.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { AMROLLCALLNUM, AMMEMBERNUM, AMROLENUM, AMATTENDTYPENUM, SEQNUM });
        }
        /// <summary>
        /// String constants that duplicate the names used in Columns and initTableDef; keep all of
        /// them in step when renaming.
        /// </summary>
        public static class ColumnNames
        {
            public const string AMROLLCALLNUM = "amrollcallnum";
            public const string AMMEMBERNUM = "ammembernum";
            public const string AMROLENUM = "amrolenum";
            public const string AMATTENDTYPENUM = "amattendtypenum";
            public const string SEQNUM = "seqnum";
        }

        #endregion

        #region Constructors

        public amrollcallitem()
        {
        }

        #endregion
        #region Maxnum methods
        /// <summary>
        /// Intentionally empty: no column has IsPrimary or a nonzero MaxNumKey, so there is nothing
        /// to generate. A new row keeps 0 in each field until the caller sets it.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region TableDefinition Initialization

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Index definitions refer to this array by position, so reordering it changes what the
            // index covers.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[5];
            columns[0] = new Meldanix.Data.ColumnDefinition("amrollcallnum", Meldanix.Data.DataType.Integer);
            columns[0].Property = "_amrollcallnum";
            // IsPrimary is false and MaxNumKey is 0 on every column of this table, unlike the key
            // columns of the sibling tables.
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new Meldanix.Data.ColumnDefinition("ammembernum", Meldanix.Data.DataType.Integer);
            columns[1].Property = "_ammembernum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new Meldanix.Data.ColumnDefinition("amrolenum", Meldanix.Data.DataType.Integer);
            columns[2].Property = "_amrolenum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new Meldanix.Data.ColumnDefinition("amattendtypenum", Meldanix.Data.DataType.Integer);
            columns[3].Property = "_amattendtypenum";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer);
            columns[4].Property = "_seqnum";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;        
    
            // The only index covers amrollcallnum and is never marked unique. With no primary key,
            // this is the single index the definition declares.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
            indexes[0] = new Meldanix.Data.IndexDefinition("amrollcallitem1", new Meldanix.Data.ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.MetaData);
			
			string filegroup = "dranerel";
            // Placed in DbSpace.MetaData with the same filegroup string as the other tables.
            return new Meldanix.Data.TableDefinition("amrollcallitem", columns, indexes, Meldanix.Data.DbSpace.MetaData, typeof(amrollcallitem), filegroup);
        }
        #endregion
    }
}
