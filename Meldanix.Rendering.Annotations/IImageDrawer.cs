/*
 * Draws one annotation on a device context; MissingInfoDrawer returns the image height here.
 */
namespace Meldanix.Rendering.Annotations
{
    internal interface IImageDrawer
    {
        int Draw(ImageDrawerProperties drawerProperties);
    }
}
