namespace Meldanix.Common.Core
{
    public enum WebIntegrationsIntegrationType
    {

    }
}
