/*
 * Lists message formats; XML is an alias sharing Xml's value of one.
 */
namespace Meldanix.Integrations.Server
{
    public enum MessageFormat
    {
        None = 0,
        Xml = 1,
        Json = 2,
        XML = Xml
    }
}
