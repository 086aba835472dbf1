namespace Meldanix.Common.Core.FullText {
    public enum ContentType {
        XML = 0,
        ContentText = 1,
        TabbedFields = 2,
        Native = 3,
        // The dtSearch data source reads a document's fields as tab-separated name/value pairs.
        FullText = TabbedFields,
    }
}
