using Meldanix.Core;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.EnterpriseIntegrationServer;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    /// <summary>
    /// Passes a raw payload to a user normalization script and reads back its status, error text
    /// and the XML messages it produced.
    /// </summary>
    public class EISMessageItemScriptHandler : CoreScriptDescriptor
    {
        #region Public Properties

        // This property string is a handle to the name of the script event and should not be changed.
        public override string EventExecutorName
        {
            get
            {
                return EventExecutorNames.IEISMessageItemNormalizationScript;
            }
        }


        public string MessagePayload { get; set; }

        public MessageItemNormalizationStatus ScriptResult { get; private set; }

        public string ErrorMessage { get; private set; }

        public List<string> NormalizedMessages { get; private set; }
        #endregion

        #region Constructor

        public EISMessageItemScriptHandler(Session session)
            : base(session)
        {
        }

        #endregion

        #region Public Methods/Overrides

        // Sets the input values for the script
        public override void GetParameters(CoreScriptDescriptor.IGetParametersCollection parameters)
        {
            base.GetParameters(parameters);
            // The script reads its input under the name "MessagePayload", so this key must match
            // the script side.
            parameters.SetParameter<string>("MessagePayload", MessagePayload);
        }

        // This method is used to set the output or result(s) of a script
        // Cast return objects to their object types
        public override void SetResults(CoreScriptDescriptor.ISetResultsCollection results)
        {
            long enumResult;
            // A missing ScriptResult leaves enumResult at 0, which the normalization service
            // rejects as an unset status.
            results.TryGetResult<long>("ScriptResult", out enumResult);
            ScriptResult = (MessageItemNormalizationStatus)enumResult;

            string errorMessage;
            results.TryGetResult<string>("ErrorMessage", out errorMessage);
            ErrorMessage = errorMessage;

            List<string> msgs;
            // If the script sets no NormalizedMessages this stays null, and a Success result then
            // returns null to the caller.
            results.TryGetResult("NormalizedMessages", out msgs);
            NormalizedMessages = msgs;
            
            base.SetResults(results);
        }

        public override string GetIdentityString()
        {
            // Includes the whole payload, so the identity string grows with the message size.
            return string.Format(@"Message Payload: {0}",MessagePayload);
        }

        #endregion
    }
}
