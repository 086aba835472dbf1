using System;
using System.Linq;
using Meldanix.Unity.EnterpriseIntegrationServer;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.EnterpriseIntegrationServer
{
    /// <summary>
    /// EIS event executor
    /// </summary>
    internal class EISEventExecutor : EventExecutor<IEISScript>
    {
        /// <summary>
        /// Stays null if Message is null, and AfterExecuteEvent then leaves ScriptResult unset.
        /// </summary>
        private EISScriptEventArgs EventArgs { get; set; }

        /// <summary>
        /// Gets or sets the message
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets the script result
        /// </summary>
        public string ScriptResult { get; internal set; }

        /// <summary>
        /// Sets event parameters from a collection
        /// </summary>
        /// <param name="parameters">The parameters collection</param>
        public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
        {
            base.SetParameters(parameters);

            DefaultSetParametersCollection paramCollection = new DefaultSetParametersCollection(parameters);
            this.Message = paramCollection.GetStringParameter("Message");
        }

        /// <summary>
        /// Gets the results
        /// </summary>
        /// <param name="results">The results collection</param>
        public override void GetResults(EventExecutor.IGetResultsCollection results)
        {
            base.GetResults(results);

            // Written even when the script never ran, in which case the value is null.
            results.SetResult("ScriptResult", this.ScriptResult);
        }

        /// <summary>
        /// Called before event execution.
        /// </summary>
        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            // An empty message is accepted; only null is rejected.
            if (this.Message == null)
            {
                throw new InvalidParameterException("Message");
            }

            this.EventArgs = new EISScriptEventArgs(this.Message);
        }

        /// <summary>
        /// Executes the specific EIS event.
        /// </summary>
        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();
            TypedEvent.OnEISScriptExecute(this.Application, this.EventArgs);
        }

        /// <summary>
        /// Called after event execution.
        /// </summary>
        protected override void AfterExecuteEvent()
        {
            base.AfterExecuteEvent();

            // Guards the case where BeforeExecuteEvent threw before EventArgs was built.
            if (this.EventArgs == null)
            {
                return;
            }

            // The script's result is copied here so GetResults can return it.
            this.ScriptResult = this.EventArgs.ScriptResult;
        }
    }
}
