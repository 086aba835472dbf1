/*
 * Declares an empty public interface that requires no members of implementing types.
 */
namespace Meldanix.DocumentComposition.Composer {
    public interface IWorkflowPropertyPlaceholderData {
    }
}
