/*
 * Lets a type fill its own state from an Element.
 */
namespace Meldanix.Types.Emit
{
    public interface IElementDeserializable
    {
        void Deserialize( Element element );
    }
}
