using Meldanix.Workflow.Cca.Api.SystemIssues;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Meldanix.Workflow.Cca.Api
{
  /// <summary>
  /// Category IDs passed to Find and Repair should come from Categories; the contract does not say
  /// how unknown IDs are handled.
  /// </summary>
  public interface ISystemIssuesApi
  {
    /// <summary>
    /// Gets the IDs and names of all available categories for the <see cref="Find"/>
    /// and <see cref="Repair"/> methods.
    /// </summary>
    CategoryModel[] Categories { get; }

    /// <summary>
    /// Finds any first-class structural issues in the Workflow system.
    /// </summary>
    /// <param name="categoryIds">The category IDs to check for issues.</param>
    /// <param name="settings">The settings for the repair process.</param>
    /// <param name="progress">An optional object used to report progress.</param>
    /// <param name="cancellation">An optional token used to cancel the operation.</param>
    /// <returns>
    /// The results of the find operation. This will be <c>null</c> if the operation
    /// was cancelled using the token.
    /// </returns>
    SystemIssuesResultsModel Find(
      IEnumerable<string> categoryIds,
      RepairSettings settings,
      IProgress<ProgressInfo> progress,
      CancellationToken cancellation = default);

    /// <summary>
    /// Repairs any first-class structural issues in the Workflow system.
    /// </summary>
    /// <param name="categoryIds">The category IDs to check for issues and apply a repair.</param>
    /// <param name="settings">The settings for the repair process.</param>
    /// <param name="progress">An optional object used to report progress.</param>
    /// <param name="cancellation">An optional token used to cancel the operation.</param>
    /// <returns>
    /// The results of the repair operation. This will be <c>null</c> if the operation
    /// was cancelled using the token.
    /// </returns>
    SystemIssuesResultsModel Repair(
      IEnumerable<string> categoryIds,
      RepairSettings settings,
      IProgress<ProgressInfo> progress,
      CancellationToken cancellation = default);
  }
}
