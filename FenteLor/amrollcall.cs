/*
 * Maps one row of the amrollcall table onto a data object: four integer columns and one date-time
 * column. A single static table definition from initTableDef supplies the column types, the key
 * and three indexes. The Columns handles are built from that definition, and InitializeColumns
 * binds each backing field to its handle by reference. The event time starts at a shared default
 * instead of DateTime's own default. SetMaxnumKey generates amrollcallnum from the legacy key
 * generator only while it is zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Data;
namespace FenteLor
{
    [Serializable]
    public sealed class amrollcall : Meldanix.Data.DataObject
    {
        #region Protected Members
        /// <summary>
        /// All instances share the one static definition, so the schema exists once per type.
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
        private long _agendaitemnum;
        private long _amaieventordernum;
        /// <summary>
        /// New objects start with the shared default date from Common.Default rather than
        /// DateTime's zero value. A time that is never set therefore carries that default through
        /// the mapped ameventtime field.
        /// </summary>
        private DateTime _ameventtime = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _flags;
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
                // The field is passed by reference with its column name, so the base helper
                // performs the assignment; the other setters repeat this pattern, including the
                // DateTime one.
                setFieldIfDifferent(ref _amrollcallnum, value, "amrollcallnum");
            }
        }

        public long agendaitemnum
        {
            get
            {
                return _agendaitemnum;
            }
            set
            {
                setFieldIfDifferent(ref _agendaitemnum, value, "agendaitemnum");
            }
        }

        public long amaieventordernum
        {
            get
            {
                return _amaieventordernum;
            }
            set
            {
                setFieldIfDifferent(ref _amaieventordernum, value, "amaieventordernum");
            }
        }

        public DateTime ameventtime
        {
            get
            {
                return _ameventtime;
            }
            set
            {
                setFieldIfDifferent(ref _ameventtime, value, "ameventtime");
            }
        }

        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }


        public static string TableName
        {
            get
            {
                // Caches typeof(amrollcall).Name, which matches the "amrollcall" literal in
                // initTableDef only as long as the class keeps that name.
                if (_tableName == null)
                {
					_tableName =
					typeof(amrollcall).Name;
				}
                return _tableName;
            }
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each backing field is bound by reference to its typed handle. ameventtime is the
            // only field bound to a DateTimeColumn, matching its DataType.DateTime definition.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _amrollcallnum, Columns.AMROLLCALLNUM);
                objectMapper.MapColumn(ref _agendaitemnum, Columns.AGENDAITEMNUM);
                objectMapper.MapColumn(ref _amaieventordernum, Columns.AMAIEVENTORDERNUM);
                objectMapper.MapColumn(ref _ameventtime, Columns.AMEVENTTIME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn AMROLLCALLNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("amrollcallnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn AGENDAITEMNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("agendaitemnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn AMAIEVENTORDERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("amaieventordernum", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn AMEVENTTIME = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("ameventtime", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// The five handles above, gathered in declaration order. Static initializers run top
            /// to bottom, so All must stay after the handles it collects.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { AMROLLCALLNUM, AGENDAITEMNUM, AMAIEVENTORDERNUM, AMEVENTTIME, FLAGS });
        }
        /// <summary>
        /// Constant copies of the column names. They duplicate the strings in Columns and
        /// initTableDef, so a rename must be made in all of them.
        /// </summary>
        public static class ColumnNames
        {
            public const string AMROLLCALLNUM = "amrollcallnum";
            public const string AGENDAITEMNUM = "agendaitemnum";
            public const string AMAIEVENTORDERNUM = "amaieventordernum";
            public const string AMEVENTTIME = "ameventtime";
            public const string FLAGS = "flags";
        }

        #endregion

        #region Constructors

        public amrollcall()
        {
        }

        #endregion
        #region Maxnum methods
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. A preset value such as 7 survives unchanged, so the
            // method can be called on an object that already has its key.
            if (this.amrollcallnum == 0)
            {
                this.amrollcallnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMRollCallNum);
            }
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
            // Positions in this array are referenced by the index definitions below. Inserting or
            // reordering entries shifts which column each index covers.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[5];
            columns[0] = new Meldanix.Data.ColumnDefinition("amrollcallnum", Meldanix.Data.DataType.Integer);
            columns[0].Property = "_amrollcallnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // Only the key column gets a nonzero MaxNumKey, and no column is an identity, so the
            // key value is assigned in SetMaxnumKey.
            columns[0].MaxNumKey = 836;
            columns[1] = new Meldanix.Data.ColumnDefinition("agendaitemnum", Meldanix.Data.DataType.Integer);
            columns[1].Property = "_agendaitemnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new Meldanix.Data.ColumnDefinition("amaieventordernum", Meldanix.Data.DataType.Integer);
            columns[2].Property = "_amaieventordernum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // The one DateTime column. Its Property string must keep naming _ameventtime exactly.
            columns[3] = new Meldanix.Data.ColumnDefinition("ameventtime", Meldanix.Data.DataType.DateTime);
            columns[3].Property = "_ameventtime";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
            columns[4].Property = "_flags";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;        
    
            // Three single-column indexes. Only amrollcall1, on the key, is marked unique;
            // agendaitemnum and amaieventordernum each get their own index rather than a combined
            // one.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[3];
            indexes[0] = new Meldanix.Data.IndexDefinition("amrollcall1", new Meldanix.Data.ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.MetaData);
            indexes[0].IsUnique = true;
            indexes[1] = new Meldanix.Data.IndexDefinition("amrollcall2", new Meldanix.Data.ColumnDefinition[] { columns[1] }, Meldanix.Data.DbSpace.MetaData);
            indexes[2] = new Meldanix.Data.IndexDefinition("amrollcall3", new Meldanix.Data.ColumnDefinition[] { columns[2] }, Meldanix.Data.DbSpace.MetaData);
			
			string filegroup = "dranerel";
            // Both the table and its indexes go to DbSpace.MetaData, under the same filegroup
            // string as the other tables here.
            return new Meldanix.Data.TableDefinition("amrollcall", columns, indexes, Meldanix.Data.DbSpace.MetaData, typeof(amrollcall), filegroup);
        }
        #endregion
    }
}
