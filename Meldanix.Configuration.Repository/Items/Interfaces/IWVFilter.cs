/*
 * Contract for a WorkView filter tied to its repository, its item data and a class, given both as
 * an ID and as an object. It exposes five read-only lists: display columns, fixed constraints,
 * user prompt constraints, sort columns and document type constraints. Each list has a matching
 * asynchronous setter, and filter bar items load separately.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IWVFilter
    {
        Repository Repository { get; }

        RepositoryItemData RepositoryItemData { get; }

        ItemID ID { get; }

        ItemID ClassID { get; }

        WVClass Class { get; }

        IEnumerable<WVFilterDisplayColumn> DisplayColumns { get; }

        IEnumerable<WVFilterFixedConstraint> FixedConstraints { get; }

        IEnumerable<WVFilterUserPromptConstraint> UserPromptConstraints { get; }

        IEnumerable<WVFilterSortColumn> SortColumns { get; }

        IEnumerable<WVFilterDocTypeAssociation> DocumentTypeConstraints { get; }

        /// <summary>
        /// None of the setters takes a single entry; each receives a whole array for its list.
        /// </summary>
        Task SetDisplayColumnsAsync(WVFilterDisplayColumn[] displayColumnList, CancellationToken cancellation);
        Task SetFixedConstraintsAsync(WVFilterFixedConstraint[] fixedConstraintList, CancellationToken cancellation);
        Task SetUserPromptConstraintsAsync(WVFilterUserPromptConstraint[] userPromptConstraintList, CancellationToken cancellation);
        Task SetSortColumnsAsync(WVFilterSortColumn[] sortColumnList, CancellationToken cancellation);
        Task SetDocumentTypeConstraintsAsync(WVFilterDocTypeAssociation[] dtaList, CancellationToken cancellation);

        /// <summary>
        /// Gets a list of filter bar items for this filter.
        /// </summary>
        Task<RepositoryItemList<WVFilterBarItem>> GetFilterBarItemsAsync();
    }
}
