/*
 * Fetches a user's stored layout settings for one object and layout type by passing the request
 * straight to the layout settings data access. It does no caching of its own here. The only cache
 * key it names for the base provider's clearing hook is the data-source collection key for
 * IUserLayoutSettings.
 */
using Meldanix.WorkView.Data;
using Meldanix.WorkView.InterfaceServices.Interfaces;
using Meldanix.WorkView.Providers;
using Meldanix.Common;
using System.Collections.Generic;

namespace Meldanix.WorkView.InterfaceServices.Providers
{
    internal class UserLayoutSettingsProvider : ProviderBase, IUserLayoutSettingsProvider
    {
        #region Fields
        
        private IUserLayoutSettingsDataAccess _userLayoutSettingsDataAccess;

        #endregion


        #region Constructors

        public UserLayoutSettingsProvider(IDataSourceCacheProviderPrivate dataSourceCacheProvider, IUserLayoutSettingsDataAccess userLayoutSettingsDataAccess)
            : base(dataSourceCacheProvider)
        {
            Guard.VerifyArgumentNotNull(userLayoutSettingsDataAccess, nameof(userLayoutSettingsDataAccess));

            _userLayoutSettingsDataAccess = userLayoutSettingsDataAccess;
        }

        #endregion


        #region Public Methods

        public IUserLayoutSettings GetExistingSettings(string dataSourceName, long userNum, ObjectType objectType, long objectKey, LayoutType layoutType)
        {
            // No argument is checked here before the call.
            return _userLayoutSettingsDataAccess.GetUserLayoutSettings(dataSourceName, userNum, objectType, objectKey, layoutType);    
        }
        #endregion


        #region Protected Overrides

        protected override IEnumerable<string> CacheKeysToClear()
        {
            // Written as an iterator, so the key is computed only when the caller enumerates the
            // sequence.
            yield return DataSourceCollectionCacheKey<IUserLayoutSettings>();
        }

        #endregion
    }
}
