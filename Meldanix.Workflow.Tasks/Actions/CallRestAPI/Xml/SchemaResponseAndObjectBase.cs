/*
 * Shared base for responses and objects, the container nodes of the schema tree. The constructor
 * turns each direct "o" or "f" child element into a SchemaObject or SchemaField. Because each new
 * SchemaObject repeats this step, building one node builds its whole subtree, with every child
 * pointing back to this node as its parent.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml
{
    public abstract class SchemaResponseAndObjectBase: SchemaItemBase, ISchemaResponseAndObjectBase
    {
        private readonly List<SchemaItemBase> _children;

        public SchemaResponseAndObjectBase( SchemaItemBase parent, XmlElement xmlElement):
            base( parent, xmlElement )
        {
            _children = new List<SchemaItemBase>();
            // Runs inside the base constructor, so children get this node as parent before any
            // derived constructor body has run.
            Initialize( xmlElement );
        }

        public IReadOnlyList<SchemaItemBase> Children => _children;
        /// <summary>
        /// The same list is exposed through the interface type, which GetSchemaFields relies on to
        /// walk children.
        /// </summary>
        IReadOnlyList<ISchemaItemBase> ISchemaResponseAndObjectBase.Children => _children;

        private void Initialize( XmlElement xmlElement )
        {
            // The "o|f" XPath selects only direct children with those names, in document order;
            // other child elements are ignored.
            foreach( XmlElement xmlElementSchema in xmlElement.SelectNodes( "o|f" ) )
                {
                // Ordinal match on the local name; any element selected that is not "o" is built
                // as a field.
                if( String.Equals( xmlElementSchema.LocalName, "o", StringComparison.Ordinal ) )
                    {
                    _children.Add( new SchemaObject( this, xmlElementSchema ) );
                    }
                else
                    {
                    _children.Add( new SchemaField( this, xmlElementSchema ) );
                    }
                }
        }
    }
}
