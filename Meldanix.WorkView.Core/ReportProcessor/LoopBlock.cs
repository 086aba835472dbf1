/*
 * Repeats the child components a number of times resolved from the block detail, passing the same
 * source object on every pass.
 */
using System;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class LoopBlock : ConditionalBlockBase
    {
        internal LoopBlock(TemplateBlock parent, string blockParameters)
            : base(parent, MacroType.Loop, blockParameters)
        {
            MaintainsDataCount = true;
        }

        protected internal override void Execute(object sourceObject)
        {
            //Output the number of iterations specified
            _iterationCount = 1;
            // The count is resolved and converted on every execution; 0 or a negative count runs
            // nothing. _iterationCount is 1-based, so a count of 3 gives the children 1, 2 and 3.
            long loopCount = Convert.ToInt64(ResolveMetadataValue(sourceObject, BlockDetail, false, false));
            for (int i = 0; i < loopCount; i++)
            {
                executeComponents(sourceObject);
                _iterationCount++;
            }
        }
    }
}
