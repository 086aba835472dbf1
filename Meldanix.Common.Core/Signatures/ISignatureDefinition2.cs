namespace Meldanix.Common.Core.Signatures
{
    public interface ISignatureDefinition2
    {
    }
}
