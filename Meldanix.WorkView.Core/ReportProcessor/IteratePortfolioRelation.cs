/*
 * Runs child components for each work item related to a WorkView object source through a named
 * portfolio. The portfolio name is the block detail itself when it starts with a letter, and
 * otherwise the value resolved from that detail through metadata. Work items of type
 * WorkViewWorkItem pass their object to the children. Any other work item is mapped onto a "doc"
 * ReportableItem, which gets document type fields when the document provider finds the document.
 */
using System;
using Meldanix.Types;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class IteratePortfolioRelation : TemplateBlock
    {
        internal IteratePortfolioRelation(TemplateBlock parent, string macro, string blockParameters)
            : base(parent, MacroType.IteratePortfolioRelation, blockParameters)
        {
            // The block detail is stored trimmed, so the first-character test below sees no
            // leading whitespace.
            _blockDetail = _blockDetail.Trim();
        }

        protected internal override void Execute(object sourceObject)
        {
            var sourceObjectConcrete = sourceObject as IObject;
            // The source type is checked before the name, so a non-object source fails even when
            // no portfolio is named.
            if (sourceObjectConcrete == null)
            {
                throw new Exception("Portfolios are only accessible from Workview object sources at this time.");
            }

            if (StringUtils.IsNullOrEmpty(_blockDetail))
            {
                throw new Exception("Portfolio must be named.");
            }

            string portfolioName = ""; //This string is used to make it explicit that the input is the name of the Portfolio

            //Pluck the first character to determine if it should go through WVTL
            if (Char.IsLetter(_blockDetail[0]))
            {
                // A detail that begins with a letter is treated as a literal portfolio name.
                portfolioName = _blockDetail;
            }
            else
            {
                // Any other first character, such as a symbol, sends the detail through metadata
                // resolution against the source object.
                portfolioName = ResolveMetadataValue(sourceObject, _blockDetail, true, false).ToString();
            }

            // The portfolio name and the source object are passed to the legacy WorkView setup
            // call, which supplies the related work items.
            foreach (Meldanix.Workflow.IWorkItem workEntry in _rptProcessor.LegacyWorkView.ReportProcessor_IteratePortfolioRelations_Setup(Session, portfolioName, sourceObjectConcrete))
            {
                if (workEntry is Workflow.WorkViewWorkItem)
                {
                    Workflow.WorkViewWorkItem wap = (Workflow.WorkViewWorkItem)workEntry;
                    executeComponents(wap.Object as Object);
                }
                else
                {
                    //Map search results onto a ReportableItem, then execute this item
                    ReportableItem outputItem = new ReportableItem("doc");
                    // itemnum and ID carry the same work item ID, while objectid holds the ID of
                    // the source object.
                    outputItem["itemnum"] = workEntry.ID;
                    outputItem["itemname"] = workEntry.Name;
                    outputItem["itemdate"] = workEntry.Date;
                    outputItem["ID"] = workEntry.ID;
                    outputItem["objectid"] = sourceObjectConcrete.ID;
                    Meldanix.IDocument doc = _rptProcessor.CoreProviderAccess.DocumentProvider.GetDocument(_rptProcessor.Session, workEntry.ID);
                    // When the document is not found, doctypeid and doctypename are never set on
                    // that item.
                    if (doc != null)
                    {
                        outputItem["doctypeid"] = doc.DocumentType.ID;
                        outputItem["doctypename"] = doc.DocumentType.Name;
                    }

                    executeComponents(outputItem);
                }
            }
        }
    }
}
