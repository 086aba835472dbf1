/*
 * Maps an Epic authentication model onto Core authentication properties.
 */
using Meldanix.Core;

namespace Meldanix.Epic.ROI.Services
{
    internal interface IAuthenticationPropertiesProvider
    {
        AuthenticationProperties GetProperties(IEpicAuthenticationModel authModel);
    }
}
