namespace Meldanix.Common.Core.Signatures
{
    public class SignatureFileDesc
    {
    }
}
