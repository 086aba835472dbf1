using Meldanix.Authentication.Configuration.Polymorphic;
using Meldanix.Core.Configuration;
using System.Configuration;

namespace Meldanix.ResponsiveApps.Services.Core.Configuration
{
    /// <summary>
    /// Used to represent an app which can be loaded within the ILEP
    /// </summary>
    public interface IResponsiveAppModel
    {
        /// <summary>
        /// Name, address and icon of an app as read from an App entry.
        /// </summary>
        string Name { get; }
        string Url { get; }
        string Icon { get; }
    }
}
