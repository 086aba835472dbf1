namespace Meldanix.Common.Core.ChangeControl {
    public enum Docs {
        TableDefs = 0,
        Document = 1,
        DocumentDisplayItem = 2,
    }
}
