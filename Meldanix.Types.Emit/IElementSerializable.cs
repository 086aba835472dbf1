/*
 * Lets a type write its own state into an Element.
 */
namespace Meldanix.Types.Emit
{
    public interface IElementSerializable
    {
        void Serialize( Element element );
    }
}
