/*
 * For a document source, looks up the document type association named by the setting value, then
 * builds and executes a filter query for it keyed by the document's ID; the query result is not
 * kept. Sources that are not documents are skipped, and initialization still reports success.
 */
using Meldanix;
using Meldanix.Entity;
using Meldanix.WorkView.FilterQuery;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.Shared;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class IterateDocumentTypeAssociation : IterativeTemplateBlock
    {
        internal IterateDocumentTypeAssociation(TemplateBlock parent, string blockDetail) :
            base(parent, MacroType.IterateDocumentTypeAssociation, blockDetail)
        {
            MaintainsDataCount = true;
        }

        #region Additional Properties

        internal bool ForCountOnly
        {
            get;
            set;
        }

        #endregion

        #region IterativeTemplate Overrides

        protected override bool InitializeIteration(object sourceObject)
        {
            //Source object must be an IDocument
            IDocument document = sourceObject as IDocument;
            if (document != null)
            {
                IDocTypeAssociation docTypeAssoc = _rptProcessor.ProviderAccess.DocTypeAssociationProvider.GetDocTypeAssociations(Session.DataSourceName).Find(_settingValue);

                // Create the new filter query
                CreateDocTypeAssocFilterQueryProps createProps = new CreateDocTypeAssocFilterQueryProps(Session, docTypeAssoc, document.ID);
                _rptProcessor.ServiceAccess.FilterQueryService.CreateFilterQuery(createProps).Execute(-1, false);
            }

            return true;
        }

        /// <summary>
        /// Returns null on every call, so this block hands no items to the iteration.
        /// </summary>
        protected override object GetNextObject()
        {
            return null;
        }

        /// <summary>
        /// Nothing is held between calls, so shutdown has nothing to release and reports success.
        /// </summary>
        protected override bool ShutdownIteration()
        {
            return true;
        }

        #endregion
    }
}
