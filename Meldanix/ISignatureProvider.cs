/*
 * Looks up a signature definition by its number and returns it as ISignatureDefinition2.
 */
namespace Meldanix
{
    public interface ISignatureProvider
    {
        ISignatureDefinition2 GetSignatureDefinitionByID(long sigdefnum);
    }
}
