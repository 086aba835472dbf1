namespace Meldanix.Common.Core.WorkView {
    public enum DesignerTags {
    }
}
