/*
 * Declares an empty public class with only a default constructor.
 */
namespace Meldanix.Rendering.Chromium
{
    public class WebBrowserServiceBuildHook
    {
        public WebBrowserServiceBuildHook()
        {
        }
    }
}
