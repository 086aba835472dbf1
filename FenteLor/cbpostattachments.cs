/*
 * Maps rows of the cbpostattachments table onto a DataObject subclass, where each row links a
 * postid to an object given by objecttype and objectid. The static _tableDef built by initTableDef
 * backs GetTableDefinition and every descriptor in Columns. InitializeColumns binds the three long
 * fields by reference to those descriptors. No column is primary and SetMaxnumKey does nothing, so
 * all values come from the caller. The only declared index is on postid.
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
    public sealed class cbpostattachments : Meldanix.Data.DataObject
    {
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Table Fields

        /// <summary>
        /// All three fields default to 0 until a setter or the mapper writes them.
        /// </summary>
        private long _postid;

        private long _objecttype;

        private long _objectid;

        #endregion

        #region Public Properties

        public long postid
        {
            get
            {
                return _postid;
            }
            set
            {
                setFieldIfDifferent(ref _postid, value, "postid");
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
            public const string POSTID = "postid";

            public const string OBJECTTYPE = "objecttype";

            public const string OBJECTID = "objectid";
        }
        #endregion

		#region Column Definition Constants

		public static class Columns
		{
		    /// <summary>
		    /// These descriptors read the outer _tableDef, which must already be built. That holds
		    /// because initTableDef does not touch Columns.
		    /// </summary>
		    public static readonly Meldanix.Data.IntegerColumn POSTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("postid", _tableDef);
		    public static readonly Meldanix.Data.IntegerColumn OBJECTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("objecttype", _tableDef);
		    public static readonly Meldanix.Data.IntegerColumn OBJECTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("objectid", _tableDef);

            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                POSTID, 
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
                    _tableName = typeof(FenteLor.cbpostattachments).Name;
                }
                return _tableName;
            }
        }
        #endregion

		#region Initialize Database Columns

		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
            // The three calls run in table order and bind this instance's own fields.
            builder.SetMapAction((objectMapper) =>
                {
		            objectMapper.MapColumn(ref _postid, Columns.POSTID);
		            objectMapper.MapColumn(ref _objecttype, Columns.OBJECTTYPE);
		            objectMapper.MapColumn(ref _objectid, Columns.OBJECTID);
                });
		}
		#endregion

        #region Key Generation

        /// <summary>
        /// The body is empty: with no primary or generated column, there is nothing to assign here.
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

            colDefs[0] = new Meldanix.Data.ColumnDefinition("postid", Meldanix.Data.DataType.Integer);
            colDefs[0].Property = "_postid";
            // Nothing in this definition makes a column or combination unique. One postid can
            // appear on many rows, each naming a different object, and repeated rows are not ruled
            // out by this definition.
            colDefs[0].IsPrimary = false;
            colDefs[0].IsIdentity = false;
            colDefs[0].MaxNumKey = 0;

            colDefs[1] = new Meldanix.Data.ColumnDefinition("objecttype", Meldanix.Data.DataType.Integer);
            colDefs[1].Property = "_objecttype";
            colDefs[1].IsPrimary = false;
            colDefs[1].IsIdentity = false;
            colDefs[1].MaxNumKey = 0;

            colDefs[2] = new Meldanix.Data.ColumnDefinition("objectid", Meldanix.Data.DataType.Integer);
            colDefs[2].Property = "_objectid";
            colDefs[2].IsPrimary = false;
            colDefs[2].IsIdentity = false;
            colDefs[2].MaxNumKey = 0;

            Meldanix.Data.IndexDefinition[] indDefs = new Meldanix.Data.IndexDefinition[1];

            // The single index on postid lets lookups by post avoid scanning the table. It shares
            // the Data space with the table.
            indDefs[0] = new Meldanix.Data.IndexDefinition("cbpostattachments1", new Meldanix.Data.ColumnDefinition[] {colDefs[0]}, Meldanix.Data.DbSpace.Data);

            return new Meldanix.Data.TableDefinition("cbpostattachments", colDefs, indDefs, Meldanix.Data.DbSpace.Data, typeof(FenteLor.cbpostattachments), "dranerel");
        }
        #endregion
    }
}
