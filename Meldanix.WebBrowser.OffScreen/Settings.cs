/*
 * Supplies CefSharp offscreen settings to the shared settings base, passing paths and log name
 * unchanged.
 */
namespace Meldanix.WebBrowser.OffScreen
{
    internal class Settings
        : Common.AbstractSettings<CefSharp.OffScreen.CefSettings>
    {
        public Settings(string cefTempPath, string cefDllPath, string logName) 
            : base(cefTempPath, cefDllPath, logName)
        {
        }
    }
}
