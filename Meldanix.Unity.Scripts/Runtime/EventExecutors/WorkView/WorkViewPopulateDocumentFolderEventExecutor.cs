/*
 * Runs the WorkView populate-document-folder script event. SetParameters deserializes the
 * application, populate object and folder elements and wraps the session dictionary.
 * BeforeExecuteEvent requires all four inputs and packs them into event arguments, and
 * ExecuteEvent raises the event through TypedEvent. AfterExecuteEvent copies the script result and
 * the list of document IDs out of the arguments, and GetResults serializes the result with the IDs
 * attached. The inputs are checked in a fixed order (Application, PopulateDocumentFolderObject,
 * DocumentFolder, SessionPropertyBag), so when several are missing the exception names the first.
 */
using System.Collections.Generic;
using Meldanix.Unity.Scripts.Utilities;
using Meldanix.Unity.WorkView;
using Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers;
using Meldanix.Unity.Workflow;
using Element = Meldanix.Types.Element;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView
{
  internal class WorkViewPopulateDocumentFolderEventExecutor : EventExecutor<IWorkViewPopulateDocumentFolderScript>
  {
    public Meldanix.Unity.WorkView.Application WorkViewApplication { get; set; }

    public PopulateDocumentFolderObject PopulateDocumentFolderObject { get; set; }

    public DocumentFolder DocumentFolder { get; set; }

    public PropertyBag SessionPropertyBag { get; set; }

    public Meldanix.Unity.WorkView.ScriptResult ScriptResult { get; private set; }

    /// <summary>
    /// Read back from the event arguments after execution. It is not sent as a separate result but
    /// is carried inside the serialized ScriptResult element.
    /// </summary>
    public IList<long> DocumentIDs { get; private set; }

    private WorkViewPopulateDocumentFolderEventArgs EventArgs { get; set; }

    public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
    {
      base.SetParameters(parameters);

      DefaultSetParametersCollection collection = new DefaultSetParametersCollection(parameters);

      Element workViewApplication = collection.GetParameter<Element>("Application");
      this.WorkViewApplication = (workViewApplication != null) ? new ApplicationDeserializer(this.Application).Deserialize(workViewApplication) : null;

      Element populateObject = collection.GetParameter<Element>("PopulateDocumentFolderObject");
      // Each serialized input follows the same pattern. A missing element becomes null here and is
      // reported later by BeforeExecuteEvent, so SetParameters itself does not throw for absent
      // inputs.
      this.PopulateDocumentFolderObject = (populateObject != null) ? new PopulateDocumentFolderObjectDeserializer(this.Application).Deserialize(populateObject) : null;

      Element documentFolder = collection.GetParameter<Element>("DocumentFolder");
      this.DocumentFolder = (documentFolder != null) ? new DocumentFolderDeserializer(this.Application).Deserialize(documentFolder) : null;

      IDictionary<string, object> sessionPropertyBag = collection.GetParameter<IDictionary<string, object>>("SessionPropertyBag");
      this.SessionPropertyBag = (sessionPropertyBag != null) ? new PropertyBag(sessionPropertyBag) : null;
    }

    public override void GetResults(EventExecutor.IGetResultsCollection results)
    {
      base.GetResults(results);

      Element scriptResult = (this.ScriptResult != null) ? new ScriptResultSerializer().Serialize(this.ScriptResult) : null;
      // The document IDs are attached to the ScriptResult element as a DocumentIDs property. With
      // no script result, the null-conditional skips this and a null element is sent. The as-cast
      // passes the list through only when it is a List<long>; any other IList gives null.
      scriptResult?.SetProperty("DocumentIDs", this.DocumentIDs as List<long>);
      results.SetResult<Element>("ScriptResult", scriptResult);
    }

    protected override void BeforeExecuteEvent()
    {
      base.BeforeExecuteEvent();

      if (this.WorkViewApplication == null)
      {
        throw new EventExecutor.InvalidParameterException("Application");
      }

      if (this.PopulateDocumentFolderObject == null)
      {
        throw new EventExecutor.InvalidParameterException("PopulateDocumentFolderObject");
      }

      if (this.DocumentFolder == null)
      {
        throw new EventExecutor.InvalidParameterException("DocumentFolder");
      }

      if (this.SessionPropertyBag == null)
      {
        throw new EventExecutor.InvalidParameterException("SessionPropertyBag");
      }

      // All four inputs are non-null by this point.
      this.EventArgs = new WorkViewPopulateDocumentFolderEventArgs(this.WorkViewApplication,
                                                                     this.PopulateDocumentFolderObject,
                                                                     this.DocumentFolder,
                                                                     this.SessionPropertyBag);
    }

    protected override void ExecuteEvent()
    {
      base.ExecuteEvent();

      TypedEvent.OnWorkViewPopulateDocumentFolder(this.Application,
                                                    this.EventArgs);
    }

    protected override void AfterExecuteEvent()
    {
      base.AfterExecuteEvent();

      if (this.EventArgs == null)
      {
        // Without event arguments there is nothing to read, so ScriptResult and DocumentIDs keep
        // their prior values.
        return;
      }

      this.ScriptResult = this.EventArgs.ScriptResult;
      this.DocumentIDs = this.EventArgs.DocumentIDs;
    }
  }
}
