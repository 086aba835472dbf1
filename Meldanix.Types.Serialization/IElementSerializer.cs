/*
 * Pairs a SerializerKey type code with the builder that does the conversion.
 */
namespace Meldanix.Types.Serialization
{
    public interface IElementSerializer
    {
        SerializerKey TypeCode { get; }

        IElementBuilder ElementBuilder { get; }
    }
}
