/*
 * Shared base for client workflow executors. SetParameters reads parameters strictly through
 * getParameter, which throws KeyNotFoundException for any missing name; only the persistent bag is
 * optional. Derived classes then resolve their content from ContentID and must assign EventArgs in
 * their own SetParameters override, because BeforeExecuteEvent only checks and tags it.
 * ExecuteEvent raises the client workflow event. AfterExecuteEvent copies the script result and
 * all three property bags back from the arguments, so changes the script makes become visible on
 * this executor. GetResults adds only ScriptResult.
 */
using System;
using System.Collections.Generic;
using Meldanix.Unity;
using Meldanix.Unity.Workflow;
using Meldanix.Unity.WorkView;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow
{
  internal abstract class ClientWorkflowEventExecutor : EventExecutor<IClientWorkflowScript>
  {
    public Guid InterfaceID { get; set; }

    public Queue Queue { get; set; }

    public PropertyBag SessionPropertyBag { get; set; }

    public PropertyBag ScopedPropertyBag { get; set; }

    public PropertyBag PersistentPropertyBag { get; set; }

    public long BatchDocumentsRemaining { get; set; }

    public bool ScriptResult { get; set; }

    public long ContentID { get; set; }

    /// <summary>
    /// Created by derived classes during SetParameters, after this base version has filled the
    /// queue, bags, batch count and result they pass in.
    /// </summary>
    internal ClientWorkflowEventArgs EventArgs { get; set; }

    public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
    {
      base.SetParameters(parameters);

      // Guid.Parse throws FormatException when the InterfaceID string is not a valid GUID.
      this.InterfaceID = Guid.Parse(this.getParameter<string>(parameters, "InterfaceID"));

      IDictionary<string, object> sessionPropertyBag = this.getParameter<IDictionary<string, object>>(parameters, "SessionPropertyBag");
      IDictionary<string, object> scopedPropertyBag = this.getParameter<IDictionary<string, object>>(parameters, "ScopedPropertyBag");
      IDictionary<string, object> persistentPropertyBag = null;
      // The persistent bag is read only when present, and PersistentPropertyBag stays null
      // otherwise.
      if (parameters.Contains("PersistentPropertyBag"))
      {
        persistentPropertyBag = this.getParameter<IDictionary<string, object>>(parameters, "PersistentPropertyBag");
      }
      this.SessionPropertyBag = new PropertyBag(sessionPropertyBag);
      this.ScopedPropertyBag = new PropertyBag(scopedPropertyBag);
      if (persistentPropertyBag != null)
      {
        this.PersistentPropertyBag = new PropertyBag(persistentPropertyBag);
      }

      long queueID = this.getParameter<long>(parameters, "Queue");
      this.Queue = this.Application.Workflow.Queues.Find(queueID);

      this.BatchDocumentsRemaining = this.getParameter<long>(parameters, "BatchDocumentsRemaining");
      this.ScriptResult = this.getParameter<bool>(parameters, "ScriptResult");

      this.ContentID = this.getParameter<long>(parameters, "ContentID");
    }

    protected override void BeforeExecuteEvent()
    {
      base.BeforeExecuteEvent();

      // The ID is applied only after the checks pass, so a failed check leaves EventArgs untagged.
      Guid interfaceID = this.InterfaceID;

      if (this.SessionPropertyBag == null)
      {
        throw new EventExecutor.InvalidParameterException("SessionPropertyBag");
      }

      if (this.ScopedPropertyBag == null)
      {
        throw new EventExecutor.InvalidParameterException("ScopedPropertyBag");
      }

      // Fails here, before the event is raised, when a derived SetParameters did not build
      // EventArgs.
      if (this.EventArgs == null)
      {
        throw new InvalidOperationException("Failed to create EventArgs");
      }

      this.EventArgs.UserInterfaceId = interfaceID;
    }

    protected override void ExecuteEvent()
    {
      base.ExecuteEvent();

      TypedEvent.OnClientWorkflowScriptExecute(this.Application, this.EventArgs);
    }

    protected override void AfterExecuteEvent()
    {
      base.AfterExecuteEvent();

      if (this.EventArgs == null)
      {
        return;
      }

      this.ScriptResult = this.EventArgs.ScriptResult;
      // The scoped bag comes back from the arguments' PropertyBag property. Each bag property is
      // replaced with the arguments' object, not merged into the old one.
      this.ScopedPropertyBag = this.EventArgs.PropertyBag;
      this.SessionPropertyBag = this.EventArgs.SessionPropertyBag;
      this.PersistentPropertyBag = this.EventArgs.PersistentPropertyBag;
    }

    public override void GetResults(EventExecutor.IGetResultsCollection results)
    {
      base.GetResults(results);

      results.SetResult<bool>("ScriptResult", this.ScriptResult);
    }

    protected T getParameter<T>(EventExecutor.ISetParametersCollection parameters,
                                string name)
    {
      T value;

      if (!parameters.TryGetParameter<T>(name, out value))
      {
        // A missing name is an error here, not a null to check later.
        throw new KeyNotFoundException($"Could not find parameter {name}.");
      }

      return value;
    }
  }
}
