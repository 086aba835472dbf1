/*
 * Reads a boolean system setting by name.
 */
namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface ISystemSettingsProvider
    {
        bool GetSetting(string systemSetting);
    }
}
