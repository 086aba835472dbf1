/*
 * Reads a boolean user option by name.
 */
namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface IUserOptionProvider
    {
        bool GetOption(string userOption);
    }
}
