/*
 * Holds one entry of packet content: either a work item, or a table of contents marker with no
 * item.
 */
using Meldanix.Workflow;

namespace Meldanix.Core.DocumentPackets
{
    public class DocPacketWorkItem
    {
        /// <summary>
        /// One shared marker instance with null content and IsTableOfContents set.
        /// </summary>
        public static readonly DocPacketWorkItem TableOfContents = new DocPacketWorkItem( null, true );

        public DocPacketWorkItem( IWorkItem workItemContent, bool isTableOfContents = false )
        {
            this.WorkItemContent = workItemContent;
            this.IsTableOfContents = isTableOfContents;
        }

        public IWorkItem WorkItemContent { get; private set; }
        public bool IsTableOfContents { get; private set; }
    }
}
