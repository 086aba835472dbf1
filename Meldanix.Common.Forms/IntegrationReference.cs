/*
 * Declares a public class with no members beyond its default constructor.
 */
namespace Meldanix.Common.Forms
{
    public class IntegrationReference
    {
    }
}
