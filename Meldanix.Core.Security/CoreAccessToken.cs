using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using System;
using System.Linq;

namespace Meldanix.Core.Security
{
    /// <summary>
    /// Container class for storing information about an access token.
    /// </summary>
    public class CoreAccessToken : CoreDataObjectContainerDataSourceBased<coreaccesstoken>
    {
        /// <summary>
        /// Any expiration closer than five minutes from data source time is pushed out to five
        /// minutes.
        /// </summary>
        static readonly TimeSpan MIN_LIFETIME = TimeSpan.FromMinutes(5);

        /// <summary>
        /// Read once from the table definition; it caps the length of the encoded context string.
        /// </summary>
        private static readonly long _ColumnLength =
            TableDefinitionManager.GetTableDefinition<coreaccesstoken>().Columns
                .First(cd => cd.ColumnName.Equals(coreaccesstoken.Columns.CONTEXTDATA))
                .ColumnLength;

        private ContextDataBase _context;

        #region Public Methods

        /// <summary>
        /// Initializes a new instance of the CoreAccessToken class.
        /// </summary>
        public CoreAccessToken()
        {
        }

        /// <summary>
        /// Initializes a new instance of the CoreAccessToken class.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        public CoreAccessToken(string dataSourceName) : this()
        {
            DataSourceName = dataSourceName;
        }

        /// <summary>
        /// Gets or sets the unique token.
        /// </summary>
        /// <value>
        /// The unique generated string representing the token.
        /// </value>
        public string AccessToken
        {
            get { return dataObject.accesstoken; }
            set { dataObject.accesstoken = value; }
        }

        /// <summary>
        /// Gets or sets the core token flags.
        /// Specifies optional behavior details for the token.<br/>
        /// Flags should <b>NEVER</b> be changed after token creation,
        /// unless the flags are known to be mutable.
        /// </summary>
        /// <value>
        /// The core token flags.
        /// </value>
        public CoreAccessTokenFlags CoreTokenFlags
        {
            get { return (CoreAccessTokenFlags)dataObject.coretokenflags; }
            set { dataObject.coretokenflags = (long)value; }
        }

        /// <summary>
        /// Gets or sets the type of the core token.
        /// See <seealso cref="CoreAccessTokenType"/>.
        /// </summary>
        /// <value>
        /// The type of the core token.
        /// </value>
        public virtual CoreAccessTokenType CoreTokenType
        {
            // The low 16 bits of coretokentype hold the type, and the high 16 bits hold the
            // product.
            get { return (CoreAccessTokenType)((dataObject.coretokentype & 0xffff) & 0xffff); }
            // Keeps the product bits and replaces only the low 16 bits.
            set { dataObject.coretokentype = ((dataObject.coretokentype & 0xffff0000) | ((uint)value & 0xffff)); }
        }

        /// <summary>
        /// Gets or sets the product for the token.
        /// See <seealso cref="CoreAccessTokenProduct"/>.
        /// </summary>
        /// <value>
        /// The product.
        /// </value>
        public virtual CoreAccessTokenProduct Product
        {
            get
            {
                // For example, 0x00030002 gives product 3, and CoreTokenType gives type 2.
                return (CoreAccessTokenProduct)((dataObject.coretokentype & 0xffff0000) >> 16);
            }
            set
            {
                // Shifts the product into the high 16 bits and keeps the existing type bits.
                dataObject.coretokentype = (((uint)value << 16) & 0xffff0000) | (dataObject.coretokentype & 0xffff);
            }
        }

        /// <summary>
        /// Gets or sets the context data.
        /// Certain CoreAccessTokenTypes require additional context to be associated with the token. That context is carried in the ContextData.
        /// </summary>
        /// <value>
        /// The context data.
        /// </value>
        /// <exception cref="System.InvalidOperationException">Tokentype doesn't have an associated contextdata. " + CoreTokenType.ToString()</exception>
        /// <exception cref="System.ArgumentException">Context data cannot contain more than " + _ColumnLength + " characters</exception>
        public virtual ContextDataBase ContextData
        {
            get
            {
                if (_context == null)
                {
                    // The context object depends on the token type, so the type must be set before
                    // ContextData is read.
                    _context = getContextForTokenType();
                }
                // Re-decoded from the stored string on every read, so changes to the returned
                // object show up only after assigning it back.
                _context.FromBase64String(dataObject.contextdata);
                return _context;
            }
            set
            {
                // Assigning null is ignored and leaves the stored context as it was.
                if (value != null)
                {
                    _context = value;
                    dataObject.contextdata = _context.ToBase64String();
                    // The length is checked after the field is already written, so a too-long
                    // value stays in the row even though an exception is thrown.
                    if (dataObject.contextdata.Length > _ColumnLength)
                    {
                        throw new ArgumentException($"ContextData cannot contain more than {_ColumnLength}.");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the expiration time.
        /// Values outside the allowed lifetime are clamped to the minimum or maximum lifetime.
        /// </summary>
        /// <value>
        /// The expiration time of the token.
        /// </value>
        public DateTime ExpirationTime
        {
            get { return dataObject.expirationtime; }
            set
            {
                //Overrides to ensure the upper and lower bounds of the value are safe.
                TimeSpan l = value - DataSource.GetDataSourceTime(DataSourceName);

                if (l < MIN_LIFETIME)
                {
                    WarningLogWriter.Write("Invalid value {0}. Values must be between {1} and {2}. Falling back to minimum.", l, MIN_LIFETIME, CoreAccessTokenConfiguration.GetConfiguration(DataSourceName).MaxLifetime);
                    // Too-short values are replaced with now plus the minimum, not rejected.
                    dataObject.expirationtime = DataSource.GetDataSourceTime(DataSourceName) + MIN_LIFETIME;
                    return;
                }
                if (l > CoreAccessTokenConfiguration.GetConfiguration(DataSourceName).MaxLifetime)
                {
                    WarningLogWriter.Write("Invalid value {0}. Values must be between {1} and {2}. Falling back to maximum.", l, MIN_LIFETIME, CoreAccessTokenConfiguration.GetConfiguration(DataSourceName).MaxLifetime);
                    // For example, with a one-hour maximum, a value two hours ahead becomes one
                    // hour from now.
                    dataObject.expirationtime = DataSource.GetDataSourceTime(DataSourceName) + CoreAccessTokenConfiguration.GetConfiguration(DataSourceName).MaxLifetime;
                    return;
                }
                dataObject.expirationtime = value;
            }
        }

        /// <summary>
        /// Gets or sets the usernum.
        /// </summary>
        /// <value>
        /// The usernum.
        /// </value>
        public long Usernum
        {
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }

        /// <summary>
        /// The authenication token used for authenication.  This value is stored for use in revocation and to associate tokens.
        /// </summary>
        /// <value>
        /// The authention token used for authentication. This may be stored in various forms.
        /// </value>
        public string AuthTokenID
        {
            get { return dataObject.authtokenid; }
            set { dataObject.authtokenid = value; }
        }
        #endregion Public Methods
        #region Private Methods

        /// <summary>
        /// Each token type has one context class; types not listed throw, so they cannot carry
        /// context data.
        /// </summary>
        private ContextDataBase getContextForTokenType()
        {
            ContextDataBase result = null;
            switch (CoreTokenType)
            {
                case CoreAccessTokenType.Session:
                    result = new SessionContextData();
                    break;

                case CoreAccessTokenType.UnityDocument:
                    result = new DocumentContextData();
                    break;

                case CoreAccessTokenType.ExternalUser:
                    result = new ExternalUserContextData();
                    break;

                case CoreAccessTokenType.Administration:
                    result = new AdministrationAuthenticationContextData();
                    break;

                case CoreAccessTokenType.ShareBase:
                    result = new IdPContextData();
                    break;

                case CoreAccessTokenType.SecurityOverride:
                    result = new SecurityOverrideContextData();
                    break;

                default:
                    throw new InvalidOperationException("Tokentype doesn't have an associated contextdata. " + CoreTokenType.ToString());
            }
            return result;
        }

        #endregion Private Methods

        #region Context Classes

        /// <summary>
        /// Base class for all contextdata impelmentations.
        /// </summary>
        public abstract class ContextDataBase
        {
            public abstract void FromBase64String(string encodedContextData);
            public abstract string ToBase64String();
        }

        #endregion
    }
}
