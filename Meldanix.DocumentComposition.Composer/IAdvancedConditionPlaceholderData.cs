/*
 * Declares an empty public interface, so implementers need supply no members.
 */
namespace Meldanix.DocumentComposition.Composer {
    public interface IAdvancedConditionPlaceholderData {
    }
}
