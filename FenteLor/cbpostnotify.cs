/*
 * Maps rows of the cbpostnotify table onto a DataObject subclass, where each row ties a usernum to
 * a thread or group through threadorgroup, threadid and groupid. initTableDef builds the static
 * _tableDef once, and GetTableDefinition and the Columns descriptors share it. InitializeColumns
 * binds the four long fields to those descriptors by reference. All four columns together form the
 * primary key, none is generated, and the table declares no extra indexes.
 */
using System;
using System.Runtime.CompilerServices;
using Meldanix.Data;
using Meldanix.ADCU;
using Meldanix.Types;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace FenteLor
{
    [Serializable()]
    public sealed class cbpostnotify : Meldanix.Data.DataObject
    {
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Table Fields

        private long _usernum;

        /// <summary>
        /// All four fields start at 0. Since each one is part of the key, a row built without
        /// setting threadid or groupid keeps 0 in that key column.
        /// </summary>
        private long _threadorgroup;

        private long _threadid;

        private long _groupid;

        #endregion

        #region Public Properties

        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                // The setter passes the field by reference with the same name string found in
                // ColumnNames.
                setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }

        public long threadorgroup
        {
            get
            {
                return _threadorgroup;
            }
            set
            {
                setFieldIfDifferent(ref _threadorgroup, value, "threadorgroup");
            }
        }

        public long threadid
        {
            get
            {
                return _threadid;
            }
            set
            {
                setFieldIfDifferent(ref _threadid, value, "threadid");
            }
        }

        public long groupid
        {
            get
            {
                return _groupid;
            }
            set
            {
                setFieldIfDifferent(ref _groupid, value, "groupid");
            }
        }

        #endregion

        #region Column Name Constants

        public static class ColumnNames
        {
            public const string USERNUM = "usernum";

            public const string THREADORGROUP = "threadorgroup";

            public const string THREADID = "threadid";

            public const string GROUPID = "groupid";
        }
        #endregion

		#region Column Definition Constants

		public static class Columns
		{
		    /// <summary>
		    /// Each descriptor depends on the outer _tableDef having been built before Columns
		    /// initializes.
		    /// </summary>
		    public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
		    public static readonly Meldanix.Data.IntegerColumn THREADORGROUP = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("threadorgroup", _tableDef);
		    public static readonly Meldanix.Data.IntegerColumn THREADID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("threadid", _tableDef);
		    public static readonly Meldanix.Data.IntegerColumn GROUPID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("groupid", _tableDef);

            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                USERNUM, 
                THREADORGROUP, 
                THREADID, 
                GROUPID);
		}
        #endregion

        #region Table Name

        private static string _tableName;

        public static string TableName
        {
            get
            {
                if(_tableName == null)
                {
                    _tableName = typeof(FenteLor.cbpostnotify).Name;
                }
                return _tableName;
            }
        }
        #endregion

		#region Initialize Database Columns

		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
            // The four calls follow the column order in initTableDef and target this instance's
            // fields.
            builder.SetMapAction((objectMapper) =>
                {
		            objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
		            objectMapper.MapColumn(ref _threadorgroup, Columns.THREADORGROUP);
		            objectMapper.MapColumn(ref _threadid, Columns.THREADID);
		            objectMapper.MapColumn(ref _groupid, Columns.GROUPID);
                });
		}
		#endregion

        #region Key Generation

        /// <summary>
        /// The body is empty because every key value comes from the caller; each MaxNumKey below is
        /// 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }

        #endregion

        #region Table Definition

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] colDefs = new Meldanix.Data.ColumnDefinition[4];

            colDefs[0] = new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.Integer);
            colDefs[0].Property = "_usernum";
            // All four columns are marked primary, so the key is the whole combination. For
            // usernum 5, threadorgroup 1, threadid 9 and groupid 0, a second row is distinct only
            // if at least one of those four values differs.
            colDefs[0].IsPrimary = true;
            colDefs[0].IsIdentity = false;
            colDefs[0].MaxNumKey = 0;

            colDefs[1] = new Meldanix.Data.ColumnDefinition("threadorgroup", Meldanix.Data.DataType.Integer);
            colDefs[1].Property = "_threadorgroup";
            colDefs[1].IsPrimary = true;
            colDefs[1].IsIdentity = false;
            colDefs[1].MaxNumKey = 0;

            colDefs[2] = new Meldanix.Data.ColumnDefinition("threadid", Meldanix.Data.DataType.Integer);
            colDefs[2].Property = "_threadid";
            colDefs[2].IsPrimary = true;
            colDefs[2].IsIdentity = false;
            colDefs[2].MaxNumKey = 0;

            colDefs[3] = new Meldanix.Data.ColumnDefinition("groupid", Meldanix.Data.DataType.Integer);
            colDefs[3].Property = "_groupid";
            colDefs[3].IsPrimary = true;
            colDefs[3].IsIdentity = false;
            colDefs[3].MaxNumKey = 0;

            // An empty index array is passed rather than null, so the table carries only its key.
            // The table is placed in the Index space.
            return new Meldanix.Data.TableDefinition("cbpostnotify", colDefs, new Meldanix.Data.IndexDefinition[]{}, Meldanix.Data.DbSpace.Index, typeof(FenteLor.cbpostnotify), "dranerel");
        }
        #endregion
    }
}
