namespace Meldanix.Common.Core.WorkView {
    public enum TriggerEvents {
        ValidateOnly = 0,
        Validate = 1,
        ModifyAny = 2,
    }
}
