// Stand-in for Aspose.Words' loading settings: the HTML and RTF load options and the callback that decides,
// resource by resource, whether a document being loaded fetches it. No document loads here.
namespace Aspose.Words.Loading
{
    public enum ResourceType
    {
        Image
    }

    public enum ResourceLoadingAction
    {
        Default,
        Skip
    }

    public class ResourceLoadingArgs
    {
        public ResourceLoadingArgs(ResourceType resourceType, string originalUri)
        {
            ResourceType = resourceType;
            OriginalUri = originalUri;
        }

        public ResourceType ResourceType { get; }
        public string OriginalUri { get; }
    }

    public interface IResourceLoadingCallback
    {
        ResourceLoadingAction ResourceLoading(ResourceLoadingArgs args);
    }

    public class LoadOptions
    {
    }

    public class RtfLoadOptions : LoadOptions
    {
    }

    public class HtmlLoadOptions : LoadOptions
    {
        public IResourceLoadingCallback ResourceLoadingCallback { get; set; }
    }
}
