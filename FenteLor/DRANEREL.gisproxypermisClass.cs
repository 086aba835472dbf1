/*
 * Maps one row of the gisproxypermis table onto a serializable DataObject with a long key and five
 * character columns. One static TableDefinition is built once by initTableDef. GetTableDefinition
 * returns it, and the Columns objects are created against it; InitializeColumns then binds the
 * backing fields to those Columns objects. Every property setter sends its write through the base
 * class's setFieldIfDifferent, while the mapper works on the same fields by reference. A new
 * object keeps key 0 until SetMaxnumKey draws a number from a legacy key sequence.
 */
namespace FenteLor
{
    using System;

    using Meldanix.Data;

    [Serializable()]
    public sealed class gisproxypermis
        : Meldanix.Data.DataObject
    {
        #region Implementation

        /// <summary>
        /// Every instance returns the same static object, so any change made to it would show up
        /// for all objects of this type.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Primary key backing field; the default 0 means no key has been assigned yet, and
        /// SetMaxnumKey tests for exactly that.
        /// </summary>
        private long _gisproxypermisnum;
        public long gisproxypermisnum
        {
            get
            {
                return this._gisproxypermisnum;
            }
            set
            {
                // The string argument is the column name, and it must stay equal to
                // ColumnNames.GISPROXYPERMISNUM; each setter below follows the same pattern.
                // Writing _gisproxypermisnum directly would skip this base-class call.
                base.setFieldIfDifferent<long>(ref this._gisproxypermisnum, value, "gisproxypermisnum");
            }
        }

        /// <summary>
        /// Character fields start at the shared ONBASE_DEFAULT_STRING rather than null, so a new
        /// object carries that value in every character column until a setter changes it.
        /// </summary>
        private string _permreferrerurl = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string permreferrerurl
        {
            get
            {
                return this._permreferrerurl;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref this._permreferrerurl, value, "permreferrerurl");
            }
        }

        private string _oauthappid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string oauthappid
        {
            get
            {
                return this._oauthappid;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref this._oauthappid, value, "oauthappid");
            }
        }

        private string _oauthappsecret = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string oauthappsecret
        {
            get
            {
                return this._oauthappsecret;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref this._oauthappsecret, value, "oauthappsecret");
            }
        }

        private string _loginclientid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string loginclientid
        {
            get
            {
                return this._loginclientid;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref this._loginclientid, value, "loginclientid");
            }
        }

        private string _passwordsecure = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string passwordsecure
        {
            get
            {
                return this._passwordsecure;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref this._passwordsecure, value, "passwordsecure");
            }
        }

        #region Data Columns Definition

        /// <summary>
        /// This class contains the static DatabaseColumn objects for the
        /// corresponding OnBase data table.
        /// These should only be used for reference when constructing queries.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column object is created by name against _tableDef. The same name appears in
            /// the setter, in ColumnNames and in the ColumnDefinition in initTableDef, so renaming
            /// a column means changing all four places together.
            /// </summary>
            public static readonly IntegerColumn GISPROXYPERMISNUM =
                DatabaseColumn.Create<IntegerColumn>
                ("gisproxypermisnum", _tableDef);

            public static readonly CharColumn PERMREFERRERURL =
                DatabaseColumn.Create<CharColumn>
                ("permreferrerurl", _tableDef);

            public static readonly CharColumn OAUTHAPPID =
                DatabaseColumn.Create<CharColumn>
                ("oauthappid", _tableDef);

            public static readonly CharColumn OAUTHAPPSECRET =
                DatabaseColumn.Create<CharColumn>
                ("oauthappsecret", _tableDef);

            public static readonly CharColumn LOGINCLIENTID =
                DatabaseColumn.Create<CharColumn>
                ("loginclientid", _tableDef);

            public static readonly CharColumn PASSWORDSECURE =
                DatabaseColumn.Create<CharColumn>
                ("passwordsecure", _tableDef);

            /// <summary>
            /// Gets AllColumns object representing all columns in table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
            new DatabaseColumn[] {
                    GISPROXYPERMISNUM,
                    PERMREFERRERURL,
                    OAUTHAPPID,
                    OAUTHAPPSECRET,
                    LOGINCLIENTID,
                    PASSWORDSECURE
                });
        }

        /// <summary>
        /// Class containing the name of each column in the table "gisproxypermis"
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These compile-time constants repeat the names used by Columns, the setters and
            /// initTableDef, and they must be kept in step with them.
            /// </summary>
            public const string GISPROXYPERMISNUM = "gisproxypermisnum";
            public const string PERMREFERRERURL = "permreferrerurl";
            public const string OAUTHAPPID = "oauthappid";
            public const string OAUTHAPPSECRET = "oauthappsecret";
            public const string LOGINCLIENTID = "loginclientid";
            public const string PASSWORDSECURE = "passwordsecure";
        }

        /// <summary>
        /// Set when the type is initialized. The Columns initializers read this field, while
        /// initTableDef builds its ColumnDefinitions locally and never touches Columns, so neither
        /// initializer depends on the other.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion // Data Columns Definition

        /// <summary>
        /// Filled on first read of TableName and reused afterwards.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Comes from the class name, not from the TableDefinition. It only equals "gisproxypermis"
        /// in initTableDef while the class and table share a name, and renaming the class would
        /// change this value alone.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(gisproxypermis).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Each MapColumn call takes a backing field by ref, so the mapper can read or write it
        /// directly without going through the property setters. A column added to initTableDef also
        /// needs its own line here.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _gisproxypermisnum, Columns.GISPROXYPERMISNUM);
                objectMapper.MapColumn(ref _permreferrerurl, Columns.PERMREFERRERURL);
                objectMapper.MapColumn(ref _oauthappid, Columns.OAUTHAPPID);
                objectMapper.MapColumn(ref _oauthappsecret, Columns.OAUTHAPPSECRET);
                objectMapper.MapColumn(ref _loginclientid, Columns.LOGINCLIENTID);
                objectMapper.MapColumn(ref _passwordsecure, Columns.PASSWORDSECURE);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. An object whose key is already 57 keeps 57, and a
            // second call on a new object does not draw a second number.
            if (this.gisproxypermisnum == 0)
            {

                // Takes the next number from the shared GISProxyPermissionNum sequence for the
                // given data source.
                // Assigned through the property so the new key is recorded as a change.
                this.gisproxypermisnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GISProxyPermissionNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the schema once: six columns listed in the same order as the fields and Columns,
        /// followed by one index on the key.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array length must equal the number of slots filled below, because any unfilled
            // slot would stay null.
            ColumnDefinition[] defs = new ColumnDefinition[6];
            defs[0] = new ColumnDefinition("gisproxypermisnum", DataType.Long);
            // Property holds the backing field's name as a string, so renaming a field requires
            // the same change here.
            defs[0].Property = "_gisproxypermisnum";
            defs[0].IsPrimary = true;
            defs[0].IsIdentity = false;
            // Only the key column carries a non-zero MaxNumKey; the other five columns all set it
            // to 0.
            defs[0].MaxNumKey = 1145;
            // For character columns the third argument is the length: 80 for this column and
            // passwordsecure, and 60 for the three columns between them.
            defs[1] = new ColumnDefinition("permreferrerurl", DataType.Character, 80);
            defs[1].Property = "_permreferrerurl";
            defs[1].IsPrimary = false;
            defs[1].IsIdentity = false;
            defs[1].MaxNumKey = 0;
            defs[2] = new ColumnDefinition("oauthappid", DataType.Character, 60);
            defs[2].Property = "_oauthappid";
            defs[2].IsPrimary = false;
            defs[2].IsIdentity = false;
            defs[2].MaxNumKey = 0;
            defs[3] = new ColumnDefinition("oauthappsecret", DataType.Character, 60);
            defs[3].Property = "_oauthappsecret";
            defs[3].IsPrimary = false;
            defs[3].IsIdentity = false;
            defs[3].MaxNumKey = 0;
            defs[4] = new ColumnDefinition("loginclientid", DataType.Character, 60);
            defs[4].Property = "_loginclientid";
            defs[4].IsPrimary = false;
            defs[4].IsIdentity = false;
            defs[4].MaxNumKey = 0;
            defs[5] = new ColumnDefinition("passwordsecure", DataType.Character, 80);
            defs[5].Property = "_passwordsecure";
            defs[5].IsPrimary = false;
            defs[5].IsIdentity = false;
            defs[5].MaxNumKey = 0;
            IndexDefinition[] idxs = new IndexDefinition[1];
            // A single-column index on the key, placed in the main database space like the table
            // itself.
            idxs[0] = new Meldanix.Data.IndexDefinition("gisproxypermis1", new ColumnDefinition[] { defs[0] }, DbSpace.MainDbSpaceId);
            idxs[0].IsUnique = true;
            // The type argument links this definition back to gisproxypermis; the table name
            // string passed here is separate from the TableName property.
            return new TableDefinition("gisproxypermis", defs, idxs, DbSpace.MainDbSpaceId, typeof(FenteLor.gisproxypermis), "dranerel");
        }

        #endregion
    }
}
