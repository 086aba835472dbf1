using System;
using System.Globalization;
using System.IO;
using System.Runtime.Remoting;
using System.Xml;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Core.Unity;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Unity.Scripts.Engine.Core.Workflow;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.EnterpriseIntegrationServer;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Unity;

namespace Meldanix.Integrations.MessageBroker.MessageBrokerScriptHandler
{
    /// <summary>
    ///     Hooks into the MessageBrokerScriptHandler Unity script, used for enriching inbound payloads with additional
    ///     properties.
    /// </summary>
    public class MessageBrokerScriptHandler
    {
        private const int MEM_STREAM_INIT_ADD_SIZE = 1024;

        /// <summary>
        ///     Executes the named Unity enrichment script, which may be written to enhance a message payload with additional
        ///     properties.
        /// </summary>
        /// <param name="session">The API session, typically a system session.</param>
        /// <param name="scriptID">The object ID for the Unity script to be run.</param>
        /// <param name="payload">The bubbled up payload that the script will use to enhance the message</param>
        /// <returns>The updated payload.</returns>
        public static string ExecuteScript(Session session, long scriptID, string payload)
        {
            var descriptor = new MessageBrokerScriptDescriptor(session, payload);
            UnityScriptServices.LegacyExecuteScript(session, scriptID, descriptor);
            // A null result means the script set no ScriptResult; an empty string is still a valid
            // payload and is returned as is.
            if (descriptor.ScriptResult == null)
            {
                throw new Exception(Strings.GetString("STR_UC_UFORMS_ERROR_EXECUTEUNITYSCRIPT"));
            }

            return descriptor.ScriptResult;
        }

        /// <summary>
        ///     Executes the named Unity enrichment script, which may be written to enhance a message payload with additional
        ///     properties.
        /// </summary>
        /// <param name="session">The API session, typically a system session.</param>
        /// <param name="scriptID">The object ID for the Unity script to be run.</param>
        /// <param name="payloadStream">The bubbled up payload that the script will use to enhance the message</param>
        /// <returns>The payload stream.</returns>
        public static Stream ExecuteScript(Session session, long scriptID, Stream payloadStream)
        {
            var updatedStream = payloadStream;
            string strPayload = string.Empty;
            // Rewinding first makes the script see the whole payload even when earlier code has
            // already read the stream.
            payloadStream.Seek(0, SeekOrigin.Begin);
            // The reader is not disposed, since disposing it would close the stream that is
            // returned when the payload is unchanged.
            strPayload = new StreamReader(payloadStream).ReadToEnd();
            string updatedString = ExecuteScript(session, scriptID, strPayload);
            // Ordinal comparison means only a byte-for-byte change replaces the stream; an
            // unchanged result returns the caller's original stream, left positioned at its end by
            // the read.
            if (!updatedString.Equals(strPayload, StringComparison.Ordinal))
            {
                // The new stream is returned positioned after the written text, not at zero, so
                // readers must seek back to the start. The capacity is only an initial size, so
                // multibyte characters simply grow the buffer.
                updatedStream = new MemoryStream(updatedString.Length);
                StreamWriter sw = new StreamWriter(updatedStream);
                sw.Write(updatedString);
                sw.Flush();
                // The original stream is closed only when it is replaced, so the caller must not
                // use the stream it passed in once a different one comes back.
                payloadStream.Close();
                payloadStream.Dispose();
            }

            return updatedStream;
        }

        /// <summary>
        ///     Executes the named Unity enrichment script, which may be written to enhance a message payload with additional
        ///     properties.
        /// </summary>
        /// <param name="session">The API session, typically a system session.</param>
        /// <param name="scriptID">The object ID for the Unity script to be run.</param>
        /// <param name="msgFault">The MessageFault that the script will use to enhance the message</param>
        /// <param name="msgInstance">The MessageInstance that the script will use to enhance the message</param>
        public static void ExecuteOnFaultScript(Session session, long scriptID, MessageFault msgFault,
            MessageInstance msgInstance)
        {
            var descriptor = new MessageBrokerOnFaultScriptDescriptor(session, msgFault, msgInstance);
            UnityScriptServices.LegacyExecuteScript(session, scriptID, descriptor);
        }

        /// <summary>
        ///     Executes the named Unity response handler script, which may be used to handle a synchronous reply from an external
        ///     system.
        /// </summary>
        /// <param name="session">The API session, typically a system session.</param>
        /// <param name="item">The WorkItem that the script may use while processing the payload.</param>
        /// <param name="queue">The Queue that the script may use while processing the payload.</param>
        /// <param name="responsepayload">The response payload from the remote server.</param>
        /// <param name="scopedPropertyBag">The Scoped UnityScriptPropertyBag used while processing the response.</param>
        /// <param name="persistentPropertyBag">The Persistent UnityScriptPropertyBag used while processing the response.</param>
        /// <param name="scriptID">The object ID for the Unity script to be run.</param>
        /// <param name="defaultScriptResult">true to remove the doc from the queue, false to keep it</param>
        /// <returns>true to remove the doc from the queue, false to keep it</returns>
        public static bool ExecuteResponseHandlerUnityScript(Session session, IWorkItem item, IQueue queue,
            string responsepayload, IPropertyBag scopedPropertyBag, IPropertyBag persistentPropertyBag, long scriptID,
            bool defaultScriptResult)
        {
            // The session bag is cached by the provider, so later calls in the same session share
            // the bag the script sees.
            IPropertyBag sysSessionPropertyBag =
                ServiceProvider.GetRequiredService<IPropertyBagProvider>().GetSessionPropertyBag(session,
                    PropertyBagCachePolicy.AddPropertyBagToCache);
            // The descriptor and the three wrappers are disposed in reverse order of creation once
            // the result has been read.
            using (MessageBrokerResponseHandlerScriptDescriptor descriptor =
                new MessageBrokerResponseHandlerScriptDescriptor(session))
            {
                using (UnityScriptPropertyBag sessionPropertyBag =
                    new UnityScriptPropertyBag(sysSessionPropertyBag))
                {
                    using (UnityScriptPropertyBag scopedPropBag = new UnityScriptPropertyBag(scopedPropertyBag))
                    {
                        using (UnityScriptPropertyBag persistentPropBag =
                            new UnityScriptPropertyBag(persistentPropertyBag))
                        {
                            descriptor.WorkItem = item;
                            descriptor.Queue = queue;
                            descriptor.SessionPropertyBag = sessionPropertyBag;
                            descriptor.ScopedPropertyBag = scopedPropBag;
                            descriptor.PersistentPropertyBag = persistentPropBag;
                            descriptor.ResponsePayload = responsepayload;
                            // The default is set before the script runs, so a script that sets no
                            // result still returns the caller's choice about keeping the item in
                            // the queue.
                            descriptor.ScriptResult = defaultScriptResult;
                            try
                            {
                                UnityScriptServices.LegacyExecuteScript(session, scriptID, descriptor);
                            }
                            finally
                            {
                                // The wrapped bags are disposed by the using blocks, but the
                                // caller's persistent bag can still be a remoting object;
                                // disconnecting it in a finally block ends its remoting exposure
                                // even when the script throws.
                                if (persistentPropertyBag is MarshalByRefObject objRef)
                                {
                                    RemotingServices.Disconnect(objRef);
                                }
                            }

                            return descriptor.ScriptResult;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Passes the payload to the enrichment script and reads back the enriched payload as a string.
    /// </summary>
    internal class MessageBrokerScriptDescriptor : CoreScriptDescriptor
    {
        public MessageBrokerScriptDescriptor(Session session, string payload) : base(session)
        {
            MessagePayload = payload;
        }

        public string MessagePayload { get; private set; }

        /// <summary>
        ///     The result of the Unity enrichment script, used to return the enriched payload.
        /// </summary>
        public string ScriptResult { get; private set; }

        public override string EventExecutorName =>
            EventExecutorNames.IEISMessageBrokerEnrichmentScript;

        public override void GetParameters(IGetParametersCollection parameters)
        {
            base.GetParameters(parameters);
            parameters.SetParameter("MessagePayload", MessagePayload);
        }

        public override void SetResults(ISetResultsCollection results)
        {
            // A missing ScriptResult leaves null here, which the string overload of ExecuteScript
            // turns into an exception.
            results.TryGetResult("ScriptResult", out string result);
            ScriptResult = result;

            base.SetResults(results);
        }

        public override string GetIdentityString()
        {
            // The whole payload is put into the identity string, so large payloads make it just as
            // long.
            return string.Format("MessagePayload: {0}", MessagePayload);
        }
    }

    /// <summary>
    /// Passes fault and message instance details to the on-fault script; it reads no results back,
    /// and both fault and msgInstance must be non-null.
    /// </summary>
    internal class MessageBrokerOnFaultScriptDescriptor : CoreScriptDescriptor
    {
        public MessageBrokerOnFaultScriptDescriptor(Session session, MessageFault fault, MessageInstance msgInstance)
            : base(session)
        {
            Fault = fault;
            MsgInstance = msgInstance;
        }

        public MessageFault Fault { get; private set; }

        public MessageInstance MsgInstance { get; private set; }

        public override string EventExecutorName =>
            EventExecutorNames.IEISMessageBrokerOnMessageFaultScript;

        public override void GetParameters(IGetParametersCollection parameters)
        {
            base.GetParameters(parameters);
            parameters.SetParameter("FaultId", Fault.ID);
            parameters.SetParameter("MessageInstanceNumber", Fault.MessageInstanceNumber);
            parameters.SetParameter("FaultDate", Fault.FaultDate);
            parameters.SetParameter("FaultMessage", Fault.ErrorMessage);
            parameters.SetParameter("MessageObjectId", MsgInstance.ObjectID);
            parameters.SetParameter("MessageObjectType", MsgInstance.ObjectType);
        }

        public override string GetIdentityString()
        {
            return string.Format("MessageFault {0}.", Fault.ID);
        }
    }


    /// <summary>
    /// Describes a response handler run; the script result decides whether the work item leaves the
    /// queue (true removes it).
    /// </summary>
    internal class MessageBrokerResponseHandlerScriptDescriptor : CoreWorkflowScriptDescriptor, IDisposable
    {
        public MessageBrokerResponseHandlerScriptDescriptor(Session session) : base(session)
        {
        }

        public string ResponsePayload { get; internal set; }

        public bool ScriptResult { get; internal set; }

        public IWorkItem WorkItem { get; internal set; }

        public IQueue Queue { get; set; }

        public UnityScriptPropertyBag SessionPropertyBag { get; set; }

        public UnityScriptPropertyBag ScopedPropertyBag { get; set; }

        public UnityScriptPropertyBag PersistentPropertyBag { get; set; }

        /// <summary>
        /// This returns null for work item types other than Document and WorkViewObject, and it
        /// reads WorkItem.WorkItemType, so WorkItem must be set before this is read.
        /// </summary>
        public override string EventExecutorName => DetermineEventExecutorName(WorkItem);

        public override void GetParameters(IGetParametersCollection parameters)
        {
            base.GetParameters(parameters);

            // A null work item sends no work item parameter; any type other than Document or
            // WorkViewObject throws NotSupportedException from the lookup.
            string workItemParamName = WorkItem != null ? DetermineWorkItemParameterName(WorkItem) : null;
            if (workItemParamName != null)
            {
                Element workItemElement = UnitySerializer.Serialize(WorkItem, Session);
                parameters.SetParameter(workItemParamName, workItemElement);
            }

            // A missing queue is passed as ID 0 rather than left out.
            parameters.SetParameter("QueueID", Queue != null ? Queue.ID : 0);
            parameters.SetParameter("SessionPropertyBag", SessionPropertyBag);
            parameters.SetParameter("ScopedPropertyBag", ScopedPropertyBag);
            parameters.SetParameter("PersistentPropertyBag", PersistentPropertyBag);
            // The payload is passed only when it is non-empty. A payload that is not well-formed
            // XML is skipped rather than passed.
            if (isValidXml(ResponsePayload))
            {
                parameters.SetParameter("ResponsePayload", ResponsePayload);
            }
        }

        public override void SetResults(ISetResultsCollection results)
        {
            // If the script returns no ScriptResult, the default set before execution is kept.
            if (results.TryGetResult("ScriptResult", out bool result))
            {
                ScriptResult = result;
            }

            base.SetResults(results);
        }

        public override string GetIdentityString()
        {
            return string.Format("WorkItem: {0}\nQueue: {1}", WorkItem != null ? WorkItem.Name : "Null",
                Queue != null ? Queue.Name : "Null");
        }

        private string DetermineEventExecutorName(IWorkItem workItem)
        {
            // This switches on the WorkItem property rather than the parameter; the two are the
            // same in the only call shown.
            switch (WorkItem.WorkItemType)
            {
                case WorkItemType.Document:
                    return
                        EventExecutorNames.IEISMessageBrokerResponseHandlerScript_Document;

                case WorkItemType.WorkViewObject:
                    return
                        EventExecutorNames.IEISMessageBrokerResponseHandlerScript_WorkViewObject;

                default:
                    return null;
            }
        }

        private string DetermineWorkItemParameterName(IWorkItem workItem)
        {
            switch (WorkItem.WorkItemType)
            {
                case WorkItemType.Document:
                    return "Document";

                case WorkItemType.WorkViewObject:
                    return "WorkViewObject";

                default:
                    throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture,
                        "Unknown WorkItemContentType: {0}", WorkItem.WorkItemType));
            }
        }

        private bool isValidXml(string responsePayload)
        {
            bool isValid = false;
            if (!string.IsNullOrEmpty(responsePayload))
            {
                // Clearing the resolver stops external entities and DTDs from being fetched while
                // the payload is checked.
                var xDoc = new XmlDocument
                {
                    XmlResolver = null
                };
                try
                {
                    xDoc.SecureLoadXml(responsePayload);
                    isValid = true;
                }
                catch (XmlException)
                {
                    isValid = false;
                }
            }

            return isValid;
        }
    }
}
