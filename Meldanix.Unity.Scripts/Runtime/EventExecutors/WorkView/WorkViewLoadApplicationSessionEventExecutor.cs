/*
 * Runs the WorkView load-application-session script event. The inputs are a serialized application
 * element and a session dictionary, which become domain objects, are checked, are wrapped in event
 * arguments and are raised through TypedEvent; the script's result is then serialized back out.
 * SetParameters fills the public properties, and BeforeExecuteEvent validates them and builds
 * EventArgs. ExecuteEvent raises the event with those arguments, AfterExecuteEvent copies
 * ScriptResult from them, and GetResults writes it.
 */
using Meldanix.Unity.WorkView;
using Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers;
using Meldanix.Unity.Workflow;
using System.Collections.Generic;
using Element = Meldanix.Types.Element;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView
{
  internal class WorkViewLoadApplicationSessionEventExecutor : EventExecutor<IWorkViewLoadApplicationSessionScript>
  {
    public Meldanix.Unity.WorkView.Application WorkViewApplication { get; set; }

    public PropertyBag SessionPropertyBag { get; set; }

    /// <summary>
    /// Set only from the event arguments after execution. If the arguments were never built it
    /// stays null, and GetResults then emits a null element.
    /// </summary>
    public Meldanix.Unity.WorkView.ScriptResult ScriptResult { get; private set; }

    private WorkViewLoadApplicationSessionEventArgs EventArgs { get; set; }

    public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
    {
      base.SetParameters(parameters);

      DefaultSetParametersCollection collection = new DefaultSetParametersCollection(parameters);

      Element workViewApplication = collection.GetParameter<Element>("Application");
      // A missing Application element leaves the property null here instead of throwing.
      // BeforeExecuteEvent turns that null into an InvalidParameterException naming the parameter.
      this.WorkViewApplication = (workViewApplication != null) ? new ApplicationDeserializer(this.Application).Deserialize(workViewApplication) : null;

      IDictionary<string, object> sessionPropertyBag = collection.GetParameter<IDictionary<string, object>>("SessionPropertyBag");
      // The dictionary is wrapped in a PropertyBag. A missing dictionary gives null, which
      // BeforeExecuteEvent rejects.
      this.SessionPropertyBag = (sessionPropertyBag != null) ? new PropertyBag(sessionPropertyBag) : null;
    }

    public override void GetResults(EventExecutor.IGetResultsCollection results)
    {
      base.GetResults(results);

      Element scriptResult = (this.ScriptResult != null) ? new ScriptResultSerializer().Serialize(this.ScriptResult) : null;
      results.SetResult<Element>("ScriptResult", scriptResult);
    }

    protected override void BeforeExecuteEvent()
    {
      base.BeforeExecuteEvent();

      if (this.WorkViewApplication == null)
      {
        throw new EventExecutor.InvalidParameterException("Application");
      }

      if (this.SessionPropertyBag == null)
      {
        throw new EventExecutor.InvalidParameterException("SessionPropertyBag");
      }

      // Reached only when both inputs are present, so the event arguments never hold a null
      // application or bag.
      this.EventArgs = new WorkViewLoadApplicationSessionEventArgs(this.WorkViewApplication,
                                                                     this.SessionPropertyBag);
    }

    protected override void ExecuteEvent()
    {
      base.ExecuteEvent();

      TypedEvent.OnWorkViewLoadApplicationSession(this.Application,
                                                    this.EventArgs);
    }

    protected override void AfterExecuteEvent()
    {
      base.AfterExecuteEvent();

      if (this.EventArgs == null)
      {
        // Without event arguments, BeforeExecuteEvent stopped before building them, so
        // ScriptResult keeps its current value.
        return;
      }

      this.ScriptResult = EventArgs.ScriptResult;
    }
  }
}
