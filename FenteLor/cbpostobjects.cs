/*
 * Maps rows of the cbpostobjects table onto a DataObject subclass, where each row links a
 * postthreadid to an object given by objecttype and objectid. The static _tableDef from
 * initTableDef serves GetTableDefinition and the Columns descriptors. InitializeColumns binds the
 * three fields by reference. All three columns form the primary key and none is generated, so
 * SetMaxnumKey is empty. One index covers postthreadid and a second covers objectid followed by
 * objecttype.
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
    public sealed class cbpostobjects : Meldanix.Data.DataObject
    {
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Table Fields

        /// <summary>
        /// Each field starts at 0 until set or loaded, and 0 is kept as an ordinary key value.
        /// </summary>
        private long _postthreadid;

        private long _objecttype;

        private long _objectid;

        #endregion

        #region Public Properties

        public long postthreadid
        {
            get
            {
                return _postthreadid;
            }
            set
            {
                setFieldIfDifferent(ref _postthreadid, value, "postthreadid");
            }
        }

        public long objecttype
        {
            get
            {
                return _objecttype;
            }
            set
            {
                setFieldIfDifferent(ref _objecttype, value, "objecttype");
            }
        }

        public long objectid
        {
            get
            {
                return _objectid;
            }
            set
            {
                setFieldIfDifferent(ref _objectid, value, "objectid");
            }
        }

        #endregion

        #region Column Name Constants

        public static class ColumnNames
        {
            public const string POSTTHREADID = "postthreadid";

            public const string OBJECTTYPE = "objecttype";

            public const string OBJECTID = "objectid";
        }
        #endregion

		#region Column Definition Constants

		public static class Columns
		{
		    /// <summary>
		    /// The descriptors read the outer _tableDef, so they rely on initTableDef having run
		    /// without touching Columns.
		    /// </summary>
		    public static readonly Meldanix.Data.IntegerColumn POSTTHREADID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("postthreadid", _tableDef);
		    public static readonly Meldanix.Data.IntegerColumn OBJECTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("objecttype", _tableDef);
		    public static readonly Meldanix.Data.IntegerColumn OBJECTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("objectid", _tableDef);

            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                POSTTHREADID, 
                OBJECTTYPE, 
                OBJECTID);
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
                    _tableName = typeof(FenteLor.cbpostobjects).Name;
                }
                return _tableName;
            }
        }
        #endregion

		#region Initialize Database Columns

		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
            // The calls bind this instance's fields in table order.
            builder.SetMapAction((objectMapper) =>
                {
		            objectMapper.MapColumn(ref _postthreadid, Columns.POSTTHREADID);
		            objectMapper.MapColumn(ref _objecttype, Columns.OBJECTTYPE);
		            objectMapper.MapColumn(ref _objectid, Columns.OBJECTID);
                });
		}
		#endregion

        #region Key Generation

        /// <summary>
        /// The body is empty because the caller supplies all three key values.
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
            Meldanix.Data.ColumnDefinition[] colDefs = new Meldanix.Data.ColumnDefinition[3];

            colDefs[0] = new Meldanix.Data.ColumnDefinition("postthreadid", Meldanix.Data.DataType.Integer);
            colDefs[0].Property = "_postthreadid";
            // Marking all three columns primary makes the triple the key. One thread can list many
            // objects and one object can appear under many threads, but the same triple only once.
            colDefs[0].IsPrimary = true;
            colDefs[0].IsIdentity = false;
            colDefs[0].MaxNumKey = 0;

            colDefs[1] = new Meldanix.Data.ColumnDefinition("objecttype", Meldanix.Data.DataType.Integer);
            colDefs[1].Property = "_objecttype";
            colDefs[1].IsPrimary = true;
            colDefs[1].IsIdentity = false;
            colDefs[1].MaxNumKey = 0;

            colDefs[2] = new Meldanix.Data.ColumnDefinition("objectid", Meldanix.Data.DataType.Integer);
            colDefs[2].Property = "_objectid";
            colDefs[2].IsPrimary = true;
            colDefs[2].IsIdentity = false;
            colDefs[2].MaxNumKey = 0;

            Meldanix.Data.IndexDefinition[] indDefs = new Meldanix.Data.IndexDefinition[2];

            indDefs[0] = new Meldanix.Data.IndexDefinition("cbpostobjects1", new Meldanix.Data.ColumnDefinition[] {colDefs[0]}, Meldanix.Data.DbSpace.Data);

            // The columns are listed as objectid then objecttype, the reverse of table order. This
            // index therefore serves lookups that start from the object, for example finding every
            // thread for object 42 of type 3.
            indDefs[1] = new Meldanix.Data.IndexDefinition("cbpostobjects2", new Meldanix.Data.ColumnDefinition[] {colDefs[2], colDefs[1]}, Meldanix.Data.DbSpace.Data);

            // The literal table name must stay equal to TableName, which is taken from the class
            // name.
            return new Meldanix.Data.TableDefinition("cbpostobjects", colDefs, indDefs, Meldanix.Data.DbSpace.Data, typeof(FenteLor.cbpostobjects), "dranerel");
        }
        #endregion
    }
}
