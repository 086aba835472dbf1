using System.Collections.Generic;
using Meldanix.Unity.EnterpriseIntegrationServer;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.EnterpriseIntegrationServer
{
    /// <summary>
    /// EIS message item normalization event executor: hands one payload to the script and returns
    /// the messages it produced, its status and its error text.
    /// </summary>
    internal class EISMessageItemNormalizationEventExecutor : EventExecutor<IEISMessageItemNormalizationScript>
    {
        /// <summary>
        /// Stays null if MessagePayload is null, and AfterExecuteEvent then leaves the results unset.
        /// </summary>
        private EISMessageItemNormalizationEventArgs EventArgs { get; set; }

        /// <summary>
        /// Gets or sets the message payload string
        /// </summary>
        public string MessagePayload { get; set; }

        /// <summary>
        /// Gets the script's status (a MessageItemNormalizationStatus value)
        /// </summary>
        public long ScriptResult { get; internal set; }

        public string ErrorMessage { get; internal set; }

        public List<string> NormalizedMessages { get; internal set; }

        public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
        {
            base.SetParameters(parameters);

            DefaultSetParametersCollection paramCollection = new DefaultSetParametersCollection(parameters);
            this.MessagePayload = paramCollection.GetStringParameter(ParameterNames.IEISMessageItemNormalizationScript.MessagePayload);
        }

        public override void GetResults(EventExecutor.IGetResultsCollection results)
        {
            base.GetResults(results);

            results.SetResult(ResultNames.IEISMessageItemNormalizationScript.ScriptResult, this.ScriptResult);
            results.SetResult(ResultNames.IEISMessageItemNormalizationScript.ErrorMessage, this.ErrorMessage);
            results.SetResult(ResultNames.IEISMessageItemNormalizationScript.NormalizedMessages, this.NormalizedMessages);
        }

        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            if (this.MessagePayload == null)
            {
                throw new InvalidParameterException(ParameterNames.IEISMessageItemNormalizationScript.MessagePayload);
            }

            this.EventArgs = new EISMessageItemNormalizationEventArgs(this.MessagePayload);
        }

        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();
            TypedEvent.OnEISMessageItemNormalization(this.Application, this.EventArgs);
        }

        protected override void AfterExecuteEvent()
        {
            base.AfterExecuteEvent();

            if (this.EventArgs == null)
            {
                return;
            }

            this.ScriptResult = this.EventArgs.ScriptResult.ExecutionStatus;
            this.ErrorMessage = this.EventArgs.Results.ErrorMessage;
            this.NormalizedMessages = this.EventArgs.Results.NormalizedMessages;
        }
    }
}
