/*
 * Runs the child components once for each document attached to a WorkView object, using either all
 * of the object's documents or those of one named document folder on its class. Each document is
 * exposed as a "doc" item carrying its item number, name, date, IDs and document type. Reading the
 * document type requires loading the document through the session.
 */
using System;

using Meldanix;
using Meldanix.Data;
using Meldanix.Unity;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class IterateDocumentFolder : TemplateBlock
    {
        internal IterateDocumentFolder(TemplateBlock parent, string macro, string blockParameters) :
            base(parent, MacroType.IterateDocumentFolder, blockParameters)
        {
            _blockDetail = _blockDetail.Trim();

        }

        #region Execute and related methods
        protected internal override void Execute(object sourceObject)
        {

            IObject obj = sourceObject as IObject;
            // Sources that are not WorkView objects, including null, are rejected with an
            // exception.
            if (obj == null)
            {
                throw new Exception("Document Folders are only accessible from Workview object sources at this time.");
            }

            ICoreObjectList<IObjectDocument> documents = null;

            if (StringUtils.IsNullOrEmpty(_blockDetail))
            {	// no document folder specified, use all documents associated directly with this object
                documents = obj.Documents;
            }
            else
            {	// document folder specified, first we need its name
                string doctypeName = "";

                // A detail starting with a letter is used literally as the folder name; anything
                // else is resolved as a metadata expression and its string form is used. The empty
                // case is handled above, so reading the first character here is safe.
                if (Char.IsLetter(_blockDetail[0]))
                {
                    doctypeName = _blockDetail;
                }
                else
                {
                    doctypeName = this.ResolveMetadataValue(sourceObject, _blockDetail, true, false).ToString();
                }

                // An unknown folder name stops the report with an exception naming both the folder
                // and the object's class.
                IDocFolder folder = obj.Class.Folders.Find(doctypeName);
                if (folder == null)
                {
                    throw new Exception("Failed to find named dynamic Document Folder: " + doctypeName + " for object of class " + obj.Class.Name);
                }

                documents = folder.GetDocuments(this.Session, obj);
            }

            foreach (IObjectDocument objDoc in documents)
            {
                ReportableItem ri = new ReportableItem("doc");
                ri["itemnum"] = objDoc.ItemNum;
                ri["itemname"] = objDoc.ItemName;
                ri["itemdate"] = objDoc.ItemDate;
                ri["ID"] = objDoc.ID;
                ri["objectid"] = objDoc.ObjectID;

                IDocument doc = objDoc.GetDocument(_rptProcessor.Session);
                ri["doctypeid"] = doc.DocumentType.ID;
                ri["doctypename"] = doc.DocumentType.Name;

                executeComponents(ri);
            }
        }
        #endregion
    }
}
