namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// The values posted from an electronic form.
    /// </summary>
    public class PostData
    {
    }
}
