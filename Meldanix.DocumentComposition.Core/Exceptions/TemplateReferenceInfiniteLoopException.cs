using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.DocumentComposition.Core.DependencyResolvers;
using Strings = Meldanix.Localization.Strings;
using StringEscapeType = Meldanix.Localization.Strings.StringEscapeType;

namespace Meldanix.DocumentComposition.Core.Exceptions
{
    /// <summary>
    /// An exception thrown when it is determined that template B references template A which also references template B.
    /// </summary>
    public class TemplateReferenceInfiniteLoopException : Exception
    {
        internal TemplateReferenceInfiniteLoopException(IEnumerable<TemplateReferenceNode> templateReferences)
        {
            TemplateReferences = templateReferences;
        }

        /// <summary>
        /// An enumeration of <see cref="TemplateReferenceNode"/> objects that belong to this infinite loop.
        /// </summary>
        public IEnumerable<TemplateReferenceNode> TemplateReferences { get; }

        /// <summary>
        /// The <see cref="TemplateReferenceNode"/> that is the root of this infinite loop.
        /// </summary>
        public TemplateReferenceNode RootTemplateNode
        {
            // The loop detector adds the new node first and its ancestors after it, so the first
            // entry is the node that closed the loop.
            get => TemplateReferences.First();
        }

        /// <summary>
        /// The name of the root template node.
        /// </summary>
        public override string Source
        {
            get => RootTemplateNode.PlaceholderName;
        }

        /// <summary>
        /// An output string of the stack trace.
        /// </summary>
        public override string StackTrace
        {
            get
            {
                var builder = new StringBuilder();
                // The list runs from the repeated node up toward the root; reversing it prints the
                // chain from the top down. Nodes with no parent add no line.
                foreach (var trn in TemplateReferences.Reverse())
                {
                    if (trn.Parent != null)
                    {
                        builder.Append(Strings.GetString("STR_RC_DC_TEMPLATEREFERENCEINFINITELOOP_SUB", StringEscapeType.FormatItem, trn.PlaceholderName, trn.Parent.Name, trn.Name));
                    }
                }
                return builder.ToString();
            }
        }

        /// <summary>
        /// The full message for this exception.
        /// </summary>
        public override string Message
        {
            get
            {
                return Strings.GetString("STR_RC_DC_TEMPLATEREFERENCEINFINITELOOP_MAIN", StringEscapeType.FormatItem, RootTemplateNode.Name, StackTrace);
            }
        }
    }
}
