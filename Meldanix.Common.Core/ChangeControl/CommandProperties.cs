namespace Meldanix.Common.Core.ChangeControl {
    public enum CommandProperties {
        WorkflowEvent = 0,
    }
}
