/*
 * Wraps one "r" element of the response schema, with children built by the base. The status code
 * is read from "sc". A missing or whitespace code marks the default response, the same test
 * ReadOnlyXmlConfiguration uses to pick its default.
 */
using System;
using System.Xml;

namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml
{
    public class SchemaResponse: SchemaResponseAndObjectBase, ISchemaResponse
    {
        public SchemaResponse( SchemaItemBase parent, XmlElement xmlElement):
            base( parent, xmlElement )
        {
        }

        public string StatusCode => _xmlElement.GetAttribute( "sc" );
        public bool IsDefaultResponse => String.IsNullOrWhiteSpace( this.StatusCode );

        public override string ToString()
        {
            // The blank case is labelled default instead of printing an empty code.
            if( String.IsNullOrWhiteSpace( this.StatusCode ) )
                {
                return "Response: default";
                }

            return "Response: " + this.StatusCode;
        }
    }
}
