namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers.Events
{
    /// <summary>
    /// This class is basically a shell for <see cref="TypeDefinitionEventsBase"/> to allow
    /// caching a TD without having the events initialized yet. This commonly happens when
    /// the <see cref="Engine.TypeRowViewModel"/> objects are created before the events are
    /// mapped (via <see cref="Import.ImportConfiguration.InitializeAllInstances(IEBackupManager)"/>
    /// or <see cref="Export.ExportDefinition.InitializeExport(IEBackupManager)"/>).
    /// </summary>
    public class TypeDefinitionEventsShell : TypeDefinitionEventsBase
    {
    }
}
