/*
 * Runs a script's load-application handler. Only the WorkView application and the session property
 * bag are read from the parameters, and both are required. They are wrapped in a
 * WorkViewLoadApplicationGlobalEventArgs and passed to the script. Afterwards the ScriptResult is
 * the single value copied back and serialized for the caller. The EventArgs property connects the
 * steps, so SetParameters must precede execution and GetResults must follow it.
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
    /// Class to support executing the
    /// <see cref="IWorkViewLoadApplicationGlobalScript.OnWorkViewLoadApplicationGlobal"/>
    /// event on the script.
    /// </summary>
    internal class WorkViewLoadApplicationGlobalEventExecutor : EventExecutor<IWorkViewLoadApplicationGlobalScript>
    {
        #region Properties

        #region Parameters

        /// <summary>
        /// Gets or sets Application passed to the script.
        /// </summary>
        public Meldanix.Unity.WorkView.Application WorkViewApplication { get; set; }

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

        #endregion

        #region Instance

        /// <summary>
        /// Created only after both checks in BeforeExecuteEvent pass; while it is null,
        /// AfterExecuteEvent copies nothing.
        /// </summary>
        private WorkViewLoadApplicationGlobalEventArgs EventArgs { get; set; }

        #endregion

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void SetParameters(ISetParametersCollection parameters)
        {
            base.SetParameters(parameters);

            // Parameters that are absent leave their properties null; they are rejected in
            // BeforeExecuteEvent rather than here.
            var parametersCollection = new DefaultSetParametersCollection(parameters);
            Types.Element applicationElement = parametersCollection.GetParameter<Types.Element>("Application");
            // The deserializer is given the base executor's Application, not the
            // WorkViewApplication being assigned.
            this.WorkViewApplication = applicationElement != null ? new ApplicationDeserializer(this.Application).Deserialize(applicationElement) : null;

            IDictionary<string, object> sessionPropertyBag = parametersCollection.GetParameter<IDictionary<string, object>>("SessionPropertyBag");
            // The session dictionary is wrapped in a PropertyBag for the script.
            this.SessionPropertyBag = sessionPropertyBag != null ? new PropertyBag(sessionPropertyBag) : null;
        }

        /// <inheritdoc />
        public override void GetResults(IGetResultsCollection results)
        {
            base.GetResults(results);

            // With no ScriptResult from the script, SetResult is called with null rather than
            // skipped.
            Types.Element scriptResultElement =
                this.ScriptResult != null
                    ? new ScriptResultSerializer().Serialize(this.ScriptResult)
                    : null;
            results.SetResult("ScriptResult", scriptResultElement);
        }

        /// <inheritdoc />
        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            // Application is checked before SessionPropertyBag, so it is named first when both are
            // missing.
            if (this.WorkViewApplication == null)
            {
                throw new InvalidParameterException("Application");
            }

            if (this.SessionPropertyBag == null)
            {
                throw new InvalidParameterException("SessionPropertyBag");
            }

            this.EventArgs = new WorkViewLoadApplicationGlobalEventArgs(
                this.WorkViewApplication,
                this.SessionPropertyBag);
        }

        /// <summary>
        /// Called to invoke the specific script method.
        /// </summary>
        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();
            
            // The script places its outcome on these event args, which AfterExecuteEvent reads
            // back.
            TypedEvent.OnWorkViewLoadApplicationGlobal(this.Application, this.EventArgs);
        }

        /// <summary>
        /// Called after invoking the specific script method.
        /// </summary>
        protected override void AfterExecuteEvent()
        {
            base.AfterExecuteEvent();

            // Null when validation threw, which leaves ScriptResult null.
            if (this.EventArgs == null)
            {
                return;
            }

            this.ScriptResult = this.EventArgs.ScriptResult;
        }

        #endregion
    }
}
