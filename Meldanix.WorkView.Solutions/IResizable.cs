/*
 * Marks components that expose whether resizing is allowed.
 */
namespace Meldanix.WorkView.Solutions
{
    public interface IResizable
    {
        bool AllowResizing { get; }
    }
}
