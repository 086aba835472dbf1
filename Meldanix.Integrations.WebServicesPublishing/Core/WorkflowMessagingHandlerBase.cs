/*
 * Publishes workflow messaging submissions as web service operations, in three forms.
 * SubmitMessageItem takes the message as XML that conforms to a message item type schema.
 * SubmitMessageItemTyped and SubmitNonXmlMessageItem take it as the text of a string element. For
 * SubmitMessageItem, the request schema grafts the message item type's first global element and
 * its named types under SubmitMessageInputData, and the handler's ProjectNamespace becomes that
 * type's target namespace. ExecuteOperation builds on-ramp options and properties from the current
 * HTTP context, extracts the payload, resolves a message item type if the options name none, and
 * submits. The response carries the new message item ID, or a list of strings for non-XML
 * submissions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.Schema;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Integrations.Server;
using Meldanix.Logging.Legacy;
using Meldanix.Core;
using Meldanix.Common.Core.Integrations.Exceptions;

namespace Meldanix.Integrations.WebServicesPublishing.Core
{
    internal class WorkflowMessagingHandlerBase : CategoryHandlerBase
    {
        #region Constants
        /// <summary>
        /// Name of the request element that holds the message in all three operations, read back by
        /// getXMLMessage and getMessagePayload.
        /// </summary>
        private const string SubmitMessageInputData = "SubmitMessageInputData";
        #endregion

        #region Members
        /// <summary>
        /// Empty means "not yet looked up"; see MessageItemTypeTargetNameSpace.
        /// </summary>
        private string _messageItemTypeTargetNamespace = string.Empty;
        #endregion

        #region Constructors
        public WorkflowMessagingHandlerBase( Session session, EISGatewayOperation operation, string projectNamespace )
            : base( session, operation, projectNamespace )
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// This override changes the namespace for every member that reads ProjectNamespace: both
        /// schemas, getMessagePayload and every response writer. It switches only for
        /// SubmitMessageItem, where the request must sit in the message item type's own namespace
        /// so that the grafted root element is valid.
        /// </summary>
        public override string ProjectNamespace
        {
            get
            {
                var namespaceToUse = base.ProjectNamespace;
                if( CurrentOperation.ActionType == EISActionType.SubmitMessageItem )
                {
                    namespaceToUse = MessageItemTypeTargetNameSpace;
                }

                return namespaceToUse;
            }
        } 
        #endregion

        public override XmlSchema GetRequestSchema( )
        {
            EISActionType operation = CurrentOperation.ActionType;
            XmlSchema schema = null;
            switch( operation )
            {
                case EISActionType.SubmitMessageItem:
                    // Builds its schema from the message item type's XSD, so the request carries
                    // the message as structured XML.
                    schema = getSchemaForSubmitMessageItem( );
                    break;

                case EISActionType.SubmitMessageItemTyped:
                    // The typed and non-XML forms share one request shape, a single string
                    // element, so their payload arrives as escaped text.
                    schema = getSchemaForMessageItemAsPayload( );
                    break;

                case EISActionType.SubmitNonXmlMessageItem:
                    schema = getSchemaForMessageItemAsPayload();
                    break;

                default:
                    throw new Exception( $"Operation {operation} not supported in Workflow Messaging category." );
            }

            return schema;
        }

        /// <summary>
        /// Request shape for the text-payload operations: the canonical-name element holds one
        /// SubmitMessageInputData element of type string.
        /// </summary>
        private XmlSchema getSchemaForMessageItemAsPayload( )
        {
            EISActionType operation = CurrentOperation.ActionType;
            XmlSchema schema = new XmlSchema { TargetNamespace = ProjectNamespace, ElementFormDefault = XmlSchemaForm.Qualified };
            XmlSchemaElement element = new XmlSchemaElement( );

            element.Name = CurrentOperation.CanonicalName;
            XmlSchemaComplexType complexType = new XmlSchemaComplexType( );
            XmlSchemaSequence sequence = new XmlSchemaSequence( );
            XmlSchemaElement submitMessageInputData = new XmlSchemaElement { Name = SubmitMessageInputData, SchemaTypeName = new XmlQualifiedName( StringType, XmlNamespace ) };
            sequence.Items.Add( submitMessageInputData );
            complexType.Particle = sequence;
            element.SchemaType = complexType;

            schema.Items.Add( element );
            return schema;
        }

        private XmlSchema getSchemaForSubmitMessageItem( )
        {
            EISActionType operation = CurrentOperation.ActionType;
            var schema = new XmlSchema();
            schema.TargetNamespace = ProjectNamespace;
            schema.ElementFormDefault = XmlSchemaForm.Qualified;

            var element = new XmlSchemaElement();

            element.Name = CurrentOperation.CanonicalName;
            XmlSchemaComplexType complexType = new XmlSchemaComplexType( );
            XmlSchemaSequence sequence = new XmlSchemaSequence( );
            XmlSchemaElement submitMessageInputData = new XmlSchemaElement { Name = SubmitMessageInputData };
            XmlSchemaComplexType submitMessageInputDataComplexType = new XmlSchemaComplexType( );
            XmlSchemaSequence submitMessageInputDataSequence = new XmlSchemaSequence( );

            // Loaded from the message item type named by the operation's ObjectID.
            var messageSchema = WSPWFMessagingUtility.GetMessageItemTypeXSDSchema( _session, CurrentOperation.ObjectID);
            // Uses the first global element of the message item type's schema as the message root;
            // any later global elements are not offered in the request.
            var rootNode = GetMessageItemRoot( messageSchema );
            if( rootNode == null )
            {
                throw new Exception( "MessageItemType schema does not have a root element." );
            }
            submitMessageInputDataSequence.Items.Add( rootNode );
            submitMessageInputDataComplexType.Particle = submitMessageInputDataSequence;
            submitMessageInputData.SchemaType = submitMessageInputDataComplexType;

            sequence.Items.Add( submitMessageInputData );
            complexType.Particle = sequence;
            element.SchemaType = complexType;

            schema.Items.Add( element );

            // Copies the message schema's prefix bindings so that qualified type names on the
            // grafted element keep resolving under the same prefixes.
            if( messageSchema.Namespaces.Count > 0 )
            {
                foreach( XmlQualifiedName ns in messageSchema.Namespaces.ToArray( ) )
                {
                    schema.Namespaces.Add( ns.Name, ns.Namespace );
                }
            }

            // Complex and simple types are copied across. Other elements and imports from the
            // message schema are left out.
            foreach( XmlSchemaObject item in messageSchema.Items )
            {
                XmlSchemaType complexTypeElement = item as XmlSchemaType;
                if( complexTypeElement is object )
                {
                    schema.Items.Add( complexTypeElement );
                }
            }

            return schema;
        }

        public override string ExecuteOperation( string inputXml )
        {
            string inputMessage;
            string result = string.Empty;

            if( CurrentOperation is object )
            {
                EISActionType operation = CurrentOperation.ActionType;
                // The on-ramp options and properties are built before the switch, so these lookups
                // run even for an action type that then throws.
                var onRampOptions = WSPWFMessagingUtility.RetrieveOnRampOptions( _session, CurrentOperation );
                // Request details for the on-ramp are taken from HttpContext.Current, tying this
                // path to a live web request.
                var onRampProperties = WSPWFMessagingUtility.CreateOnRampProperties( this.CurrentOperation.Name, HttpContext.Current );
                var wspOnRamp = new WebServicePublishingOnRamp( onRampOptions, onRampProperties );

                switch( operation )
                {
                    case EISActionType.SubmitMessageItem:
                        // The XML form keeps the child markup (InnerXml); the other two forms take
                        // decoded text (InnerText).
                        inputMessage = getXMLMessage( inputXml );
                        result = executeSubmitMessageItem( inputMessage, onRampOptions, wspOnRamp);
                        break;

                    case EISActionType.SubmitMessageItemTyped:
                        // Escaped content such as "&lt;Order/&gt;" becomes the text "<Order/>"
                        // before it is submitted.
                        inputMessage = getMessagePayload( inputXml );
                        result = executeSubmitMessageItem( inputMessage, onRampOptions, wspOnRamp );
                        break;

                    case EISActionType.SubmitNonXmlMessageItem:
                        inputMessage = getMessagePayload( inputXml );
                        result = executeSubmitNonXmlMessageItem( inputMessage, onRampOptions, wspOnRamp );
                        break;

                    default:
                        throw new Exception( $"The operation {operation} is not supported in Workflow Messaging category.");
                }
            }

            return result;
        }

        public override XmlSchema GetResponseSchema( )
        {
            EISActionType operation = CurrentOperation.ActionType;
            XmlSchema schema = new XmlSchema { TargetNamespace = ProjectNamespace, ElementFormDefault = XmlSchemaForm.Qualified };
            XmlSchemaElement element = new XmlSchemaElement( );

            element.Name = CurrentOperation.CanonicalName + "Response";

            XmlSchemaComplexType complexType = new XmlSchemaComplexType( );
            XmlSchemaSequence sequence = null;

            // SubmitMessageItem and SubmitMessageItemTyped both return a single message item ID as
            // a string.
            if( operation is EISActionType.SubmitMessageItem or EISActionType.SubmitMessageItemTyped)
            {
                sequence = generateResponseSequenceWithSimpleType( StringType );
            }
            else if( operation ==  EISActionType.SubmitNonXmlMessageItem)
            {
                // The non-XML submission can produce several items, so its result is declared as
                // an array of strings.
                sequence = generateResponseSequenceWithArrayType( ArrayOfString );
            }
            else
            {
                throw new Exception( $"Operation {operation} not supported in Workflow Messaging category." );
            }

            complexType.Particle = sequence;
            element.SchemaType = complexType;
            schema.Items.Add( element );

            return schema;
        }

        private string executeSubmitNonXmlMessageItem(
            string inputXml,
            EISGatewayOnRampOptions eisGatewayOnRampOptions,
            WebServicePublishingOnRamp wspOnRamp )
        {
            // Each returned item is written below as its own string element inside the Result
            // wrapper, giving the ArrayOfString shape declared in GetResponseSchema.
            var result = WSPWFMessagingUtility.SubmitNonXMLMessageItem( _session, inputXml, eisGatewayOnRampOptions, wspOnRamp );

            StringBuilder output = new StringBuilder( );
            XmlWriterSettings settings = new XmlWriterSettings( );
            settings.OmitXmlDeclaration = true;
            using( XmlWriter writer = XmlWriter.Create( output, settings ) )
            {
                writer.WriteStartElement( $"{CurrentOperation.CanonicalName}Response", ProjectNamespace );
                  writer.WriteStartElement( $"{CurrentOperation.CanonicalName}Result", ProjectNamespace );
                  foreach( var messageItem in result )
                  {
                      CreateXmlNode( writer, StringType, messageItem.ToString(), ProjectNamespace );
                  }
                  writer.WriteEndElement( );
                writer.WriteEndElement( );
            }

            return output.ToString( );
        }
        private string executeSubmitMessageItem( string inputXml, 
                                                 EISGatewayOnRampOptions eisGatewayOnRampOptions,
                                                 WebServicePublishingOnRamp wspOnRamp )
        {
            // Zero means the on-ramp options do not fix a message item type, so one is inferred
            // from the message itself.
            long messageItemTypeID = eisGatewayOnRampOptions.MessageItemTypeID;
            if( messageItemTypeID == 0 )
            {
                IEnumerable<EISMessageItemTypeXsdInfo> messageItemTypeXSDs = null;
                var messageItemXMLTypes = EISMessageItemType.GetMessageItemTypes( _session.DataSourceName ).GetXMLMessageItemTypes;
                if( messageItemXMLTypes is object )
                {
                    //messageItemXMLTypes is no longer guaranteed to contain a valid Message Item Type.  
                    //It must be checked for null before using it so that it does not throw an Exception.
                    messageItemTypeXSDs = messageItemXMLTypes.GetAllMsgItemTypeXsdInfo( _session );
                }

                // The type is matched on the parsed message's namespace and root element. For
                // example, root Order in namespace "urn:a" picks the type whose XSD declares that
                // pair; if no type matches, the error text reads "urn:a#Order".
                var inputMessage = WSPWFMessagingUtility.ParseXml( inputXml );
                if( inputMessage is object )
                {
                    messageItemTypeID = WSPWFMessagingUtility.FindMatchingMessageItemType( inputMessage, messageItemTypeXSDs );
                    if( messageItemTypeID == 0 )
                    {
                        throw new Exception( $"ERROR: {inputMessage.NameSpace}#{inputMessage.RootNode} did not resolve to any known Message Item Types." );
                    }
                }
                else
                {
                    throw new Exception( "ERROR: Input message payload is not a valid XML" );
                }
            }
            string messageItemID;
            // System events go through a separate submit call that already returns the ID as a
            // string; the other call's result is turned into text.
            if( eisGatewayOnRampOptions.IsSystemEvent )
            {
                messageItemID = WSPWFMessagingUtility.SubmitMessageItemToSystemEvent( _session, inputXml, messageItemTypeID, wspOnRamp );
            }
            else
            {
                messageItemID = WSPWFMessagingUtility.SubmitMessageItem( _session, inputXml, messageItemTypeID, wspOnRamp ).ToString( );
            }

            StringBuilder output = new StringBuilder( );
            XmlWriterSettings settings = new XmlWriterSettings( );
            settings.OmitXmlDeclaration = true;
            using( XmlWriter writer = XmlWriter.Create( output, settings ) )
            {
                writer.WriteStartElement( CurrentOperation.CanonicalName + "Response", ProjectNamespace );
                writer.WriteStartElement( CurrentOperation.CanonicalName + "Result", ProjectNamespace );
                // The response carries only the new message item ID, not the message.
                writer.WriteValue( messageItemID );
                writer.WriteEndElement( );
                writer.WriteEndElement( );
            }

            return output.ToString( );
        }

        /// <summary>
        /// Looks up the target namespace on first use and caches it. The check is against the empty
        /// string, so a lookup that returns empty is repeated on every access, while a null result
        /// is returned as it is.
        /// </summary>
        private string MessageItemTypeTargetNameSpace
        {
            get
            {
                if( string.Equals( _messageItemTypeTargetNamespace, string.Empty, StringComparison.OrdinalIgnoreCase ) )
                {
                    _messageItemTypeTargetNamespace = WSPWFMessagingUtility.RetrieveMessageItemTypeNamespace( _session, CurrentOperation );
                }

                return _messageItemTypeTargetNamespace;
            }
        }

        /// <summary>
        /// Returns the first XmlSchemaElement in item order, skipping types and other items, or
        /// null if the schema declares no element.
        /// </summary>
        private XmlSchemaElement GetMessageItemRoot( XmlSchema messageSchema )
        {
            foreach( XmlSchemaObject item in messageSchema.Items )
            {
                XmlSchemaElement element = item as XmlSchemaElement;
                if( element is object )
                {
                    return element;
                }
            }

            return null;
        }

        private string getMessagePayload( string inputXml )
        {
            XmlDocument message = new XmlDocument( );
            SecureXmlDocument.SecureLoadXml( message, inputXml );

            XmlNamespaceManager nsmgr = new XmlNamespaceManager( message.NameTable );
            nsmgr.AddNamespace( "ns0", ProjectNamespace );

            // Looks for the payload in ProjectNamespace, so a request whose elements use a
            // different namespace does not match and is rejected below.
            var xmlNode = message.SelectSingleNode( $"//ns0:{CurrentOperation.CanonicalName}/ns0:SubmitMessageInputData", nsmgr );
            if( xmlNode is object )
            {
                return xmlNode.InnerText;
            }

            // Missing or misplaced payload is reported as a bad request, not as a general failure.
            throw new BadRequestException( "Workflow Messaging SubmitMessageItem request is not well formed." );
        }

        private string getXMLMessage( string inputXml )
        {
            XmlDocument message = new XmlDocument( );
            SecureXmlDocument.SecureLoadXml( message, inputXml );

            // Reads the namespace straight from the utility rather than through the cached
            // property. For SubmitMessageItem this is the same namespace the request schema
            // declared.
            string targetNamespace = WSPWFMessagingUtility.RetrieveMessageItemTypeNamespace( _session, CurrentOperation );

            XmlNamespaceManager nsmgr = new XmlNamespaceManager( message.NameTable );
            nsmgr.AddNamespace( "ns0", targetNamespace );

            var xmlNode = message.SelectSingleNode( $"//ns0:{CurrentOperation.CanonicalName}/ns0:SubmitMessageInputData", nsmgr );
            if( xmlNode is object )
            {
                // InnerXml returns the child elements with their markup, so the embedded message
                // document is passed on as XML text.
                return xmlNode.InnerXml;
            }

            throw new BadRequestException( "Workflow Messaging SubmitMessageItem request is not well formed." );
        }
    }
}
