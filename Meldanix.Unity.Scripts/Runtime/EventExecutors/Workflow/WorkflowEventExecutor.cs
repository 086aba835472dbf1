/*
 * Shared base for server-side workflow executors. SetParameters resolves the queue and reads the
 * three property bags, the remaining batch count and the incoming script result.
 * BeforeExecuteEvent requires the session and scoped bags and a non-negative batch count.
 * ExecuteEvent raises the workflow event with the arguments each derived class builds in its
 * BeforeExecuteEvent after calling this one. AfterExecuteEvent copies the script's result back and
 * GetResults returns it. The persistent bag is optional.
 */
using System.Collections.Generic;
using Meldanix.Unity;
using Meldanix.Unity.Scripts.Utilities;
using Meldanix.Unity.Workflow;
using Element = Meldanix.Types.Element;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow
{
  internal abstract class WorkflowEventExecutor : EventExecutor<IWorkflowScript>
  {
    public Queue Queue { get; set; }

    public PropertyBag SessionPropertyBag { get; set; }

    public PropertyBag ScopedPropertyBag { get; set; }

    public PropertyBag PersistentPropertyBag { get; set; }

    public long BatchDocumentsRemaining { get; set; }

    public bool ScriptResult { get; set; }

    /// <summary>
    /// Supplied by derived classes. It is null until their BeforeExecuteEvent builds the arguments.
    /// </summary>
    protected abstract WorkflowEventArgs WorkflowEventArgs { get; }

    public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
    {
      base.SetParameters(parameters);

      DefaultSetParametersCollection collection = new DefaultSetParametersCollection(parameters);

      LongID queueID = collection.GetLongIDParameter("QueueID");
      this.Queue = this.Application.Workflow.Queues.Find((long)queueID);

      // The queue is first looked up by ID. Only when that finds nothing is a serialized Queue
      // element deserialized instead; if that element is absent too, Queue stays null.
      if (this.Queue == null)
      {
        global::Meldanix.Unity.Services.MeldanixServices.Formatters.FullDeserializer<Queue, QueueList> deserializer =
                new global::Meldanix.Unity.Workflow.Services.MeldanixServices.Formatters.Deserializers.QueueDeserializer(this.Application);

        Element queueParm = collection.GetParameter<Element>("Queue");
        this.Queue = (queueParm != null) ? deserializer.Deserialize(queueParm) : null;
      }

      IDictionary<string, object> sessionPropertyBag = collection.GetParameter<IDictionary<string, object>>("SessionPropertyBag");
      this.SessionPropertyBag = (sessionPropertyBag != null) ? new PropertyBag(sessionPropertyBag) : null;

      IDictionary<string, object> scopedPropertyBag = collection.GetParameter<IDictionary<string, object>>("ScopedPropertyBag");
      this.ScopedPropertyBag = (scopedPropertyBag != null) ? new PropertyBag(scopedPropertyBag) : null;

      IDictionary<string, object> persistentPropertyBag = collection.GetParameter<IDictionary<string, object>>("PersistentPropertyBag");
      // No check follows for this bag, so a missing dictionary reaches the event arguments as
      // null.
      this.PersistentPropertyBag = (persistentPropertyBag != null) ? new PropertyBag(persistentPropertyBag) : null;

      this.BatchDocumentsRemaining = collection.GetLongParameter("BatchDocumentsRemaining");
      this.ScriptResult = collection.GetBooleanParameter("ScriptResult");
    }

    public override void GetResults(EventExecutor.IGetResultsCollection results)
    {
      base.GetResults(results);

      results.SetResult<bool>("ScriptResult", this.ScriptResult);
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

      // Zero is accepted and only negative counts are rejected; for example, -1 throws naming
      // BatchDocumentsRemaining.
      if (this.BatchDocumentsRemaining < 0)
      {
        throw new EventExecutor.InvalidParameterException("BatchDocumentsRemaining");
      }
    }

    protected override void ExecuteEvent()
    {
      base.ExecuteEvent();

      TypedEvent.OnWorkflowScriptExecute(this.Application, this.WorkflowEventArgs);
    }

    protected override void AfterExecuteEvent()
    {
      base.AfterExecuteEvent();

      if (this.WorkflowEventArgs == null)
      {
        // Without arguments the incoming ScriptResult is kept, and GetResults returns it
        // unchanged.
        return;
      }

      this.ScriptResult = this.WorkflowEventArgs.ScriptResult;
    }
  }
}
