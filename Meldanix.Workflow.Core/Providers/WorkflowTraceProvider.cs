/*
 * Hands out workflow trace objects, using the session-specific trace when a session is given and
 * the parameterless trace otherwise.
 */
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Providers {
  [DependencyInjected (global::Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof (IWorkflowTraceProvider))]
  internal class WorkflowTraceProvider : IWorkflowTraceProvider {

    public WorkflowTraceProvider () {
      return;
    }

    public IWorkflowTrace GetWorkflowTrace (Meldanix.ISession session) {
      Guard.DoNotVerify (session);
      // A null session is accepted and falls back to GetWorkflowTrace(), so callers without a
      // session still get a trace.
      if (session != null) {
        return WorkflowTrace.GetWorkflowTrace (session);
      } else {
        return GetWorkflowTrace ();
      }
    }

    public IWorkflowTrace GetWorkflowTrace () {
      return WorkflowTrace.GetWorkflowTrace ();
    }

  } // end of class WorkflowTraceProvider

} // end of namespace Meldanix.Workflow.Core.Providers
