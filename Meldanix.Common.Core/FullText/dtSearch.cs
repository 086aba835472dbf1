namespace Meldanix.Common.Core.FullText {
    public enum dtSearch {
        Engine = 0,
    }
}
