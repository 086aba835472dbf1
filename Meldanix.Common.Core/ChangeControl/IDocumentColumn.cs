namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>A column of a row that holds a document number: the column and the document.</summary>
    public interface IDocumentColumn {
        string ColumnName { get; }

        long DocID { get; }
    }
}
