using System.Collections.Generic;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core;
using Meldanix.Workflow.Core.Portfolios;
using Meldanix.ChangeControl.Shared;
using Meldanix.Common.Core.Repository;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Portfolios;
using Meldanix.Core;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Oracle.ManagedDataAccess.Client;
using Meldanix.Data.Legacy;

namespace Meldanix.Workflow.Core.WorkItemQuery.Workview
{
    /// <summary>
    /// Helper object that holds the Workview portfolio relation, its relation type and its metadata mappings.
    /// </summary>
    public class DocumentCollectionInfo
    {
        private readonly Meldanix.Core.Session _session;
        private PortfolioRelationType _relationType;
        private List<PortfolioMappingDetail> _metadataMappings;
        private PortfolioRelation _relation;

        /// <summary>
        /// Constructor creates a new object holding the information of the given portfolio relation.
        /// </summary>
        /// <param name="session">WorkView session</param>
        /// <param name="relation">Portfolio Relation that contains workview actions</param>
        public DocumentCollectionInfo(ISession session, IPortfolioRelation relation)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(relation, "relation");
            // The session must be the concrete Meldanix.Core.Session; another ISession
            // implementation fails this cast.
            _session = (Meldanix.Core.Session)session;
            // Runs after the session is stored and the arguments are checked, so the relation, its
            // type and the mapping details are all set once the constructor returns.
            saveRelationItemForWorkviewDeferredProcessing(relation);
        }

        /// <summary>
        /// Returns the information stored for the Workview PortfolioRelation
        /// </summary>
        public PortfolioRelation PortfolioRelation
        {
            get { return _relation; }
        }

        /// <summary>
        /// Returns the PortfolioRelationType information
        /// </summary>
        public PortfolioRelationType RelationType
        {
            get { return _relationType; }
        }

        /// <summary>
        /// Returns collection of the PortfolioMapping information captured and saved for the Workview PortfolioRelation
        /// </summary>
        public List<PortfolioMappingDetail> MetadataMappings
        {
            get { return _metadataMappings; }
        }

        /// <summary>
        /// Returns the Session value used in the creation of this object
        /// </summary>
        public Meldanix.Core.Session Session
        {
            get { return _session; }
        }

        /// <summary>
        /// Private method for saving the relation, its type and a detail for each of its mappings
        /// </summary>
        /// <param name="portfolioRelationIn"></param>
        private void saveRelationItemForWorkviewDeferredProcessing(IPortfolioRelation portfolioRelationIn)
        {
            Guard.DoNotVerify(portfolioRelationIn);
            // The cast requires the concrete PortfolioRelation type; any other IPortfolioRelation
            // implementation throws InvalidCastException here.
            var concret = (PortfolioRelation)portfolioRelationIn;
            _relationType = concret.RelationType;
            _relation = concret;
            // A new list is built on each call, so the mappings reflect the relation's mappings at
            // construction time only; later changes to the relation's mapping list are not picked
            // up.
            _metadataMappings = new List<PortfolioMappingDetail>();
            // Mappings is cast to DataObjectListBase<PortfolioRelationMapping>, so a mapping
            // collection of any other type throws here.
            foreach (PortfolioRelationMapping map in (DataObjectListBase<PortfolioRelationMapping>)concret.Mappings)
            {
                // One detail per mapping, in the relation's mapping order.
                _metadataMappings.Add(new PortfolioMappingDetail(map));
            }
        }

    }
}
