/*
 * Writes a "<<Marker:name>>" placeholder into the output and registers it with the processor, so
 * that ReplaceMarker can later put a value in its place.
 */
namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class ReplacementMarker : TemplateBlock
    {
        internal ReplacementMarker(TemplateBlock parent, string blockParameters)
            : base(parent, MacroType.Variables, blockParameters)
        {
            _blockDetail = _blockDetail.Trim();
        }

        protected internal override void Execute(object sourceObject)
        {
            string replaceToken = "<<Marker:" + _blockDetail + ">>";
            // The buffer length is read before the append, so the recorded position is where the
            // token starts.
            _rptProcessor.AddReplaceOnDemandToken(sbCurrent.Length, replaceToken);
            sbCurrent.Append(replaceToken);
        }
    }
}
