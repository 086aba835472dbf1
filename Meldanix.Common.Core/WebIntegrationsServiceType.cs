/*
 * Web integration service types; AdobeSign is the only member and the default, 0.
 */
namespace Meldanix.Common.Core
{
    public enum WebIntegrationsServiceType
    {

        AdobeSign,
    }
}
