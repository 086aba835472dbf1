/*
 * Maps rows of the cbpost table onto a DataObject subclass. The ten columns hold ids for the post,
 * its thread and its parent post, a user number, a date, the subject and body text, and three
 * further integers. The static _tableDef from initTableDef is shared by GetTableDefinition and the
 * Columns descriptors. InitializeColumns ties each backing field by reference to its descriptor.
 * postid is the sole primary key and the only column SetMaxnumKey fills, which it does only while
 * postid is still 0.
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
    public sealed class cbpost : Meldanix.Data.DataObject
    {
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Table Fields

        /// <summary>
        /// Long fields without an initializer start at 0. For _postid, that 0 is what SetMaxnumKey
        /// reads as "no key yet".
        /// </summary>
        private long _postid;

        private long _postthreadid;

        private long _parentpostid;

        private long _usernum;

        /// <summary>
        /// The date and string fields start at shared default constants instead of
        /// DateTime.MinValue or null. An unsaved post exposes those values until they are set or
        /// loaded.
        /// </summary>
        private System.DateTime _postdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        private string _postsubject = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private string _posttext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private long _usessecurity;

        private long _lft;

        private long _rgt;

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
                // Each setter passes the backing field by reference together with its column name,
                // so the base helper can compare and write the field in place. The name strings
                // match ColumnNames.
                setFieldIfDifferent(ref _postid, value, "postid");
            }
        }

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

        public long parentpostid
        {
            get
            {
                return _parentpostid;
            }
            set
            {
                setFieldIfDifferent(ref _parentpostid, value, "parentpostid");
            }
        }

        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }

        public System.DateTime postdate
        {
            get
            {
                return _postdate;
            }
            set
            {
                setFieldIfDifferent(ref _postdate, value, "postdate");
            }
        }

        public string postsubject
        {
            get
            {
                return _postsubject;
            }
            set
            {
                setFieldIfDifferent(ref _postsubject, value, "postsubject");
            }
        }

        public string posttext
        {
            get
            {
                return _posttext;
            }
            set
            {
                setFieldIfDifferent(ref _posttext, value, "posttext");
            }
        }

        public long usessecurity
        {
            get
            {
                return _usessecurity;
            }
            set
            {
                setFieldIfDifferent(ref _usessecurity, value, "usessecurity");
            }
        }

        public long lft
        {
            get
            {
                return _lft;
            }
            set
            {
                setFieldIfDifferent(ref _lft, value, "lft");
            }
        }

        public long rgt
        {
            get
            {
                return _rgt;
            }
            set
            {
                setFieldIfDifferent(ref _rgt, value, "rgt");
            }
        }

        #endregion

        #region Column Name Constants

        public static class ColumnNames
        {
            public const string POSTID = "postid";

            public const string POSTTHREADID = "postthreadid";

            public const string PARENTPOSTID = "parentpostid";

            public const string USERNUM = "usernum";

            public const string POSTDATE = "postdate";

            public const string POSTSUBJECT = "postsubject";

            public const string POSTTEXT = "posttext";

            public const string USESSECURITY = "usessecurity";

            public const string LFT = "lft";

            public const string RGT = "rgt";
        }
        #endregion

		#region Column Definition Constants

		public static class Columns
		{
		    /// <summary>
		    /// Descriptor types follow initTableDef: Integer for the six long fields, DateTime for
		    /// postdate, Char for the subject and Varchar for the text. Each descriptor reads the
		    /// outer _tableDef, which the outer type initializer has built by the time these run.
		    /// </summary>
		    public static readonly Meldanix.Data.IntegerColumn POSTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("postid", _tableDef);
		    public static readonly Meldanix.Data.IntegerColumn POSTTHREADID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("postthreadid", _tableDef);
		    public static readonly Meldanix.Data.IntegerColumn PARENTPOSTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("parentpostid", _tableDef);
		    public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
		    public static readonly Meldanix.Data.DateTimeColumn POSTDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("postdate", _tableDef);
		    public static readonly Meldanix.Data.CharColumn POSTSUBJECT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("postsubject", _tableDef);
		    public static readonly Meldanix.Data.VarcharColumn POSTTEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("posttext", _tableDef);
		    public static readonly Meldanix.Data.IntegerColumn USESSECURITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usessecurity", _tableDef);
		    public static readonly Meldanix.Data.IntegerColumn LFT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("lft", _tableDef);
		    public static readonly Meldanix.Data.IntegerColumn RGT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rgt", _tableDef);

            /// <summary>
            /// All gathers the ten descriptors in the same order as the table definition.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                POSTID, 
                POSTTHREADID, 
                PARENTPOSTID, 
                USERNUM, 
                POSTDATE, 
                POSTSUBJECT, 
                POSTTEXT, 
                USESSECURITY, 
                LFT, 
                RGT);
		}
        #endregion

        #region Table Name

        private static string _tableName;

        public static string TableName
        {
            get
            {
                // The name is derived lazily from the class name and cached, so it matches the
                // cbpost literal in initTableDef only while the class keeps that name.
                if(_tableName == null)
                {
                    _tableName = typeof(FenteLor.cbpost).Name;
                }
                return _tableName;
            }
        }
        #endregion

		#region Initialize Database Columns

		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
            // The mapping order mirrors colDefs. Each ref targets a field of this instance, so the
            // mapper reads and writes this object directly.
            builder.SetMapAction((objectMapper) =>
                {
		            objectMapper.MapColumn(ref _postid, Columns.POSTID);
		            objectMapper.MapColumn(ref _postthreadid, Columns.POSTTHREADID);
		            objectMapper.MapColumn(ref _parentpostid, Columns.PARENTPOSTID);
		            objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
		            objectMapper.MapColumn(ref _postdate, Columns.POSTDATE);
		            objectMapper.MapColumn(ref _postsubject, Columns.POSTSUBJECT);
		            objectMapper.MapColumn(ref _posttext, Columns.POSTTEXT);
		            objectMapper.MapColumn(ref _usessecurity, Columns.USESSECURITY);
		            objectMapper.MapColumn(ref _lft, Columns.LFT);
		            objectMapper.MapColumn(ref _rgt, Columns.RGT);
                });
		}
		#endregion

        #region Key Generation

        public override void SetMaxnumKey(string dataSourceName)
        {
            // postid key generation.
            if (postid == 0)
            {
                // This runs only when postid is still 0, so an id already set by a caller or a
                // load is kept. For example, a new post with postid 0 gets the generator's value,
                // while a post with postid 57 is left untouched. The data source name is handed to
                // the generator unchanged.
                this.postid = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PostID);
            }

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
            // The array holds exactly ten definitions, and each slot below must be filled; a
            // skipped index would stay null.
            Meldanix.Data.ColumnDefinition[] colDefs = new Meldanix.Data.ColumnDefinition[10];

            colDefs[0] = new Meldanix.Data.ColumnDefinition("postid", Meldanix.Data.DataType.Integer);
            colDefs[0].Property = "_postid";
            // postid is the only column marked primary and the only one with a nonzero MaxNumKey.
            // It is also the single column SetMaxnumKey assigns.
            colDefs[0].IsPrimary = true;
            colDefs[0].IsIdentity = false;
            colDefs[0].MaxNumKey = 211;

            colDefs[1] = new Meldanix.Data.ColumnDefinition("postthreadid", Meldanix.Data.DataType.Integer);
            colDefs[1].Property = "_postthreadid";
            colDefs[1].IsPrimary = false;
            colDefs[1].IsIdentity = false;
            colDefs[1].MaxNumKey = 0;

            colDefs[2] = new Meldanix.Data.ColumnDefinition("parentpostid", Meldanix.Data.DataType.Integer);
            colDefs[2].Property = "_parentpostid";
            colDefs[2].IsPrimary = false;
            colDefs[2].IsIdentity = false;
            colDefs[2].MaxNumKey = 0;

            colDefs[3] = new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.Integer);
            colDefs[3].Property = "_usernum";
            colDefs[3].IsPrimary = false;
            colDefs[3].IsIdentity = false;
            colDefs[3].MaxNumKey = 0;

            colDefs[4] = new Meldanix.Data.ColumnDefinition("postdate", Meldanix.Data.DataType.DateTime);
            colDefs[4].Property = "_postdate";
            colDefs[4].IsPrimary = false;
            colDefs[4].IsIdentity = false;
            colDefs[4].MaxNumKey = 0;

            // The subject is a fixed-width Char column of 200.
            colDefs[5] = new Meldanix.Data.ColumnDefinition("postsubject", Meldanix.Data.DataType.Char, 200);
            colDefs[5].Property = "_postsubject";
            colDefs[5].IsPrimary = false;
            colDefs[5].IsIdentity = false;
            colDefs[5].MaxNumKey = 0;

            // The body text is Varchar with a width of 64000, far larger than the subject.
            colDefs[6] = new Meldanix.Data.ColumnDefinition("posttext", Meldanix.Data.DataType.Varchar, 64000);
            colDefs[6].Property = "_posttext";
            colDefs[6].IsPrimary = false;
            colDefs[6].IsIdentity = false;
            colDefs[6].MaxNumKey = 0;

            colDefs[7] = new Meldanix.Data.ColumnDefinition("usessecurity", Meldanix.Data.DataType.Integer);
            colDefs[7].Property = "_usessecurity";
            colDefs[7].IsPrimary = false;
            colDefs[7].IsIdentity = false;
            colDefs[7].MaxNumKey = 0;

            colDefs[8] = new Meldanix.Data.ColumnDefinition("lft", Meldanix.Data.DataType.Integer);
            colDefs[8].Property = "_lft";
            colDefs[8].IsPrimary = false;
            colDefs[8].IsIdentity = false;
            colDefs[8].MaxNumKey = 0;

            colDefs[9] = new Meldanix.Data.ColumnDefinition("rgt", Meldanix.Data.DataType.Integer);
            colDefs[9].Property = "_rgt";
            colDefs[9].IsPrimary = false;
            colDefs[9].IsIdentity = false;
            colDefs[9].MaxNumKey = 0;

            Meldanix.Data.IndexDefinition[] indDefs = new Meldanix.Data.IndexDefinition[2];

            // Both indexes are single-column, one on postid and one on postthreadid, and both sit
            // in the Data space with the table.
            indDefs[0] = new Meldanix.Data.IndexDefinition("cbpost1", new Meldanix.Data.ColumnDefinition[] {colDefs[0]}, Meldanix.Data.DbSpace.Data);

            indDefs[1] = new Meldanix.Data.IndexDefinition("cbpost2", new Meldanix.Data.ColumnDefinition[] {colDefs[1]}, Meldanix.Data.DbSpace.Data);

            // The literal table name must stay equal to TableName, which comes from the class
            // name.
            return new Meldanix.Data.TableDefinition("cbpost", colDefs, indDefs, Meldanix.Data.DbSpace.Data, typeof(FenteLor.cbpost), "dranerel");
        }
        #endregion
    }
}
