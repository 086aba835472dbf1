namespace Meldanix.Common.Core.DocumentComposition {
    /// <summary>
    /// The kind of a content control, read from the second part of its "ob.Type..." tag.
    /// </summary>
    public enum ContentControlType {
        FragmentPlaceholder = 0,
        RepeatingPlaceHolder = 1,
        UnDefinedContentControl = 2,
        /// <summary>
        /// A tag that is missing, malformed or not an "ob." tag: the same as not a defined control.
        /// </summary>
        Unknown = UnDefinedContentControl,
        Drawing = 3,
        File = 4,
        Barcode = 5,
        Label = 6,
        Image = 7,
        Fragment = 8,
        FragmentData = 9,
    }
}
