using System.IO;
using CefSharp;

namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// Framework settings built from the temporary folder, the folder of the Chromium files and
    /// the log name; initializing the framework hands them to Cef.
    /// </summary>
    public abstract class AbstractSettings<TCefSettings> : ISettings
        where TCefSettings : CefSettingsBase, new()
    {
        private readonly TCefSettings _cefSettings = new TCefSettings();

        protected AbstractSettings(string cefTempPath, string cefDllPath, string logName)
        {
            _cefSettings.CachePath = cefTempPath;
            _cefSettings.BrowserSubprocessPath = Path.Combine(cefDllPath, "CefSharp.BrowserSubprocess.exe");
            _cefSettings.LogFile = Path.Combine(cefTempPath, logName + ".log");
        }

        public void InitializeFramework()
        {
            Cef.Initialize(_cefSettings);
        }

        public void Dispose()
        {
            _cefSettings.Dispose();
        }
    }
}
