/*
 * Three values; Never is zero, so any unset BreakOn field reads as Never.
 */
namespace Meldanix.Workflow.Cca
{
    public enum BreakOn
    {
        Never,
        Success,
        Failure,
    }
}
