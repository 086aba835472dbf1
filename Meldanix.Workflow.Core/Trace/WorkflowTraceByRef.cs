/*
 * Object derived from MarshalByRefObject, so callers in another application domain can write trace
 * messages for one fixed session through a proxy. Each call looks up that session's tracer through
 * WorkflowTrace.GetWorkflowTrace and writes at Messages or Errors level.
 */
using Meldanix.Server.Workflow;
using Meldanix.Workflow.Shared;
using System;

namespace Meldanix.Workflow.Core.Trace
{
    class WorkflowTraceByRef : MarshalByRefObject, IWorkflowTraceByRef
    {
        readonly Meldanix.Core.Session _session;

        public WorkflowTraceByRef(Meldanix.Core.Session session)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            _session = session;
        }

        public void Write(string message, params object[] args)
        {
            Guard.DoNotVerify(message);
            Guard.DoNotVerify(args);

            // The tracer is looked up on each call instead of being cached here.
            WorkflowTrace.GetWorkflowTrace(_session).Write(WorkflowTraceLevel.Messages, message, args);
        }

        public void WriteError(string message, params object[] args)
        {
            Guard.DoNotVerify(message);
            Guard.DoNotVerify(args);

            WorkflowTrace.GetWorkflowTrace(_session).Write(WorkflowTraceLevel.Errors, message, args);
        }
    }
}
