/*
 * Publishes one script run as a web service operation. It builds the request and response XML
 * schemas for the operation and runs the script when a request arrives. The request is one element
 * named after the operation's canonical name, holding a string messagePayload. The response is
 * that name plus "Response", wrapping a string element named with the "Result" suffix. On a call,
 * the request root must be present in the project namespace; the raw request text goes to the
 * script engine, and the script's result is written back in the response shape. ExecuteScript is
 * the only supported action type; every entry point throws for any other.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Meldanix.Core;
using Meldanix.Integrations.Server;
using Meldanix.Integrations.Server.Unity;
using Meldanix.Common.Core.Integrations.Exceptions;
using Meldanix.Unity.Scripts.Engine.Core;

namespace Meldanix.Integrations.WebServicesPublishing.Core
{
    internal class UnityScriptHandlerBase : CategoryHandlerBase
    {
        /// <summary>
        /// Local name of the single request child declared in the schema. executeEISScript does not
        /// read this element on its own; it hands the full request text to the script.
        /// </summary>
        public const string MessagePayload = "messagePayload";

        public UnityScriptHandlerBase( Session session, EISGatewayOperation operation, string projectNamespace )
            : base( session, operation, projectNamespace )
        {

        }

        public override XmlSchema GetRequestSchema( )
        {
            EISActionType operation = CurrentOperation.ActionType;
            XmlSchema schema = new XmlSchema { TargetNamespace = ProjectNamespace, ElementFormDefault = XmlSchemaForm.Qualified };
            XmlSchemaElement element = new XmlSchemaElement( );

            element.Name = CurrentOperation.CanonicalName;

            XmlSchemaComplexType complexType = new XmlSchemaComplexType( );
            XmlSchemaSequence sequence = null;

            if( operation == EISActionType.ExecuteScript )
            {
                // The request sequence holds exactly one string element, so the operation takes
                // one opaque text payload rather than typed fields.
                sequence = generateSequenceForUnityScriptExecute( );
            }
            else
            {
                // Schema generation has no shape for other action types, so asking for one fails
                // at this point instead of producing an empty element.
                throw( new Exception( string.Format( "Operation {0} not supported in CustomQuery category.", operation ) ) );
            }

            complexType.Particle = sequence;
            element.SchemaType = complexType;
            schema.Items.Add( element );

            return schema;
        }

        public override XmlSchema GetResponseSchema( )
        {
            EISActionType operation = CurrentOperation.ActionType;
            XmlSchema schema = new XmlSchema { TargetNamespace = ProjectNamespace, ElementFormDefault = XmlSchemaForm.Qualified };
            XmlSchemaElement element = new XmlSchemaElement( );

            element.Name = CurrentOperation.CanonicalName + "Response";

            XmlSchemaComplexType complexType = new XmlSchemaComplexType( );
            XmlSchemaSequence sequence = null;

            if( operation == EISActionType.ExecuteScript )
            {
                // Builds the single string child that executeEISScript fills with the script's
                // result.
                sequence = generateResponseSequenceForUnityScriptExecute( );
            }
            else
            {
                throw new Exception( string.Format( "Operation {0} not supported in {1} category.", operation, CurrentOperation.ObjectType ) );
            }

            complexType.Particle = sequence;
            element.SchemaType = complexType;
            schema.Items.Add( element );

            return schema;
        }

        private XmlSchemaSequence generateSequenceForUnityScriptExecute( )
        {
            var sequence = new XmlSchemaSequence( );

            sequence.Items.Add(
                new XmlSchemaElement
                {
                    Name = MessagePayload,
                    SchemaTypeName = new XmlQualifiedName( StringType, XmlNamespace )
                } );

            return sequence;
        }

        private XmlSchemaSequence generateResponseSequenceForUnityScriptExecute( )
        {
            var sequence = new XmlSchemaSequence( );
            // The child name is the canonical name plus "Result", for example "RunImportResult".
            // This must match the element written in executeEISScript.
            var responseElement = new XmlSchemaElement( )
            {
                Name = CurrentOperation.CanonicalName + "Result",
                SchemaTypeName = new XmlQualifiedName( StringType, XmlNamespace )
            };
            sequence.Items.Add( responseElement );

            return sequence;
        }

        public override string ExecuteOperation( string inputMessage )
        {
            string result = string.Empty;

            // When there is no current operation, nothing runs and an empty string is returned.
            if( CurrentOperation is object )
            {
                EISActionType operation = CurrentOperation.ActionType;

                if( operation == EISActionType.ExecuteScript )
                {
                    result = executeEISScript( inputMessage );
                }
                else
                {
                    throw new Exception( string.Format( "Operation {0} not supported in {1} category.", operation, CurrentOperation.ObjectType ) );
                }
            }

            return result;
        }

        private string executeEISScript( string inputXml )
        {
            XmlDocument message = new XmlDocument( );

            // The document is parsed only to confirm the root element; the script still receives
            // the original inputXml text unchanged.
            SecureXmlDocument.SecureLoadXml( message, inputXml );

            XmlNamespaceManager nsmgr = new XmlNamespaceManager( message.NameTable );
            nsmgr.AddNamespace( "ns0", ProjectNamespace );

            // The "//" search finds the operation element at any depth, so it may sit inside an
            // envelope. The element must be in ProjectNamespace: for canonical name "RunImport", a
            // RunImport element in another namespace does not match.
            var rootNode = message.SelectSingleNode( $"//ns0:{CurrentOperation.CanonicalName}", nsmgr );
            if( rootNode == null )
            {
                throw new MissingRequiredValueException( "Invalid root node or namespace." );
            }

            // The descriptor carries the message into the engine and carries ScriptResult back
            // out, which is read once the call below returns.
            var scriptDesciptor = new EISScriptDescriptor( _session );
            scriptDesciptor.Message = inputXml;

            // The script run is chosen by the operation's ObjectID, not by anything in the
            // request.
            UnityScriptServices.LegacyExecuteScript( _session, CurrentOperation.ObjectID, scriptDesciptor );

            StringBuilder output = new StringBuilder( );
            XmlWriterSettings settings = new XmlWriterSettings( );
            // The declaration is left out so the returned text is a bare fragment that the caller
            // can place inside its own response.
            settings.OmitXmlDeclaration = true;
            using( XmlWriter writer = XmlWriter.Create( output, settings ) )
            {
                writer.WriteStartElement( $"{CurrentOperation.CanonicalName}Response", ProjectNamespace );
                  writer.WriteStartElement( $"{CurrentOperation.CanonicalName}Result", ProjectNamespace );
                      // WriteValue writes the result as escaped text, so markup returned by the
                      // script is not nested as elements.
                      writer.WriteValue( scriptDesciptor.ScriptResult );
                  writer.WriteEndElement( );
                writer.WriteEndElement( );
            }

            return output.ToString( );
        }
    }
}
