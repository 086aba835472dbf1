/*
 * Shared base for approval-condition executors. It reads the queue by ID and the session and
 * scoped property bags, and requires both bags before the event runs. It evaluates the condition
 * through TypedEvent using the arguments each derived class exposes through the abstract
 * WorkflowApprovalConditionArgs property, and returns the boolean outcome as ConditionResult.
 * Derived classes build those arguments in their own BeforeExecuteEvent after calling this one, so
 * the arguments exist when ExecuteEvent runs.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow.Approvals
{
  using System.Collections.Generic;
  using Meldanix.Unity;
  using Meldanix.Unity.Scripts.Utilities;
  using Meldanix.Unity.Workflow;

  internal abstract class WorkflowApprovalConditionEventExecutor : EventExecutor<IWorkflowApprovalConditionScript>
  {
    public Queue Queue { get; set; }

    public PropertyBag SessionPropertyBag { get; set; }

    public PropertyBag ScopedPropertyBag { get; set; }

    /// <summary>
    /// Not read from the parameters. It holds the default false until ExecuteEvent stores the
    /// evaluation outcome.
    /// </summary>
    public bool ConditionResult { get; set; }

    protected abstract WorkflowApprovalConditionArgs WorkflowApprovalConditionArgs { get; }

    public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
    {
      base.SetParameters(parameters);

      DefaultSetParametersCollection collection = new DefaultSetParametersCollection(parameters);

      LongID queueID = collection.GetLongIDParameter("QueueID");
      this.Queue = this.Application.Workflow.Queues.Find((long)queueID);

      IDictionary<string, object> sessionPropertyBag = collection.GetParameter<IDictionary<string, object>>("SessionPropertyBag");
      this.SessionPropertyBag = (sessionPropertyBag != null) ? new PropertyBag(sessionPropertyBag) : null;

      IDictionary<string, object> scopedPropertyBag = collection.GetParameter<IDictionary<string, object>>("ScopedPropertyBag");
      this.ScopedPropertyBag = (scopedPropertyBag != null) ? new PropertyBag(scopedPropertyBag) : null;
    }

    public override void GetResults(EventExecutor.IGetResultsCollection results)
    {
      base.GetResults(results);

      // If evaluation never ran, the value written here is false.
      results.SetResult<bool>("ConditionResult", this.ConditionResult);
    }

    protected override void BeforeExecuteEvent()
    {
      base.BeforeExecuteEvent();

      if (this.SessionPropertyBag == null)
      {
        throw new EventExecutor.InvalidParameterException("SessionPropertyBag");
      }

      if (this.ScopedPropertyBag == null)
      {
        throw new EventExecutor.InvalidParameterException("ScopedPropertyBag");
      }
    }

    protected override void ExecuteEvent()
    {
      base.ExecuteEvent();

      this.ConditionResult = TypedEvent.Evaluate(this.Application, this.WorkflowApprovalConditionArgs);
    }
  }
}
