/*
 * Publishes the running of an ad hoc workflow task as a web service operation. The request schema
 * wraps AdHocTaskData, which holds a documentHandle string and a ScopedProperties/PropertyBag list
 * of NameValuePair elements, each with a Name and a Value. ExecuteOperation parses the request,
 * requires a nonzero document handle, and collects the name/value pairs into a dictionary. It
 * passes these, with the operation's SubObjectID and ObjectID, to the workflow utility. The
 * outcome is written as lower-case text inside a Response/Result wrapper, which the response
 * schema types as boolean. ExecuteAdHocTask is the only supported action type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Meldanix.Integrations.Server;
using Meldanix.Core;
using Meldanix.Common.Core.Integrations.Exceptions;

namespace Meldanix.Integrations.WebServicesPublishing.Core
{
    internal class WorkflowHandlerBase : CategoryHandlerBase
    {
        #region "Constants"

        /// <summary>
        /// Element names shared by schema generation and request reading. The XPath in
        /// executeAdhocTask spells these names out literally, so renaming one here must be matched
        /// there.
        /// </summary>
        protected const string ScopedProperties = "ScopedProperties";
        protected const string PropertyBag = "PropertyBag";
        protected const string NameValuePair = "NameValuePair";
        protected const string PropertyName = "Name";
        protected const string PropertyValue = "Value";

        #endregion

        public WorkflowHandlerBase( Session session, EISGatewayOperation operation, string projectNamespace )
            : base( session, operation, projectNamespace )
        {

        }

        public override string ExecuteOperation( string inputXml )
        {
            string result = string.Empty;

            if( CurrentOperation is object )
            {
                EISActionType operation = CurrentOperation.ActionType;
                switch( operation )
                {
                    // executeAdhocTask returns only the outcome text; the XML wrapper is added
                    // after the switch.
                    case EISActionType.ExecuteAdHocTask:
                        result = executeAdhocTask( inputXml );
                        break;
                    default:
                        throw new Exception( $"The operation {operation} is not supported in Workflow category." );
                }
            }

            StringBuilder output = new StringBuilder( );
            XmlWriterSettings settings = new XmlWriterSettings( );
            settings.OmitXmlDeclaration = true;
            using( XmlWriter writer = XmlWriter.Create( output, settings ) )
            {
                // The wrapper names come from the canonical name, for example "StartTaskResponse"
                // holding "StartTaskResult", matching GetResponseSchema.
                writer.WriteStartElement( $"{CurrentOperation.CanonicalName}Response", ProjectNamespace );
                writer.WriteStartElement( $"{CurrentOperation.CanonicalName}Result", ProjectNamespace );

                // result already holds the lower-case text of the workflow outcome, for example "true",
                // which is written as text under the Result element.
                writer.WriteValue( result );

                writer.WriteEndElement( );
                writer.WriteEndElement( );
            }

            return output.ToString( );
        }

        private string executeAdhocTask( string inputXml )
        {
            XmlDocument message = new XmlDocument( );
            // Zero stands for "no handle", both when the element is missing and when its text does
            // not parse.
            long docHandle = 0;
            SecureXmlDocument.SecureLoadXml( message, inputXml );

            XmlNamespaceManager nsmgr = new XmlNamespaceManager( message.NameTable );
            nsmgr.AddNamespace( "ns0", ProjectNamespace );

            var xmlNode = message.SelectSingleNode( $"//ns0:{CurrentOperation.CanonicalName}/ns0:AdHocTaskData/ns0:documentHandle", nsmgr );
            if( xmlNode != null )
            {
                // TryParse leaves docHandle at 0 for text such as "abc" or empty text, so such
                // input is rejected below. Only zero is rejected: "-5" parses and passes the
                // check.
                long.TryParse( xmlNode.InnerText, out docHandle );
            }

            if( docHandle == 0 )
            {
                throw new MissingRequiredValueException( "Invalid dochandle or dochandle not found." );
            }

            // The task is identified by the configured operation, not by the request: SubObjectID
            // and ObjectID are both taken from CurrentOperation.
            var subTypeID = (long)CurrentOperation.SubObjectID;
            var objID = (long)CurrentOperation.ObjectID;
            var path = $"//ns0:{CurrentOperation.CanonicalName}/ns0:AdHocTaskData/ns0:ScopedProperties/ns0:PropertyBag/ns0:NameValuePair";
            var nameValueNodes = message.SelectNodes( path, nsmgr );
            // A missing ScopedProperties block simply gives an empty dictionary; the call still
            // goes ahead.
            var scopedProperties = new DisposableConcurrentDictionary<string, object>( );
            if( nameValueNodes is object )
            {
                foreach( var nameValuepair in nameValueNodes )
                {
                    // Pairs that ExtractNameValuePair rejects come back with an empty name and are
                    // dropped by the check below.
                    ExtractNameValuePair( nameValuepair as XmlNode, out string propName, out string propValue );
                    if( !string.IsNullOrWhiteSpace( propName ) )
                    {
                        // TryAdd keeps the first value for a repeated name. If "Region" appears
                        // twice, the second pair is ignored.
                        scopedProperties.TryAdd( propName, propValue );
                    }
                }
            }

            // The outcome is turned into lower-case text. A boolean, for example, prints as
            // "True", which becomes "true", the form xs:boolean accepts.
            var result = WSPWorkflowUtility.ExecuteWorkflowTask( _session, subTypeID,
                                                          objID, docHandle,
                                                          scopedProperties
                                                          ).ToString( ).ToLowerInvariant( );
            return result;
        }

        /// <summary>
        /// Reads a pair by position, not by element name. It needs exactly two child nodes: the
        /// first is the name and the second is the value. If Value came before Name, the two would
        /// be swapped. Both texts must be non-blank, so a pair with an empty Value is dropped
        /// entirely, and the outputs stay empty strings.
        /// </summary>
        private static void ExtractNameValuePair( XmlNode nameValuepair, out string propName, out string propValue )
        {
            propName = string.Empty;
            propValue = string.Empty;
            if( nameValuepair.ChildNodes.Count == 2 )
            {
                XmlNode nameNode = nameValuepair.ChildNodes[0];
                XmlNode valueNode = nameValuepair.ChildNodes[1];
                if( !string.IsNullOrWhiteSpace( nameNode.InnerText ) && !string.IsNullOrWhiteSpace( valueNode.InnerText ) )
                {
                    propName = nameNode.InnerText;
                    propValue = valueNode.InnerText;
                }
            }
        }

        public override XmlSchema GetRequestSchema( )
        {
            EISActionType operation = CurrentOperation.ActionType;
            XmlSchema schema = new XmlSchema { TargetNamespace = ProjectNamespace, ElementFormDefault = XmlSchemaForm.Qualified };
            XmlSchemaElement element = new XmlSchemaElement( );

            element.Name = CurrentOperation.CanonicalName;

            XmlSchemaComplexType complexType = new XmlSchemaComplexType( );
            XmlSchemaSequence sequence = null;

            if( operation == EISActionType.ExecuteAdHocTask )
            {
                sequence = generateSequenceForExecuteAdHocTask( );
            }
            else
            {
                // Only ExecuteAdHocTask has a request shape, so any other action type fails here.
                throw new Exception( $"Operation {operation} not supported in Workflow category." );
            }
            complexType.Particle = sequence;
            element.SchemaType = complexType;
            schema.Items.Add( element );

            return schema;
        }

        /// <summary>
        /// Builds the nesting AdHocTaskData &gt; (documentHandle, ScopedProperties &gt; PropertyBag
        /// &gt; NameValuePair*). This is the path that executeAdhocTask queries.
        /// </summary>
        private XmlSchemaSequence generateSequenceForExecuteAdHocTask( )
        {
            var adHocDataSequence = new XmlSchemaSequence( );
            var adHocElement = new XmlSchemaElement( );
            adHocElement.Name = AdHocTaskData;

            XmlSchemaComplexType adHocDataComplexType = new XmlSchemaComplexType( );
            XmlSchemaSequence adHocSequence = new XmlSchemaSequence( );

            XmlSchemaElement scopedProperties = new XmlSchemaElement( );
            scopedProperties.Name = ScopedProperties;

            XmlSchemaComplexType scopedPropComplexType = new XmlSchemaComplexType( );
            XmlSchemaSequence scopedPropSeq = new XmlSchemaSequence( );
            addNameValuePair( scopedPropSeq );

            scopedPropComplexType.Particle = scopedPropSeq;
            scopedProperties.SchemaType = scopedPropComplexType;

            // documentHandle is typed as a string in the schema even though it is parsed as a
            // long; non-numeric text passes the schema and is rejected at run time instead.
            adHocSequence.Items.Add( new XmlSchemaElement() 
            {
                Name = DocumentHandle,
                SchemaTypeName = new XmlQualifiedName( StringType, XmlNamespace )
            } );
            adHocSequence.Items.Add( scopedProperties );

            adHocDataComplexType.Particle = adHocSequence;
            adHocElement.SchemaType = adHocDataComplexType;

            adHocDataSequence.Items.Add( adHocElement );

            return adHocDataSequence;
        }

        /// <summary>
        /// Appends PropertyBag to the given sequence. NameValuePair is made by
        /// EISServiceUtil.CreateUnboundedNode and holds Name, then Value, as strings. This order
        /// matches the positional reading in ExtractNameValuePair.
        /// </summary>
        private void addNameValuePair( XmlSchemaSequence sequence )
        {
            XmlSchemaElement propertyBag = new XmlSchemaElement( )
            {
                Name = PropertyBag,
            };

            XmlSchemaComplexType propComplexType = new XmlSchemaComplexType( );
            XmlSchemaSequence propSeq = new XmlSchemaSequence( );

            var nameValuePair = EISServiceUtil.CreateUnboundedNode( NameValuePair );

            XmlSchemaComplexType nvpComplexType = new XmlSchemaComplexType( );
            XmlSchemaSequence nvpSeq = new XmlSchemaSequence( );
            nvpSeq.Items.Add(
                new XmlSchemaElement
                {
                    Name = PropertyName,
                    SchemaTypeName = new XmlQualifiedName( StringType, XmlNamespace )
                } );
            nvpSeq.Items.Add(
                new XmlSchemaElement
                {
                    Name = PropertyValue,
                    SchemaTypeName = new XmlQualifiedName( StringType, XmlNamespace )
                } );

            nvpComplexType.Particle = nvpSeq;

            nameValuePair.SchemaType = nvpComplexType;

            propSeq.Items.Add( nameValuePair );

            propComplexType.Particle = propSeq;

            propertyBag.SchemaType = propComplexType;

            sequence.Items.Add( propertyBag );
        }

        public override XmlSchema GetResponseSchema( )
        {
            EISActionType operation = CurrentOperation.ActionType;
            XmlSchema schema = new XmlSchema { TargetNamespace = ProjectNamespace, ElementFormDefault = XmlSchemaForm.Qualified };
            XmlSchemaElement element = new XmlSchemaElement( );

            element.Name = CurrentOperation.CanonicalName + "Response";

            XmlSchemaComplexType complexType = new XmlSchemaComplexType( );
            XmlSchemaSequence sequence = null;

            if( operation == EISActionType.ExecuteAdHocTask )
            {
                // Boolean result type, matching the lower-cased outcome text written by
                // ExecuteOperation.
                sequence = generateResponseSequenceWithSimpleType( BooleanType );
            }
            else
            {
                throw new Exception( $"Operation {operation} not supported in Workflow category." );
            }

            complexType.Particle = sequence;
            element.SchemaType = complexType;
            schema.Items.Add( element );

            return schema;
        }
    }
}
