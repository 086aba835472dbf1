namespace Meldanix.Common.Core.WorkView {
    public enum WVPropertyUtil {
        CSSClassPropertyName = 0,
    }
}
