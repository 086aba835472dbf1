/*
 * Parses a configuration XML string into a read-only schema tree, all inside the constructor. The
 * tree has one root request object and a list of responses. The first response without a status
 * code is marked as the default. A missing request or response section throws, so no instance
 * exists without both.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml
{
    public class ReadOnlyXmlConfiguration
    {
        private XmlElement _xmlRequestSchemaElement;
        private XmlElement _xmlResponseSchemaElement;
        private SchemaObject _rootRequestObject;
        private List<SchemaResponse> _responses;
        private SchemaResponse _defaultResponse;

        public ReadOnlyXmlConfiguration( string xml )
        {
            var doc = new XmlDocument();
            doc.SecureLoadXml( xml );

            this.Initialize( doc );
        }

        public SchemaObject RootRequestObject => _rootRequestObject;
        public IReadOnlyList<SchemaResponse> Responses => _responses;
        public SchemaResponse DefaultResponse => _defaultResponse;


        private void Initialize( XmlDocument xmlDoc )
        {
            // Both paths start at the document, so the root element must be named Config.
            _xmlRequestSchemaElement = xmlDoc.SelectSingleNode( "Config/RequestSchema" ) as XmlElement;
            if( _xmlRequestSchemaElement is null )
                {
                throw new Exception( "Missing 'RequestSchema' element" );
                }

            _xmlResponseSchemaElement = xmlDoc.SelectSingleNode( "Config/ResponseSchema" ) as XmlElement;
            if( _xmlResponseSchemaElement is null )
                {
                throw new Exception( "Missing 'ResponseSchema' element" );
                }

            // The root object has no parent. Its constructor builds the whole request subtree
            // recursively.
            _rootRequestObject = new SchemaObject( null, _xmlRequestSchemaElement );

            _responses = new List<SchemaResponse>();
            // Only direct "r" children become responses, kept in document order.
            foreach( XmlElement xmlElement in _xmlResponseSchemaElement.SelectNodes("r") )
                {
                var response = new SchemaResponse( null, xmlElement );
                _responses.Add( response );

                // A missing "sc" attribute reads as an empty string and counts as blank. Only the
                // first blank response becomes the default; later blank ones stay in the list
                // only. DefaultResponse stays null if every response has a code.
                if( _defaultResponse is null && String.IsNullOrWhiteSpace( response.StatusCode ) )
                    {
                    _defaultResponse = response;
                    }
                }
        }
    }
}
