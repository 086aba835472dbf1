/*
 * A scheduler task that runs external-deficiency processing through a static method loaded by
 * reflection from a separate assembly. Execute logs the configuration, requires the MRC product
 * license, clears the cancel flags and calls the loaded method with the shared controller. When
 * items were processed, it stores the returned end time as the new start time through
 * MirorioExtDfcyTaskMeta. OnCancel only sets the controller flag, which the loaded method receives
 * and which Execute copies into WasCancelled after the call.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Reflection;
using Meldanix.Common;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Core.License;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Logging;
using Meldanix.Localization;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.MedicalRecords.Scheduler
{
    /// <summary>
    /// This class provides the routine for processing external deficiencies.
    /// </summary>
    public class MirorioExtDfcyTask : ISchedulable
    {
        /// <summary>
        /// A static writer, so every task instance logs through the same writer.
        /// </summary>
        private static readonly ContextualTraceLogWriter _traceWriter =
            new ContextualTraceLogWriter("None", "Mirorio External Deficiencies", "");
        private bool _executionCancelled = false;
        private MirorioExtDfcyTaskConfiguration _configuration;
        private MirorioExtDfcyTaskController _taskController;
        /// <summary>
        /// A static cache: the reflection lookup runs on the first call and every instance reuses
        /// the result afterwards.
        /// </summary>
        private static MethodInfo _externalDeficienciesMethod = null;

        public MirorioExtDfcyTask(MirorioExtDfcyTaskConfiguration configuration)
        {
            _configuration = configuration;
            _taskController = new MirorioExtDfcyTaskController();
        }

        /// <summary>
        /// Reflects only whether a cancel was requested during the most recent Execute.
        /// </summary>
        public bool WasCancelled => _executionCancelled;

        public long Execute(Session session, System.IProgress<ExecuteTaskProgressInfo> progress)
        {
            _traceWriter.WriteDebug(
                string.Format(
                    "MirorioExtDfcyTask.Execute() entered: Start Time:'{0}', Use Facility Code: '{1}', Require Chart In Analysis: {2}",
                    BelviZaEmptyTime.FromEpochTime(_configuration.StartTime),
                    _configuration.UseFacilityCode, _configuration.RequireChartInAnalysis));

            // The license check runs before any state is reset or any processing starts; an
            // unlicensed data source gets an exception with a localized message.
            if (!LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.MRC))
            {
                throw new Exception(Strings.GetString("STR_RC_INSUFFICIENTPRIVILEGES"));
            }

            // Both flags are reset so that a cancel from a previous run does not mark this run as
            // cancelled.
            _executionCancelled = false;
            _taskController.CancelRequested = false;

            MirorioExtDfcyTaskResults results = ProcessExternalDeficiencies(session, _configuration.StartTime, _configuration.UseFacilityCode, _configuration.RequireChartInAnalysis, _taskController);

            // With zero items processed, StartTime is left unchanged and nothing is saved, so the
            // next run starts from the same time.
            if (results.ItemsProcessed > 0)
            {
                // The in-memory configuration is updated first, and that same object is then
                // saved, which makes the end time the start of the next window.
                _configuration.StartTime = results.EndTime; 
                MirorioExtDfcyTaskMeta taskMeta = new MirorioExtDfcyTaskMeta();
                taskMeta.SetTaskConfiguration(session, _configuration.TaskID, _configuration);
            }

            // Must check IsCancelRequested before checking results WasCanceled since the
            // task may have completed based on results.ItemsProcessed being zero before
            // the results cancellation state was updated.
            if (_taskController.CancelRequested)
            {
                _executionCancelled = true;
            }

            _traceWriter.WriteDebug("MirorioExtDfcyTask Complete: {0} items(s) processed.", results.ItemsProcessed);
            return results.ItemsProcessed;
        }

        public void OnCancel()
        {
            _traceWriter.WriteDebug("Cancellation requested...");
            _taskController.CancelRequested = true;
        }
        
        /// <summary>
        /// The controller is passed straight through, so the loaded method sees later changes that
        /// OnCancel makes to CancelRequested.
        /// </summary>
        private static MirorioExtDfcyTaskResults ProcessExternalDeficiencies(Session session, long startTime, bool useFacilityCode, bool requireChartInAnalysis, MirorioExtDfcyTaskController taskController = null)
        {
            if (_externalDeficienciesMethod == null)
            {
                // The assembly is loaded from the executing directory. GetType with throwOnError
                // true throws if the type is absent, and GetMethod matches these exact five
                // parameter types.
                _externalDeficienciesMethod = Assembly.LoadFrom(FilePathUtils.CurrentExecutingDirectory + "Meldanix.Integrations.Mirorio.ExternalDeficiencies.dll")
                    .GetType($"Meldanix.Integrations.Mirorio.ExternalDeficiencies", true)
                    .GetMethod("ProcessDeficiencies", new Type[] { typeof(Session), typeof(long), typeof(bool), typeof(bool), typeof(MirorioExtDfcyTaskController) });
            }
            // The null target means a static method is invoked. Exceptions thrown inside it arrive
            // wrapped in TargetInvocationException, and the result is cast directly to the results
            // type.
            return (MirorioExtDfcyTaskResults)_externalDeficienciesMethod.Invoke(null, new object[] { session, startTime, useFacilityCode, requireChartInAnalysis, taskController });
        }
    }

    /// <summary>
    /// Allows the user interface to control the task once initiated.
    /// </summary>
    public class MirorioExtDfcyTaskController
    {
        /// <summary>
        /// Written by OnCancel and read by Execute after the call, with the same instance also
        /// handed to the loaded method.
        /// </summary>
        public bool CancelRequested { get; set; }
    }

    /// <summary>
    /// The type returned by the call to process the external deficiencies.
    /// </summary>
    public class MirorioExtDfcyTaskResults
    {
        public long ItemsProcessed { get; set; }

        /// <summary>
        /// Execute stores this value as the next StartTime, so it must use the same epoch-time
        /// format that StartTime uses.
        /// </summary>
        public long EndTime { get; set; }
    };
}
