/*
 * Holds one settable URL, kept as a plain string rather than a Uri.
 */
namespace Meldanix.Authentication.Configuration
{
    public interface IUrlLocator
    {
        string Url { get; set; }
    }
}
