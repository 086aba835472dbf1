/*
 * Appends its literal text to the current output buffer each time it runs. Text made only of
 * whitespace is dropped when the processor condenses whitespace.
 */
using System;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class PlainTextBlock : TemplateBlock
    {
        private bool firstExecution = true;
        private bool _hasText = true;
        internal PlainTextBlock(TemplateBlock parent, string text)
            : base(parent, MacroType.PlainText, "")
        {
            PlainText = text;
        }

        protected internal override void Execute(object sourceObject)
        {
            // The whitespace check runs only on the first execution and is cached in _hasText, so
            // later changes to CondenseWhiteSpace have no effect on this block.
            if( firstExecution )
            {
                firstExecution = false;

                //Check to see if it is an entirety whitespace component and we're supposed to condense it
                if (_rptProcessor.CondenseWhiteSpace && PlainText.Trim().Length == 0)
                {
                    _hasText = false;
                }
            }
            
            if(_hasText)
            {
                sbCurrent.Append(PlainText);
            }
        }
    }
}
