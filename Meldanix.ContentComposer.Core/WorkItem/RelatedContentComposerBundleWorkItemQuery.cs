/*
 * Finds the documents a Content Composer bundle produced for a work item and returns them as
 * related work item results. GetWorkItems first computes preview documents. It reads the bundle ID
 * from the relation's mappings, finds the processes for the primary item and that bundle, and
 * loads each process's documents by item number. The results use substitute items instead when any
 * are supplied.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Portfolios;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.WorkItemQuery.Query;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.Providers;

namespace Meldanix.ContentComposer.Core.WorkItem{
    using IDocumentProvider = Meldanix.Providers.IDocumentProvider;


    internal class RelatedContentComposerBundleWorkItemQuery : IRelatedWorkItemQuery{

        Meldanix.ISession _session;
        IPortfolioRelation _relation;

        readonly IContentComposerDocumentProvider _composerDocumentProvider;

        readonly IContentComposerProcessProvider _composerProcessProvider;

        readonly IDocumentProvider _documentProvider;

        /// <summary>
        /// Converts each mapping to a PortfolioMappingDetail in order; any mapping whose source
        /// type is not None throws InvalidConfigurationException, so such a relation can never be
        /// queried.
        /// </summary>
        private List<PortfolioMappingDetail> GetPortfolioRelationMappings(PortfolioRelation portfoliorelation){
            var listMappingDetail = new List<PortfolioMappingDetail>();

            foreach (PortfolioRelationMapping mapping in portfoliorelation.Mappings){
                listMappingDetail.Add(new PortfolioMappingDetail(mapping));
                if (mapping.SourceMappingType != Meldanix.Common.Core.Repository.PortfolioRelationMappingType.None){
                    throw new Meldanix.Core.InvalidConfigurationException($"Mapping {mapping} Invalid MappingType");
                }
            }
            return listMappingDetail;
        }

        /// <summary>
        /// Session, relation and options must be non-null; the providers are stored as given.
        /// </summary>
        public RelatedContentComposerBundleWorkItemQuery(Meldanix.ISession session, IPortfolioRelation relation, 
            IRelatedItemQueryOptions options,IContentComposerDocumentProvider composerDocumentProvider, IContentComposerProcessProvider composerProcessProvider,
            IDocumentProvider documentProvider){
            Common.Guard.VerifyArgumentNotNull(session, nameof(session));
            Common.Guard.VerifyArgumentNotNull(relation, nameof(relation));
            Common.Guard.VerifyArgumentNotNull(options, nameof(options));

            this._session = session;
            this._relation = relation;

            _composerDocumentProvider = composerDocumentProvider;
            _composerProcessProvider = composerProcessProvider;
            _documentProvider = documentProvider;

        }

        /// <summary>
        /// Preview documents are loaded even when substitutes are given, because the results object
        /// chooses between them; a null or empty substitute sequence falls back to the previews.
        /// </summary>
        public IRelatedWorkItemResults GetWorkItems(IWorkItem primaryItem, IEnumerable<IWorkItem> substituteItems){
            return new RelatedContentComposerBundleResults(GetPreviewDocuments(_session, _relation,primaryItem), substituteItems);
        }

        /// <summary>
        /// An empty substitute sequence makes the results always enumerate the preview documents.
        /// </summary>
        public IRelatedWorkItemResults GetWorkItems(IWorkItem primaryItem){
            return new RelatedContentComposerBundleResults(GetPreviewDocuments(_session, _relation, primaryItem), Enumerable.Empty<IWorkItem>());
        }

        private IEnumerable<IWorkItem> GetPreviewDocuments(Meldanix.ISession session, IPortfolioRelation relation, IWorkItem primaryItem){
            List<IWorkItem> retVal = new List<IWorkItem>();

            // The bundle ID comes from mapping index 1, so the relation must be a
            // PortfolioRelation with at least two mappings, or the cast or index throws.
            List<IContentComposerProcess> composerProcesses = new List<IContentComposerProcess>();

            // The BundleID is stored in the second mapping, BundleIDStore
            string BundleID = GetPortfolioRelationMappings((PortfolioRelation)relation)[1].TargetMappingValue;

            composerProcesses.AddRange(_composerProcessProvider.FromWorkItemAndBundle(session, primaryItem, BundleID));

            // Over all the collected composer processes composer documents to get the current doc IDs
            foreach (IContentComposerProcess composerProcess in composerProcesses){
                // Get the current document List
                foreach (IContentComposerDocument composerDocument in _composerDocumentProvider.GetDocumentsForProcess(session, composerProcess.ID)){
                    // Output keeps process order, then document order, without deduplication: two
                    // processes with three and one documents yield four items. Each document must
                    // be an IWorkItem, or the cast throws.
                    Meldanix.IDocument doc = _documentProvider.GetDocument(session, composerDocument.ItemNum);
                    retVal.Add((IWorkItem)doc);
                }
            }

            return retVal;
        }

    }
}
