/*
 * Wraps one ihesettings row as an ISetting, made of a community number, a setting type and a
 * string value. FromCommunityID fetches all settings through CoreUtility.GetDatasourceCollection,
 * using the session's data source name and CacheKey.IHESettingsFromCommunityID. The result is a
 * lookup keyed by community number, and the method returns that community's group.
 * GetSettingByType then picks a single setting of the requested type from that group.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.IHE
{
    public class IHESettings : ISetting
    {
        public IHESettings( ihesettings settings )
        {
            Settings = settings;
        }

        internal ihesettings Settings
        {
            get;
        }

        public Int64 ID => Settings.ihesettingnum;

        public Int64 CommunityID => Settings.ihecommunitynum;

        /// <summary>
        /// The stored settingnum is parsed into IHESettingType on every read, not once at
        /// construction.
        /// </summary>
        public IHESettingType Type => Meldanix.Enum<IHESettingType>.Parse( Settings.settingnum );

        public String Value => Settings.settingvalue;

        internal static IEnumerable<IHESettings> FromCommunityID( IDataAccessRoot root,
                                                                  Int64 communityID )
        {
            CacheKey cacheKey = CacheKey.IHESettingsFromCommunityID;
            String datasourceName = root.Session.DataSourceName;

            var getAllSettingsFunc =
                new DatasourceLoader<ILookup<Int64, IHESettings>>( ( dsn ) => root.SettingsDataAccess.GetAllSettings() );

            var result = CoreUtility.GetDatasourceCollection( datasourceName,
                                                              getAllSettingsFunc,
                                                              cacheKey );

            return result[communityID];
        }

        internal static ISetting GetSettingByType( IDataAccessRoot root,
                                                   Int64 communityID,
                                                   IHESettingType settingType )
        {
            // Returns null when the community has no setting of this type, and the first one found
            // if it has several.
            return FromCommunityID( root,
                                    communityID ).FirstOrDefault( s => s.Type == settingType );
        }

        public IHESettingModel GetModel()
        {
            return new IHESettingModel( this );
        }
    }
}
