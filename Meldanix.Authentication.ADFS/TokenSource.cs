/*
 * Six token sources numbered 0 to 5 in declaration order, with None as the zero default.
 */
namespace Meldanix.Authentication.ADFS
{
    public enum TokenSource
    {
        None,
        ThreadIdentity,
        SOAPHeader,
        STS,
        Bootstrap,
        Unknown,
    }
}
