/*
 * Turns a non-XML on-ramp payload into one or more normalized payloads. When the on-ramp options
 * enable auto transform, a converter built from the normalized type's XSD name converts the input
 * into a single XML string. Otherwise the on-ramp's normalize script runs. Its reported status
 * decides whether its NormalizedMessages are returned or an exception is thrown.
 */
using Meldanix.Configuration.Repository;
using Meldanix.Core;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Unity.Scripts.Engine.Core;
using System;
using System.Collections.Generic;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    public class MessageItemNormalizationService
    {
        private SubmitNonXmlMessageItemArgs _nonXmlSubmitArgs;
        private Session _session;

        public MessageItemNormalizationService(Session session, SubmitNonXmlMessageItemArgs nonXmlArgs)
        {
            _nonXmlSubmitArgs = nonXmlArgs;
            _session = session;
        }
        public List<string> NormalizeMessageItem(string input)
        {
            var normMsgPayloads = new List<string>() { };

            // if auto conversion
            if (_nonXmlSubmitArgs.EisOnRamp.OnRampOptions.UseAutoTransform)
            {
                // load source info here
                string nameSpace;
                string rootNode;
                string xsd = _nonXmlSubmitArgs.NormalizedMessageItemType.XSDName;
                // XSDName is split into the namespace and root element the converter needs.
                getRootNodeAndNamespace(xsd, out nameSpace, out rootNode);
                AutoConverterType converterType = _nonXmlSubmitArgs.EisOnRamp.OnRampOptions.ConverterType;

                // The converter type from the on-ramp options picks which auto converter parses
                // the input.
                var converter = new Integrations.EISWorkflowMessaging.MessageItemConverter(nameSpace, rootNode);
                string cookedXml = converter.CreateAutoConverter(converterType)
                   .ConvertMessagePayload(input);

                normMsgPayloads.Add(cookedXml);
            }
            // execute script
            else
            {
                // The script's payload is read from the arguments' message stream, not from the
                // input parameter.
                var normalizeScriptHandler = new EISMessageItemScriptHandler(_session)
                {
                    MessagePayload = MessagingUtilities.GenerateStringFromStream(_nonXmlSubmitArgs.XmlMessageStream)
                };
                var success = UnityScriptServices.ExecuteScript(_session, _nonXmlSubmitArgs.NormalizeScriptID, normalizeScriptHandler);
                if (!success)
                {
                    throw new Exception(String.Format("Unhandled exception during message normalization: {0}", normalizeScriptHandler.ExecutionError.Message));
                }
                else if ((Int64)normalizeScriptHandler.ScriptResult == 0)
                {
                    // A zero status is treated as unset, so a script must explicitly report
                    // Success or Failure.
                    throw new Exception("Message normalization status unset. ScriptResult must be set to Success or Failure");
                }
                else if (normalizeScriptHandler.ScriptResult == MessageItemNormalizationStatus.Failure)
                {
                    // A Failure with no message still throws, using a generic text.
                    throw new Exception(string.IsNullOrEmpty(normalizeScriptHandler.ErrorMessage) ? "Message normalization failed, no error message provided" :
                        String.Format("Message normalization failed: {0}", normalizeScriptHandler.ErrorMessage));
                }
                else if (normalizeScriptHandler.ScriptResult == MessageItemNormalizationStatus.Success)
                {
                    normMsgPayloads = normalizeScriptHandler.NormalizedMessages;
                }
                else
                {
                    // Any other numeric status the script returns ends here.
                    throw new Exception(string.Format("Unknown ScriptResult: {0}", normalizeScriptHandler.ScriptResult));
                }
            }
            return normMsgPayloads;
        }

        /// <summary>
        /// Splits on '#'. "urn:orders#Order" gives namespace "urn:orders" and root "Order"; "Order"
        /// gives an empty namespace and root "Order"; "a#b#c" leaves both empty.
        /// </summary>
        private void getRootNodeAndNamespace(string xsdName, out string nameSpace, out string rootNode)
        {
            nameSpace = string.Empty; rootNode = string.Empty;

            var xsdParts = xsdName.Split('#');
            if (xsdParts.Length == 2)
            {
                nameSpace = xsdParts[0];
                rootNode = xsdParts[1];
            }
            else if (xsdParts.Length == 1)
            {
                rootNode = xsdParts[0];
            }
        }
    }
}
