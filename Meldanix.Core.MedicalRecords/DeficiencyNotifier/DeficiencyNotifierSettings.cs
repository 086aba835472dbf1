/*
 * Exposes the Deficiency Notifier configuration of a data source as typed properties over one
 * mrdeficiencynotifier record. GetDeficiencyNotifierSettings obtains it through
 * CoreUtility.GetDatasourceCollection, passing a static loader and the DeficiencyNotifierSettings
 * cache key. The loader reads the record through DeficiencyNotifierSettingsDataAccess. Text
 * properties read and write the record's fields directly, while the four boolean properties are
 * read-only tests of bits in its flags field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
#region

using Meldanix.Common;
using Meldanix.Core.MedicalRecords.DeficiencyNotifier.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Guard = Meldanix.Common.Guard;

#endregion

namespace Meldanix.Core.MedicalRecords.DeficiencyNotifier
{
    /// <summary>
    /// Class containing the settings for the Deficiency Notifier.
    /// </summary>
    internal class DeficiencyNotifierSettings : CoreDataObjectContainerDataSourceBased<mrdeficiencynotifier>
    {
        /// <summary>
        /// Setters change only the wrapped record in memory; nothing in this class writes it back.
        /// </summary>
        public string DeficiencyPopUrl
        {
            get => dataObject.deficiencyurl;
            set => dataObject.deficiencyurl = value;
        }

        public string OnBaseLabel
        {
            get => dataObject.onbaselabel;
            set => dataObject.onbaselabel = value;
        }

        public string ExternalLabel
        {
            get => dataObject.externallabel;
            set => dataObject.externallabel = value;
        }

        /// <summary>
        /// Each property tests one DeficiencyNotifierFlags value in the same flags field.
        /// </summary>
        public bool ShowExternal => FlagUtility.IsFlagSet(dataObject.flags, DeficiencyNotifierFlags.EnableMenuOption);
        public bool EnablePin => FlagUtility.IsFlagSet(dataObject.flags, DeficiencyNotifierFlags.EnablePinnedWindow);
        public bool EnableClose => FlagUtility.IsFlagSet(dataObject.flags, DeficiencyNotifierFlags.CanCloseWindow);
        public bool AlwaysOnTop => FlagUtility.IsFlagSet(dataObject.flags, DeficiencyNotifierFlags.SetAlwaysOnTop);


        /// <summary>
        /// Constructor for the DeficiencyNotifierSettings
        /// </summary>
        /// <param name="datasourceName"></param>
        /// <param name="defNotifierDO"></param>
        /// <exception cref="MedicalRecordsException"></exception>
        internal DeficiencyNotifierSettings(string datasourceName, mrdeficiencynotifier defNotifierDO)
        {
            Guard.VerifyArgumentNotNull(datasourceName, nameof(datasourceName));

            // An unconfigured data source fails here rather than producing settings with empty
            // values.
            if (defNotifierDO == null)
            {
                throw new MedicalRecordsException("Deficiency notifier settings have not been configured.");
            }

            DataSourceName = datasourceName;
            dataObject = defNotifierDO;
        }

        internal static DeficiencyNotifierSettings GetDeficiencyNotifierSettings(string datasourceName)
        {
            // Callers go through this method rather than the constructor; the data source name and
            // the cache key select the entry.
            return CoreUtility.GetDatasourceCollection(datasourceName, _defNotifierSettingsLoader,
                CacheKey.DeficiencyNotifierSettings);
        }

        /// <summary>
        /// Built once for the type; the delegate points at deficiencyNotifierSettingsLoader, which
        /// creates a new data access object on each call.
        /// </summary>
        private static DatasourceLoader<DeficiencyNotifierSettings> _defNotifierSettingsLoader =
            new DatasourceLoader<DeficiencyNotifierSettings>(deficiencyNotifierSettingsLoader);

        private static DeficiencyNotifierSettings deficiencyNotifierSettingsLoader(string datasourceName)
        {
            var dataAccess = new DeficiencyNotifierSettingsDataAccess(datasourceName);
            return dataAccess.GetNotifierSettings();
        }
    }
}
