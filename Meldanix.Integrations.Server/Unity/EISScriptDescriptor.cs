/*
 * Describes an integration-server script run: Message goes to the script as a parameter named
 * Message, and SetResults copies a ScriptResult string back afterwards.
 */
using System;
using Meldanix.Core;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.EnterpriseIntegrationServer;

namespace Meldanix.Integrations.Server.Unity
{
    public class EISScriptDescriptor
        : CoreScriptDescriptor
    {
        public string Message { get; set; }
        public string ScriptResult { get; private set; }

        public override string EventExecutorName
        {
            get { return EventExecutorNames.IEISScript; }
        }

        public EISScriptDescriptor(Session session)
            : base(session)
        {
        }

        public override void GetParameters(IGetParametersCollection parameters)
        {
            base.GetParameters(parameters);

            parameters.SetParameter<string>("Message", Message);
        }

        public override void SetResults(ISetResultsCollection results)
        {
            String resultString;
            // The success flag is ignored, so ScriptResult takes whatever the out value holds even
            // when no such result exists.
            results.TryGetResult<string>("ScriptResult", out resultString);
            ScriptResult = resultString;

            base.SetResults(results);
        }

        public override string GetIdentityString()
        {
            // Only the message text forms the identity, so equal messages give equal identity
            // strings.
            return string.Format("Message: {0}", this.Message);
        }
    }
}
