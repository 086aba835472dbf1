using Meldanix.Data.Legacy;

namespace Meldanix.Core.Collaboration
{
    /// <summary>
    /// Base type for containers of <see cref="WorkspaceTemplateFolder"/> objects.
    /// </summary>
    public class WorkspaceTemplateFolderList : DataObjectList<WorkspaceTemplateFolder>
    {
    }
}
