/*
 * Runs a script's create-object handler. SetParameters turns the incoming parameter elements into
 * WorkView objects. BeforeExecuteEvent rejects missing required values and packs them into a
 * WorkViewCreateObjectEventArgs, and ExecuteEvent hands that to the script. AfterExecuteEvent
 * copies what the script left on those event args into the result properties, and GetResults
 * serializes them for the caller. The EventArgs property is the only state linking these steps, so
 * SetParameters has to run before BeforeExecuteEvent, and GetResults only has script output once
 * AfterExecuteEvent has run.
 */
using System;
using System.Collections.Generic;

using Meldanix.Unity.WorkView;
using Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters;
using Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers;
using Meldanix.Unity.Workflow;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView
{
    /// <summary>
    /// Class to support executing the <see cref="IWorkViewCreateObjectScript.OnWorkViewCreateObject"/>
    /// event on the script.
    /// </summary>
    internal class WorkViewCreateObjectEventExecutor : EventExecutor<IWorkViewCreateObjectScript>
    {
        #region Properties

        #region Parameters

        /// <summary>
        /// Gets or sets Application passed to the script.
        /// </summary>
        public Meldanix.Unity.WorkView.Application WorkViewApplication { get; set; }

        /// <summary>
        /// Gets or sets CreateObject passed to the script.
        /// </summary>
        public CreateObject CreateObject { get; set; }

        /// <summary>
        /// Gets or sets ContextObject passed to the script.
        /// </summary>
        public CreateObjectBaseObject ContextObject { get; set; }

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
        /// Gets ModifiedAttributeValues returned from the script.
        /// </summary>
        public AttributeValueList ModifiedAttributeValues { get; private set; }

        /// <summary>
        /// Gets ClearedAttributeValues returned from the script.
        /// </summary>
        public Types.ElementList ClearedAttributeValues { get; private set; }

        /// <summary>
        /// Gets whether the script wants to change the focus to the object being
        /// processed.
        /// </summary>
        public bool Activate { get; private set; }

        #endregion

        #region Instance

        /// <summary>
        /// Assigned only at the end of BeforeExecuteEvent, after every required parameter has
        /// passed its check, so it stays null if validation throws.
        /// </summary>
        private WorkViewCreateObjectEventArgs EventArgs { get; set; }

        #endregion

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void SetParameters(ISetParametersCollection parameters)
        {
            base.SetParameters(parameters);

            // Wraps the raw collection for typed lookups by name. A parameter that is absent
            // leaves its property null here instead of throwing, and the rejection happens later
            // in BeforeExecuteEvent.
            var parametersCollection = new DefaultSetParametersCollection(parameters);
            Types.Element applicationElement = parametersCollection.GetParameter<Types.Element>("Application");
            // The deserializers are given the base executor's Application, not the
            // WorkViewApplication property that this line builds.
            this.WorkViewApplication = applicationElement != null ? new ApplicationDeserializer(this.Application).Deserialize(applicationElement) : null;

            Types.Element createObjectElement = parametersCollection.GetParameter<Types.Element>("CreateObject");
            this.CreateObject = createObjectElement != null ? new CreateObjectDeserializer(this.Application).Deserialize(createObjectElement) : null;

            Types.Element contextObjectElement = parametersCollection.GetParameter<Types.Element>("ContextObject");
            // The context object is read through WorkViewSerializer rather than through a
            // dedicated deserializer class like the other two elements.
            this.ContextObject = contextObjectElement != null ? new WorkViewSerializer(this.Application).DeserializeCreateObjectBaseObject(contextObjectElement) : null;

            IDictionary<string, object> sessionPropertyBag = parametersCollection.GetParameter<IDictionary<string, object>>("SessionPropertyBag");
            // The session values arrive as a plain dictionary and are wrapped in a PropertyBag for
            // the script.
            this.SessionPropertyBag = sessionPropertyBag != null ? new PropertyBag(sessionPropertyBag) : null;
        }

        /// <inheritdoc />
        public override void GetResults(IGetResultsCollection results)
        {
            base.GetResults(results);

            // When the script left no ScriptResult, SetResult is still called for the key, with
            // null, rather than being skipped.
            Types.Element scriptResultElement =
                this.ScriptResult != null
                    ? new ScriptResultSerializer().Serialize(this.ScriptResult)
                    : null;
            results.SetResult("ScriptResult", scriptResultElement);

            Types.ElementList modifiedAttributeValues =
                this.ModifiedAttributeValues != null
                    ? new AttributeValueSerializer().SerializeList(this.ModifiedAttributeValues)
                    : null;
            results.SetResult("ModifiedAttributeValues", modifiedAttributeValues);

            // ClearedAttributeValues is already an ElementList, so it is passed through without a
            // serializer. Activate stays false unless AfterExecuteEvent copied a true value.
            results.SetResult("ClearedAttributeValues", this.ClearedAttributeValues);
            results.SetResult("Activate", this.Activate);
        }

        /// <inheritdoc />
        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            // Application, CreateObject and SessionPropertyBag are checked in that order, so the
            // first missing one names the exception. ContextObject is never checked and may reach
            // the script as null.
            if (this.WorkViewApplication == null)
            {
                throw new InvalidParameterException("Application");
            }

            if (this.CreateObject == null)
            {
                throw new InvalidParameterException("CreateObject");
            }

            if (this.SessionPropertyBag == null)
            {
                throw new InvalidParameterException("SessionPropertyBag");
            }

            this.EventArgs = new WorkViewCreateObjectEventArgs(
                this.WorkViewApplication,
                this.CreateObject,
                this.ContextObject,
                this.SessionPropertyBag);
        }

        /// <summary>
        /// Called to invoke the specific script method.
        /// </summary>
        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();

            // Results are not returned from this call; AfterExecuteEvent reads them back off the
            // same event args.
            TypedEvent.OnWorkViewCreateObject(this.Application, this.EventArgs);
        }

        /// <summary>
        /// Called after invoking the specific script method.
        /// </summary>
        protected override void AfterExecuteEvent()
        {
            base.AfterExecuteEvent();

            // EventArgs is null when BeforeExecuteEvent did not complete, and in that case every
            // result property keeps its default.
            if (this.EventArgs == null)
            {
                return;
            }

            this.ScriptResult = this.EventArgs.ScriptResult;
            // The attribute changes and the activate flag come from the event args' Object, while
            // ScriptResult comes from the event args themselves.
            this.ModifiedAttributeValues = this.EventArgs.Object.ModifiedAttributeValues;
            this.ClearedAttributeValues = this.EventArgs.Object.ClearedAttributeValues;
            this.Activate = this.EventArgs.Object.Activate;
        }

        #endregion
    }
}
