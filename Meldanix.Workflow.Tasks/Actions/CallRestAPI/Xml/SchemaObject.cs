/*
 * Wraps one "o" element. Its base builds its child objects and fields. Name and the array and
 * nullable flags are read from attributes on each access, and each flag is true only for the exact
 * string "t".
 */
using System;
using System.Xml;

namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml
{
    public class SchemaObject: SchemaResponseAndObjectBase, ISchemaObject
    {
        public SchemaObject( SchemaItemBase parent, XmlElement xmlElement):
            base( parent, xmlElement )
        {
        }

        public string Name => _xmlElement.GetAttribute( "n" );
        public bool IsArray => String.Equals( _xmlElement.GetAttribute( "ia" ), "t", StringComparison.Ordinal );
        public bool IsNullable => String.Equals( _xmlElement.GetAttribute( "in" ), "t", StringComparison.Ordinal );

        public override string ToString() => "Object: " + this.Name;
    }
}
