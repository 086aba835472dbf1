namespace Meldanix.WorkView.Core.ReportProcessor
{
  using System;

  ///-- This pertains to the external message tag (ExternalMessage). It allows reports to add attachments to a message. It's especially
  ///-- useful when the WorkView TO line begins with "[Document]" in case you want to add additional documents.
  internal class AttachDocumentByID : TemplateBlock
  {
    internal AttachDocumentByID(TemplateBlock parent, string macro, string blockParameters)
      :
        base(parent, MacroType.StartEmailAttachment, blockParameters)
    {
      this._blockDetail = this._blockDetail.Trim();
    }

    protected internal override void Execute(object sourceObject)
    {
      // The result is converted with ToString, so the block detail must resolve to a non-null
      // value.
      string docID = this.ResolveMetadataValue(sourceObject, this._blockDetail, true, false).ToString();
      this._rptProcessor.AddDocumentAttachmentByID(docID);
    }

  }
}
