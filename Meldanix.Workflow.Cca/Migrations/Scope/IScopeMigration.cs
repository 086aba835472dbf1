namespace Meldanix.Workflow.Cca.Migrations.Scope;
using System;

using Meldanix.Data;

/// <summary>
/// Lets a caller ask whether the database needs migrating and run the migration.
/// </summary>
internal interface IScopeMigration
{
    bool DatabaseRequiresMigration();

    /// <summary>
    /// Progress is reported through the caller's IProgress as ScopeMigrationsProgressInfo values.
    /// </summary>
    void Run(IProgress<ScopeMigrationsProgressInfo> progress);
}
