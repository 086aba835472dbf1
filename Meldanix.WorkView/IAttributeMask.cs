/*
 * A named attribute mask with a pattern, a placeholder and definitions. Given a session, it
 * applies the mask to a string value or removes it, and it checks a value in masked or unmasked
 * form.
 */
namespace Meldanix.WorkView
{
  public interface IAttributeMask :
    ICoreObjectIndexed,
    ICoreObjectIndexedById,
    ICoreObjectIndexedByName
  {
    ICoreObjectList<IAttributeMaskDefinition> Definitions { get; }

    string Description { get; }

    long Flags { get; }

    string AttributeMaskPattern { get; }

    string AttributeMaskPlaceholder { get; }

    string ApplyAttributeMaskToValue(ISession session, string value);

    string RemoveAttributeMaskFromValue(ISession session, string value);

    bool ValidateAttributeMask(ISession session, string value);

    bool ValidateAttributeUnMask(ISession session, string value);
  }
}
