/*
 * Helpers that walk schema trees. One collects every field under a node. The others climb Parent
 * links to find the nearest ancestor of a given type, or list the whole ancestor chain from the
 * root down.
 */
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Depth-first walk with an explicit stack, yielding fields lazily. Children are pushed in
        /// order and popped in reverse, so later siblings come out first. A starting node that is
        /// itself a field is yielded. Nodes that are neither containers nor fields are skipped.
        /// </summary>
        public static IEnumerable<ISchemaField> GetSchemaFields( this ISchemaItemBase @this )
        {
            Stack<ISchemaItemBase> itemStack = new Stack<ISchemaItemBase>();
            itemStack.Push( @this );

            while( itemStack.Any() )
                {
                ISchemaItemBase current = itemStack.Pop();
                if( current is ISchemaResponseAndObjectBase response )
                    {
                    foreach( ISchemaItemBase item in response.Children )
                        {
                        itemStack.Push( item );
                        }
                    }
                else if( current is ISchemaField field )
                    {
                    yield return field;
                    }
                }
        }

        public static T GetParent<T>( this ISchemaItemBase @this )
            where T : class, ISchemaItemBase
        {
            if( @this.Parent is null )
                {
                return null;
                }

            // The test uses the parent's runtime type, so the nearest ancestor of type T, or of a
            // type derived from it, is returned. Recursion goes one level per ancestor and returns
            // null once it passes the root.
            if( typeof( T ).IsAssignableFrom( @this.Parent.GetType() ) )
                {
                return @this.Parent as T;
                }

            return @this.Parent.GetParent<T>();
        }

        public static T GetParentOrSelf<T>( this ISchemaItemBase @this )
            where T : class, ISchemaItemBase
        {
            // The node itself is tested before any ancestor.
            if( typeof( T ).IsAssignableFrom( @this.GetType() ) )
                {
                return @this as T;
                }

            return @this.GetParent<T>();
        }

        public static IEnumerable<ISchemaItemBase> GetAllParents( this ISchemaItemBase @this )
        {
            List<ISchemaItemBase> parents = new List<ISchemaItemBase>();

            // GetParent<ISchemaItemBase> matches the direct parent every time, so the loop visits
            // each ancestor in turn. Inserting at index 0 orders the list root first. For example,
            // a field under an object under a response gives [response, object].
            for( ISchemaItemBase parent = @this.GetParent<ISchemaItemBase>(); parent != null; parent = parent.GetParent<ISchemaItemBase>() )
                {
                parents.Insert( 0, parent );
                }

            return parents;
        }
    }
}
