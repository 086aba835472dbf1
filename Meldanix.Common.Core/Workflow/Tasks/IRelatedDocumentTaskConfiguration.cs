using System.Collections.Generic;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// The related item configuration of a task that works on related documents.
    /// </summary>
    public interface IRelatedDocumentTaskConfiguration : IRelatedTaskConfiguration
    {
        /// <summary>Gets or sets how the related documents are found.</summary>
        RelatedDocumentConfigurationType RelatedType { get; set; }

        /// <summary>Gets or sets the document type of the related documents, or null.</summary>
        ItemID DocumentTypeID { get; set; }

        /// <summary>Gets or sets the folder type of the related documents, or null.</summary>
        ItemID FolderTypeID { get; set; }

        /// <summary>Gets or sets the keyword types the documents have in common with the work item.</summary>
        IEnumerable<ICommonKeywordType> CommonKeywordTypes { get; set; }

        /// <summary>Gets or sets a value indicating whether a related document must have all common keywords.</summary>
        bool RequireAllCommonKeywords { get; set; }

        /// <summary>Gets or sets a value indicating whether the related documents are locked with the work item.</summary>
        bool LockRelated { get; set; }
    }
}
