namespace Meldanix.Common.Core.Workflow.Tasks.Services
{
    /// <summary>
    /// Gives the content types the host knows.
    /// </summary>
    public interface IContentTypeProviderService
    {
    }
}
