using System;
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Workflow.Core.Portfolios;

namespace Meldanix.Workflow.Core.RelatedDocuments
{
    /// <summary>
    /// Information required to query the repository to find the documents related to some source document.
    /// </summary>
    public interface ISupportRelatedDocumentQuery
    {
        /// <summary>
        /// The type of relationship represented by this query source.
        /// </summary>
        PortfolioRelationType RelationType { get; }

        /// <summary>
        /// The document type to search for in a repository.
        /// </summary>
        DocumentType DocumentType { get; }

        /// <summary>
        /// The custom query to match against in a repository.
        /// </summary>
        CustomQuery CustomQuery { get; }

        /// <summary>
        /// The collection of portfolio to document metadata mapping definitions.
        /// </summary>
        List<PortfolioMappingDetail> MetadataMappings { get; }

        /// <summary>
        /// The type of folder to search for in a repository.
        /// </summary>
        FolderType FolderType { get; }

        /// <summary>
        /// The type of folder template to search for in a repository.
        /// </summary>
        FolderTemplate FolderTemplate { get; }

        /// <summary>
        /// Indicates the source document is required to have the corresponding keyword in the result set.
        /// </summary>
        bool RequireCommonKeyPresent { get; }

        /// <summary>
        /// The associated document identifier of the result set.
        /// </summary>
        Int64 AssociatedPrimaryDocumentID { get; }

        /// <summary>
        /// The portfolio to collapse the work item to.
        /// </summary>
        Int64 PortfolioRelationID { get; }
    }
}
