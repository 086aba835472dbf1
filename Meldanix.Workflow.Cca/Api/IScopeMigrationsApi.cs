using Meldanix.Workflow.Cca.Api.Migrations;
using Meldanix.Workflow.Cca.Api.Models;
using System;

namespace Meldanix.Workflow.Cca.Api
{
  /// <summary>
  /// Call RequiresMigration first to avoid running a migration that has nothing to do.
  /// </summary>
  public interface IScopeMigrationsApi
  {
    /// <summary>
    /// Returns a flag indicating whether any Workflow items require migration.
    /// </summary>
    /// <returns><c>true</c> if any migrations are required; otherwise <c>false</c>.</returns>
    bool RequiresMigration();

    /// <summary>
    /// Updates any legacy Workflow items to use the current scope behaviors.
    /// </summary>
    /// <param name="progress">An optional object used to get progress updates about the migration.</param>
    /// <returns>The results model with information about the items that were updated.</returns>
    ScopeMigrationsResultsModel Run(IProgress<ProgressInfo> progress);
  }
}
