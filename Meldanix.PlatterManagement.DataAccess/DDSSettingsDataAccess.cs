using System.Diagnostics.CodeAnalysis;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;


namespace Meldanix.PlatterManagement.DataAccess
{
    /// <summary>
    /// Provides methods for retrieving gets and sets for DDS settings from the Data Source God document.
	/// DDS = Document Download Service
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DDSSettingsDataAccess : DataAccessBase, IDDSSettingsDataAccess
    {
        public DDSSettingsDataAccess(string datasource) : base(datasource)
        {
        }

        /// <summary>
        /// Queries the Data Source for the DDS settings and maps them to DDSSettings object
        /// </summary>
        /// <returns></returns>
        public DDSSettings GetDDSSettings()
        {
            return NewDataOperation().Select<DDSSettings>();
        }

        /// <summary>
        /// Reads a single system setting row, selected by a constant setting number rather than by
        /// a parameter.
        /// </summary>
        private static IQuery _getDDSEmergencyModeSetting = Select
            .Columns(systemsettings.Columns.SETTINGVALUE)
            .From<systemsettings>()
            .Where.Column(FenteLor.systemsettings.Columns.SETTINGNUM)
            .Equals.ConstantValue(SystemSetting.ssDownloadAppServerOffline)
            .EndQuery;
        
        /// <summary>
        /// Determines whether fail-over is enabled / DDS "Emergency mode": Value = 265 (ssDownloadAppServerOffline)
        /// </summary>
        /// <returns></returns>
        public bool GetDDSEmergencyModeStatus()
        {
            systemsettings setting = _getDDSEmergencyModeSetting.Execute<systemsettings>(NewDataOperation());
            
            // A missing row or an empty value is treated as disabled.
            return GetBoolFromIntegerString(setting?.settingvalue ?? string.Empty);
        }

        private static IQuery getDDSDeprecationWarningDisableSetting = Select
            .Columns(systemsettings.Columns.SETTINGVALUE)
            .From<systemsettings>()
            .Where.Column(FenteLor.systemsettings.Columns.SETTINGNUM)
            .Equals.ConstantValue(SystemSetting.ssFileServeDisablePiranhaWarning)
            .EndQuery;

        public bool GetDDSDeprecationWarningDisableStatus()
        {
            systemsettings setting = getDDSDeprecationWarningDisableSetting.Execute<systemsettings>(NewDataOperation());

            // Same parsing rules as the emergency mode setting: a missing, empty or non-numeric
            // value means false.
            return GetBoolFromIntegerString(setting?.settingvalue ?? string.Empty);
        }

        /// <summary>
        /// Counts the file service servers whose disabled flag bit is clear.
        /// </summary>
        private static IQuery _getDDSEnabledServerCount = Select
            .Columns(fileserviceserver.Columns.FLAGS.SQLCountOf())
            .From<fileserviceserver>()
            .Where.Column(fileserviceserver.Columns.FLAGS).FlagNotSet.ConstantValue(FileServiceServerFlags.fDisabledFlag)
            .EndQuery;
        
        public long GetEnabledDDSServerCount()
        {
            AggregateDataObject temp = _getDDSEnabledServerCount.Execute(NewDataOperation());

            // A null count is reported as zero servers.
            return temp.GetSqlCount(fileserviceserver.Columns.FLAGS) ?? 0;
        }
        /// <summary>
        /// Returns a boolean from an integer value stored in a string
        /// </summary>
        /// <returns></returns>
        private static bool GetBoolFromIntegerString(string settingValue)
        {
            if (string.IsNullOrEmpty(settingValue))
            {
                return false;
            }

            if (!int.TryParse(settingValue, out int settingInt))
            {
                return false;
            }
            
            return settingInt != 0;
        }
    }
}
