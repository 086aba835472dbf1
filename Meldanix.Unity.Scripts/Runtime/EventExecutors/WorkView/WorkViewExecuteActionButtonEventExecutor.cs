/*
 * Runs a script's action-button handler. Application, Object and a session property bag are
 * deserialized from the parameters and validated, then wrapped in a
 * WorkViewExecuteActionButtonScriptEventArgs that is passed to the script. After the script runs,
 * its result, display content type, content string and UI actions are copied off those event args,
 * and GetResults writes them back as serialized elements or plain values. The EventArgs property
 * carries state between the steps, so the parameters must be set before the event executes and the
 * results read after.
 */
using System.Collections.Generic;

using Meldanix.Unity.WorkView;
using Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters;
using Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers;
using Meldanix.Unity.Workflow;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView
{
    /// <summary>
    /// Class to support executing the
    /// <see cref="IWorkViewExecuteActionButtonScript.OnWorkViewExecuteActionButtonScript"/>
    /// event on the script.
    /// </summary>
    internal class WorkViewExecuteActionButtonEventExecutor : EventExecutor<IWorkViewExecuteActionButtonScript>
    {
        #region Properties

        #region Parameters

        /// <summary>
        /// Gets or sets Application passed to the script.
        /// </summary>
        public Meldanix.Unity.WorkView.Application WorkViewApplication { get; set; }

        /// <summary>
        /// Gets or sets Object passed to the script.
        /// </summary>
        public Object Object { get; set; }

        /// <summary>
        /// Gets or sets SessionPropertyBag passed to the script.
        /// </summary>
        public PropertyBag SessionPropertyBag { get; set; }

        #endregion

        #region Results
                
        /// <summary>
        /// Gets ScriptResult returned from the script.
        /// </summary>
        public ScriptResult ScriptResult { get; private set; }

        /// <summary>
        /// Gets ContentType returned from the script.
        /// </summary>
        public DisplayContentType ContentType { get; private set; }

        /// <summary>
        /// Gets Content returned from the script.
        /// </summary>
        public string Content { get; private set; }

        /// <summary>
        /// Gets UiActions returned from the script.
        /// </summary>
        public UIActionList UiActions { get; private set; }

        #endregion

        #region Instance

        /// <summary>
        /// Created only once validation in BeforeExecuteEvent succeeds; AfterExecuteEvent treats a
        /// null value as "no script output".
        /// </summary>
        private WorkViewExecuteActionButtonScriptEventArgs EventArgs { get; set; }

        #endregion

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void SetParameters(ISetParametersCollection parameters)
        {
            base.SetParameters(parameters);

            // Missing parameters leave their properties null here; they are rejected in
            // BeforeExecuteEvent, not during deserialization.
            var parametersCollection = new DefaultSetParametersCollection(parameters);
            Types.Element applicationElement = parametersCollection.GetParameter<Types.Element>("Application");
            // The deserializers take the base executor's Application, not the WorkViewApplication
            // property being assigned.
            this.WorkViewApplication = applicationElement != null ? new ApplicationDeserializer(this.Application).Deserialize(applicationElement) : null;

            Types.Element objectElement = parametersCollection.GetParameter<Types.Element>("Object");
            this.Object = objectElement != null ? new ObjectDeserializer(this.Application).Deserialize(objectElement) : null;

            IDictionary<string, object> sessionPropertyBag = parametersCollection.GetParameter<IDictionary<string, object>>("SessionPropertyBag");
            // The dictionary is wrapped in a PropertyBag for the script to use.
            this.SessionPropertyBag = sessionPropertyBag != null ? new PropertyBag(sessionPropertyBag) : null;
        }

        /// <inheritdoc />
        public override void GetResults(IGetResultsCollection results)
        {
            base.GetResults(results);

            Types.Element scriptResultElement =
                this.ScriptResult != null
                    ? new ScriptResultSerializer().Serialize(this.ScriptResult)
                    : null;
            results.SetResult("ScriptResult", scriptResultElement);

            // A null UI action list is written as a null result rather than as an empty list.
            Types.ElementList uiActionsElement =
                this.UiActions != null
                    ? new UIActionSerializer().SerializeList(this.UiActions)
                    : null;
            results.SetResult("UiActions", uiActionsElement);

            // The enum is cast to long, so the caller receives its numeric value. If
            // AfterExecuteEvent returned early, this is the enum's default, which is zero.
            results.SetResult("ContentType", (long)this.ContentType);
            // Content is a plain string and goes out without serialization, possibly as null.
            results.SetResult("Content", this.Content);
        }

        /// <inheritdoc />
        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            // All three parameters are required and are checked in this order, so the exception
            // names the first one that is missing.
            if (this.WorkViewApplication == null)
            {
                throw new InvalidParameterException("Application");
            }

            if (this.Object == null)
            {
                throw new InvalidParameterException("Object");
            }

            if (this.SessionPropertyBag == null)
            {
                throw new InvalidParameterException("SessionPropertyBag");
            }

            this.EventArgs = new WorkViewExecuteActionButtonScriptEventArgs(
                this.WorkViewApplication,
                this.Object,
                this.SessionPropertyBag);
        }

        /// <summary>
        /// Called to invoke the specific script method.
        /// </summary>
        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();

            // The script sets its output on these event args, which AfterExecuteEvent then reads.
            TypedEvent.OnWorkViewExecuteActionButtonScript(this.Application, this.EventArgs);
        }

        /// <summary>
        /// Called after invoking the specific script method.
        /// </summary>
        protected override void AfterExecuteEvent()
        {
            base.AfterExecuteEvent();

            // Null when BeforeExecuteEvent threw or never ran, which leaves every result at its
            // default.
            if (this.EventArgs == null)
            {
                return;
            }

            this.ScriptResult = this.EventArgs.ScriptResult;
            this.ContentType = this.EventArgs.ContentType;
            this.Content = this.EventArgs.Content;
            // The event args expose the list as UIActions, which is stored in the UiActions
            // property.
            this.UiActions = this.EventArgs.UIActions;
        }

        #endregion
    }
}
