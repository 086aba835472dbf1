/*
 * Declares an empty public class in the image service namespace.
 */
namespace Meldanix.Rendering.ImageService
{
    public class ImageServiceBuildHook
    {
    }
}
