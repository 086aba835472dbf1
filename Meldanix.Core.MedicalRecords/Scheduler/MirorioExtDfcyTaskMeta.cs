/*
 * Scheduler metadata for the external-deficiency task, which keeps its three settings as named
 * values on a single external-system entry. GetTaskConfiguration reads and parses those values,
 * and SetTaskConfiguration writes them back as strings. FindSchedulableTask builds a task from a
 * freshly read configuration. Availability depends on the same MRC license that Execute checks,
 * and deletion, cache reset and report writing do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Core.License;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Localization;
using Meldanix.Types;
using MeldanixConvert = Meldanix.Common.Utility.Convert;

namespace Meldanix.Core.MedicalRecords.Scheduler
{
    public class MirorioExtDfcyTaskMeta : ISchedulerTaskMeta
    {
        /// <summary>
        /// These key strings are used for both reading and writing, so they must stay identical in
        /// both paths.
        /// </summary>
        private const string START_TIME = "Start Time";
        private const string USE_FACILITY_CODE = "Use Facility Code";
        private const string REQUIRE_CHART_IN_ANALYSIS = "Require Chart In Analysis";
        public string ProcessedCountLabel
        {
            get { return Strings.GetString("STR_RC_MIRORIO_SCHEDULER_EXTDFCY_COUNT"); }
        }

        public void DeleteTaskConfiguration(Session session, long taskId)
        {
            // do nothing
        }

        public ISchedulable FindSchedulableTask(Session session, long taskId)
        {
            // Each call reads the configuration from storage again, so a newly created task sees
            // the start time that Execute last saved.
            return new MirorioExtDfcyTask(GetTaskConfiguration(session, taskId) as MirorioExtDfcyTaskConfiguration);
        }

        public string GetLocalizedTaskTypeName()
        {
            return Strings.GetString("STR_RC_MIRORIO_SCHEDULER_EXTDFCY_TASKPROVIDER_NAME");
        }

        /// <summary>
        /// Builds the configuration from the element alone; the session is not used.
        /// </summary>
        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, Element element)
        {
            return new MirorioExtDfcyTaskConfiguration(element);
        }

        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, long taskId)
        {
            // These defaults, 0, false and false, are returned whenever reading fails.
            long startTime = 0;
            bool useFacilityCode = false;
            bool requireChartInAnalysis = false;

            try
            {
                ExternalSystem externalSystem = ExternalSystemManager.GetExternalSystemManager(session.DataSourceName).GetExternalSystem((ExternalSystemType)MirorioAppDefs.ExternalSystemType.MirorioExternalDeficiency, 0);
                // The stored text is parsed with invariant culture, matching the ToString output
                // written by SetTaskConfiguration.
                startTime = MeldanixConvert.ConvertToInt64InvariantCulture(ExternalSystemValues.GetExternalSystemValue(session, externalSystem, START_TIME).Value);
                useFacilityCode = MeldanixConvert.ConvertToBooleanInvariantCulture(ExternalSystemValues.GetExternalSystemValue(session, externalSystem, USE_FACILITY_CODE).Value);
                // Only this read uses the null-conditional operator, so a missing value object
                // passes null to the converter instead of throwing at this point.
                requireChartInAnalysis = MeldanixConvert.ConvertToBooleanInvariantCulture(ExternalSystemValues.GetExternalSystemValue(session, externalSystem, REQUIRE_CHART_IN_ANALYSIS)?.Value);
            }
            catch {}

            // The task id always comes from the argument, not from stored data.
            return new MirorioExtDfcyTaskConfiguration(taskId, startTime, useFacilityCode, requireChartInAnalysis);
        }

        public bool IsAvailableToUser(Session session)
        {
            return LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.MRC);
        }

        public void OnCacheReset(string dataSourceName)
        {
            // do nothing
        }

        public void SetTaskConfiguration(Session session, long taskId, ISchedulerTaskConfiguration configuration)
        {
            MirorioExtDfcyTaskConfiguration taskConfiguration = configuration as MirorioExtDfcyTaskConfiguration;
            // A TaskID of 0 is treated as unassigned and is filled in on the passed object itself,
            // which the caller then sees.
            if (taskConfiguration.TaskID == 0)
            {
                taskConfiguration.TaskID = taskId;
            }

            ExternalSystem externalSystem = ExternalSystemManager.GetExternalSystemManager(session.DataSourceName).GetExternalSystem((ExternalSystemType)MirorioAppDefs.ExternalSystemType.MirorioExternalDeficiency, 0);
            // All three values are written as strings, for example "True" or "False" for the
            // flags, and the long start time in its default format.
            ExternalSystemValues.SetExternalSystemValue(session, externalSystem, START_TIME, taskConfiguration.StartTime.ToString());
            ExternalSystemValues.SetExternalSystemValue(session, externalSystem, USE_FACILITY_CODE, taskConfiguration.UseFacilityCode.ToString());
            ExternalSystemValues.SetExternalSystemValue(session, externalSystem, REQUIRE_CHART_IN_ANALYSIS, taskConfiguration.RequireChartInAnalysis.ToString());
        }

        public void WriteTaskConfigurationToReport(Session session, long taskId, ReportItemGroup report)
        {
            // do nothing
        }
    }
}
