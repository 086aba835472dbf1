/*
 * Reads two named values from the system settings table for the binary change monitor: the
 * document type group setting and the lifecycle setting. Both getters run the same shared query,
 * passing a different setting name as its single parameter. Each call opens a new database context
 * on the stored data source name, so nothing is cached between calls.
 */
using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Linq;
using Meldanix.Core.MedicalRecords.EpicWorkflowNotifier.Domain;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.EpicWorkflowNotifier.ConfigurationAdapter
{
    public class SystemSettingsDataAccess : ISystemSettingsDataAccess
    {
        private string _dataSourceName;
        private readonly string SYSTEM_SETTINGS_BINARYCHANGEMONITOR_DOCUMENTTYPEGROUPS = "BinaryChangeMonitor_DocumentTypeGroups";
        private readonly string SYSTEM_SETTINGS_BINARYCHANGEMONITOR_LIFECYCLE = "BinaryChangeMonitor_LifeCycle";

        public SystemSettingsDataAccess(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        /// <summary>
        /// SingleOrDefault returns null when no row has the name and throws
        /// InvalidOperationException when more than one does; the value comes back as the raw
        /// string.
        /// </summary>
        public string GetBinaryChangeMonitorDocumentTypeGroupId()
        {
            // Get the BinaryChangeMonitor_DocumentTypeGroups setting from SystemSettings table
            return new DatabaseContext(this._dataSourceName).Execute(
                _getSettingValueBySettingName,
                new object[] { SYSTEM_SETTINGS_BINARYCHANGEMONITOR_DOCUMENTTYPEGROUPS })
                    .Select(ado => ado.GetDataObject<systemsettings>().settingvalue)
                .SingleOrDefault();
        }

        public string GetBinaryChangeMonitorLifeCycle()
        {
            // Get the BinaryChangeMonitor_LifeCycle setting from SystemSettings table
            return new DatabaseContext(this._dataSourceName).Execute(
                _getSettingValueBySettingName,
                new object[] { SYSTEM_SETTINGS_BINARYCHANGEMONITOR_LIFECYCLE })
                    .Select(ado => ado.GetDataObject<systemsettings>().settingvalue)
                .SingleOrDefault();
        }

        /// <summary>
        /// Built once and shared by both getters; the Value placeholder takes the setting name from
        /// the parameter array passed to Execute.
        /// </summary>
        private static readonly IQuery _getSettingValueBySettingName = 
            Select
                .Columns(systemsettings.Columns.SETTINGVALUE)
                .From<systemsettings>()
                .Where
                    .Column(systemsettings.Columns.SETTINGNAME).Equals.Value
            .EndQuery;
        }
}
