/*
 * Fills in a "<<Marker:name>>" token already placed in the current buffer. Value part 0 names the
 * marker, part 1 is resolved against the source to give the text, and an optional part 2 formats
 * that text.
 */
using System;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class ReplaceMarker : TemplateBlock
    {
        internal ReplaceMarker(TemplateBlock parent, string macro, string blockParameters)
            : base(parent, MacroType.Variables, blockParameters)
        {
            parseForParameters(macro);
            _blockDetail = _blockDetail.Trim();
        }

        protected internal override void Execute(object sourceObject)
        {
            String val = ResolveMetadataValue(sourceObject, _valueParts[1], true, false).ToString();

            if (_valueParts.Length > 2)
            {
                val = FormatToSpecification(val, _valueParts[2], true).ToString();
            }
            _rptProcessor.ReplaceOnDemandToken(sbCurrent, "<<Marker:" + _valueParts[0] + ">>", val);
        }
    }
}
