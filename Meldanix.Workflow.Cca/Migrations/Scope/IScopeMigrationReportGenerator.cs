namespace Meldanix.Workflow.Cca.Migrations.Scope;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Gathers the items whose sub-scope was updated and the orphan items that were deleted, each
/// tagged by migration kind, and writes them as text through WriteReport.
/// </summary>
internal interface IScopeMigrationReportGenerator
{
    void AddItemSubScopeUpdated(ScopeMigrationKind kind, IdAndName scopedTo,
        IEnumerable<ItemIdAndName> items);

    void AddDeletedOrphanItem(ScopeMigrationKind kind, ItemIdAndName orphanItem);

    void WriteReport(TextWriter writer);
}
