using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Lets the user sign the document with one of the certificates.
    /// </summary>
    public class SignDocumentSuspendedTask : ISuspendedTask
    {
        public SignDocumentSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.SignDocument; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        public System.Security.Cryptography.X509Certificates.X509CertificateCollection Certificates { get; set; }

        /// <summary>
        /// The thumbprint of the certificate the user chose.
        /// </summary>
        public string ThumbPrint { get; set; }
    }
}
