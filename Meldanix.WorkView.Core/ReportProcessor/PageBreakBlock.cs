/*
 * Declares the page break block type; the constructor passes empty parameters and does not use its
 * text.
 */
namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class PageBreakBlock : TemplateBlock
    {
        internal PageBreakBlock(TemplateBlock parent, string text)
            : base(parent, MacroType.PageBreakBlock, "")
        {

        }

    }
}
