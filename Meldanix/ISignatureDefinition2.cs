namespace Meldanix
{
    /// <summary>
    /// A signature definition as the signature provider gives it.
    /// </summary>
    public interface ISignatureDefinition2
    {
    }
}
