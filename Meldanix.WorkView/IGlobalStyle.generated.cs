/*
 * Read-only, ID-indexed style record holding flags, style text and a style type.
 */
namespace Meldanix.WorkView
{
    public interface IGlobalStyle : ICoreObjectIndexedById
    {
        long Flags { get; }
        string Style { get; }
        Meldanix.WorkView.GlobalStyleType StyleType { get; }
    }
}
