/*
 * Data access that loads the Deficiency Notifier settings record for one data source and wraps it
 * in a DeficiencyNotifierSettings object.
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

using Meldanix.Data.Legacy;
using FenteLor;

#endregion

namespace Meldanix.Core.MedicalRecords.DeficiencyNotifier.Data
{
    /// <summary>
    /// Class containng the DataAccess for the DeficiencyNotifier settings.
    /// </summary>
    internal class DeficiencyNotifierSettingsDataAccess : DataAccessBase
    {
        public DeficiencyNotifierSettingsDataAccess(string datasourceName) : base(datasourceName)
        {
        }

        internal DeficiencyNotifierSettings GetNotifierSettings()
        {
            // The selected record goes straight to the settings constructor, which throws a
            // MedicalRecordsException when it is null, that is, when nothing is configured.
            var dataReader = NewDataOperation().Select<mrdeficiencynotifier>();
            return new DeficiencyNotifierSettings(DataSourceName, dataReader);
        }
    }
}
