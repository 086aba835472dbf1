using System;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Security
{
    /// <summary>
    /// Container class for storing the configuration for Core Access Tokens (a.k.a. SSO).
    /// The following can be configured:<br/>
    /// Default Token Duration
    /// Max Token Duration
    /// </summary>
    public class CoreAccessTokenConfiguration : DataObjectContainer<coreaccesstokenconfig>
    {
        public static CoreAccessTokenConfiguration GetConfiguration(string datasourceName)
        {
            // The result is cached per data source under the token configuration key, so later
            // reads use the cached copy.
            return CoreUtility.GetDatasourceCollection(datasourceName, (dsn) => AccessTokenDataAccessRegistry.Instance.GetService().Create(datasourceName).GetConfiguration(), CacheKey.CoreAccessTokenConfiguration);
        }

        #region Public Methods

        /// <summary>
        /// Default duration for a CoreAccessToken
        /// </summary>
        public TimeSpan DefaultLifetime
        {
            // The stored value is in seconds; for example, 3600 becomes one hour.
            get { return TimeSpan.FromSeconds(dataObject.defaultlifetime); }
        }

        /// <summary>
        /// Maximum duration for a CoreAccessToken.
        /// Precision is in seconds.
        /// </summary>
        public TimeSpan MaxLifetime
        {
            get { return TimeSpan.FromSeconds(dataObject.maxlifetime); }
        }
        #endregion Public Methods
    }
}
