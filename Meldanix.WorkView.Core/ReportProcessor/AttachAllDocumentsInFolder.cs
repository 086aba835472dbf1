using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.WorkView.Shared;

namespace Meldanix.WorkView.Core.ReportProcessor
{
  ///-- This pertains to the external message tag (ExternalMessage). It allows reports to add attachments to a message. It's especially
  ///-- useful when the WorkView TO line begins with "[Document]" in case you want to add additional documents.
  internal class AttachAllDocumentsInFolder : TemplateBlock
  {
    internal AttachAllDocumentsInFolder(TemplateBlock parent, string macro, string blockParameters)
      :
        base(parent, MacroType.AttachAllDocumentsInFolder, blockParameters)
    {
      this._blockDetail = this._blockDetail.Trim();
      this.parseForParameters(macro);
    }

    protected internal override void Execute(object _sourceObject)
    {
      IObject sourceObject = _sourceObject as IObject;

      string folder = null;
      // With no parameter the folder stays "", meaning all documents on the object. A parameter
      // that resolves to empty adds nothing.
      if (this._valueParts != null && this._valueParts.Length >= 1)
      {
        folder = this._valueParts[0];
        folder = this.resolveValue(sourceObject, folder);
        if (StringUtils.IsNullOrEmpty(folder))
        {
          return;
        }
      }
      else
      {
        folder = "";
      }

      ICoreObjectList<IObjectDocument> docsToAdd = null;
      if (folder == "")
      {
        // Here the source object must be a WorkView object; any other type leaves it null.
        docsToAdd = sourceObject.Documents;
      }
      else
      {
        // A folder name that is not found adds no attachments and raises no error.
        IDocFolder docFolder = sourceObject.Folders.Find(folder);
        if (docFolder != null)
        {
          docsToAdd = docFolder.GetDocuments(this.Session, sourceObject);
        }
      }

      if (docsToAdd != null)
      {
        foreach (IObjectDocument doc in docsToAdd)
        {
          this._rptProcessor.AddDocumentAttachmentByID(doc.ItemNum);
        }
      }
    }
  }
}
