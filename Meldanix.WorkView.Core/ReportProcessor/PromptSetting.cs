/*
 * Holds one prompt definition; PromptsBlock reads its value parts as the data type, property name
 * and prompt text.
 */
using Meldanix.Entity;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class PromptSetting : TemplateBlock
    {
        internal PromptSetting(TemplateBlock parent, string macro, string blockParameters)
            : base(parent, MacroType.PromptSetting, blockParameters)
        {
            parseForParameters(macro);
        }
    }
}
