/*
 * Enum whose only member, Workflow, has value 0.
 */
namespace Meldanix.Common.Core.ChangeControl {
    public enum CalculatedExpressionAnchor {
        Workflow = 0,
    }
}
