/*
 * CSSClass is the only member and is 0, so it is also the default value.
 */
namespace Meldanix.Common.Core.WorkView {
    public enum ItemProperty {
        CSSClass = 0,
    }
}
