/*
 * An empty class with no members, holding no signature data.
 */
namespace Meldanix.Common.Forms
{
    public class SignatureValue
    {
    }
}
