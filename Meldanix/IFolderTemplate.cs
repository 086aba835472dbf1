namespace Meldanix
{
    /// <summary>
    /// Marks a folder template (Meldanix.Core.FolderTemplate) that workflow queues hand on when
    /// they apply a template to related documents.
    /// </summary>
    public interface IFolderTemplate
    {
    }
}
