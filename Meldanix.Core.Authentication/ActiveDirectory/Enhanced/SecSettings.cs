/*
 * Exposes a data source's security settings record as boolean options, each one bit of the stored
 * flags value, and loads the record through the shared cache by data source name.
 */
using Meldanix.Data.Legacy;
using System;
using Meldanix.Common;
using Meldanix.Core.Data;
using FenteLor;

namespace Meldanix.Core.Authentication.ActiveDirectory.Enhanced
{
    public sealed class SecSettings : DataObjectContainer<secsettings>
    {
        /// <summary>
        /// Bits combine: a stored flags value of 5 means UserDomainGroupsOnly (1) plus
        /// SkipServerlessBinds (4).
        /// </summary>
        [Flags]
        internal enum SecSettingsFlags : long
        {
            UserDomainGroupsOnly = 1,
            NoUserTokenGroupMatching = 2,
            SkipServerlessBinds = 4,
            UseLegacySSPIAuthentication = 8
        }

        #region Constructors
        private static DatasourceLoader<SecSettings> _secsettingsLoader = new DatasourceLoader<SecSettings>(loadSecSettings);
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Each public option below tests one bit of this value.
        /// </summary>
        private SecSettingsFlags Flags
        {
            get { return (SecSettingsFlags)dataObject.flags; }
        }

        public bool UserDomainGroupsOnly
        {
            get { return (this.Flags.IsFlagSet(SecSettingsFlags.UserDomainGroupsOnly)); }
        }

        public bool NoUserTokenGroupMatching
        {
            get { return (this.Flags.IsFlagSet(SecSettingsFlags.NoUserTokenGroupMatching)); }
        }

        public bool SkipServerlessBinds
        {
            get { return (this.Flags.IsFlagSet(SecSettingsFlags.SkipServerlessBinds)); }
        }
        #endregion Properties

        #region Methods
        public static SecSettings GetSecSettings(string datasourceName)
        {
            // Cached per data source under CacheKey.SecSettings and loaded through
            // loadSecSettings.
            return CoreUtility.GetDatasourceCollection<SecSettings>(datasourceName, _secsettingsLoader, CacheKey.SecSettings);
        }

        private static SecSettings loadSecSettings(string dsname)
        {
            return SystemDataAccessRegistry.Instance.GetService().Create(dsname).GetSecSettings();
        }
        #endregion Methods
    }
}
