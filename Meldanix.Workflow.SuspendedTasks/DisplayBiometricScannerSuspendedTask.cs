using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Has the client take a biometric scan.
    /// </summary>
    public class DisplayBiometricScannerSuspendedTask : ISuspendedTask
    {
        public DisplayBiometricScannerSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.DisplayBiometricScanner; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        public long ScannerType { get; set; }

        /// <summary>
        /// The location asked for.
        /// </summary>
        public long Location { get; set; }

        public long TemplateType { get; set; }

        public bool CanUserChangeLocation { get; set; }

        /// <summary>
        /// The scan taken.
        /// </summary>
        public byte[] BiometricData { get; set; }

        /// <summary>
        /// The location scanned.
        /// </summary>
        public long? ActualLocation { get; set; }
    }
}
