namespace Meldanix.Common.Core.DocumentComposition {
    public enum ContentControlType {
        FragmentPlaceholder = 0,
        RepeatingPlaceHolder = 1,
        UnDefinedContentControl = 2,
    }
}
