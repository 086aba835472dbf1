/*
 * Declares the object-list block, which only marks itself as maintaining a data count.
 */
namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class ObjectListBlock : TemplateBlock
    {
        internal ObjectListBlock(TemplateBlock parent, string blockParameters)
            : base(parent, MacroType.ObjectList, blockParameters)
        {
            MaintainsDataCount = true;
        }
    }
}
