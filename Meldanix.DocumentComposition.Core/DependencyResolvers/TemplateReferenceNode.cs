using System.Collections.Generic;
using Meldanix.DocumentComposition.Shared.Data;

namespace Meldanix.DocumentComposition.Core.DependencyResolvers
{
    /// <summary>
    /// A node in the dependency graph that represents a Template Reference link in a Merge Document template config.
    /// </summary>
    public sealed class TemplateReferenceNode
    {
        /// <summary>
        /// Filled in by the resolver as referenced templates are found; the node does not add to it
        /// itself.
        /// </summary>
        public List<TemplateReferenceNode> Children { get; set; } = new List<TemplateReferenceNode>();

        /// <summary>
        /// Creates a template reference node that represents the root template in the templates reference dependency chain.
        /// </summary>
        public TemplateReferenceNode(Template templateReference)
        {
            TemplateReference = templateReference;
            // The root has no PlaceholderReference, so PlaceholderId and PlaceholderName throw on
            // a root node.
            IsRoot = true;
        }

        /// <summary>
        /// Create a template reference node that represents the fragment or expressions template referenced by a the TemplateField.
        /// </summary>
        public TemplateReferenceNode(Template templateReference, TemplateField placeholderReference)
        {
            TemplateReference = templateReference;
            PlaceholderReference = placeholderReference;
        }

        /// <summary>
        /// The template identifier.
        /// </summary>
        public long Id
        {
            get
            {
                return TemplateReference.ID;
            }
        }

        /// <summary>
        /// Whether or not this <see cref="TemplateReferenceNode"/> is a root node.
        /// </summary>
        public bool IsRoot { get; }

        /// <summary>
        /// The name of the template.
        /// </summary>
        public string Name
        {
            get
            {
                return TemplateReference.Name;
            }
        }

        /// <summary>
        /// The ID of the template PlaceholderReference.
        /// </summary>
        public long PlaceholderId
        {
            get
            {
                // Valid only for nodes made with a template field; a root node's reference is
                // null.
                return PlaceholderReference.ID;
            }
        }

        /// <summary>
        /// The name of the template PlaceHolderReference.
        /// </summary>
        public string PlaceholderName
        {
            get
            {
                return PlaceholderReference.Name;
            }
        }

        /// <summary>
        /// The template field object that references a template.
        /// </summary>
        public TemplateField PlaceholderReference { get; }

        /// <summary>
        /// The parent node.
        /// </summary>
        public TemplateReferenceNode Parent { get; set; }

        /// <summary>
        /// The template object that is being referenced.
        /// </summary>
        public Template TemplateReference { get; }
    }
}
