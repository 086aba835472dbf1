/*
 * Carries a Message Broker message fault from the host to a script. SetParameters reads the
 * fault's id, instance number, date, text, object id and numeric object category.
 * BeforeExecuteEvent rejects a non-positive fault id, folds these values into a MessageFault with
 * the category translated by ToObjectCategory, and wraps it as the event arguments. ExecuteEvent
 * then passes those arguments to the script's OnEISMessageFault; nothing is written back as a
 * result.
 */
using System;
using Meldanix.Integrations.Server;
using Meldanix.Unity.EnterpriseIntegrationServer;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.EnterpriseIntegrationServer
{
    /// <summary>
    /// Message Broker "on message fault" event executor: hands the fault of a message instance to
    /// the script. It returns no results.
    /// </summary>
    internal class EISMessageBrokerOnMessageFaultEventExecutor : EventExecutor<IEISMessageBrokerOnMessageFaultScript>
    {
        private EISMessageBrokerOnMessageFaultScriptEventArgs EventArgs { get; set; }

        public long FaultId { get; set; }

        public long MessageInstanceNumber { get; set; }

        public DateTime FaultDate { get; set; }

        public string FaultMessage { get; set; }

        public long MessageObjectId { get; set; }

        /// <summary>The EIS category of the object the message is about.</summary>
        public long MessageObjectType { get; set; }

        public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
        {
            base.SetParameters(parameters);

            DefaultSetParametersCollection paramCollection = new DefaultSetParametersCollection(parameters);
            this.FaultId = paramCollection.GetLongParameter(ParameterNames.IEISMessageBrokerOnMessageFaultScript.FaultId);
            this.MessageInstanceNumber = paramCollection.GetLongParameter(ParameterNames.IEISMessageBrokerOnMessageFaultScript.MessageInstanceNumber);
            // A missing fault date falls back to default(DateTime) instead of failing, since only
            // the fault id is checked later.
            this.FaultDate = paramCollection.GetParameter(ParameterNames.IEISMessageBrokerOnMessageFaultScript.FaultDate, default(DateTime));
            this.FaultMessage = paramCollection.GetStringParameter(ParameterNames.IEISMessageBrokerOnMessageFaultScript.FaultMessage);
            this.MessageObjectId = paramCollection.GetLongParameter(ParameterNames.IEISMessageBrokerOnMessageFaultScript.MessageObjectId);
            this.MessageObjectType = paramCollection.GetLongParameter(ParameterNames.IEISMessageBrokerOnMessageFaultScript.MessageObjectType);
        }

        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            // Zero or negative ids are rejected here, before any MessageFault is built, so no
            // event arguments exist for a fault without a positive id.
            if (this.FaultId <= 0)
            {
                throw new InvalidParameterException(ParameterNames.IEISMessageBrokerOnMessageFaultScript.FaultId);
            }

            MessageFault fault = new MessageFault(this.FaultId, this.FaultDate, this.FaultMessage,
                this.MessageInstanceNumber, this.MessageObjectId, ToObjectCategory(this.MessageObjectType));
            this.EventArgs = new EISMessageBrokerOnMessageFaultScriptEventArgs(fault);
        }

        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();
            // Uses the EventArgs built in BeforeExecuteEvent, so that step must have run first.
            TypedEvent.OnEISMessageFault(this.Application, this.EventArgs);
        }

        /// <summary>The script-facing category of an EIS category; Unknown for the others.</summary>
        private static ObjectCategory ToObjectCategory(long eisCategory)
        {
            // Two EIS categories collapse into each of WorkView and Document; for example, a value
            // that casts to OnBaseDocument gives ObjectCategory.Document. Any value with no case
            // here, including one outside the enum, gives Unknown.
            switch ((EISCategory)eisCategory)
            {
                case EISCategory.WorkView:
                case EISCategory.WorkViewObject:
                    return ObjectCategory.WorkView;
                case EISCategory.Document:
                case EISCategory.OnBaseDocument:
                    return ObjectCategory.Document;
                case EISCategory.EForm:
                    return ObjectCategory.EForm;
                case EISCategory.UnityForm:
                    return ObjectCategory.UnityForm;
                default:
                    return ObjectCategory.Unknown;
            }
        }
    }
}
