namespace Meldanix.Workflow.Cca.Migrations.Scope;

/// <summary>
/// Names the two kinds of scope migration: system tasks and system events.
/// </summary>
internal enum ScopeMigrationKind
{
    SystemTask,
    SystemEvent,
}
