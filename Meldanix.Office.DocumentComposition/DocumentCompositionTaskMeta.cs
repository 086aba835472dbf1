using System;
using System.Threading;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Core;
using Module = Meldanix.DocumentComposition.Core.Modules.Module;
using Meldanix.Core.License;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.DocumentComposition.Core.Data;
using Meldanix.DocumentComposition.Core.Modules;
using Meldanix.DocumentComposition.Shared.Data;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Types;
using Microsoft.Extensions.Logging;

namespace Meldanix.Office.DocumentComposition
{
    /// <summary>
    /// Represents the meta object for the document composition task: it composes and archives the
    /// composition requests queued for batch processing (BatchModule.AddBatchRequest with
    /// synchronous false, e.g. the workflow Compose Document action). The task type keeps no
    /// settings of its own.
    /// </summary>
    public class DocumentCompositionTaskMeta : ISchedulerTaskMeta
    {
        /// <summary>
        /// Checks if the user can access this task type in the Client interface.
        /// </summary>
        /// <param name="session">The Session performing the check.</param>
        /// <returns>True when Document Composition or Enterprise Document Composition is licensed
        /// and the user may compose documents.</returns>
        public bool IsAvailableToUser(Session session)
        {
            return IsLicensed(session) && new ConfigModule(session).DoesUserHaveDocCompPrivilege();
        }

        /// <summary>
        /// A fresh instance per lookup, so cancel state is never shared between runs; taskId is not
        /// used because the queue is global.
        /// </summary>
        public ISchedulable FindSchedulableTask(Session session, long taskId)
        {
            return new Schedulable();
        }

        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, long taskId)
        {
            return null;
        }

        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, Element element)
        {
            return null;
        }

        public void SetTaskConfiguration(Session session, long taskId, ISchedulerTaskConfiguration configuration)
        {
        }

        public void DeleteTaskConfiguration(Session session, long taskId)
        {
        }

        /// <summary>
        /// Nothing is cached here.
        /// </summary>
        public void OnCacheReset(string dataSourceName)
        {
        }

        public string GetLocalizedTaskTypeName()
        {
            return Strings.GetString("STR_RC_DOCUMENT_COMPOSITION_TASK");
        }

        public void WriteTaskConfigurationToReport(Session session, long taskId, ReportItemGroup report)
        {
        }

        /// <summary>
        /// Describes the count of requests a run composed and archived.
        /// </summary>
        public string ProcessedCountLabel
        {
            get { return Strings.GetString("STR_RC_DOCUMENT_COMPOSITION_REQUESTS_PROCESSED"); }
        }

        /// <summary>
        /// The same licences BatchModule requires for a request, synchronous or queued.
        /// </summary>
        private static bool IsLicensed(Session session)
        {
            ILicenseManager licenseManager = LicenseManager.GetLicenseManager(session.DataSourceName);
            return licenseManager.IsProductLicensed(session, ServerProductCode.DocumentComposition)
                || licenseManager.IsProductLicensed(session, ServerProductCode.EnterpriseDocumentComposition);
        }

        private class Schedulable : ISchedulable
        {
            private readonly CancellationTokenSource _cts = new CancellationTokenSource();

            public bool WasCancelled
            {
                get { return _cts.IsCancellationRequested; }
            }

            /// <summary>
            /// Claims up to WorkBatchSize queued requests for the session's workstation and, one
            /// at a time, composes and archives each as BatchModule does for a synchronous
            /// request. A composed request is removed from the queue; a failed one keeps its row
            /// with its error count and message. Returns the number composed.
            /// </summary>
            public long Execute(Session session, IProgress<ExecuteTaskProgressInfo> progress)
            {
                ILicenseManager licenseManager = LicenseManager.GetLicenseManager(session.DataSourceName);
                if (!licenseManager.TryAcquireServerLicense(ServerProductCode.DocumentComposition, out LicenseBase _)
                    && !licenseManager.TryAcquireServerLicense(ServerProductCode.EnterpriseDocumentComposition, out LicenseBase _))
                {
                    throw new InvalidLicensingException(
                        "You must have a license for Document Composition or Enterprise Document Composition to access this service.");
                }

                long composed = 0;
                using (Module module = new Module(session))
                {
                    foreach (DocumentRequestData data in module.GetRequests(BatchDataAccess.WorkBatchSize, session.WorkstationID))
                    {
                        // The requests not reached stay claimed by this workstation for its next run.
                        if (_cts.IsCancellationRequested)
                        {
                            break;
                        }

                        try
                        {
                            DocumentRequest request = new DocumentRequest(data);
                            module.ComposeDocument(request);
                            module.ArchiveDocument(request);
                            module.RequestComplete(data);
                            composed++;
                        }
                        catch (Exception ex)
                        {
                            Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", ex);
                            module.RequestFailed(data, ex);
                        }
                    }
                }
                return composed;
            }

            public void OnCancel()
            {
                _cts.Cancel();
            }
        }
    }
}
