/*
 * Maps rows of the cbmeetorganizer table onto a DataObject subclass, where each row holds a
 * usernum together with a host login and a host password. initTableDef builds the static _tableDef
 * once, when the type initializes. GetTableDefinition and every descriptor in Columns read that
 * same definition. InitializeColumns binds each backing field by reference to its descriptor. No
 * column is primary and SetMaxnumKey is empty, so this class generates no key values.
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
    public sealed class cbmeetorganizer : Meldanix.Data.DataObject
    {
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Table Fields

        private long _usernum;

        /// <summary>
        /// Both string fields start at the shared default string constant rather than null. A new
        /// object therefore exposes that value until a setter runs or the mapper writes the field.
        /// </summary>
        private string _hostlogin = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _hostpassword = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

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
                setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }

        public string hostlogin
        {
            get
            {
                return _hostlogin;
            }
            set
            {
                setFieldIfDifferent(ref _hostlogin, value, "hostlogin");
            }
        }

        public string hostpassword
        {
            get
            {
                return _hostpassword;
            }
            set
            {
                setFieldIfDifferent(ref _hostpassword, value, "hostpassword");
            }
        }

        #endregion

        #region Column Name Constants

        public static class ColumnNames
        {
            public const string USERNUM = "usernum";

            public const string HOSTLOGIN = "hostlogin";

            public const string HOSTPASSWORD = "hostpassword";
        }
        #endregion

		#region Column Definition Constants

		public static class Columns
		{
		    /// <summary>
		    /// Each descriptor reads _tableDef from the outer class, so the outer type initializer
		    /// must finish first. That holds only while initTableDef never touches Columns;
		    /// otherwise these fields would see a null table definition.
		    /// </summary>
		    public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
		    public static readonly Meldanix.Data.CharColumn HOSTLOGIN = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("hostlogin", _tableDef);
		    public static readonly Meldanix.Data.CharColumn HOSTPASSWORD = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("hostpassword", _tableDef);

            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                USERNUM, 
                HOSTLOGIN, 
                HOSTPASSWORD);
		}
        #endregion

        #region Table Name

        private static string _tableName;

        public static string TableName
        {
            get
            {
                // The name is computed on first read and cached. It is the class name, so it
                // equals the table name literal in initTableDef only while the two are kept
                // identical.
                if(_tableName == null)
                {
                    _tableName = typeof(FenteLor.cbmeetorganizer).Name;
                }
                return _tableName;
            }
        }
        #endregion

		#region Initialize Database Columns

		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
            // The lambda captures this instance, so each ref points at this object's own fields.
            // The three calls follow the column order used in initTableDef.
            builder.SetMapAction((objectMapper) =>
                {
		            objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
		            objectMapper.MapColumn(ref _hostlogin, Columns.HOSTLOGIN);
		            objectMapper.MapColumn(ref _hostpassword, Columns.HOSTPASSWORD);
                });
		}
		#endregion

        #region Key Generation

        /// <summary>
        /// The body is empty because nothing here is generated: every MaxNumKey below is 0 and no
        /// column is primary.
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

            colDefs[0] = new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.Integer);
            // Property repeats the backing field's name as a string, so renaming _usernum means
            // changing this string as well.
            colDefs[0].Property = "_usernum";
            colDefs[0].IsPrimary = false;
            colDefs[0].IsIdentity = false;
            colDefs[0].MaxNumKey = 0;

            colDefs[1] = new Meldanix.Data.ColumnDefinition("hostlogin", Meldanix.Data.DataType.Char, 100);
            colDefs[1].Property = "_hostlogin";
            colDefs[1].IsPrimary = false;
            colDefs[1].IsIdentity = false;
            colDefs[1].MaxNumKey = 0;

            colDefs[2] = new Meldanix.Data.ColumnDefinition("hostpassword", Meldanix.Data.DataType.Char, 50);
            colDefs[2].Property = "_hostpassword";
            colDefs[2].IsPrimary = false;
            colDefs[2].IsIdentity = false;
            colDefs[2].MaxNumKey = 0;

            Meldanix.Data.IndexDefinition[] indDefs = new Meldanix.Data.IndexDefinition[1];

            // The only index covers usernum alone and, like the table, is placed in the Index
            // space.
            indDefs[0] = new Meldanix.Data.IndexDefinition("cbmeetorganizer1", new Meldanix.Data.ColumnDefinition[] {colDefs[0]}, Meldanix.Data.DbSpace.Index);

            return new Meldanix.Data.TableDefinition("cbmeetorganizer", colDefs, indDefs, Meldanix.Data.DbSpace.Index, typeof(FenteLor.cbmeetorganizer), "dranerel");
        }
        #endregion
    }
}
