using System;
using System.Web;
using System.Web.Services.Description;
using System.Xml;
using Meldanix.Types;

namespace Meldanix.Integrations.Messaging
{
    /// <summary>
    /// Summarises one operation binding; building it throws for RPC-style operations and for
    /// messages that do not have exactly one part.
    /// </summary>
    public class OperationSummary : WsdlSummaryBase
    {
        #region Constructor

        internal OperationSummary(Operation operation, OperationBinding operationBinding)
        {
            _operation = operation;
            _operationBinding = operationBinding;

            // We can either get messages from the operation or from the operationBinding.
            // According to the WSDL spec, the operation always contains the names of the messages
            // that it is bound to, so we'll get our info from that.
            _serviceDescription = _operation.PortType.ServiceDescription;

            var style = SoapBindingStyle.Default;
            var operationExt = FindExtension<SoapOperationBinding>(_operationBinding.Extensions);
            // An empty string stands for a missing soapAction, so SoapAction is never null from
            // this path.
            SoapAction = string.Empty;
            if (operationExt != null)
            {
                SoapAction = operationExt.SoapAction;
                style = operationExt.Style;
                // Per soap 1.1 (http://www.w3.org/TR/2000/NOTE-SOAP-20000508/#_Toc478383537)
                // "If the style attribute is not specified, then the default is "document".
                if (style == SoapBindingStyle.Default &&
                    FindExtension<SoapBinding>(_operationBinding.Binding.Extensions) != null)
                {
                    // Fall back to the style declared on the binding itself.
                    style = FindExtension<SoapBinding>(_operationBinding.Binding.Extensions).Style;
                }
            }

            // Only an explicit rpc style is rejected; Default and Document both continue.
            if (style == SoapBindingStyle.Rpc)
            {
                throw new Exception(string.Format("Operation {0} is RPC style, but only the Document style is supported.", _operationBinding.Name));
            }

            OperationInput input = _operation.Messages.Input;
            OperationOutput output = _operation.Messages.Output;
            // Input and output are both read here, so an operation with no output message cannot
            // be summarised.
            InputElement = MessageToElementName(input.Message);
            OutputElement = MessageToElementName(output.Message);
        }

        /// <summary>
        /// Maps a message to the element its one part refers to; the message is looked up by local
        /// name in the operation's own service description.
        /// </summary>
        private XmlQualifiedName MessageToElementName(XmlQualifiedName messageName)
        {
            MessagingUtilities.VerifyArgumentNotNull(messageName, "No message name provided.");
            Message message = _serviceDescription.Messages[messageName.Name];
            MessagingUtilities.VerifyArgumentNotNull(message, "Message", messageName.Name);

            if (message.Parts.Count != 1)
            {
                throw new Exception(string.Format("Message {0} must contain a single part.", message.Name));
            }


            // This is the name of the element that the named part points at.
            return message.Parts[0].Element;
        }
        #endregion

        #region Overrides

        public override bool Equals(object obj)
        {
            OperationSummary other = obj as OperationSummary;
            if (other == null)
            {
                return false;
            }

            return _operation.Equals(other._operation);
        }
        #endregion

        #region Properties


        public string Name
        {
            get
            {
                return _operationBinding.Name;
            }
        }

        public string SoapAction { get; }

        public XmlQualifiedName InputElement { get; }

        public XmlQualifiedName OutputElement { get; }

        #endregion

        #region Fields

        private readonly Operation _operation;
        private readonly OperationBinding _operationBinding;
        private readonly ServiceDescription _serviceDescription;

        #endregion
    }
}
