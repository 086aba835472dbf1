using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
    /// <summary>
    /// This table tracks authorization tokens of Team, Meetings, and Agenda voting clients.
    /// </summary>
    [Serializable]
    public sealed class amvoteauth : DataObject {
        /// <summary>
        /// This table has no primary key column. Rows are distinguished only by the unique index on
        /// authtoken.
        /// </summary>
        public static class Columns {
            /// <summary>
            /// The authentication token provided by the meetings application
            /// database during logon.
            /// </summary>
            public static readonly CharColumn AUTHTOKEN = DatabaseColumn.Create<CharColumn>("authtoken", _tableDef);
            /// <summary>
            /// The account used to log into the voting client that uses this authorization token.
            /// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            /// <summary>
            /// The date and time after which this authorization token is no
            /// longer valid.
            /// </summary>
            public static readonly DateTimeColumn EXPIRATIONTIME = DatabaseColumn.Create<DateTimeColumn>("expirationtime", _tableDef);
            /// <summary>
            /// All columns for this table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { AUTHTOKEN, USERNUM, EXPIRATIONTIME });
        }
        public static class ColumnNames {
            /// <summary>
            /// The authentication token provided by the meetings application
            /// database during logon.
            /// </summary>
            public const string AUTHTOKEN = "authtoken";
            /// <summary>
            /// The account used to log into the voting client that uses this authorization token.
            /// </summary>
            public const string USERNUM = "usernum";
            /// <summary>
            /// The date and time after which this authorization token is no
            /// longer valid.
            /// </summary>
            public const string EXPIRATIONTIME = "expirationtime";
        }

        // Private members
        private string _authtoken = Default.ONBASE_DEFAULT_STRING;
        private long _usernum;
        private DateTime _expirationtime = Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Returns the TableDefinition object for this DataObject
        ///</summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Gets/sets the authtoken field
        /// </summary>
        public string authtoken {
            get {
                return this._authtoken;
            }
            set {
                setFieldIfDifferent( ref _authtoken, value, ColumnNames.AUTHTOKEN );
            }
        }

        /// <summary>
        /// Gets/sets the usernum field
        /// </summary>
        public long usernum {
            get {
                return this._usernum;
            }
            set {
                setFieldIfDifferent( ref _usernum, value, ColumnNames.USERNUM );
            }
        }

        /// <summary>
        /// Gets/sets the expirationtime field
        /// </summary>
        public DateTime expirationtime {
            get {
                return this._expirationtime;
            }
            set {
                setFieldIfDifferent( ref _expirationtime, value, ColumnNames.EXPIRATIONTIME );
            }
        }

        private static string _tableName = null;
        public static string TableName {
            get {
                if ( null == _tableName )
                    _tableName = typeof( amvoteauth ).Name;
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the map<-->database field references
        ///</summary>
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            builder.SetMapAction( objectMapper => {
                objectMapper.MapColumn( ref _authtoken,     Columns.AUTHTOKEN     );
                objectMapper.MapColumn( ref _usernum,       Columns.USERNUM       );
                // expirationtime must map to a DateTime column. A DateTime field cannot be bound
                // to an Integer column.
                objectMapper.MapColumn( ref _expirationtime,Columns.EXPIRATIONTIME );
            } );
        }

        /// <summary>
        /// Sets default primary key/MaxNum values in this object
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName )
        {
            // This table does not have primary keys.
        }

        /// <summary>
        /// Determines if the DataKeyGenerator or the TableDefinition of the DataObject 
        /// will dictate the keys strategy.  By default returns false, class level will
        /// take on this value when inside Meldanix.Packaging.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Tokens are stored in a Char column of length 128. A longer token does not fit this
            // column.
            ColumnDefinition authtokenColDef = new Meldanix.Data.ColumnDefinition("authtoken", Meldanix.Data.DataType.Char, 128L)
            {
                Property = "_authtoken",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition usernumColDef = new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.Integer)
            {
                Property = "_usernum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition expirationtimeColDef = new Meldanix.Data.ColumnDefinition("expirationtime", Meldanix.Data.DataType.DateTime)
            {
                Property = "_expirationtime",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // authtoken is the only index, so lookups by usernum or by expiration time have no
            // index to use. One user may hold several tokens.
            IndexDefinition[] indexDef = new Meldanix.Data.IndexDefinition[] {
                new Meldanix.Data.IndexDefinition("amvoteauth1", new Meldanix.Data.ColumnDefinition[] { authtokenColDef }, Meldanix.Data.DbSpace.Tables){
                    IsUnique = true,
                },
            };
            return new Meldanix.Data.TableDefinition("amvoteauth", new Meldanix.Data.ColumnDefinition[] {
                    authtokenColDef,
                    usernumColDef,
                    expirationtimeColDef,
                }, indexDef, Meldanix.Data.DbSpace.Tables, typeof(amvoteauth), "dranerel");
        }
    }
}
