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
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.ROI.Data
{
    /// <summary>
    /// Provides database access for the Health Information Management System
    /// </summary>
    public class ROISystemSettingsDataAccess : DataAccessBase
    {
        /// <summary>
        /// Constructs a new data access object using the specified data source as defined in the
        /// web/app.config.
        /// </summary>
        /// <param name="datasourceName">The data source to use</param>
        public ROISystemSettingsDataAccess(string datasourceName) : base(datasourceName) {}

        /// <summary>
        /// Reads the settings table on every call; nothing is cached here.
        /// </summary>
        internal ROISystemSettings GetROISystemSettings()
        {
            // The data source name is passed along so the settings object can reach the same
            // database.
            return new ROISystemSettings(DataSourceName, NewDataOperation().Select<roisystemsettings>());
        }

    }
}
